/*
 * Drives the view for a time-limited discount offer that sells one in-app purchase item.
 * Notification 01-05 refreshes the offer and, when no other screen is in the way, sends 11-58 to
 * open the view once per new offer. On 11-58 the view binds the purchase button and fills its
 * labels through refreshUI. Other notifications hide, resume, refresh or close the view. The
 * purchase button passes the current item's SKU on, or shows a message box when purchases are
 * unavailable.
 */
using System.Collections.Generic;

using PureMVC.Patterns;
using PureMVC.Interfaces;

using UnityEngine;


public class DiscountMediator : BaseMediator
{
    /// <summary>
    /// Set by each refreshUI from the discount proxy; onPurchase reads its SKU, and the 11-58 path
    /// runs refreshUI before any click can reach the button.
    /// </summary>
    protected DiscountVO m_item;

    public DiscountMediator(GameObject viewComponent)
        : base("DiscountUI", viewComponent)
    {
        m_viewObject = viewComponent;
    }

    public override IList<string> ListNotificationInterests()
    {
        return new List<string>()
        {
            "11-58",
            "10-19",
            "01-05",
            "01-08",
            "11-122",
            "11-123",
        };
    }

    public override void HandleNotification(INotification notification)
    {
        string name = notification.Name;
        if (name != "01-05")
        {
            if (name != "11-58")
            {
                if (name != "01-08")
                {
                    if (name != "11-122")
                    {
                        if (name != "11-123")
                        {
                            if (name != "10-19")
                            {
                                return;
                            }
                            // While the view is shown, 10-19 refreshes the labels if an offer is
                            // left and otherwise closes the view.
                            if (this.m_isShow)
                            {
                                if (this.m_pxDiscount.HasDiscountItem())
                                {
                                    this.refreshUI();
                                }
                                else
                                {
                                    this.returnUI("11-59", true);
                                }
                            }
                            return;
                        }
                        // 11-123 only resumes a hidden view and 11-122 only hides a shown one, so
                        // repeated notifications change nothing.
                        if (this.m_isHide)
                        {
                            this.resumeUI();
                        }
                    }
                    else if (this.m_isShow)
                    {
                        this.hideUI();
                    }
                }
                else
                {
                    this.returnUI("11-59", true);
                }
            }
            else if (GameChannelMgr.SharedInstance.AllowIAP)
            {
                // The view opens only when the channel allows purchases; otherwise 11-58 is
                // ignored.
                this.showUI(true, true);
                this.m_ui.GetWidget("btnPurchase").SetButtonCallback(new EventDelegate.Callback(this.onPurchase));
                this.refreshUI();
                base.SendNotification("17-01", new EventsInfo("ShowDiscount", ""));
                // Each opening adds 5 to the profile's pay desire.
                this.m_pxProfile.AddPayDesire(5);
            }
        }
        else
        {
            this.m_pxDiscount.RefreshDiscountInfo(1f);
            // When the view is already shown, the new info is displayed at once and marked as
            // seen.
            if (this.m_isShow)
            {
                this.refreshUI();
                this.m_pxDiscount.IS_NEW_INFO = false;
                return;
            }
            if (GameChannelMgr.SharedInstance.AllowPopUp)
            {
                // The automatic popup is skipped during a tutorial, while another popup is up,
                // when no offer exists, when the offer was already announced, or outside
                // single-building map mode.
                if (this.m_pxBridge.IN_TUTORIAL || this.m_pxBridge.HAS_POPUP_UI || !this.m_pxDiscount.HasDiscountItem() || !this.m_pxDiscount.IS_NEW_INFO || this.m_pxHospital.MAP_MODE != HospitalMapMode.SINGLE_BUILDING)
                {
                    return;
                }
                base.SendNotification("11-58", null);
                // Clearing IS_NEW_INFO after sending 11-58 keeps the same offer from popping up
                // again on the next 01-05.
                this.m_pxDiscount.IS_NEW_INFO = false;
            }
        }
    }


    public override void OnRegister()
    {
        this.initUI(false, true);
        initProxy(new string[]
        {
            "proxy_discount",
            "proxy_remote_config",
            "proxy_iap",
            "proxy_profile",
            "proxy_hospital"
        });
    }

