/*
 * Decides whether to pop up a gift-pack offer window for a sickroom id, and fills that window for
 * one pack picked from a rotation read from remote config. A "06-02" notification is forwarded as
 * "11-104" outside the tutorial when pop-ups are allowed. "11-104" runs Show with the notification
 * type as the id. Show sends "11-92", which opens the window, only when a pack was picked and the
 * sickroom costs more coins than the player holds. A rotation cursor, m_noworder, lives in the
 * shared profile data, so each pop-up starts one entry further along. setBtn draws the chosen
 * pack's price, rewards and purchase button, and the purchase path may start the getTea polling
 * coroutine.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PureMVC.Interfaces;
using UnityEngine;

public class MoneyWindowMediator : BaseMediator
{
    /// <summary>
    /// The mediator is registered under the name "MoneyWindowUI". m_viewObject is also set to the
    /// same GameObject that is handed to the base constructor.
    /// </summary>
    public MoneyWindowMediator(GameObject viewComponent) : base("MoneyWindowUI", viewComponent)
    {
        m_viewObject = viewComponent;
    }

    /// <summary>
    /// A new list is built on every call. The four names in it are exactly the cases that
    /// HandleNotification switches on, so a name added here also needs a case there.
    /// </summary>
    public override IList<string> ListNotificationInterests()
    {
        List<string> temp = new List<string>
        {
            "11-92",
            "11-104",
            "01-08",
            "06-02"
        };

        return temp;
    }

    /// <summary>
    /// Notifications whose names match no case fall through the switch with no effect.
    /// </summary>
    public override void HandleNotification(INotification notification)
    {
        string notificationName = notification.Name;
        switch (notificationName)
        {
            case "11-92":
                {
                    showUI(true, true);
                    break;
                }
            case "11-104":
                {
                    Show(notification.Type);
                    break;
                }
            case "06-02":
                {
                    // The sickroom id in notification.Type is passed on unchanged as the type of
                    // "11-104". It only reaches Show when the player is outside the tutorial and
                    // the channel allows pop-ups.
                    if (!m_pxBridge.IN_TUTORIAL && GameChannelMgr.SharedInstance.AllowPopUp)
                    {
                        SendNotification("11-104", null, notification.Type);
                    }
                    break;
                }
            case "01-08":
                {
                    onReturn();
                    break;
                }
        }
    }

    /// <summary>
    /// Used by "01-08", by the close button and by the purchase button, so the window is returned
    /// through the single call returnUI("11-93", true).
    /// </summary>
    protected void onReturn()
    {
        returnUI("11-93", true);
    }

    /// <summary>
    /// initUI is called before initProxy. Show and setBtn later read m_pxRemoteConfig,
    /// m_pxGiftPack, m_pxProfile, m_pxIAP and m_pxSickroom, which line up with the five proxy names
    /// passed here.
    /// </summary>
    public override void OnRegister()
    {
        initUI(false, true);
        initProxy(new string[]
        {   
            "proxy_remote_config",
            "proxy_gift_pack",
            "proxy_profile",
            "proxy_iap",
            "proxy_sickroom"
        });
    }

    /// <summary>
    /// id is matched against "Sickroom" plus each entry of the comma-separated PopIapWindowID
    /// value. If nothing matches, Show returns before touching any widget or the rotation cursor.
    /// </summary>
    protected void Show(string id)
    {
        bool NewPlayerPackage = false;
        // The current profile value is the fallback for the remote lookup, and the result is
        // written back to the profile. The next call therefore falls back to whatever was last
        // received.
        m_pxProfile.PROFILE_VO.m_moneyPointId = m_pxRemoteConfig.GetRemoteText("PopIapWindowID", m_pxProfile.PROFILE_VO.m_moneyPointId);
        string[] type1 = m_pxRemoteConfig.GetRemoteText("PopIapWindowID", m_pxProfile.PROFILE_VO.m_moneyPointId).Split(',');
        foreach (string orders in type1)
        {
            // For example, a remote value "3,5" with id "Sickroom5" matches on the second entry.
            // An id of "Sickroom 5" or "5" does not match, because the comparison is exact string
            // equality.
            if ("Sickroom" + orders == id)
            {
                NewPlayerPackage = true;
                break;
            }
        }

        if (!NewPlayerPackage)
        {
            return;
        }

        // The handler list is cleared before adding, so repeated calls to Show leave one close
        // handler instead of stacking several.
        m_ui.GetWidget<UIEventTrigger>("btnClose").onPress.Clear();
        m_ui.GetWidget<UIEventTrigger>("btnClose").onPress.Add(new EventDelegate(() =>
        {
            onReturn();
        }));
        m_pxProfile.PROFILE_VO.m_moneyPointOrder = m_pxRemoteConfig.GetRemoteText("PopIapWindowOrder", m_pxProfile.PROFILE_VO.m_moneyPointOrder);
        // The PopIapWindowOrder value is a comma-separated list of pack type words handled by the
        // switch below. Like the id list, the remote value is cached back into the profile first.
        string[] moneypointorder = m_pxRemoteConfig.GetRemoteText("PopIapWindowOrder", m_pxProfile.PROFILE_VO.m_moneyPointOrder).Split(',');
        bool hasShowDiscount = false;
        // The stored cursor is wrapped into range before use. For example, with three order
        // entries a saved cursor of 5 becomes 2.
        m_pxProfile.PROFILE_VO.m_noworder = m_pxProfile.PROFILE_VO.m_noworder % moneypointorder.Length;
        // Each order entry gets at most one try. A case that finds its pack available sets
        // NewPlayerPackage and the loop stops. Otherwise the case moves the cursor one step,
        // wrapping to 0 after the last entry, and the next pass tries that entry.
        for (int i = 0; i < moneypointorder.Length; i++)
        {
            // NewPlayerPackage is reused here as a "pack chosen" flag. It is reset on each pass so
            // the result of the id match above does not leak into the choice.
            NewPlayerPackage = false;
            string type = moneypointorder[m_pxProfile.PROFILE_VO.m_noworder];
            switch (type)
            {
                case "NewPlayerPackage":
                    {
                        // GiftpackVO2 is offered for any status other than 3. setBtn runs before
                        // the backgrounds change, and both background textures are swapped to the
                        // first colour pair.
                        if (m_pxGiftPack.GetGiftPackStatus("GiftpackVO2") != 3)
                        {
                            setBtn("GiftpackVO2");
                            m_ui.GetWidget<UITexture>("mainBg").mainTexture = ResourceCache.Load<Texture2D>("Images/KDJ/color1");
                            m_ui.GetWidget<UITexture>("mainBg2").mainTexture = ResourceCache.Load<Texture2D>("Images/KDJ/colort1");
                            NewPlayerPackage = true;
                            int newPlayerDiscount = m_pxRemoteConfig.GetNumParam1ToInt("DiscountGiftpack2", 0); //newPlayerDiscount
                            // A discount badge is shown only for values from 1 to 99. For example,
                            // 30 shows "-30%", while 0, 100 or a missing key (default 0) leave the
                            // badge untouched here.
                            bool showNewPlayerDiscount = newPlayerDiscount > 0 && newPlayerDiscount < 100;
                            if (showNewPlayerDiscount)
                            {
                                m_ui.GetWidget("inDiscount").SetEnable(true);
                                m_ui.GetWidget("txtDiscount").SetValue($"-{newPlayerDiscount}%");
                                hasShowDiscount = true;
                            }
                        }
                        // When the pack was chosen, the cursor is left pointing at it. The cursor
                        // moves past it only at the very end of Show.
                        if (NewPlayerPackage)
                        {
                            break;
                        }

                        m_pxProfile.PROFILE_VO.m_noworder = (m_pxProfile.PROFILE_VO.m_noworder + 1) % moneypointorder.Length;
                        break;
                    }
                case "TeaPackage":
                    {
                        // The tea pack, GiftpackVO6, is offered unless its status is 2 or 4. This
                        // differs from the status-3 test used for GiftpackVO2 and GiftpackVO3.
                        if (m_pxGiftPack.GetGiftPackStatus("GiftpackVO6") != 2 &&
                        m_pxGiftPack.GetGiftPackStatus("GiftpackVO6") != 4)
                        {
                            m_ui.GetWidget<UITexture>("mainBg").mainTexture = ResourceCache.Load<Texture2D>("Images/KDJ/color2");
                            m_ui.GetWidget<UITexture>("mainBg2").mainTexture = ResourceCache.Load<Texture2D>("Images/KDJ/colort2");
                            setBtn("GiftpackVO6");
                            NewPlayerPackage = true;
                            int teaDiscount = m_pxRemoteConfig.GetNumParam1ToInt("DiscountGiftpack6", 0); //teaDiscount
                            bool showTeaDiscount = teaDiscount > 0 && teaDiscount < 100;
                            if (showTeaDiscount)
                            {
                                m_ui.GetWidget("inDiscount").SetEnable(true);
                                m_ui.GetWidget("txtDiscount").SetValue($"-{teaDiscount}%");
                                hasShowDiscount = true;
                            }
                        }
                        if (NewPlayerPackage)
                        {
                            break;
                        }

                        m_pxProfile.PROFILE_VO.m_noworder = (m_pxProfile.PROFILE_VO.m_noworder + 1) % moneypointorder.Length;
                        break;
                    }
                case "DoctorPackage":
                    {
                        // The doctor pack, GiftpackVO3, follows the same pattern as the first
                        // case: status not 3, a third colour pair, and its own discount key.
                        if (m_pxGiftPack.GetGiftPackStatus("GiftpackVO3") != 3)
                        {
                            m_ui.GetWidget<UITexture>("mainBg").mainTexture = ResourceCache.Load<Texture2D>("Images/KDJ/color3");
                            m_ui.GetWidget<UITexture>("mainBg2").mainTexture = ResourceCache.Load<Texture2D>("Images/KDJ/colort3");
                            setBtn("GiftpackVO3");
                            NewPlayerPackage = true;
                            int doctorDiscount = m_pxRemoteConfig.GetNumParam1ToInt("DiscountGiftpack3", 0); //docctorDiscount
                            bool showDoctorDiscount = doctorDiscount > 0 && doctorDiscount < 100;
                            if (showDoctorDiscount)
                            {
                                m_ui.GetWidget("inDiscount").SetEnable(true);
                                m_ui.GetWidget("txtDiscount").SetValue($"-{doctorDiscount}%");
                                hasShowDiscount = true;
                            }
                        }
                        if (NewPlayerPackage)
                        {
                            break;
                        }

                        m_pxProfile.PROFILE_VO.m_noworder = (m_pxProfile.PROFILE_VO.m_noworder + 1) % moneypointorder.Length;
                        break;
                    }
                case "RechargePackage":
                    {
                        // Packs GiftpackVO7, VO8 and VO9 are tried in that order. The first one
                        // whose status is neither 2 nor 3 and whose purchase ratio reaches 0.7 is
                        // chosen. The inner break leaves only this j loop.
                        for (int j = 7; j <= 9; j++)
                        {
                            if (m_pxGiftPack.GetGiftPackStatus(string.Concat("GiftpackVO", j)) != 3
                                && m_pxGiftPack.GetGiftPackStatus(string.Concat("GiftpackVO", j)) != 2)
                            {
                                GiftpackVO GiftPackVo = m_pxGiftPack.GetGiftPackById(string.Concat("GiftpackVO", j));
                                float purchaseCount = (float)(GameFacade.Instance.RetrieveProxy("proxy_profile") as ProfileProxy).PROFILE_VO.m_purchaseGemCount;
                                // The ratio is the player's purchased gem count divided by the
                                // pack's m_param. For example, with m_param 100, a count of 70
                                // gives 0.7 and qualifies, while 69 does not. Since this is float
                                // division, an m_param of 0 gives infinity for a positive count
                                // (qualifies) and NaN for a zero count (does not).
                                float PercentageOfPurchased = purchaseCount / GiftPackVo.m_param;
                                if (PercentageOfPurchased >= 0.7f)
                                {
                                    Debug.Log(m_pxGiftPack.GetGiftPackStatus(string.Concat("GiftpackVO", j)));
                                    m_ui.GetWidget<UITexture>("mainBg").mainTexture = ResourceCache.Load<Texture2D>("Images/KDJ/color4");
                                    m_ui.GetWidget<UITexture>("mainBg2").mainTexture = ResourceCache.Load<Texture2D>("Images/KDJ/colort4");
                                    setBtn(string.Concat("GiftpackVO", j));
                                    NewPlayerPackage = true;
                                    break;
                                }
                            }
                        }

                        // Unlike the other cases, this case moves the cursor whether or not a
                        // recharge pack was chosen.
                        m_pxProfile.PROFILE_VO.m_noworder = (m_pxProfile.PROFILE_VO.m_noworder + 1) % moneypointorder.Length;
                        break;
                    }
                default:
                    {
                        Debug.LogError("error word");
                        break;
                    }
            }
            if (NewPlayerPackage)
            {
                break;
            }
        }
        // The badge is enabled only inside a case. It is switched off here when no case showed a
        // discount, so a badge from an earlier Show call does not stay visible.
        if (!hasShowDiscount)
        {
            m_ui.GetWidget("inDiscount").SetEnable(false);
        }
        // The offer is held back when the player can already afford the sickroom. For example,
        // with a cost of 500, a balance of 500 suppresses it and 499 allows it. By this point the
        // widgets have already been filled in either case.
        if (m_pxSickroom.GetSickroomById(id).m_buildingCoin <= m_pxProfile.PROFILE_VO.m_coin)
        {
            NewPlayerPackage = false;
        }
        if (NewPlayerPackage)
        {
            SendNotification("11-92");
        }
        // This runs on every call that gets past the id check, whether or not the window opened.
        // The next Show therefore starts from the entry after the one reached here.
        m_pxProfile.PROFILE_VO.m_noworder = (m_pxProfile.PROFILE_VO.m_noworder + 1) % moneypointorder.Length;
    }

    /// <summary>
    /// Fills the window for one gift pack id: the info text, the price line, up to four reward
    /// slots with hints, the grid spacing, and the purchase action. Show calls it for the chosen
    /// pack.
    /// </summary>
    public void setBtn(string id)
    {
        GiftpackVO giftPackVoFilter = m_pxGiftPack.GetGiftPackById(id);
        m_ui.GetWidget("txtInfo").SetValue(string.Format(Localization.Get("moneywnd_002"), giftPackVoFilter.m_dispalyName));
        // The recharge packs show how many gems are still needed, m_param minus the purchased
        // count. For example, 100 minus 70 shows the formatted 30, and zero or less shows an empty
        // label. Other packs show the store price of their IAP SKU instead.
        if (id == "GiftpackVO7" || id == "GiftpackVO8" || id == "GiftpackVO9")
        {
            int gemCount = giftPackVoFilter.m_param - (int)(GameFacade.Instance.RetrieveProxy("proxy_profile") as ProfileProxy).PROFILE_VO.m_purchaseGemCount;
            m_ui.GetWidget("txtNewPrice2").SetValue(gemCount > 0 ? string.Format(Localization.Get("leo_079"), gemCount) : "");
            m_ui.GetWidget<Transform>("txtNewPrice").gameObject.SetActive(false);
            m_ui.GetWidget<Transform>("txtNewPrice2").gameObject.SetActive(true);

        }
        else
        {
            IapItemVO iapItemFromFilter = m_pxIAP.GetItemBySku(giftPackVoFilter.m_idIAP);
            m_ui.GetWidget("txtNewPrice").SetValue(iapItemFromFilter.m_priceDisplay);
            m_ui.GetWidget<Transform>("txtNewPrice").gameObject.SetActive(true);
            m_ui.GetWidget<Transform>("txtNewPrice2").gameObject.SetActive(false);
        }
        // Each slot is the "R1" to "R4" child of the widgets "reward1" to "reward4". The code
        // assumes exactly four such slots.
        UISprite[] RecourceSprite = new UISprite[4];
        string[] m_hintString = new string[4];
        for (int j = 1; j <= 4; ++j)
        {
            Transform sprieObj = m_ui.GetWidget<Transform>("reward" + j).Find("R" + j);
            RecourceSprite[j - 1] = sprieObj.GetComponent<UISprite>();
        }
        // All four slots are hidden and all hints cleared first. This keeps only slots filled for
        // the current pack visible, and lets the active count below equal the number of slots
        // filled.
        for (int i = 0; i < RecourceSprite.Length; i++)
        {
            RecourceSprite[i].transform.parent.gameObject.SetActive(false);
            m_hintString[i] = "";
        }
        if (id == "GiftpackVO6")
        {
            m_ui.GetWidget("txtHint").SetValue(Localization.Get("moneywnd_003"));
        }
        else
        {
            m_ui.GetWidget("txtHint").SetValue(Localization.Get("moneywnd_001"));
        }
        // Each press handler reads the m_hintString array when the press happens, not when the
        // handler is added. It therefore shows the hint written further down, or an empty string
        // for an unused slot.
        m_ui.GetWidget<UIEventTrigger>("reward1").onPress.Clear();
        m_ui.GetWidget<UIEventTrigger>("reward1").onPress.Add(new EventDelegate(() =>
        {
            m_ui.GetWidget("hintLabel").SetValue((m_hintString[0]));
        }));
        m_ui.GetWidget<UIEventTrigger>("reward2").onPress.Clear();
        m_ui.GetWidget<UIEventTrigger>("reward2").onPress.Add(new EventDelegate(() =>
        {
            m_ui.GetWidget("hintLabel").SetValue((m_hintString[1]));
        }));
        m_ui.GetWidget<UIEventTrigger>("reward3").onPress.Clear();
        m_ui.GetWidget<UIEventTrigger>("reward3").onPress.Add(new EventDelegate(() =>
        {
            m_ui.GetWidget("hintLabel").SetValue((m_hintString[2]));
        }));
        m_ui.GetWidget<UIEventTrigger>("reward4").onPress.Clear();
        m_ui.GetWidget<UIEventTrigger>("reward4").onPress.Add(new EventDelegate(() =>
        {
            m_ui.GetWidget("hintLabel").SetValue((m_hintString[3]));
        }));
        // The special-doctor settings are indexed by m_uniqueID so doctor rewards can be looked up
        // by their target. If an ID appears twice, the later entry wins.
        DoctorVO[] doctorsData = (GameFacade.Instance.RetrieveProxy("proxy_game_data") as GameDataProxy).LoadSettingFile("Settings/DefaultDoctors_Sprcial", typeof(DoctorVO[])) as DoctorVO[];
        Dictionary<string, DoctorVO> listDoctors = new Dictionary<string, DoctorVO>();
        foreach (var doctor in doctorsData)
        {
            listDoctors[doctor.m_uniqueID] = doctor;
        }
        int m_rewardSize = 0;
        int rareDoctor3 = 0;
        int rareDoctor4 = 0;
        // Slots are filled in reward order, and m_rewardSize is both the next free slot and the
        // count so far. Reward types with no case here, including doctors, take no slot.
        for (int i = 0; i < giftPackVoFilter.m_rewards.Length; i++)
        {
            RewardVO item = giftPackVoFilter.m_rewards[i];
            switch (item.m_rewardType)
            {
                case (int)EMoneyType.Coin:
                    {
                        RecourceSprite[m_rewardSize].transform.parent.gameObject.SetActive(true);
                        RecourceSprite[m_rewardSize].spriteName = "icon_money";
                        RecourceSprite[m_rewardSize].MakePixelPerfect();
                        RecourceSprite[m_rewardSize].transform.Find("number").GetComponent<UILabel>().text = item.m_count.ToString();
                        m_hintString[m_rewardSize] = string.Format(Localization.Get("leo_082"), item.m_count);
                        m_rewardSize++;
                        break;
                    }
                case (int)EMoneyType.Butter:
                    {
                        RecourceSprite[m_rewardSize].transform.parent.gameObject.SetActive(true);
                        RecourceSprite[m_rewardSize].spriteName = "icon_butter";
                        RecourceSprite[m_rewardSize].MakePixelPerfect();
                        RecourceSprite[m_rewardSize].transform.Find("number").GetComponent<UILabel>().text = item.m_count.ToString();
                        m_hintString[m_rewardSize] = string.Format(Localization.Get("leo_083"), item.m_count);
                        m_rewardSize++;
                        break;
                    }
                case (int)EMoneyType.Gem:
                    {
                        RecourceSprite[m_rewardSize].transform.parent.gameObject.SetActive(true);
                        RecourceSprite[m_rewardSize].spriteName = "can";
                        RecourceSprite[m_rewardSize].MakePixelPerfect();
                        RecourceSprite[m_rewardSize].transform.Find("number").GetComponent<UILabel>().text = item.m_count.ToString();
                        m_hintString[m_rewardSize] = string.Format(Localization.Get("leo_084"), item.m_count);
                        m_rewardSize++;
                        break;
                    }
                case (int)EMoneyType.Ticket4001:
                    {
                        RecourceSprite[m_rewardSize].transform.parent.gameObject.SetActive(true);
                        RecourceSprite[m_rewardSize].spriteName = "ticket_zpq";
                        RecourceSprite[m_rewardSize].MakePixelPerfect();
                        RecourceSprite[m_rewardSize].transform.Find("number").GetComponent<UILabel>().text = "x" + item.m_count.ToString();
                        m_hintString[m_rewardSize] = (Localization.Get("leo_085"));
                        m_rewardSize++;
                        break;
                    }
                case (int)EMoneyType.Ticket4002:
                    {
                        RecourceSprite[m_rewardSize].transform.parent.gameObject.SetActive(true);
                        RecourceSprite[m_rewardSize].spriteName = "ticket_xsq";
                        RecourceSprite[m_rewardSize].MakePixelPerfect();
                        RecourceSprite[m_rewardSize].transform.Find("number").GetComponent<UILabel>().text = "x" + item.m_count.ToString();
                        m_hintString[m_rewardSize] = (Localization.Get("leo_086"));
                        m_rewardSize++;
                        break;
                    }
                case (int)EMoneyType.Ticket4003:
                    {
                        RecourceSprite[m_rewardSize].transform.parent.gameObject.SetActive(true);
                        RecourceSprite[m_rewardSize].spriteName = "ticket_dsq";
                        RecourceSprite[m_rewardSize].MakePixelPerfect();
                        RecourceSprite[m_rewardSize].transform.Find("number").GetComponent<UILabel>().text = "x" + item.m_count.ToString();
                        m_hintString[m_rewardSize] = (Localization.Get("leo_087"));
                        m_rewardSize++;
                        break;
                    }
                case (int)EMoneyType.Ticket4004:
                    {
                        RecourceSprite[m_rewardSize].transform.parent.gameObject.SetActive(true);
                        RecourceSprite[m_rewardSize].spriteName = "ticket_shq";
                        RecourceSprite[m_rewardSize].MakePixelPerfect();
                        RecourceSprite[m_rewardSize].transform.Find("number").GetComponent<UILabel>().text = "x" + item.m_count.ToString();
                        m_hintString[m_rewardSize] = (Localization.Get("leo_088"));
                        m_rewardSize++;
                        break;
                    }
                case (int)EMoneyType.Ticket4005:
                    {
                        RecourceSprite[m_rewardSize].transform.parent.gameObject.SetActive(true);
                        RecourceSprite[m_rewardSize].spriteName = "ticket_xsq";
                        RecourceSprite[m_rewardSize].MakePixelPerfect();
                        RecourceSprite[m_rewardSize].transform.Find("number").GetComponent<UILabel>().text = "x" + item.m_count.ToString();
                        m_hintString[m_rewardSize] = (Localization.Get("leo_089"));
                        m_rewardSize++;
                        break;
                    }
                case (int)EMoneyType.Ticket4006:
                    {
                        RecourceSprite[m_rewardSize].transform.parent.gameObject.SetActive(true);
                        RecourceSprite[m_rewardSize].spriteName = "ticket_meq";
                        RecourceSprite[m_rewardSize].MakePixelPerfect();
                        RecourceSprite[m_rewardSize].transform.Find("number").GetComponent<UILabel>().text = "x" + item.m_count.ToString();
                        m_hintString[m_rewardSize] = (Localization.Get("leo_091"));
                        m_rewardSize++;
                        break;
                    }
                case (int)EMoneyType.Ticket4007:
                    {
                        RecourceSprite[m_rewardSize].transform.parent.gameObject.SetActive(true);
                        RecourceSprite[m_rewardSize].spriteName = "ticket_qgq";
                        RecourceSprite[m_rewardSize].MakePixelPerfect();
                        RecourceSprite[m_rewardSize].transform.Find("number").GetComponent<UILabel>().text = "x" + item.m_count.ToString();
                        m_hintString[m_rewardSize] = (Localization.Get("leo_090"));
                        m_rewardSize++;
                        break;
                    }
                case (int)EMoneyType.Ticket4009:
                    {
                        RecourceSprite[m_rewardSize].transform.parent.gameObject.SetActive(true);
                        RecourceSprite[m_rewardSize].spriteName = "ticket_csq";
                        RecourceSprite[m_rewardSize].MakePixelPerfect();
                        RecourceSprite[m_rewardSize].transform.Find("number").GetComponent<UILabel>().text = "x" + item.m_count.ToString();
                        m_hintString[m_rewardSize] = (Localization.Get("leo_275"));
                        m_rewardSize++;
                        break;
                    }
                case (int)EMoneyType.Ticket4010:
                    {
                        RecourceSprite[m_rewardSize].transform.parent.gameObject.SetActive(true);
                        RecourceSprite[m_rewardSize].spriteName = "ticket_gmq";
                        RecourceSprite[m_rewardSize].MakePixelPerfect();
                        RecourceSprite[m_rewardSize].transform.Find("number").GetComponent<UILabel>().text = "x" + item.m_count.ToString();
                        m_hintString[m_rewardSize] = (Localization.Get("leo_276"));
                        m_rewardSize++;
                        break;
                    }
                case (int)EMoneyType.RemoveAD:
                    {
                        RecourceSprite[m_rewardSize].transform.parent.gameObject.SetActive(true);
                        RecourceSprite[m_rewardSize].spriteName = "icon_removeAD";
                        RecourceSprite[m_rewardSize].MakePixelPerfect();
                        RecourceSprite[m_rewardSize].transform.Find("number").GetComponent<UILabel>().text = "";
                        m_hintString[m_rewardSize] = (Localization.Get("leo_092"));
                        m_rewardSize++;
                        break;
                    }
                case (int)EMoneyType.AdFreeTimeUp:
                    {
                        RecourceSprite[m_rewardSize].transform.parent.gameObject.SetActive(true);
                        RecourceSprite[m_rewardSize].spriteName = "icon_adUp";
                        RecourceSprite[m_rewardSize].MakePixelPerfect();
                        RecourceSprite[m_rewardSize].transform.Find("number").GetComponent<UILabel>().text = "";
                        m_hintString[m_rewardSize] = (Localization.Get("leo_094"));
                        m_rewardSize++;
                        break;
                    }
                case (int)EMoneyType.DoctorMax:
                    {
                        RecourceSprite[m_rewardSize].transform.parent.gameObject.SetActive(true);
                        RecourceSprite[m_rewardSize].spriteName = "icon_doctor_limit";
                        RecourceSprite[m_rewardSize].MakePixelPerfect();
                        RecourceSprite[m_rewardSize].transform.Find("number").GetComponent<UILabel>().text = "+" + item.m_count.ToString();
                        m_hintString[m_rewardSize] = string.Format(Localization.Get("leo_093"), item.m_count);
                        m_rewardSize++;
                        break;
                    }
                case (int)EMoneyType.Doctor:
                    {
                        // Doctor rewards get no slot of their own. Gold and Diamond doctors are
                        // only counted, and targets missing from the settings or of another rarity
                        // are ignored.
                        if (listDoctors.ContainsKey((string)item.m_target))
                        {
                            DoctorVO tempDoctor = listDoctors[(string)item.m_target];
                            if (tempDoctor.m_rare == (int)EDoctorRare.Gold)
                            {
                                rareDoctor3++;
                            }
                            else if (tempDoctor.m_rare == (int)EDoctorRare.Diamond)
                            {
                                rareDoctor4++;
                            }
                        }
                        break;
                    }
            }
            // Filling stops once all four slots are used. Any rewards after that point, including
            // doctor rewards, are never counted.
            if (m_rewardSize >= RecourceSprite.Length)
                break;
        }
        // The doctor counts become at most two combined slots, Gold before Diamond, and only if
        // slots remain. For example, rewards Coin, Gem, Gold doctor, Gold doctor fill coin, gem
        // and one "x2" gold-doctor slot.
        if (rareDoctor3 > 0 && m_rewardSize < RecourceSprite.Length)
        {
            RecourceSprite[m_rewardSize].transform.parent.gameObject.SetActive(true);
            RecourceSprite[m_rewardSize].spriteName = "icon_rare_doctor3";
            RecourceSprite[m_rewardSize].MakePixelPerfect();
            RecourceSprite[m_rewardSize].transform.Find("number").GetComponent<UILabel>().text = "x" + rareDoctor3.ToString();
            m_hintString[m_rewardSize] = (string.Format(Localization.Get("leo_095"), rareDoctor3));
            m_rewardSize++;
        }
        if (rareDoctor4 > 0 && m_rewardSize < RecourceSprite.Length)
        {
            RecourceSprite[m_rewardSize].transform.parent.gameObject.SetActive(true);
            RecourceSprite[m_rewardSize].spriteName = "icon_rare_doctor4";
            RecourceSprite[m_rewardSize].MakePixelPerfect();
            RecourceSprite[m_rewardSize].transform.Find("number").GetComponent<UILabel>().text = "x" + rareDoctor4.ToString();
            m_hintString[m_rewardSize] = (string.Format(Localization.Get("leo_096"), rareDoctor4));
            m_rewardSize++;
        }
        // Since every slot was hidden first, num counts the slots filled for this pack.
        int num = 0;
        for (int i = 0; i < RecourceSprite.Length; i++)
        {
            if (RecourceSprite[i].transform.parent.gameObject.activeSelf)
            {
                num++;
            }
        }

        // Four visible slots use a narrower 160 cell width. Every other count, including 3, uses
        // 230, and the grid is repositioned after each change.
        if (num == 3)
        {
            m_ui.GetWidget<UIGrid>("Grid").cellWidth = 230f;
            m_ui.GetWidget<UIGrid>("Grid").Reposition();
        }
        else if (num == 4)
        {
            m_ui.GetWidget<UIGrid>("Grid").cellWidth = 160f;
            m_ui.GetWidget<UIGrid>("Grid").Reposition();
        }
        else
        {
            m_ui.GetWidget<UIGrid>("Grid").cellWidth = 230f;
            m_ui.GetWidget<UIGrid>("Grid").Reposition();
        }
        // Clearing first keeps exactly one purchase handler, bound to the id of the most recent
        // setBtn call.
        m_ui.GetWidget<UIButton>("btnPurchase").onClick.Clear();
        m_ui.GetWidget<UIButton>("btnPurchase").onClick.Add(new EventDelegate(() =>
        {
            if (id == "GiftpackVO7" || id == "GiftpackVO8" || id == "GiftpackVO9")
            {
                // Recharge packs are not bought directly. "11-34" is sent with "TabShop" when
                // in-app purchase is allowed on this channel, and "TabGift" otherwise.
                string fromTab = GameChannelMgr.SharedInstance.AllowIAP ? "TabShop" : "TabGift";
                this.SendNotification("11-34", null, fromTab);
            }
            else
            {
                this.SendNotification("18-10", null, id);
                if (id == "GiftpackVO6")
                {
                    // For the tea pack, getTea is started on GameFacade.Instance rather than on
                    // this mediator, because the polling must go on after onReturn below is
                    // called.
                    GameFacade.Instance.StartCoroutine(getTea());
                }
            }
            // onReturn is called in every branch, right after the notifications are sent, without
            // waiting for any result.
            onReturn();
        }));
    }

    /// <summary>
    /// Checks GiftpackVO6's status every half second. Once the status equals 2, it sends "18-10"
    /// for that pack once more and ends. There is no time limit, so the polling goes on for as long
    /// as the status stays different from 2.
    /// </summary>
    private IEnumerator getTea()
    {
        while (true)
        {
            if (m_pxGiftPack.GetGiftPackStatus("GiftpackVO6") == 2)
            {
                SendNotification("18-10", null, "GiftpackVO6");
                break;
            }
            else
            {
                yield return new UnityEngine.WaitForSeconds(0.5f);
            }
        }
    }


}
