/*
 * Runs the east shop screen: a paid shop tab of six items, a real-money gem list with gift packs,
 * a seven-day daily bonus, and a rotating joke caption. Notifications drive it: "32-27" shows the
 * screen and fills the shop list, "01-09" and "01-05" refresh and time the caption, and "01-08"
 * destroys the bonus icons and leaves. Buying checks and spends from the profile proxy, then sends
 * "07-02" with the reward. The caption is a two-stage sequence: refreshSickJoke first types a
 * short talk line and sets m_talkDelay, then refreshRealSickJoke types the joke text once "01-05"
 * has counted that delay down to zero.
 */
using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;

public class EastShopMediator : BaseMediator
{
	public const string TAB_SHOP = "TabShop";

	public const string TAB_GIFT = "TabGift";

	/// <summary>
	/// Countdown to the second caption stage; refreshSickJoke sets it and each "01-05" while shown
	/// subtracts 1, so 0 means no pending joke.
	/// </summary>
	protected float m_talkDelay;

	/// <summary>
	/// Icon objects created by getGiftInfoFromRemote, two per day, kept so DestoryRewardItem can
	/// destroy them.
	/// </summary>
	private List<UnityEngine.GameObject> m_rewardItem;

	public EastShopMediator(UnityEngine.GameObject viewComponent) : base("EastShopUI", viewComponent)
	{
		m_viewObject = viewComponent;
	}

	public override IList<string> ListNotificationInterests()
	{
		return new List<string>
		{
			"32-27", "01-08", "01-05", "01-09"
		};
	}

	public override void HandleNotification(INotification notification)
	{
		string name = notification.Name;
		switch (name)
		{
		case "32-27":
			showUI(true, true);
			refreshShopList();
			break;
		case "01-05":
			// The decrement only runs when the delay is positive, and reaching zero or below fires
			// the joke once. A delay of 2.5 fires on the third "01-05": 2.5, 1.5, 0.5, -0.5.
			if (m_isShow && m_talkDelay > 0f && (m_talkDelay -= 1f) <= 0f)
			{
				m_talkDelay = 0f;
				refreshRealSickJoke();
			}
			break;
		case "01-09":
			if (m_isShow)
			{
				refreshSickJoke();
			}
			break;
		case "01-08":
			DestoryRewardItem();
			returnUI("11-35", true);
			break;
		}
	}

	public override void OnRegister()
	{
		initUI(false, true);
		initProxy(new string[] { "proxy_profile", "proxy_eastworld_mission" });
	}

	/// <summary>
	/// GetEastShopList is asked for num entries and indexed 0..5, so it must return at least six.
	/// Widgets are found by name plus slot index, e.g. "btnBuyItem_3".
	/// </summary>
	protected void refreshShopList()
	{
		BaseContainer panel = m_ui.GetPanel(TAB_SHOP);
		panel.SetEnable(true);
		int num = 6;
		EastShopItemVO[] eastShopList = m_pxEastWorldMissionProxy.GetEastShopList(num);
		for (int i = 0; i < num; i++)
		{
			// A fresh index and _sItem on each pass give every button callback its own item.
			int index = i;
			EastShopItemVO _sItem = eastShopList[index];
			panel.GetWidget<UILabel>("txtName_" + index).text = (string)_sItem.m_shopLabel;
			RewardVO reward = new RewardVO(_sItem.m_itemType, _sItem.m_itemCount);
			RewardIcon widget = panel.GetWidget<RewardIcon>("BuyIcon_" + index);
			widget.SetReward(reward);
			widget.transform.localScale = new UnityEngine.Vector3(1.5f, 1.5f);
			RewardVO reward2 = new RewardVO(_sItem.m_costType, _sItem.m_costCount);
			panel.GetWidget<RewardIcon>("CostItem_" + index).SetReward(reward2);
			EventDelegate.Callback cb = delegate
			{
				buyShopItem(_sItem);
			};
			panel.GetWidget("btnBuyItem_" + index).SetButtonCallback(cb);
		}
	}