    protected void refreshUI()
    {
        this.m_item = this.m_pxDiscount.CURRENT_DISCOUNT_ITEM;
        IapItemVO itemBySku = this.m_pxIAP.GetItemBySku(this.m_item.m_iapSku);
        // Both prices start as the number read from the display price string; a matching SKU
        // prefix then raises the old price.
        float num = NumberConvert.FindFloat(itemBySku.m_priceDisplay);//mPrice
        float f = num;//mOldPrice
        string currencySymbol = itemBySku.m_currencySymbol;
        if (this.m_item.m_iapSku.StartsWith("com.peltaro.ch.timelimited_day1"))
        {
            // The old price is the current price divided by the fraction still paid, rounded to a
            // whole number: 4.99 at 50% off gives 4.99 / 0.5 = 9.98, shown as 10. A SKU that
            // matches none of the prefixes keeps the old price equal to the new one and leaves
            // txtCount as it was.
            f = Mathf.Round((float)num / 0.5f);
            this.m_ui.GetWidget("txtCount").SetValue("-50%");
        }
        else if (this.m_item.m_iapSku.StartsWith("com.peltaro.ch.timelimited_day2"))
        {
            f = Mathf.Round((float)num / 0.5f);
            this.m_ui.GetWidget("txtCount").SetValue("-50%");
        }
        else if (this.m_item.m_iapSku.StartsWith("com.peltaro.ch.timelimited_12"))
        {
            f = Mathf.Round((float)num / 0.7f);
            this.m_ui.GetWidget("txtCount").SetValue("-30%");
        }
        else if (this.m_item.m_iapSku.StartsWith("com.peltaro.ch.timelimited_25"))
        {
            f = Mathf.Round((float)num / 0.65f);
            this.m_ui.GetWidget("txtCount").SetValue("-35%");
        }
        else if (this.m_item.m_iapSku.StartsWith("com.peltaro.ch.timelimited_50"))
        {
            f = Mathf.Round((float)num / 0.6f);
            this.m_ui.GetWidget("txtCount").SetValue("-40%");
        }
        else if (this.m_item.m_iapSku.StartsWith("com.peltaro.ch.timelimited_100"))
        {
            f = Mathf.Round((float)num / 0.55f);
            this.m_ui.GetWidget("txtCount").SetValue("-45%");
        }
        this.m_ui.GetWidget("txtOldPrice").SetValue(string.Format(Localization.Get("leo_099"), currencySymbol + " ", ChineseNumberConvert.ToNumber(f, 2)));
        this.m_ui.GetWidget("txtGemCnt").SetValue("+" + this.m_item.ServerGemCount);
        this.m_ui.GetWidget("txtNewPrice").SetValue(string.Format(Localization.Get("leo_100"), itemBySku.m_priceDisplay));
        // The remaining time counts down from 3600 by the difference between the profile time and
        // the offer's appear time; for example, a difference of 1000 leaves 2600, shown as 43:20.
        int num2 = 3600 - (int)(this.m_pxProfile.PROFILE_VO.m_time - this.m_pxDiscount.DISCOUNT_APPEAR_TIME);
        int num3 = num2 / 60;
        int num4 = num2 % 60;
        this.m_ui.GetWidget("txtRestTime").SetValue(Localization.Get("leo_010") + " " + num3.ToString().PadLeft(2, '0') + ":" + num4.ToString().PadLeft(2, '0'));
        string value = "";
        string language = Localization.language;
        // Chooses the banner image by language, falling back to the discount_eng image for any
        // other language.
        if (language == "ROC")
        {
            value = "discount_roc";
        }
        else if (language == "PRC")
        {
            value = "discount_rpc";
        }
        else if (language == "JP")
        {
            value = "discount_JP";
        }
        else
        {
            value = "discount_eng";
        }
        UITexture component = this.m_ui.GetWidget<UITexture>("imgYouHui");
        component.mainTexture = ResourceCache.Load<Texture2D>("Images/" + value);
        component.MakePixelPerfect();
        // The gem unit label is shown only for East Asian languages.
        if (LocalizeMgr.SharedInstance.IsEastAsiaLanguage)
        {
            this.m_ui.GetWidget("txtGemUnit").SetEnable(true);
            this.m_ui.GetWidget("txtGemUnit").SetValue(Localization.Get("leo_142"));
            return;
        }
        this.m_ui.GetWidget("txtGemUnit").SetEnable(false);
    }

    protected void onPurchase()
    {
        // When purchases are unavailable, a message box is shown and no purchase notification is
        // sent.
        if (!(Facade.RetrieveProxy("proxy_iap") as IAPProxy).IsIAPAvailable())
        {
            base.SendNotification("11-17", new MsgBoxInfo(Localization.Get("text_183"), Localization.Get("text_184"), null, null, false, false));
            return;
        }
        base.SendNotification("15-01", null, this.m_item.m_iapSku);
    }
}
