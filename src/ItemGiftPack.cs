/*
 * Fills one gift-pack card from a GiftpackVO and a numeric status. SetGiftPack colors the card and
 * sets the fetch button's enabled state and label. It writes a box description for the pack type,
 * lays reward icons into the m_icons slots with one hint string per slot, and shows a discount
 * badge from remote config. The PressItem methods copy those hint strings into m_txtHint, so
 * SetGiftPack must run before them. onFetch hands the stored pack to ON_FETCH_CALLBACK, which the
 * owner must assign first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ItemGiftPack : MonoBehaviour
{
	public UnityEngine.Color[] m_lightColors;

	public UnityEngine.Color[] m_defaultColors;

	public UnityEngine.Color m_disableLightColor;

	public UnityEngine.Color m_disableColor;

	public GameObject m_iconTicketStub;

	public GameObject m_iconSockStub;

	public UISprite m_topBar;

	public UISprite m_background;

	public UILabel m_txtDesc;

	public UIButton m_btnFetch;

	public UILabel m_txtBtn;

	public UILabel m_txtBoxDesc;

	public UISprite[] m_icons;

	public UILabel m_txtHint;

	public UISprite m_foodA;

	public UISprite m_foodB;

	public UISprite m_foodC;

	public GameObject m_mask;

	public UILabel m_addDayLabel;

	public GameObject m_iconDiscount;

	public UILabel m_discountLabel;

	/// <summary>
	/// Set by SetGiftPack and passed back out by onFetch.
	/// </summary>
	protected GiftpackVO m_giftPackVO;

	/// <summary>
	/// One hint per icon slot, rebuilt on each SetGiftPack call; PressItem1 to PressItem4 read
	/// slots 0 to 3.
	/// </summary>
	protected string[] m_hintString;

	public Action<GiftpackVO> ON_FETCH_CALLBACK { get; set; }

	public void SetGiftPack(GiftpackVO giftPackVO, int status, int index)
	{
		m_giftPackVO = giftPackVO;
		m_txtDesc.text = giftPackVO.m_dispalyName;
		m_hintString = new string[4];
		// Status 3 gives the greyed look with the mask shown; every other status picks colors by
		// index and hides the mask.
		switch (status)
		{
		case 3:
			m_topBar.color = m_disableLightColor;
			m_background.color = m_disableColor;
			m_mask.SetActive(true);
			break;
		default:
			m_topBar.color = m_lightColors[index % m_defaultColors.Length];
			// The background cycles through m_defaultColors by index modulo its length, e.g. with
			// 3 colors index 4 uses entry 1.
			m_background.color = m_defaultColors[index % m_defaultColors.Length];
			m_mask.SetActive(false);
			break;
		}
		// Button per status: 0, 3 and 4 are disabled, 1 and 2 are enabled, and 5 is disabled.
		// Values outside 0 to 5 leave the button and its label as they were.
		switch (status)
		{
		case 3:
			m_btnFetch.isEnabled = false;
			SetButtonText(Localization.Get("leo_077"));
			break;
		case 0:
			m_btnFetch.isEnabled = false;
			SetButtonText(Localization.Get("leo_075"));
			break;
		case 2:
			m_btnFetch.isEnabled = true;
			SetButtonText(Localization.Get("leo_076"));
			break;
		case 1:
			m_btnFetch.isEnabled = true;
			SetButtonText(Localization.Get("leo_075"));
			break;
		case 4:
			m_btnFetch.isEnabled = false;
			SetButtonText(Localization.Get("leo_077"));
			break;
		case 5:
			// Status 5 sets no text here; only pack types 7 and 8 below label it, otherwise the
			// label keeps what it showed before.
			m_btnFetch.isEnabled = false;
			break;
		}
		IAPProxy iAPProxy = GameFacade.Instance.RetrieveProxy("proxy_iap") as IAPProxy;
		GameDataProxy gameDataProxy = GameFacade.Instance.RetrieveProxy("proxy_game_data") as GameDataProxy;
		ProfileProxy profileProxy = GameFacade.Instance.RetrieveProxy("proxy_profile") as ProfileProxy;
		// For pack types 1 and 4 at status 1, the store price of the pack's IAP sku replaces the
		// text chosen above, so this must run after the status switch.
		if ((giftPackVO.m_type.m_value == 1 || giftPackVO.m_type.m_value == 4) && status == 1)
		{
			IapItemVO itemBySku = iAPProxy.GetItemBySku(giftPackVO.m_idIAP);
			SetButtonText(itemBySku.m_priceDisplay);
		}
		if (giftPackVO.m_type.m_value == 7 && (status == 2 || status == 5))
		{
			// Types 7 and 8 at status 2 or 5 show m_param behind nine leading spaces; the matching
			// stub icon is enabled further down unless status is 3.
			SetButtonText("         " + giftPackVO.m_param);
		}
		if (giftPackVO.m_type.m_value == 8 && (status == 2 || status == 5))
		{
			SetButtonText("         " + giftPackVO.m_param);
		}
		// The extra label and both stub icons are hidden first, so a card reused for another pack
		// type does not keep them.
		m_addDayLabel.gameObject.SetActive(false);
		m_iconTicketStub.SetActive(false);
		m_iconSockStub.SetActive(false);
		// Types 0 and 1 clear the description; types not listed here, such as 3, leave the
		// previous text in place.
		switch (giftPackVO.m_type.m_value)
		{
		case 0:
			m_txtBoxDesc.text = "";
			break;
		case 1:
			m_txtBoxDesc.text = "";
			break;
		case 2:
			m_txtBoxDesc.text = Localization.Get("leo_078");
			break;
		case 4:
		{
			m_txtBoxDesc.text = Localization.Get("leo_143");
			m_addDayLabel.gameObject.SetActive(true);
			if (status == 1)
			{
				// At status 1 the label shows a fixed 30. Otherwise it shows the value from
				// GetGiftPackExtraStatus for this pack. The prefix is "/" under simplified Chinese
				// and "x" otherwise.
				m_addDayLabel.text = (LocalizeMgr.SharedInstance.IsSChinese ? "/30" : "x30");
				break;
			}
			GiftPackProxy giftPackProxy = GameFacade.Instance.RetrieveProxy("proxy_gift_pack") as GiftPackProxy;
			m_addDayLabel.text = (LocalizeMgr.SharedInstance.IsSChinese ? "/" : "x") + giftPackProxy.GetGiftPackExtraStatus(giftPackVO.m_id);
			break;
		}
		case 5:
		{
			// Shortfall of purchased gems against m_param: m_param 100 with 30 purchased gives 70
			// in the leo_079 text. At 0 or below the description is empty.
			int remainingPurchaseGem = giftPackVO.m_param - (int)profileProxy.PROFILE_VO.m_purchaseGemCount;
			m_txtBoxDesc.text = ((remainingPurchaseGem <= 0) ? "" : string.Format(Localization.Get("leo_079"), remainingPurchaseGem));
			break;
		}
		case 6:
		{
			// Same rule as type 5, but measured against gems used.
			int remainingUseGem = giftPackVO.m_param - (int)profileProxy.PROFILE_VO.m_useGemCount;
			m_txtBoxDesc.text = ((remainingUseGem <= 0) ? "" : string.Format(Localization.Get("leo_080"), remainingUseGem));
			break;
		}
		case 7:
			m_txtBoxDesc.text = Localization.Get("text_668");
			if (status != 3)
			{
				m_iconTicketStub.SetActive(true);
			}
			break;
		case 8:
			m_txtBoxDesc.text = Localization.Get("text_677");
			if (status != 3)
			{
				m_iconSockStub.SetActive(true);
			}
			break;
		}
		// Every slot is hidden and its hint cleared first, so slots the rewards below do not reach
		// stay hidden with an empty hint.
		for (int k = 0; k < m_icons.Length; k++)
		{
			m_icons[k].transform.parent.gameObject.SetActive(false);
			m_hintString[k] = "";
		}
		// Special doctors are indexed by unique ID so that type-19 rewards can look up their
		// rarity; a repeated ID keeps the last entry.
		DoctorVO[] specialDoctors = gameDataProxy.LoadSettingFile("Settings/DefaultDoctors_Sprcial", typeof(DoctorVO[])) as DoctorVO[];
		Dictionary<string, DoctorVO> doctorsById = new Dictionary<string, DoctorVO>();
		DoctorVO[] doctorList = specialDoctors;
		foreach (DoctorVO specialDoctor in doctorList)
		{
			doctorsById[specialDoctor.m_uniqueID] = specialDoctor;
		}
		// iconIndex is the next free slot and advances only for reward types that draw an icon.
		// Doctor rewards are tallied by rarity and drawn after the loop.
		int iconIndex = 0;
		int orangeDoctorCount = 0;
		int purpleDoctorCount = 0;
		for (int l = 0; l < giftPackVO.m_rewards.Length; l++)
		{
			RewardVO rewardVO = giftPackVO.m_rewards[l];
			string iconAtlas = "UIAtlas";
			string iconSprite = "";
			// Only type 47 takes its atlas and sprite from the reward. Every other type loads the
			// default "UIAtlas" into the current slot. This also replaces an atlas that a type 81,
			// 82 or 83 set on this slot during an earlier call.
			if (rewardVO.m_rewardType == 47)
			{
				rewardVO.GetIcon(out iconSprite, out iconAtlas);
			}
			m_icons[iconIndex].atlas = ResourceCache.Load<UIAtlas>("Atlas/" + iconAtlas);
			string sprite = null;
			string atlas = null;
			// Each drawing case shows the slot's parent, sets the sprite, and resizes it to native
			// size with MakePixelPerfect. It then writes the count into the child "number" label,
			// stores the hint and moves to the next slot.
			switch (rewardVO.m_rewardType)
			{
			case 1:
				m_icons[iconIndex].transform.parent.gameObject.SetActive(true);
				m_icons[iconIndex].spriteName = "icon_money";
				m_icons[iconIndex].MakePixelPerfect();
				m_icons[iconIndex].transform.Find("number").GetComponent<UILabel>().text = rewardVO.m_count.ToString();
				m_hintString[iconIndex] = string.Format(Localization.Get("leo_082"), rewardVO.m_count);
				iconIndex++;
				break;
			case 2:
				m_icons[iconIndex].transform.parent.gameObject.SetActive(true);
				m_icons[iconIndex].spriteName = "icon_butter";
				m_icons[iconIndex].MakePixelPerfect();
				m_icons[iconIndex].transform.Find("number").GetComponent<UILabel>().text = rewardVO.m_count.ToString();
				m_hintString[iconIndex] = string.Format(Localization.Get("leo_083"), rewardVO.m_count);
				iconIndex++;
				break;
			case 3:
				m_icons[iconIndex].transform.parent.gameObject.SetActive(true);
				m_icons[iconIndex].spriteName = "can";
				m_icons[iconIndex].MakePixelPerfect();
				m_icons[iconIndex].transform.Find("number").GetComponent<UILabel>().text = rewardVO.m_count.ToString();
				m_hintString[iconIndex] = string.Format(Localization.Get("leo_084"), rewardVO.m_count);
				iconIndex++;
				break;
			// Ticket rewards show the count with a leading plus, and their hint is a fixed text
			// without the count.
			case 10:
				m_icons[iconIndex].transform.parent.gameObject.SetActive(true);
				m_icons[iconIndex].spriteName = "ticket_zpq";
				m_icons[iconIndex].MakePixelPerfect();
				m_icons[iconIndex].transform.Find("number").GetComponent<UILabel>().text = "+" + rewardVO.m_count;
				m_hintString[iconIndex] = Localization.Get("leo_085");
				iconIndex++;
				break;
			case 11:
				m_icons[iconIndex].transform.parent.gameObject.SetActive(true);
				m_icons[iconIndex].spriteName = "ticket_xsq";
				m_icons[iconIndex].MakePixelPerfect();
				m_icons[iconIndex].transform.Find("number").GetComponent<UILabel>().text = "+" + rewardVO.m_count;
				m_hintString[iconIndex] = Localization.Get("leo_086");
				iconIndex++;
				break;
			case 12:
				m_icons[iconIndex].transform.parent.gameObject.SetActive(true);
				m_icons[iconIndex].spriteName = "ticket_dsq";
				m_icons[iconIndex].MakePixelPerfect();
				m_icons[iconIndex].transform.Find("number").GetComponent<UILabel>().text = "+" + rewardVO.m_count;
				m_hintString[iconIndex] = Localization.Get("leo_087");
				iconIndex++;
				break;
			case 13:
				m_icons[iconIndex].transform.parent.gameObject.SetActive(true);
				m_icons[iconIndex].spriteName = "ticket_shq";
				m_icons[iconIndex].MakePixelPerfect();
				m_icons[iconIndex].transform.Find("number").GetComponent<UILabel>().text = "+" + rewardVO.m_count;
				m_hintString[iconIndex] = Localization.Get("leo_088");
				iconIndex++;
				break;
			case 14:
				m_icons[iconIndex].transform.parent.gameObject.SetActive(true);
				m_icons[iconIndex].spriteName = "ticket_xunshiq";
				m_icons[iconIndex].MakePixelPerfect();
				m_icons[iconIndex].transform.Find("number").GetComponent<UILabel>().text = "+" + rewardVO.m_count;
				m_hintString[iconIndex] = Localization.Get("leo_089");
				iconIndex++;
				break;
			case 15:
				m_icons[iconIndex].transform.parent.gameObject.SetActive(true);
				m_icons[iconIndex].spriteName = "ticket_meq";
				m_icons[iconIndex].MakePixelPerfect();
				m_icons[iconIndex].transform.Find("number").GetComponent<UILabel>().text = "+" + rewardVO.m_count;
				m_hintString[iconIndex] = Localization.Get("leo_091");
				iconIndex++;
				break;
			case 16:
				m_icons[iconIndex].transform.parent.gameObject.SetActive(true);
				m_icons[iconIndex].spriteName = "ticket_qgq";
				m_icons[iconIndex].MakePixelPerfect();
				m_icons[iconIndex].transform.Find("number").GetComponent<UILabel>().text = "+" + rewardVO.m_count;
				m_hintString[iconIndex] = Localization.Get("leo_090");
				iconIndex++;
				break;
			case 27:
				m_icons[iconIndex].transform.parent.gameObject.SetActive(true);
				m_icons[iconIndex].spriteName = "ticket_csq";
				m_icons[iconIndex].MakePixelPerfect();
				m_icons[iconIndex].transform.Find("number").GetComponent<UILabel>().text = "+" + rewardVO.m_count;
				m_hintString[iconIndex] = Localization.Get("leo_275");
				iconIndex++;
				break;
			case 28:
				m_icons[iconIndex].transform.parent.gameObject.SetActive(true);
				m_icons[iconIndex].spriteName = "ticket_gmq";
				m_icons[iconIndex].MakePixelPerfect();
				m_icons[iconIndex].transform.Find("number").GetComponent<UILabel>().text = "+" + rewardVO.m_count;
				m_hintString[iconIndex] = Localization.Get("leo_276");
				iconIndex++;
				break;
			case 47:
				m_icons[iconIndex].transform.parent.gameObject.SetActive(true);
				m_icons[iconIndex].spriteName = iconSprite;
				m_icons[iconIndex].MakePixelPerfect();
				m_icons[iconIndex].transform.Find("number").GetComponent<UILabel>().text = "+" + rewardVO.m_count;
				m_hintString[iconIndex] = Localization.Get("leo_323");
				iconIndex++;
				break;
			// Types 17 and 18 leave the number label empty.
			case 17:
				m_icons[iconIndex].transform.parent.gameObject.SetActive(true);
				m_icons[iconIndex].spriteName = "icon_removeAD";
				m_icons[iconIndex].MakePixelPerfect();
				m_icons[iconIndex].transform.Find("number").GetComponent<UILabel>().text = "";
				m_hintString[iconIndex] = Localization.Get("leo_092");
				iconIndex++;
				break;
			case 18:
				m_icons[iconIndex].transform.parent.gameObject.SetActive(true);
				m_icons[iconIndex].spriteName = "icon_adUp";
				m_icons[iconIndex].MakePixelPerfect();
				m_icons[iconIndex].transform.Find("number").GetComponent<UILabel>().text = "";
				m_hintString[iconIndex] = Localization.Get("leo_094");
				iconIndex++;
				break;
			case 8:
				m_icons[iconIndex].transform.parent.gameObject.SetActive(true);
				m_icons[iconIndex].spriteName = "icon_doctor_limit";
				m_icons[iconIndex].MakePixelPerfect();
				m_icons[iconIndex].transform.Find("number").GetComponent<UILabel>().text = "+" + rewardVO.m_count;
				m_hintString[iconIndex] = string.Format(Localization.Get("leo_093"), rewardVO.m_count);
				iconIndex++;
				break;
			// Doctor rewards take no slot here. A target of rarity 3 or 4 in the special-doctor
			// table adds to orangeDoctorCount or purpleDoctorCount. A target missing from the
			// table, or of another rarity, adds nothing.
			case 19:
				if (doctorsById.ContainsKey(rewardVO.m_target))
				{
					DoctorVO doctor = doctorsById[rewardVO.m_target];
					switch (doctor.m_rare)
					{
					case 3:
						orangeDoctorCount++;
						break;
					case 4:
						purpleDoctorCount++;
						break;
					}
				}
				break;
			// Types 81 and 82 replace the default atlas with the reward's own, then force a 117 by
			// 120 size over the native size MakePixelPerfect just set.
			case 81:
				m_icons[iconIndex].transform.parent.gameObject.SetActive(true);
				rewardVO.GetIcon(out sprite, out atlas);
				m_icons[iconIndex].atlas = ResourceCache.Load<UIAtlas>("Atlas/" + atlas);
				m_icons[iconIndex].spriteName = sprite;
				m_icons[iconIndex].MakePixelPerfect();
				m_icons[iconIndex].transform.Find("number").GetComponent<UILabel>().text = string.Format("+{0}", rewardVO.m_count);
				m_icons[iconIndex].height = 120;
				m_icons[iconIndex].width = 117;
				m_hintString[iconIndex] = Localization.Get("text_681");
				iconIndex++;
				break;
			case 82:
				m_icons[iconIndex].transform.parent.gameObject.SetActive(true);
				rewardVO.GetIcon(out sprite, out atlas);
				m_icons[iconIndex].atlas = ResourceCache.Load<UIAtlas>("Atlas/" + atlas);
				m_icons[iconIndex].spriteName = sprite;
				m_icons[iconIndex].MakePixelPerfect();
				m_icons[iconIndex].transform.Find("number").GetComponent<UILabel>().text = string.Format("+{0}", rewardVO.m_count);
				m_icons[iconIndex].height = 120;
				m_icons[iconIndex].width = 117;
				m_hintString[iconIndex] = Localization.Get("text_682");
				iconIndex++;
				break;
			case 83:
			{
				m_icons[iconIndex].transform.parent.gameObject.SetActive(true);
				rewardVO.GetIcon(out sprite, out atlas);
				m_icons[iconIndex].atlas = ResourceCache.Load<UIAtlas>("Atlas/" + atlas);
				m_icons[iconIndex].spriteName = sprite;
				m_icons[iconIndex].transform.Find("number").GetComponent<UILabel>().text = string.Format("+{0}", rewardVO.m_count);
				m_icons[iconIndex].MakePixelPerfect();
				m_hintString[iconIndex] = Localization.Get("text_683");
				// The icon is shrunk to 0.78 and its number child enlarged by 1.282, about 1 /
				// 0.78, so the number keeps roughly its unscaled size (0.78 × 1.282 ≈ 1.0). The
				// number is placed at (70, -57).
				Transform transform = m_icons[iconIndex].transform.Find("number").transform;
				m_icons[iconIndex].transform.localScale = Vector3.one * 0.78f;
				transform.transform.localScale = 1.282f * Vector3.one;
				transform.localPosition = new Vector3(70f, -57f, 0f);
				iconIndex++;
				break;
			}
			// The sprite is chosen by m_count 0 to 4, and the label always reads +1. The hint uses
			// m_count + 1, e.g. m_count 2 picks icon_rare_doctor2 with 3 in the text. Other counts
			// keep the slot's previous sprite.
			case 26:
				m_icons[iconIndex].transform.parent.gameObject.SetActive(true);
				switch (rewardVO.m_count)
				{
				case 0:
					m_icons[iconIndex].spriteName = "icon_rare_doctor0";
					break;
				case 1:
					m_icons[iconIndex].spriteName = "icon_rare_doctor1";
					break;
				case 2:
					m_icons[iconIndex].spriteName = "icon_rare_doctor2";
					break;
				case 3:
					m_icons[iconIndex].spriteName = "icon_rare_doctor3";
					break;
				case 4:
					m_icons[iconIndex].spriteName = "icon_rare_doctor4";
					break;
				}
				m_icons[iconIndex].MakePixelPerfect();
				m_icons[iconIndex].transform.Find("number").GetComponent<UILabel>().text = "+1";
				m_hintString[iconIndex] = string.Format(Localization.Get("text_630"), rewardVO.m_count + 1);
				iconIndex++;
				break;
			// These types draw nothing and take no slot; a type not listed in the switch behaves
			// the same.
			case 4:
				break;
			case 5:
				break;
			case 6:
				break;
			case 7:
				break;
			case 9:
				break;
			case 20:
				break;
			case 21:
				break;
			case 22:
				break;
			case 23:
				break;
			case 24:
				break;
			case 25:
				break;
			}
			// The loop stops once every slot is filled, so the rewards after that point, doctor
			// rewards included, are not counted.
			if (iconIndex >= m_icons.Length)
			{
				break;
			}
		}
		// Tallied doctors take the next free slots, orange before purple, and are skipped when no
		// slot remains.
		if (orangeDoctorCount > 0 && iconIndex < m_icons.Length)
		{
			m_icons[iconIndex].transform.parent.gameObject.SetActive(true);
			m_icons[iconIndex].spriteName = "icon_rare_doctor3";
			m_icons[iconIndex].MakePixelPerfect();
			m_icons[iconIndex].transform.Find("number").GetComponent<UILabel>().text = "+" + orangeDoctorCount;
			m_hintString[iconIndex] = string.Format(Localization.Get("leo_095"), orangeDoctorCount);
			iconIndex++;
		}
		if (purpleDoctorCount > 0 && iconIndex < m_icons.Length)
		{
			m_icons[iconIndex].transform.parent.gameObject.SetActive(true);
			m_icons[iconIndex].spriteName = "icon_rare_doctor4";
			m_icons[iconIndex].MakePixelPerfect();
			m_icons[iconIndex].transform.Find("number").GetComponent<UILabel>().text = "+" + purpleDoctorCount;
			m_hintString[iconIndex] = string.Format(Localization.Get("leo_096"), purpleDoctorCount);
			iconIndex++;
		}
		// m_foods needs at least three entries, one per food sprite.
		m_foodA.spriteName = giftPackVO.m_foods[0];
		m_foodB.spriteName = giftPackVO.m_foods[1];
		m_foodC.spriteName = giftPackVO.m_foods[2];
		m_foodA.MakePixelPerfect();
		m_foodB.MakePixelPerfect();
		m_foodC.MakePixelPerfect();
		// Only these three pack IDs map to a remote-config discount key; every other pack hides
		// the badge.
		string discountKey = "";
		if (giftPackVO.m_id == "GiftpackVO2")
		{
			discountKey = "DiscountGiftpack2";
		}
		else if (giftPackVO.m_id == "GiftpackVO3")
		{
			discountKey = "DiscountGiftpack3";
		}
		else if (giftPackVO.m_id == "GiftpackVO6")
		{
			discountKey = "DiscountGiftpack6";
		}
		if (!string.IsNullOrEmpty(discountKey) && status == 1)
		{
			RemoteConfigProxy remoteConfigProxy = GameFacade.Instance.RetrieveProxy("proxy_remote_config") as RemoteConfigProxy;
			int numParam1ToInt = remoteConfigProxy.GetNumParam1ToInt(discountKey);
			// The badge shows only for values 1 to 99, e.g. 30 shows "-30%"; 0 or 100 and above
			// hide it.
			if (numParam1ToInt > 0 && numParam1ToInt < 100)
			{
				m_iconDiscount.SetActive(true);
				m_discountLabel.text = string.Format("-{0}%", numParam1ToInt);
			}
			else
			{
				m_iconDiscount.SetActive(false);
			}
		}
		else
		{
			m_iconDiscount.SetActive(false);
		}
	}

	public void SetButtonText(string text)
	{
		m_txtBtn.text = text;
	}

	/// <summary>
	/// ON_FETCH_CALLBACK must be assigned before this runs, since invoking a null delegate throws.
	/// </summary>
	public void onFetch()
	{
		ON_FETCH_CALLBACK(m_giftPackVO);
	}

	public void PressItem1()
	{
		// An unfilled slot gives an empty hint, which clears the hint label.
		m_txtHint.text = m_hintString[0];
	}

	public void PressItem2()
	{
		m_txtHint.text = m_hintString[1];
	}

	public void PressItem3()
	{
		m_txtHint.text = m_hintString[2];
	}

	public void PressItem4()
	{
		m_txtHint.text = m_hintString[3];
	}
}