	protected bool buyShopItem(EastShopItemVO shopItem)
	{
		bool flag = false;
		bool flag2 = false;
		// Cost type 2 is checked against m_researchPoint but paid through UpdateButter, type 3
		// against gems and type 1 against coins. Currency is spent only when the balance covers
		// the full cost.
		if (shopItem.m_costType == 2)
		{
			if (m_pxProfile.PROFILE_VO.m_researchPoint < shopItem.m_costCount)
			{
				flag = true;
			}
			else
			{
				m_pxProfile.UpdateButter(-shopItem.m_costCount);
			}
		}
		else if (shopItem.m_costType == 3)
		{
			if (m_pxProfile.PROFILE_VO.getGemNum() < shopItem.m_costCount)
			{
				flag2 = true;
			}
			else
			{
				m_pxProfile.SpendMoney(new Price(shopItem.m_costCount, 1));
				m_pxProfile.AddPayDesire(1);
			}
		}
		else if (shopItem.m_costType == 1)
		{
			if (m_pxProfile.PROFILE_VO.m_coin < shopItem.m_costCount)
			{
				flag = true;
			}
			else
			{
				m_pxProfile.UpdateCoin(-shopItem.m_costCount);
			}
		}
		// Research points and coins share one shortage flag, so both lead to "11-17". A gem
		// shortage goes to "01-12" with the cost as text, e.g. 50 becomes "50". The unit text takes
		// the money type of the cost type (coins 1 -> 0, butter 2 -> 2, gems 3 -> 1).
		if (flag2 || flag)
		{
			MsgBoxInfo param = new MsgBoxInfo(Localization.Get("text_225"), string.Format(Localization.Get("text_309"), GameUtils.GetMoneyUnitText(new int[] { 0, 0, 2, 1 }[shopItem.m_costType])));
			if (flag2)
			{
				SendNotification("01-12", param, ((float)shopItem.m_costCount).ToString());
				return false;
			}
			if (flag)
			{
				SendNotification("11-17", param);
				return false;
			}
		}
		// Reached only when no shortage flag is set. The single reward goes out with the source
		// "EastShop".
		RewardVO[] param2 = new RewardVO[1]
		{
			new RewardVO(shopItem.m_itemType, shopItem.m_itemCount)
		};
		SendNotification("07-02", param2, "EastShop");
		return true;
	}

	protected void initEventCallbacks()
	{
		m_ui.GetWidget("btnGetGift").SetButtonCallback(fetchGift);
		m_ui.GetWidget("btnRestorePurchase").SetButtonCallback(restorePurchase);
		m_ui.m_switchCallback = onSwitchTab;
	}

	/// <summary>
	/// Only the shop tab reacts: it logs a "ShowShop" event and adds 2 pay desire, while other tabs
	/// do nothing.
	/// </summary>
	protected void onSwitchTab(int index, string tabName)
	{
		if (tabName == TAB_SHOP)
		{
			SendNotification("17-01", new EventsInfo("ShowShop"));
			m_pxProfile.AddPayDesire(2);
		}
	}

	/// <summary>
	/// Slot prefix "4" or "6" follows the channel's ShopItemCount, and any count other than 4 uses
	/// the six-slot layout. Only items with m_type 0 take slots, numbered in list order, so the
	/// third such item in the six layout fills "txtItemPrice_6_2".
	/// </summary>
	protected void refreshIapUI()
	{
		string text = string.Empty;
		if (GameChannelMgr.SharedInstance.ShopItemCount == 4)
		{
			m_ui.GetWidget("BgItem4").SetEnable(true);
			m_ui.GetWidget("BgItem6").SetEnable(false);
			text = "4";
		}
		else
		{
			m_ui.GetWidget("BgItem4").SetEnable(false);
			m_ui.GetWidget("BgItem6").SetEnable(true);
			text = "6";
		}
		int num = 0;
		foreach (IapItemVO item_ in m_pxIAP.ITEM_LIST)
		{
			if (item_.m_type == 0)
			{
				string childId = text + "_" + num;
				m_ui.GetWidget("txtItemPrice_" + childId).SetValue(item_.m_priceDisplay);
				m_ui.GetWidget("txtGemCount_" + childId).SetValue("+" + item_.m_paramInt);
				bool flag = !string.IsNullOrEmpty(item_.m_discountInfo);
				m_ui.GetWidget("discount_" + childId).SetEnable(flag);
				if (flag)
				{
					m_ui.GetWidget("txtDiscount_" + childId).SetValue(item_.m_discountInfo);
				}
				// The sku is copied into a per-item local so each buy button's callback sends its
				// own sku.
				string sku = item_.m_sku;
				EventDelegate.Callback cb = delegate
				{
					SendNotification("15-01", null, sku);
					SendNotification("17-01", new EventsInfo("ClickItem", sku));
				};
				m_ui.GetWidget("btnBuyItem_" + childId).SetButtonCallback(cb);
				num++;
			}
		}
		RefreshGiftPackStatues();
		m_ui.GetWidget("btnFreeGem").SetEnable(GameChannelMgr.SharedInstance.AllowRewardedWall);
	}

