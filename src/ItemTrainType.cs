/*
 * Fills a training-option card with name, price, three stat-change bars and icon. SetAsLocked
 * shows the lock mark and disables the collider but leaves the content as it was. SetNew toggles
 * the new flag.
 */
using UnityEngine;

public class ItemTrainType : MonoBehaviour
{
	public GameObject m_markLocked;

	public BoxCollider2D m_collider;

	public UILabel m_txtName;

	public UILabel m_txtPrice;

	public UISprite m_icon;

	public GameObject m_iconGem;

	public GameObject m_iconIcon;

	public GameObject m_newFlag;

	public UIProgressBar m_barPopularity;

	public UIProgressBar m_barIntellect;

	public UIProgressBar m_barStrength;

	public void SetTraining(TrainingVO tv)
	{
		m_markLocked.SetActive(false);
		m_collider.enabled = true;
		m_txtName.text = tv.m_displayName;
		// A positive coin cost is shown with the coin icon; otherwise the gem cost is shown, even
		// when it is zero.
		if (tv.m_costCoin > 0)
		{
			m_txtPrice.text = tv.m_costCoin.ToString();
			m_iconGem.SetActive(false);
			m_iconIcon.SetActive(true);
		}
		else
		{
			m_txtPrice.text = tv.m_costGem.ToString();
			m_iconGem.SetActive(true);
			m_iconIcon.SetActive(false);
		}
		// Each stat change is divided by 80 to fill its bar, and a negative change shows its
		// magnitude in green. E.g. -20 gives 0.25 in green, and 40 gives 0.5 in white.
		float ratio = (float)tv.m_upgradePopularity / 80f;
		if (ratio < 0f)
		{
			m_barPopularity.value = Mathf.Abs(ratio);
			m_barPopularity.foregroundWidget.color = Color.green;
		}
		else
		{
			m_barPopularity.value = ratio;
			m_barPopularity.foregroundWidget.color = Color.white;
		}
		ratio = (float)tv.m_upgradeIntellect / 80f;
		if (ratio < 0f)
		{
			m_barIntellect.value = Mathf.Abs(ratio);
			m_barIntellect.foregroundWidget.color = Color.green;
		}
		else
		{
			m_barIntellect.value = ratio;
			m_barIntellect.foregroundWidget.color = Color.white;
		}
		ratio = (float)tv.m_upgradeStrength / 80f;
		if (ratio < 0f)
		{
			m_barStrength.value = Mathf.Abs(ratio);
			m_barStrength.foregroundWidget.color = Color.green;
		}
		else
		{
			m_barStrength.value = ratio;
			m_barStrength.foregroundWidget.color = Color.white;
		}
		m_icon.spriteName = tv.m_icon;
		m_icon.MakePixelPerfect();
	}

	public void SetAsLocked()
	{
		m_markLocked.SetActive(true);
		m_collider.enabled = false;
	}

	public void SetNew(bool isNew)
	{
		m_newFlag.SetActive(isNew);
	}
}
