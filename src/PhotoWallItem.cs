/*
 * Sets one photo-wall tile's sprite, title and new flag. It writes the count text while hiding the
 * count sprite. A count of zero tints the tile's own UISprite a fixed blue.
 */
using UnityEngine;

public class PhotoWallItem : MonoBehaviour
{
	public UISprite m_icon;

	public UISprite m_flagNew;

	public UISprite m_spCount;

	public UILabel txtCount;

	public UILabel txtTitle;

	public void setIcon(string icon, string title, bool isNew, int count = 1)
	{
		m_icon.spriteName = icon;
		txtTitle.text = title;
		m_flagNew.gameObject.SetActive(isNew);
		m_spCount.gameObject.SetActive(false);
		txtCount.text = count.ToString();
		if (count == 0)
		{
			base.gameObject.GetComponent<UISprite>().color = new Color(0.1328125f, 0.40625f, 0.67578125f);
		}
	}
}