	/// <summary>
	/// Chooses between gift-pack node 0, node 1 or neither, writing each text to both its P and L
	/// widget. Node 0 shows while "GiftpackVO4" has a status other than 3, with leo_250 for status
	/// 2 and leo_137 otherwise. Once VO4 is at 3, node 1 shows the first pack in the channel's
	/// five-pack sequence whose status is not 3, and both nodes hide when all five are at 3.
	/// </summary>
	private void RefreshGiftPackStatues()
	{
		if (!GameChannelMgr.SharedInstance.AllowGiftpack)
		{
			m_ui.GetWidget("GiftPackNode0").SetEnable(false);
			m_ui.GetWidget("GiftPackNode1").SetEnable(false);
		}
		else if (m_pxGiftPack.GetGiftPackStatus("GiftpackVO4") == 2)
		{
			m_ui.GetWidget("GiftPackNode0").SetEnable(true);
			m_ui.GetWidget("GiftPackNode1").SetEnable(false);
			GiftpackVO giftPackById = m_pxGiftPack.GetGiftPackById("GiftpackVO4");
			string val = string.Format(Localization.Get("leo_250"), giftPackById.m_dispalyName);
			m_ui.GetWidget("txtPack1DescP").SetValue(val);
			m_ui.GetWidget("txtPack1DescL").SetValue(val);
			m_ui.GetWidget("gift_noADP").SetEnable(true);
			m_ui.GetWidget("gift_noADL").SetEnable(true);
			m_ui.GetWidget("gift_canP").SetEnable(false);
			m_ui.GetWidget("gift_canL").SetEnable(false);
		}
		else if (m_pxGiftPack.GetGiftPackStatus("GiftpackVO4") != 3)
		{
			m_ui.GetWidget("GiftPackNode0").SetEnable(true);
			m_ui.GetWidget("GiftPackNode1").SetEnable(false);
			string val2 = Localization.Get("leo_137");
			m_ui.GetWidget("txtPack1DescP").SetValue(val2);
			m_ui.GetWidget("txtPack1DescL").SetValue(val2);
			m_ui.GetWidget("gift_noADP").SetEnable(true);
			m_ui.GetWidget("gift_noADL").SetEnable(true);
			m_ui.GetWidget("gift_canP").SetEnable(false);
			m_ui.GetWidget("gift_canL").SetEnable(false);
		}
		else if (GameChannelMgr.SharedInstance.UseGlobalGiftpack && m_pxGiftPack.GetGiftPackStatus("GiftpackVO7") == 3 && m_pxGiftPack.GetGiftPackStatus("GiftpackVO8") == 3 && m_pxGiftPack.GetGiftPackStatus("GiftpackVO9") == 3 && m_pxGiftPack.GetGiftPackStatus("GiftpackVO20") == 3 && m_pxGiftPack.GetGiftPackStatus("GiftpackVO21") == 3)
		{
			m_ui.GetWidget("GiftPackNode0").SetEnable(false);
			m_ui.GetWidget("GiftPackNode1").SetEnable(false);
		}
		else if (!GameChannelMgr.SharedInstance.UseGlobalGiftpack && m_pxGiftPack.GetGiftPackStatus("GiftpackVO7") == 3 && m_pxGiftPack.GetGiftPackStatus("GiftpackVO8") == 3 && m_pxGiftPack.GetGiftPackStatus("GiftpackVO9") == 3 && m_pxGiftPack.GetGiftPackStatus("GiftpackV13") == 3 && m_pxGiftPack.GetGiftPackStatus("GiftpackV14") == 3)
		{
			m_ui.GetWidget("GiftPackNode0").SetEnable(false);
			m_ui.GetWidget("GiftPackNode1").SetEnable(false);
		}
		else
		{
			m_ui.GetWidget("GiftPackNode0").SetEnable(false);
			m_ui.GetWidget("GiftPackNode1").SetEnable(true);
			// The all-at-3 cases above return early, so by here one pack in the active sequence is
			// not at 3 and the search sets a name.
			string empty = string.Empty;
			if (GameChannelMgr.SharedInstance.UseGlobalGiftpack)
			{
				if (m_pxGiftPack.GetGiftPackStatus("GiftpackVO7") != 3)
				{
					empty = "GiftpackVO7";
				}
				else if (m_pxGiftPack.GetGiftPackStatus("GiftpackVO8") != 3)
				{
					empty = "GiftpackVO8";
				}
				else if (m_pxGiftPack.GetGiftPackStatus("GiftpackVO9") != 3)
				{
					empty = "GiftpackVO9";
				}
				else if (m_pxGiftPack.GetGiftPackStatus("GiftpackVO20") != 3)
				{
					empty = "GiftpackVO20";
				}
				else if (m_pxGiftPack.GetGiftPackStatus("GiftpackVO21") != 3)
				{
					empty = "GiftpackVO21";
				}
			}
			else if (m_pxGiftPack.GetGiftPackStatus("GiftpackVO7") != 3)
			{
				empty = "GiftpackVO7";
			}
			else if (m_pxGiftPack.GetGiftPackStatus("GiftpackVO8") != 3)
			{
				empty = "GiftpackVO8";
			}
			else if (m_pxGiftPack.GetGiftPackStatus("GiftpackVO9") != 3)
			{
				empty = "GiftpackVO9";
			}
			else if (m_pxGiftPack.GetGiftPackStatus("GiftpackV13") != 3)
			{
				empty = "GiftpackV13";
			}
			else if (m_pxGiftPack.GetGiftPackStatus("GiftpackV14") != 3)
			{
				empty = "GiftpackV14";
			}
			if (!string.IsNullOrEmpty(empty))
			{
				GiftpackVO giftPackById2 = m_pxGiftPack.GetGiftPackById(empty);
				// The first reward count fills the Gem labels and the second fills the Coin
				// labels, so the pack needs at least two rewards.
				int count = giftPackById2.m_rewards[0].m_count;
				m_ui.GetWidget("txtPack2GemP").SetValue(count.ToString());
				m_ui.GetWidget("txtPack2GemL").SetValue(count.ToString());
				int count2 = giftPackById2.m_rewards[1].m_count;
				m_ui.GetWidget("txtPack2CoinP").SetValue(count2.ToString());
				m_ui.GetWidget("txtPack2CoinL").SetValue(count2.ToString());
				if (m_pxGiftPack.GetGiftPackStatus(empty) == 2)
				{
					string val3 = string.Format(Localization.Get("leo_250"), giftPackById2.m_dispalyName);
					m_ui.GetWidget("txtPack2DescP").SetValue(val3);
					m_ui.GetWidget("txtPack2DescL").SetValue(val3);
				}
				else
				{
					// Gems still to buy, clamped at zero: m_param 500 with 120 purchased shows
					// 380, and with 600 purchased shows 0 rather than -100.
					int remain = Mathf.RoundToInt(giftPackById2.m_param - m_pxProfile.PROFILE_VO.m_purchaseGemCount);
					remain = Mathf.Max(0, remain);
					string val4 = string.Format("[{0}]: ", giftPackById2.m_dispalyName) + string.Format(Localization.Get("leo_079"), remain);
					m_ui.GetWidget("txtPack2DescP").SetValue(val4);
					m_ui.GetWidget("txtPack2DescL").SetValue(val4);
				}
			}
		}
	}

