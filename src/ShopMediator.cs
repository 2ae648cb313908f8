/*
 * Drives the shop screen: HandleNotification routes the notifications listed in
 * ListNotificationInterests to refreshes of the purchase grid, the gift-pack panel, the seven-day
 * daily bonus row and a rotating joke text. Opening with "11-34" shows the UI, binds the button
 * callbacks, rebuilds the daily reward icons and shows the tab named in the notification type.
 * "01-08" or the claim button destroys those icons and leaves. The joke runs in two stages that
 * share m_talkDelay: refreshSickJoke types a talk line and sets the delay, then "01-05"
 * notifications count it down until refreshRealSickJoke types the joke whose id is stored in the
 * profile.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class ShopMediator : BaseMediator {
    #region CONST VALUES
    /// <summary>
    /// Tab names are compared with the notification type and with the switched tab name, and
    /// TAB_SHOP is also the panel key for the joke widgets.
    /// </summary>
    public const string TAB_SHOP = "TabShop";
    public const string TAB_GIFT = "TabGift";
    #endregion

    #region MEMBER VARIABLES
    /// <summary>
    /// Set by refreshSickJoke to the typing time plus 1.5, and lowered by one on each "01-05" while
    /// shown. For example, 30 characters at 60 per second gives 0.5 + 1.5 = 2, so the second tick
    /// reaches 0 and shows the joke.
    /// </summary>
    protected float m_talkDelay;
    /// <summary>
    /// Daily bonus icon objects built by getGiftInfoFromRemote, two per day (normal and gray), so
    /// 14 after a full build. DestoryRewardItem destroys them.
    /// </summary>
    private List<UnityEngine.GameObject> m_rewardItem;
    #endregion

    #region CONSTRUCTORS
    /// <summary>
    /// Registers under the name "ShopUI" and keeps the view object for the UI setup.
    /// </summary>
    public ShopMediator(UnityEngine.GameObject viewComponent)
        : base("ShopUI", viewComponent) {
        m_viewObject = viewComponent;
    }
    #endregion

    #region METHODS
    /// <summary>
    /// Only names returned here reach HandleNotification, so a case added to the switch without its
    /// name here never runs.
    /// </summary>
    public override IList<string> ListNotificationInterests() {
        return new List<string>{
            "11-34",
            "10-10",
            "01-18",
            "15-02",
            "01-08",
            "01-05",
            "01-09",
            "10-18",
            "10-15",
            "11-122",
            "11-123"
        };
    }

    public override void HandleNotification(PureMVC.Interfaces.INotification notification) {
        switch (notification.Name) {
            // Prices and daily bonus state are refreshed before refreshIapUI and refreshGiftUI
            // read them. Callbacks are rebound on every opening, and the notification type is the
            // tab name passed to ShowTab.
            case "11-34":
                showUI();
                m_pxIAP.FetchItemPrice();
                m_pxDailyBonus.RefreshDailyBonus();
                SendNotification("25-02", "activeshop");
                initEventCallbacks();
                refreshIapUI();
                refreshGiftUI();
                // Only an opening on the shop tab sends the "ShowShop" event, restores purchases
                // and adds 2 pay desire. Opening on the gift tab skips all three.
                if (notification.Type == TAB_SHOP) {
                    SendNotification("17-01", new EventsInfo("ShowShop", ""));
                    this.restorePurchase();
                    m_pxProfile.AddPayDesire(2);
                }
                refreshSickJoke();
                m_ui.ShowTab(notification.Type);
                m_ui.GetWidget("DiscountLabel").SetEnable(m_pxRemoteConfig.IsEnable("MidAutumnDiscount"));
                break;
            case "10-10":
                if (m_isShow)
                    refreshIapUI();
                break;
            case "10-15":
                m_pxIAP.UpdateIapInfo();
                break;
            case "15-02":
                if (m_isShow)
                    SendNotification(
                        "11-17",
                        new MsgBoxInfo(
                            Localization.Get("text_225"),
                            Localization.Get("text_228"),
                            null,
                            null,
                            false,
                            false
                        )
                    );
                break;
            case "01-05":
                // The countdown runs only while shown and positive, and it clamps at zero. Later
                // ticks then do nothing until refreshSickJoke sets a new delay.
                if (m_isShow && m_talkDelay > 0) {
                    m_talkDelay--;
                    if (m_talkDelay <= 0) {
                        m_talkDelay = 0;
                        this.refreshRealSickJoke();
                    }
                }
                break;
            case "01-09":
                if (m_isShow)
                    this.refreshSickJoke();
                break;
            case "10-18":
                if (m_isShow) {
                    this.RefreshGiftPackStatues();
                }
                break;
            // This case runs whether or not the shop is shown. Only the Amazon and GooglePlay
            // channels reset the default prices and fetch them again.
            case "01-18":
                if (GameChannelMgr.SharedInstance.CurrentChannel == GameChannelMgr.CHANNELS.Amazon
                    || GameChannelMgr.SharedInstance.CurrentChannel == GameChannelMgr.CHANNELS.GooglePlay) {
                    m_pxIAP.SetDefaultPrice();
                    m_pxIAP.FetchItemPrice();
                }
                break;
            case "01-08":
                // Icons are destroyed before leaving, so none stay parented under the day widgets
                // while the screen is away.
                DestoryRewardItem();
                returnUI("11-35");
                break;
            case "11-122":
                // "11-122" hides only a shown screen, and "11-123" resumes only a hidden one.
                if (m_isShow)
                    hideUI();
                break;
            case "11-123":
                if (m_isHide)
                    resumeUI();
                break;
        }
    }

    public override void OnRegister() {
        initUI(false, true);
        initProxy(
            "proxy_profile",
            "proxy_iap",
            "proxy_save_data",
            "proxy_daily_bouns",
            "proxy_remote_config",
            "proxy_bridge",
            "proxy_gift_pack",
            "proxy_narrative",
            "proxy_doctor",
            "proxy_hospital",
            "proxy_mission"
        );
    }

    protected void initEventCallbacks() {
        m_ui.GetWidget("btnGetGift").SetButtonCallback(fetchGift);
        m_ui.GetWidget("btnRestorePurchase").SetButtonCallback(restorePurchase);
        m_ui.GetWidget("btnFreeGem").SetButtonCallback(this.onGetFreeCans);
        // Tab switches made inside the screen go to onSwitchTab.
        m_ui.m_switchCallback = this.onSwitchTab;
    }

    /// <summary>
    /// Switching to the shop tab repeats the event and pay desire of an opening on that tab, but
    /// does not restore purchases. Other tabs do nothing.
    /// </summary>
    protected void onSwitchTab(int index, string tabName) {
        if (tabName == TAB_SHOP) {
            SendNotification("17-01", new EventsInfo("ShowShop", ""));
            m_pxProfile.AddPayDesire(2);
        }
    }

    /// <summary>
    /// Chooses the 4- or 6-slot layout from ShopItemCount, then fills the widgets named with that
    /// prefix and a running index. The index counts only items with m_type 0, so with layout 6 the
    /// third such item fills txtItemPrice_6_2, and items of other types are skipped without
    /// advancing it.
    /// </summary>
    protected void refreshIapUI() {
        string sn;
        if (GameChannelMgr.SharedInstance.ShopItemCount == 4) {
            m_ui.GetWidget("BgItem4").SetEnable(true);
            m_ui.GetWidget("BgItem6").SetEnable(false);
            sn = "4";
        }
        else {
            m_ui.GetWidget("BgItem4").SetEnable(false);
            m_ui.GetWidget("BgItem6").SetEnable(true);
            sn = "6";
        }

        int i = 0;
        foreach (var itemVo in m_pxIAP.ITEM_LIST) {
            if (itemVo.m_type == 0) {
                var itemIdx = sn + "_" + (i);
                m_ui.GetWidget("txtItemPrice_" + itemIdx).SetValue(itemVo.m_priceDisplay);
                m_ui.GetWidget("txtGemCount_" + itemIdx).SetValue("+" + itemVo.m_paramInt);

                // The discount badge and its text appear only when the item has non-empty discount
                // info.
                var isDis = !string.IsNullOrEmpty(itemVo.m_discountInfo);
                m_ui.GetWidget("discount_" + itemIdx).SetEnable(isDis);
                if (isDis) {
                    m_ui.GetWidget("txtDiscount_" + itemIdx).SetValue(itemVo.m_discountInfo);
                }

                // The sku is copied into a local so each button's callback sends the value read
                // for its own item.
                var itemSku = itemVo.m_sku;
                m_ui.GetWidget("btnBuyItem_" + itemIdx)
                    .SetButtonCallback(() => {
                        // Passes the sku as the notification type, then logs a "ClickItem" event
                        // with the same sku.
                        SendNotification("15-01", null, itemSku);
                        SendNotification("17-01", new EventsInfo("ClickItem", itemSku));
                    });
                ++i;
            }
        }
        RefreshGiftPackStatues();
        // Both no-purchase nodes show when the channel disallows purchases. refreshGiftUI sets the
        // same pair.
        m_ui.GetWidget("noIapNode1").SetEnable(!GameChannelMgr.SharedInstance.AllowIAP);
        m_ui.GetWidget("noIapNode2").SetEnable(!GameChannelMgr.SharedInstance.AllowIAP);
        m_ui.GetWidget("btnFreeGem").SetEnable(GameChannelMgr.SharedInstance.AllowRewardedWall);
    }

    /// <summary>
    /// Shows at most one of two gift-pack nodes. Node0 serves "GiftpackVO4" while its status is not
    /// 3: status 2 gets the leo_250 text with the pack name, and any other status gets leo_137.
    /// Once VO4 is 3, Node1 shows the first pack in a channel-dependent chain whose status is not
    /// 3, and both nodes hide when every pack in the chain is 3.
    /// </summary>
    private void RefreshGiftPackStatues() {
        if (!GameChannelMgr.SharedInstance.AllowGiftpack) {
            m_ui.GetWidget("GiftPackNode0").SetEnable(false);
            m_ui.GetWidget("GiftPackNode1").SetEnable(false);
            return;
        }
        if (m_pxGiftPack.GetGiftPackStatus("GiftpackVO4") == 2) {
            m_ui.GetWidget("GiftPackNode0").SetEnable(true);
            m_ui.GetWidget("GiftPackNode1").SetEnable(false);
            var vo = m_pxGiftPack.GetGiftPackById("GiftpackVO4");
            var txt = string.Format(Localization.Get("leo_250"), vo.m_dispalyName);

            m_ui.GetWidget("txtPack1DescP").SetValue(txt);
            m_ui.GetWidget("txtPack1DescL").SetValue(txt);
            m_ui.GetWidget("gift_noADP").SetEnable(true);
            m_ui.GetWidget("gift_noADL").SetEnable(true);
            m_ui.GetWidget("gift_canP").SetEnable(false);
            m_ui.GetWidget("gift_canL").SetEnable(false);
        }
        else if (m_pxGiftPack.GetGiftPackStatus("GiftpackVO4") != 3) {
            m_ui.GetWidget("GiftPackNode0").SetEnable(true);
            m_ui.GetWidget("GiftPackNode1").SetEnable(false);
            var txt = Localization.Get("leo_137");

            m_ui.GetWidget("txtPack1DescP").SetValue(txt);
            m_ui.GetWidget("txtPack1DescL").SetValue(txt);
            m_ui.GetWidget("gift_noADP").SetEnable(true);
            m_ui.GetWidget("gift_noADL").SetEnable(true);
            m_ui.GetWidget("gift_canP").SetEnable(false);
            m_ui.GetWidget("gift_canL").SetEnable(false);
        }
        else {
            // The chain differs only in its last two packs: VO20 and VO21 with UseGlobalGiftpack,
            // V13 and V14 without.
            if (GameChannelMgr.SharedInstance.UseGlobalGiftpack) {
                if (m_pxGiftPack.GetGiftPackStatus("GiftpackVO7") == 3 &&
                    m_pxGiftPack.GetGiftPackStatus("GiftpackVO8") == 3 &&
                    m_pxGiftPack.GetGiftPackStatus("GiftpackVO9") == 3 &&
                    m_pxGiftPack.GetGiftPackStatus("GiftpackVO20") == 3 &&
                    m_pxGiftPack.GetGiftPackStatus("GiftpackVO21") == 3) {
                    m_ui.GetWidget("GiftPackNode0").SetEnable(false);
                    m_ui.GetWidget("GiftPackNode1").SetEnable(false);
                    return;
                }
            }
            else {
                if (m_pxGiftPack.GetGiftPackStatus("GiftpackVO7") == 3 &&
                   m_pxGiftPack.GetGiftPackStatus("GiftpackVO8") == 3 &&
                   m_pxGiftPack.GetGiftPackStatus("GiftpackVO9") == 3 &&
                   m_pxGiftPack.GetGiftPackStatus("GiftpackV13") == 3 &&
                  m_pxGiftPack.GetGiftPackStatus("GiftpackV14") == 3) {
                    m_ui.GetWidget("GiftPackNode0").SetEnable(false);
                    m_ui.GetWidget("GiftPackNode1").SetEnable(false);
                    return;
                }
            }
            // Reaching here means some pack in the chain is not 3, so the search below picks the
            // first such pack in chain order.
            m_ui.GetWidget("GiftPackNode0").SetEnable(false);
            m_ui.GetWidget("GiftPackNode1").SetEnable(true);
            var targetGiftPack = "";
            if (GameChannelMgr.SharedInstance.UseGlobalGiftpack) {
                if (m_pxGiftPack.GetGiftPackStatus("GiftpackVO7") != 3)
                    targetGiftPack = "GiftpackVO7";
                else if (m_pxGiftPack.GetGiftPackStatus("GiftpackVO8") != 3)
                    targetGiftPack = "GiftpackVO8";
                else if (m_pxGiftPack.GetGiftPackStatus("GiftpackVO9") != 3)
                    targetGiftPack = "GiftpackVO9";
                else if (m_pxGiftPack.GetGiftPackStatus("GiftpackVO20") != 3)
                    targetGiftPack = "GiftpackVO20";
                else if (m_pxGiftPack.GetGiftPackStatus("GiftpackVO21") != 3)
                    targetGiftPack = "GiftpackVO21";
            }
            else {
                if (m_pxGiftPack.GetGiftPackStatus("GiftpackVO7") != 3)
                    targetGiftPack = "GiftpackVO7";
                else if (m_pxGiftPack.GetGiftPackStatus("GiftpackVO8") != 3)
                    targetGiftPack = "GiftpackVO8";
                else if (m_pxGiftPack.GetGiftPackStatus("GiftpackVO9") != 3)
                    targetGiftPack = "GiftpackVO9";
                else if (m_pxGiftPack.GetGiftPackStatus("GiftpackV13") != 3)
                    targetGiftPack = "GiftpackV13";
                else if (m_pxGiftPack.GetGiftPackStatus("GiftpackV14") != 3)
                    targetGiftPack = "GiftpackV14";
            }
            // With no target, Node1 stays enabled and keeps its previous texts.
            if (string.IsNullOrEmpty(targetGiftPack)) {
                return;
            }
            var info = m_pxGiftPack.GetGiftPackById(targetGiftPack);
            // The first reward is shown as gems and the second as coins, so the target pack needs
            // at least two rewards.
            var gem = info.m_rewards[0].m_count;
            m_ui.GetWidget("txtPack2GemP").SetValue(gem.ToString());
            m_ui.GetWidget("txtPack2GemL").SetValue(gem.ToString());
            var coin = info.m_rewards[1].m_count;
            m_ui.GetWidget("txtPack2CoinP").SetValue(coin.ToString());
            m_ui.GetWidget("txtPack2CoinL").SetValue(coin.ToString());

            if (m_pxGiftPack.GetGiftPackStatus(targetGiftPack) == 2) {
                var txt = string.Format(Localization.Get("leo_250"), info.m_dispalyName);
                m_ui.GetWidget("txtPack2DescP").SetValue(txt);
                m_ui.GetWidget("txtPack2DescL").SetValue(txt);
            }
            else {
                // The remaining amount is the pack's m_param minus the profile's purchased gem
                // count, rounded and floored at zero. For example, 500 and 320 give 180, and 500
                // and 600 give 0.
                int currPoint = Mathf.RoundToInt(info.m_param - m_pxProfile.PROFILE_VO.m_purchaseGemCount);
                if (currPoint < 0) currPoint = 0;
                var txt = string.Format("[{0}]: ", info.m_dispalyName) + string.Format(Localization.Get("leo_079"), currPoint);
                m_ui.GetWidget("txtPack2DescP").SetValue(txt);
                m_ui.GetWidget("txtPack2DescL").SetValue(txt);
            }
        }
    }

    /// <summary>
    /// Rebuilds the icons and enables the claim button only if today's bonus is unfetched. Days
    /// before curDay get true, later days false, and curDay gets TodayFetched. For example, curDay
    /// 3 and unfetched gives days 1-2 true and days 3-7 false.
    /// </summary>
    protected void refreshGiftUI() {
        this.getGiftInfoFromRemote();
        m_ui.GetWidget("btnGetGift").SetButtonEnable(!m_pxDailyBonus.TodayFetched());
        m_ui.GetWidget<UITable>("table").repositionNow = true;

        m_ui.GetWidget("noIapNode1").SetEnable(!GameChannelMgr.SharedInstance.AllowIAP);
        m_ui.GetWidget("noIapNode2").SetEnable(!GameChannelMgr.SharedInstance.AllowIAP);

        var curDay = m_pxDailyBonus.GetCurDay();
        for (int i = 1; i <= 7; ++i) {
            var day = m_ui.GetWidget("GiftDay" + i);
            if (i == curDay)
                day.SetValue(m_pxDailyBonus.TodayFetched());
            else
                day.SetValue(i < curDay);
        }
    }

    /// <summary>
    /// For each of the seven days, it takes the remote "DailyBonusN" text, with the saved text as
    /// the default, and parses its first reward. It then spawns two copies of the matching prefab
    /// under the day's Bg and GrayBg and sets the quantity label.
    /// </summary>
    protected void getGiftInfoFromRemote() {
        if (m_rewardItem == null)
            m_rewardItem = new List<global::UnityEngine.GameObject>();

        // Clearing only drops the references. Destroying the objects is left to DestoryRewardItem.
        m_rewardItem.Clear();

        DailyBonusVO dailyBonusVo = m_pxSave.m_allSavedata.m_dailyBonusVO;
        for (var i = 0; i < 7; i++) {
            // The remote text is written back into the save data object, so it becomes the default
            // on the next read.
            dailyBonusVo.DailyBouns[i] = m_pxRemoteConfig.GetRemoteText("DailyBonus" + (i + 1), dailyBonusVo.DailyBouns[i]);
            // Only the first reward of each day is shown, so each day's JSON must parse to a
            // non-empty list.
            var reward = JsonTool.Deserialize<List<RewardVO>>(dailyBonusVo.DailyBouns[i])[0];
            string prefabPath = "";
            // Type 3 picks the "3_2" prefab at 10 or more and "3_1" below that. Other types use
            // their own number, so type 26 loads DailyBounsItem26.
            if (reward.m_rewardType == 3) {
                if (reward.m_count >= 10) {
                    prefabPath = "3_2";
                } else {
                    prefabPath = "3_1";
                }
            } else {
                prefabPath = reward.m_rewardType.ToString();
            }
            GameObject item = ObjectPool.SharedInstance.CreateGO("Prefabs/UI/DailyBouns/DailyBounsItem" + prefabPath, "GameUI",
                null);
            item.transform.parent = m_ui.GetWidget<Transform>("GiftDay" + (i + 1)).transform.Find("Bg");
            item.transform.localPosition = global::UnityEngine.Vector3.zero;
            item.transform.localScale = global::UnityEngine.Vector3.one;
            // The material is cleared only on the normal copy. The gray copy keeps the prefab's
            // material.
            item.transform.Find("Icon").GetComponent<UI2DSprite>().material = null;

            GameObject itemGray = ObjectPool.SharedInstance.CreateGO("Prefabs/UI/DailyBouns/DailyBounsItem" + prefabPath, "GameUI",
                null);
            itemGray.transform.parent = m_ui.GetWidget<Transform>("GiftDay" + (i + 1)).transform.Find("GrayBg");
            itemGray.transform.localPosition = global::UnityEngine.Vector3.zero;
            itemGray.transform.localScale = global::UnityEngine.Vector3.one;

            m_rewardItem.Add(item);
            m_rewardItem.Add(itemGray);
            // Types 10-16, 27 and 28 format their localized text with 1, and type 26 shows count
            // plus one (count 2 shows 3). Type 33 shows fixed text, types 30-32 show the display
            // name of the target looked up by id, and any other type shows the raw count.
            switch(reward.m_rewardType){
                case 10:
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
                    string str = string.Format(Localization.Get("lzl_289"), (reward.m_count + 1));
                    m_ui.GetWidget("txtQuantity" + (i + 1)).SetValue(str);
                    break;
                case 33:
                    m_ui.GetWidget("txtQuantity" + (i + 1)).SetValue(Localization.Get("text_133"));
                    break;
                case 30:
                    m_ui.GetWidget("txtQuantity" + (i + 1)).SetValue((string)m_pxDoctor.GetClothingGroupByID(reward.m_target.GetOriginalString()).m_displayName);
                    break;
                case 31:
                    m_ui.GetWidget("txtQuantity" + (i + 1)).SetValue((string)m_pxDoctor.GetFaceByID(reward.m_target.GetOriginalString()).m_displayName);
                    break;
                case 32:
                    m_ui.GetWidget("txtQuantity" + (i + 1)).SetValue((string)m_pxHospital.GetItemGarnishByID((string)reward.m_target).m_displayName);
                    break;
                default:
                    m_ui.GetWidget("txtQuantity" + (i + 1)).SetValue(reward.m_count.ToString());
                    break;
            }
        }
    }

    /// <summary>
    /// Each stored icon is destroyed, which Unity carries out at the end of the frame. A list never
    /// built is skipped.
    /// </summary>
    private void DestoryRewardItem() {
        if (m_rewardItem == null) return;
        foreach (var item in m_rewardItem) {
            global::UnityEngine.Object.Destroy(item);
        }
    }

    /// <summary>
    /// Icons are destroyed and the screen is left before the bonus is fetched.
    /// </summary>
    protected void fetchGift() {
        this.DestoryRewardItem();
        returnUI("11-35");
        m_pxDailyBonus.FetchBonus();
    }

    /// <summary>
    /// Also runs on each opening of the shop tab.
    /// </summary>
    protected void restorePurchase() {
        m_pxIAP.CheckUnfinishedOrder();
    }

    /// <summary>
    /// True when the mission has a sub-mission with m_value 23 whose progress is still 0. A null or
    /// empty id gives false without a lookup.
    /// </summary>
    protected bool hasFreshJokeMission(string missionId) {
        if (string.IsNullOrEmpty(missionId)) return false;

        var mission = m_pxMission.GetMissionById(missionId);

        for (int i = 0; i < mission.m_missions.Length; ++i) {
            if (mission.m_missions[i].m_value == 23) {
                if (m_pxMission.GetSubMissionProgress(mission, i) == 0) {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Clears the joke text and may fire the mission trigger. When the hour differs from the last
    /// showing, it picks a new joke id and talk line. It then types the talk line and sets
    /// m_talkDelay for the later joke.
    /// </summary>
    protected void refreshSickJoke() {
        // The L widget is used when the screen is wider than tall, and the P widget otherwise.
        var txtID = global::UnityEngine.Screen.width > global::UnityEngine.Screen.height ? "txtSickJokeL" : "txtSickJokeP";

        m_ui.GetPanel(TAB_SHOP).GetWidget(txtID).SetValue("");
        // The last showing time is rebuilt as STANDARD_TIME plus the stored seconds.
        DateTime lastTime = GameDefines.STANDARD_TIME.AddSeconds(m_pxProfile.PROFILE_VO.m_lastShowSickJokeTime);
        DateTime currTime = DateTime.Now;

        var hasJokeMission = false;
        if (hasFreshJokeMission(m_pxMission.CUR_MAINLINE_MISSION) ||
            hasFreshJokeMission(m_pxMission.CUR_URGENCY_MISSION)) {
            // Sent at most once per call. hasJokeMission suppresses the second send below.
            SendNotification("22-01", new MissionTriggerVO(20, 1));
            hasJokeMission = true;
        }

        // Only the hour of day is compared. For example, 14:50 then 15:05 counts as a change,
        // while the same hour on another day does not.
        if (lastTime.Hour != currTime.Hour) {
            m_pxProfile.PROFILE_VO.m_lastShowSickJokeTime = m_pxProfile.PROFILE_VO.m_time;
            var lastID = m_pxProfile.PROFILE_VO.m_lastShowSickJokeID;
            var id = lastID;

            // Draws again until the id differs from the last one. The index spans both lists, so
            // with 10 jokes and 4 extras, index 12 picks EX_SICK_JOKES[2].
            while (lastID == id) {
                var allCount = m_pxNarrative.SICK_JOKES.Count + m_pxNarrative.EX_SICK_JOKES.Count;
                var index = UnityEngine.Random.Range(0, allCount);
                if (index < m_pxNarrative.SICK_JOKES.Count) {
                    id = m_pxNarrative.SICK_JOKES[index].m_id;
                }
                else {
                    id = m_pxNarrative.EX_SICK_JOKES[index - m_pxNarrative.SICK_JOKES.Count].m_id;
                }
            }
            m_pxProfile.PROFILE_VO.m_lastShowSickJokeID = id;
            string[] talks = new string[]
            {
                "leo_107",
                "leo_108",
                "leo_109",
                "leo_110",
                "leo_111",
                "leo_112",
                "leo_113",
                "leo_114"
            };
            // One of the eight talk keys is picked at random and kept in the profile for the next
            // call within the same hour.
            m_pxProfile.PROFILE_VO.m_lastShowSickJokeTalk = talks[UnityEngine.Random.Range(0, talks.Length)];
            if (!hasJokeMission)
                SendNotification("22-01", new MissionTriggerVO(20, 1));
        }

        var str = Localization.Get(m_pxProfile.PROFILE_VO.m_lastShowSickJokeTalk);
        var go = m_ui.GetPanel(TAB_SHOP).GetWidget<Transform>(txtID).gameObject;
        // The object is deactivated, its old TypewriterEffect removed, the text set and a fresh
        // effect added before reactivating, so typing restarts from the first character.
        go.SetActive(false);
        TypewriterEffect te = go.GetComponent<TypewriterEffect>();
        if (te != null) global::UnityEngine.Object.Destroy(te);
        m_ui.GetPanel(TAB_SHOP).GetWidget(txtID).SetValue(str);
        te = go.AddComponent<TypewriterEffect>();
        // Uses 20 characters per second for East Asian languages and 60 for the rest.
        te.charsPerSecond = LocalizeMgr.SharedInstance.IsEastAsiaLanguage ? 20 : 60;
        te.fadeInTime = 0.15f;
        // For example, 40 characters at 20 per second gives 2 + 1.5 = 3.5 ticks of "01-05".
        m_talkDelay = (float)str.Length / te.charsPerSecond + (3 / 2f);
        go.SetActive(true);
    }

    /// <summary>
    /// Looks up the stored joke id in SICK_JOKES first and then in EX_SICK_JOKES, keeping the last
    /// match in each list. It restarts the typing the same way but leaves m_talkDelay at zero, so
    /// no further countdown follows.
    /// </summary>
    protected void refreshRealSickJoke() {
        var txtID = global::UnityEngine.Screen.width > global::UnityEngine.Screen.height ? "txtSickJokeL" : "txtSickJokeP";
        m_ui.GetPanel(TAB_SHOP).GetWidget(txtID).SetValue("");
        string tx = null;
        foreach (var v in m_pxNarrative.SICK_JOKES) {
            if (v.m_id == m_pxProfile.PROFILE_VO.m_lastShowSickJokeID) {
                tx = (string)v.m_joke;
            }
        }

        if (tx == null) {
            foreach (var v in m_pxNarrative.EX_SICK_JOKES) {
                if (v.m_id == m_pxProfile.PROFILE_VO.m_lastShowSickJokeID) {
                    tx = (string)v.m_joke;
                }
            }
        }

        var go = m_ui.GetPanel(TAB_SHOP).GetWidget<Transform>(txtID).gameObject;
        go.SetActive(false);
        TypewriterEffect te = go.GetComponent<TypewriterEffect>();
        if (te != null) global::UnityEngine.Object.Destroy(te);
        m_ui.GetPanel(TAB_SHOP).GetWidget(txtID).SetValue(tx);
        te = go.AddComponent<TypewriterEffect>();
        te.charsPerSecond = LocalizeMgr.SharedInstance.IsEastAsiaLanguage ? 20 : 60;
        te.fadeInTime = 0.15f;
        go.SetActive(true);
    }

    protected void onGetFreeCans() {
        Debug.Log("[ShopMediator]: onGetFreeCans");
        // The save runs before either branch.
        m_pxSave.Save();

        // Without an available offer wall, a message box is raised through "11-17" instead.
        if (OfferWallMgr.Instance.IS_WALL_AVAILABLE) {
            OfferWallMgr.Instance.ShowOfferWall();
        }
        else {
            var msg = new MsgBoxInfo(
                Localization.Get("text_673"),
                Localization.Get("text_674"),
                null,
                null,
                false,
                false
            );
            SendNotification("11-17", msg);
        }
    }
    #endregion
}
