/*
 * Shows one recruit-type card. SetRecruitType fills an unlocked card with name, cost currency and
 * logo. It also shows, per rarity, how many preview doctors are neither hired nor locking, and
 * stores the click callback. SetLocked instead shows a disabled card with an unlock hint. onClick
 * passes the stored HireTypeVO to the last callback given, and SetFree swaps the price node for
 * the free node.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ItemRecruitType : MonoBehaviour
{
	public GameObject m_flagLock;

	public UILabel m_txtName;

	public UILabel m_txtCost;

	public UITexture m_logo;

	public UIToggle m_uiToggle;

	public BoxCollider2D m_collider;

	public GameObject m_iconCoin;

	public GameObject m_iconGem;

	public UILabel m_txtUnlockDate;

	public GameObject m_hintButton;

	public UILabel m_txtWhiteNumber;

	public UILabel m_txtGreenNumber;

	public UILabel m_txtGoldNumber;

	public UILabel m_txtOrangeNumber;

	public UILabel m_txtPurpleNumber;

	public GameObject m_nodePrice;

	public GameObject m_nodeFree;

	protected HireTypeVO m_hireType;

	protected Action<HireTypeVO> m_onClick;

	public void SetRecruitType(HireTypeVO hireType, Action<HireTypeVO> onChoose)
	{
		m_hireType = hireType;
		// Visibility changes only where it differs; this undoes the hidden parts and disabled
		// collider a previous SetLocked left on the card.
		if (m_flagLock.activeSelf)
		{
			m_flagLock.SetActive(false);
		}
		if (!m_logo.gameObject.activeSelf)
		{
			m_logo.gameObject.SetActive(true);
		}
		if (!m_txtName.gameObject.activeSelf)
		{
			m_txtName.gameObject.SetActive(true);
		}
		if (!m_txtCost.gameObject.activeSelf)
		{
			m_txtCost.gameObject.SetActive(true);
		}
		if (!m_collider.enabled)
		{
			m_collider.enabled = true;
		}
		m_uiToggle.Set(false, true);
		m_txtName.text = hireType.m_displayName;
		// Money type 0 charges coins; any other value shows the gem cost and gem icon.
		if (m_hireType.m_hireMoneyType == 0)
		{
			m_txtCost.text = m_hireType.m_hireCoinCost.ToString();
			if (!m_iconCoin.activeSelf)
			{
				m_iconCoin.SetActive(true);
			}
			if (m_iconGem.activeSelf)
			{
				m_iconGem.SetActive(false);
			}
		}
		else
		{
			m_txtCost.text = m_hireType.m_hireGemCost.ToString();
			if (m_iconCoin.activeSelf)
			{
				m_iconCoin.SetActive(false);
			}
			if (!m_iconGem.activeSelf)
			{
				m_iconGem.SetActive(true);
			}
		}
		m_logo.mainTexture = ResourceCache.Load<Texture2D>("Images/HireType/" + GetIconLocalize(m_hireType.m_icon));
		m_hintButton.SetActive(true);
		DoctorProxy doctorProxy = GameFacade.Instance.RetrieveProxy("proxy_doctor") as DoctorProxy;
		GameDataProxy gameDataProxy = GameFacade.Instance.RetrieveProxy("proxy_game_data") as GameDataProxy;
		// Maps each hired doctor's unique ID to its rarity; records with an empty ID are skipped.
		Dictionary<string, int> hiredRares = new Dictionary<string, int>();
		foreach (string doctorId in doctorProxy.HIRED_DOCTORS)
		{
			DoctorVO doctorById = doctorProxy.GetDoctorById(doctorId);
			if (!string.IsNullOrEmpty(doctorById.m_uniqueID))
			{
				hiredRares[doctorById.m_uniqueID] = doctorById.m_rare;
			}
		}
		// The preview file lists doctor IDs per rarity; keys 0 to 4 must all be present, or the
		// Dictionary lookups below throw.
		Dictionary<int, List<string>> previewGroups = gameDataProxy.LoadJsonSettingFile<Dictionary<int, List<string>>>("Settings/" + hireType.m_doctorGroup + "_preview");
		int whiteCount = previewGroups[0].Count;
		int greenCount = previewGroups[1].Count;
		int goldCount = previewGroups[2].Count;
		int orangeCount = previewGroups[3].Count;
		int purpleCount = previewGroups[4].Count;
		// A hired doctor is subtracted only from the list of its own rarity, and only if it is
		// listed there.
		foreach (string key in hiredRares.Keys)
		{
			int rare = hiredRares[key];
			if (!previewGroups.ContainsKey(rare) || !previewGroups[rare].Contains(key))
			{
				continue;
			}
			switch (rare)
			{
			case 0:
				whiteCount--;
				break;
			case 1:
				greenCount--;
				break;
			case 2:
				goldCount--;
				break;
			case 3:
				orangeCount--;
				break;
			case 4:
				purpleCount--;
				break;
			}
		}
		RecruitProxy recruitProxy = GameFacade.Instance.RetrieveProxy("proxy_recruit") as RecruitProxy;
		// Locking doctors that are not hired are subtracted from the orange and purple lists, so
		// no doctor is subtracted twice. E.g. a purple list of 5 IDs with 1 hired and 1 locking
		// shows 3.
		foreach (string lockingDoctor in recruitProxy.LockingDoctors)
		{
			if (!hiredRares.ContainsKey(lockingDoctor))
			{
				if (previewGroups[3].Contains(lockingDoctor))
				{
					orangeCount--;
				}
				if (previewGroups[4].Contains(lockingDoctor))
				{
					purpleCount--;
				}
			}
		}
		string prefix = Localization.Get("leo_270");
		m_txtWhiteNumber.text = prefix + whiteCount;
		m_txtGreenNumber.text = prefix + greenCount;
		m_txtGoldNumber.text = prefix + goldCount;
		m_txtOrangeNumber.text = prefix + orangeCount;
		m_txtPurpleNumber.text = prefix + purpleCount;
		m_onClick = onChoose;
	}

	public static string GetIconLocalize(string settingIcon)
	{
		// Under any language other than PRC, two icon names switch to their "-eng" variants; every
		// other name passes through unchanged.
		if (Localization.language == "PRC")
		{
			return settingIcon;
		}
		if (settingIcon == "icon_hire_1")
		{
			return "icon_hire_1-eng";
		}
		if (settingIcon == "icon_hire_3")
		{
			return "icon_hire_3-eng";
		}
		return settingIcon;
	}

	public void SetLocked(HireTypeVO hireType)
	{
		m_hireType = hireType;
		m_flagLock.SetActive(true);
		m_logo.gameObject.SetActive(true);
		m_txtName.gameObject.SetActive(true);
		m_txtCost.gameObject.SetActive(false);
		m_iconCoin.SetActive(false);
		m_iconGem.SetActive(false);
		m_nodeFree.SetActive(false);
		m_nodePrice.SetActive(false);
		// With the collider disabled the card takes no clicks; m_onClick keeps whatever
		// SetRecruitType last stored.
		m_collider.enabled = false;
		m_uiToggle.Set(false, true);
		m_hintButton.SetActive(false);
		m_txtName.text = hireType.m_displayName;
		m_logo.mainTexture = ResourceCache.Load<Texture2D>("Images/HireType/" + GetIconLocalize(hireType.m_icon));
		// Unlock functions 2 to 8 each map to their own text; any other value falls back to
		// text_389.
		switch (hireType.m_unlockFunction.m_value)
		{
		case 2:
			m_txtUnlockDate.text = Localization.Get("leo_020");
			break;
		case 3:
			m_txtUnlockDate.text = Localization.Get("leo_021");
			break;
		case 4:
			m_txtUnlockDate.text = Localization.Get("leo_022");
			break;
		case 5:
			m_txtUnlockDate.text = Localization.Get("leo_023");
			break;
		case 6:
			m_txtUnlockDate.text = Localization.Get("leo_024");
			break;
		case 7:
			m_txtUnlockDate.text = Localization.Get("leo_025");
			break;
		case 8:
			m_txtUnlockDate.text = Localization.Get("leo_026");
			break;
		default:
			m_txtUnlockDate.text = Localization.Get("text_389");
			break;
		}
	}

	public void onClick()
	{
		m_onClick(m_hireType);
	}

	public void SetFree(bool enabled)
	{
		m_nodePrice.SetActive(!enabled);
		m_nodeFree.SetActive(enabled);
	}
}