	/// <summary>
	/// Builds the icons first and then marks each day. Days before GetCurDay show true, the current
	/// day shows whether today is fetched, and later days show false. With curDay 3 and nothing
	/// fetched, days 1 and 2 are true and days 3 to 7 are false.
	/// </summary>
	protected void refreshGiftUI()
	{
		getGiftInfoFromRemote();
		m_ui.GetWidget("btnGetGift").SetButtonEnable(!m_pxDailyBonus.TodayFetched());
		m_ui.GetWidget<UITable>("table").repositionNow = true;
		int curDay = m_pxDailyBonus.GetCurDay();
		for (int i = 1; i <= 7; i++)
		{
			IAutoWidget widget = m_ui.GetWidget("GiftDay" + i);
			if (i == curDay)
			{
				widget.SetValue(m_pxDailyBonus.TodayFetched());
			}
			else
			{
				widget.SetValue(i < curDay);
			}
		}
	}

	protected void getGiftInfoFromRemote()
	{
		if (m_rewardItem == null)
		{
			m_rewardItem = new List<UnityEngine.GameObject>();
		}
		// Clearing drops the list's references only; DestoryRewardItem does the destroying.
		m_rewardItem.Clear();
		DailyBonusVO dailyBonusVO = m_pxSave.m_allSavedata.m_dailyBonusVO;
		for (int i = 0; i < 7; i++)
		{
			// The remote key "DailyBonusN" overrides the saved entry, and the saved text is passed
			// as the fallback. The result is written back into save data before being parsed as a
			// JSON reward list, of which only the first reward is used.
			dailyBonusVO.DailyBouns[i] = m_pxRemoteConfig.GetRemoteText("DailyBonus" + (i + 1), dailyBonusVO.DailyBouns[i]);
			RewardVO rewardVO = JsonTool.Deserialize<List<RewardVO>>(dailyBonusVO.DailyBouns[i])[0];
			string prefabId = string.Empty;
			// Type 3 picks a prefab by amount: a count of 12 loads "DailyBounsItem3_2" and 5 loads
			// "DailyBounsItem3_1". Other types use the bare type number, such as
			// "DailyBounsItem7".
			if (rewardVO.m_rewardType == 3)
			{
				if (rewardVO.m_count >= 10)
				{
					prefabId = "3_2";
				}
				else
				{
					prefabId = "3_1";
				}
			}
			else
			{
				prefabId = rewardVO.m_rewardType.ToString();
			}
			UnityEngine.GameObject gameObject = ObjectPool.SharedInstance.CreateGO("Prefabs/UI/DailyBouns/DailyBounsItem" + prefabId, "GameUI", null, true);
			gameObject.transform.parent = m_ui.GetWidget<Transform>("GiftDay" + (i + 1)).transform.Find("Bg");
			gameObject.transform.localPosition = UnityEngine.Vector3.zero;
			gameObject.transform.localScale = UnityEngine.Vector3.one;
			// Only the normal copy has its icon material cleared; the copy under GrayBg keeps the
			// prefab's material.
			gameObject.transform.Find("Icon").GetComponent<UI2DSprite>().material = null;
			UnityEngine.GameObject grayObject = ObjectPool.SharedInstance.CreateGO("Prefabs/UI/DailyBouns/DailyBounsItem" + prefabId, "GameUI", null, true);
			grayObject.transform.parent = m_ui.GetWidget<Transform>("GiftDay" + (i + 1)).transform.Find("GrayBg");
			grayObject.transform.localPosition = UnityEngine.Vector3.zero;
			grayObject.transform.localScale = UnityEngine.Vector3.one;
			m_rewardItem.Add(gameObject);
			m_rewardItem.Add(grayObject);
			int rewardType = rewardVO.m_rewardType;
			switch (rewardType)
			{
			case 10:
				// Types 10 to 16, 27 and 28 each format their own text with a fixed 1. Type 26
				// shows m_count + 1, types 30 to 32 show a looked-up display name, and any other
				// type shows the raw count.
				m_ui.GetWidget("txtQuantity" + (i + 1)).SetValue(string.Format(Localization.Get("text_521"), 1));
				break;
			case 11:
				m_ui.GetWidget("txtQuantity" + (i + 1)).SetValue(string.Format(Localization.Get("text_525"), 1));
				break;
			case 12:
				m_ui.GetWidget("txtQuantity" + (i + 1)).SetValue(string.Format(Localization.Get("text_526"), 1));
				break;
			case 13:
				m_ui.GetWidget("txtQuantity" + (i + 1)).SetValue(string.Format(Localization.Get("text_527"), 1));
				break;
			case 14:
				m_ui.GetWidget("txtQuantity" + (i + 1)).SetValue(string.Format(Localization.Get("text_528"), 1));
				break;
			case 15:
				m_ui.GetWidget("txtQuantity" + (i + 1)).SetValue(string.Format(Localization.Get("text_530"), 1));
				break;
			case 16:
				m_ui.GetWidget("txtQuantity" + (i + 1)).SetValue(string.Format(Localization.Get("text_533"), 1));
				break;
			case 27:
				m_ui.GetWidget("txtQuantity" + (i + 1)).SetValue(string.Format(Localization.Get("text_634"), 1));
				break;
			case 28:
				m_ui.GetWidget("txtQuantity" + (i + 1)).SetValue(string.Format(Localization.Get("text_635"), 1));
				break;
			case 26:
			{
				string val = string.Format(Localization.Get("lzl_289"), rewardVO.m_count + 1);
				m_ui.GetWidget("txtQuantity" + (i + 1)).SetValue(val);
				break;
			}
			case 33:
				m_ui.GetWidget("txtQuantity" + (i + 1)).SetValue(Localization.Get("text_133"));
				break;
			case 30:
				m_ui.GetWidget("txtQuantity" + (i + 1)).SetValue((string)m_pxDoctor.GetClothingGroupByID(rewardVO.m_target.GetOriginalString()).m_displayName);
				break;
			case 31:
				m_ui.GetWidget("txtQuantity" + (i + 1)).SetValue((string)m_pxDoctor.GetFaceByID(rewardVO.m_target.GetOriginalString()).m_displayName);
				break;
			case 32:
				m_ui.GetWidget("txtQuantity" + (i + 1)).SetValue((string)m_pxHospital.GetItemGarnishByID((string)rewardVO.m_target).m_displayName);
				break;
			default:
				m_ui.GetWidget("txtQuantity" + (i + 1)).SetValue(rewardVO.m_count.ToString());
				break;
			}
		}
	}

