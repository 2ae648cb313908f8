using UnityEngine;

/// <summary>A reward's icon (from its atlas) with its count.</summary>
public class RewardIcon : MonoBehaviour
{
	public UISprite icon;
	public UILabel txtCount;

	public void SetReward(RewardVO reward)
	{
		string sprite;
		string atlas;
		reward.GetIcon(out sprite, out atlas);
		if (atlas != "")
		{
			icon.atlas = ResourceCache.Load<UIAtlas>("Atlas/" + atlas, true);
		}
		icon.spriteName = sprite;
		txtCount.text = "x" + reward.m_count;
	}

	public void Show(bool show)
	{
		gameObject.SetActive(show);
	}
}