	private void DestoryRewardItem()
	{
		if (m_rewardItem == null)
		{
			return;
		}
		foreach (UnityEngine.GameObject item in m_rewardItem)
		{
			UnityEngine.Object.Destroy(item);
		}
	}

	/// <summary>
	/// Destroys the bonus icons and leaves through "11-35" before FetchBonus records the claim.
	/// </summary>
	protected void fetchGift()
	{
		DestoryRewardItem();
		returnUI("11-35", true);
		m_pxDailyBonus.FetchBonus();
	}

	protected void restorePurchase()
	{
		m_pxIAP.CheckUnfinishedOrder();
	}

	/// <summary>
	/// True when the mission board has a sub-mission whose m_value is 23 and whose progress is
	/// still 0. An empty or null id returns false without a lookup.
	/// </summary>
	protected bool hasFreshJokeMission(string missionId)
	{
		if (string.IsNullOrEmpty(missionId))
		{
			return false;
		}
		MissionBoardVO missionById = m_pxMission.GetMissionById(missionId);
		for (int i = 0; i < missionById.m_missions.Length; i++)
		{
			if (missionById.m_missions[i].m_value == 23 && m_pxMission.GetSubMissionProgress(missionById, i) == 0)
			{
				return true;
			}
		}
		return false;
	}

	protected void refreshSickJoke()
	{
		// A screen no wider than it is tall uses the P caption, otherwise the L caption.
		string name = (UnityEngine.Screen.width <= UnityEngine.Screen.height) ? "txtSickJokeP" : "txtSickJokeL";
		m_ui.GetPanel(TAB_SHOP).GetWidget(name).SetValue(string.Empty);
		// m_lastShowSickJokeTime counts seconds from STANDARD_TIME. A new talk line and joke are
		// picked only when its hour differs from the current hour.
		DateTime dateTime = GameDefines.STANDARD_TIME.AddSeconds(m_pxProfile.PROFILE_VO.m_lastShowSickJokeTime);
		DateTime now = DateTime.Now;
		bool missionTriggered = false;
		// missionTriggered makes sure the 20/1 mission trigger is sent at most once per call,
		// whether a fresh mission or a new hour causes it.
		if (hasFreshJokeMission(m_pxMission.CUR_MAINLINE_MISSION) || hasFreshJokeMission(m_pxMission.CUR_URGENCY_MISSION))
		{
			SendNotification("22-01", new MissionTriggerVO(20, 1));
			missionTriggered = true;
		}
		if (dateTime.Hour != now.Hour)
		{
			m_pxProfile.PROFILE_VO.m_lastShowSickJokeTime = m_pxProfile.PROFILE_VO.m_time;
			string lastShowSickJokeID = m_pxProfile.PROFILE_VO.m_lastShowSickJokeID;
			string jokeId = lastShowSickJokeID;
			while (lastShowSickJokeID == jokeId)
			{
				// The roll covers both lists as one range. With 10 jokes and 4 extra jokes, roll 7
				// picks SICK_JOKES[7] and roll 12 picks EX_SICK_JOKES[2]. Rolling repeats until
				// the id differs from the last one shown.
				int jokeCount = m_pxNarrative.SICK_JOKES.Count + m_pxNarrative.EX_SICK_JOKES.Count;
				int roll = UnityEngine.Random.Range(0, jokeCount);
				if (roll < m_pxNarrative.SICK_JOKES.Count)
				{
					jokeId = m_pxNarrative.SICK_JOKES[roll].m_id;
				}
				else
				{
					jokeId = m_pxNarrative.EX_SICK_JOKES[roll - m_pxNarrative.SICK_JOKES.Count].m_id;
				}
			}
			m_pxProfile.PROFILE_VO.m_lastShowSickJokeID = jokeId;
			string[] talkKeys = new string[8]
			{
				"leo_107", "leo_108", "leo_109", "leo_110", "leo_111", "leo_112", "leo_113", "leo_114"
			};
			m_pxProfile.PROFILE_VO.m_lastShowSickJokeTalk = talkKeys[UnityEngine.Random.Range(0, talkKeys.Length)];
			if (!missionTriggered)
			{
				SendNotification("22-01", new MissionTriggerVO(20, 1));
			}
		}
		// The first stage shows the stored talk line, not the joke.
		string talk = Localization.Get(m_pxProfile.PROFILE_VO.m_lastShowSickJokeTalk);
		GameObject gameObject = m_ui.GetPanel(TAB_SHOP).GetWidget<Transform>(name).gameObject;
		// The object is turned off, its old TypewriterEffect destroyed and a new one added before
		// turning it back on, so typing restarts from the start of the new text.
		gameObject.SetActive(false);
		TypewriterEffect typewriterEffect = gameObject.GetComponent<TypewriterEffect>();
		if (typewriterEffect != null)
		{
			UnityEngine.Object.Destroy(typewriterEffect);
		}
		m_ui.GetPanel(TAB_SHOP).GetWidget(name).SetValue(talk);
		typewriterEffect = gameObject.AddComponent<TypewriterEffect>();
		typewriterEffect.charsPerSecond = ((!LocalizeMgr.SharedInstance.IsEastAsiaLanguage) ? 60 : 20);
		typewriterEffect.fadeInTime = 0.15f;
		// The delay is typing time plus 1.5. A 90-character line at 60 chars per second gives 3.0,
		// which "01-05" counts down in three steps.
		m_talkDelay = (float)talk.Length / (float)typewriterEffect.charsPerSecond + 1.5f;
		gameObject.SetActive(true);
	}

	protected void refreshRealSickJoke()
	{
		string name = (UnityEngine.Screen.width <= UnityEngine.Screen.height) ? "txtSickJokeP" : "txtSickJokeL";
		m_ui.GetPanel(TAB_SHOP).GetWidget(name).SetValue(string.Empty);
		string text = null;
		// The id is searched in SICK_JOKES first and in EX_SICK_JOKES only if nothing matched; the
		// last match in a list wins.
		foreach (SickJokeVO item in m_pxNarrative.SICK_JOKES)
		{
			if (item.m_id == m_pxProfile.PROFILE_VO.m_lastShowSickJokeID)
			{
				text = (string)item.m_joke;
			}
		}
		if (text == null)
		{
			foreach (ExSickJokeVO item2 in m_pxNarrative.EX_SICK_JOKES)
			{
				if (item2.m_id == m_pxProfile.PROFILE_VO.m_lastShowSickJokeID)
				{
					text = (string)item2.m_joke;
				}
			}
		}
		GameObject gameObject = m_ui.GetPanel(TAB_SHOP).GetWidget<Transform>(name).gameObject;
		gameObject.SetActive(false);
		TypewriterEffect typewriterEffect = gameObject.GetComponent<TypewriterEffect>();
		if (typewriterEffect != null)
		{
			UnityEngine.Object.Destroy(typewriterEffect);
		}
		m_ui.GetPanel(TAB_SHOP).GetWidget(name).SetValue(text);
		typewriterEffect = gameObject.AddComponent<TypewriterEffect>();
		typewriterEffect.charsPerSecond = ((!LocalizeMgr.SharedInstance.IsEastAsiaLanguage) ? 60 : 20);
		typewriterEffect.fadeInTime = 0.15f;
		gameObject.SetActive(true);
	}
}
