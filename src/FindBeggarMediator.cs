using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;

/// <summary>
/// The find-the-beggar screen. A tap on Old Peter's spot ("11-38") opens it once his deal is unlocked and no
/// offer of his is left; btnCall calls him back ("18-08") for a beggar ticket or gems.
/// </summary>
public class FindBeggarMediator : BaseMediator
{
    public new const string NAME = "FindBeggarUI";

    public FindBeggarMediator(GameObject viewComponent) : base(NAME, viewComponent)
    {
        m_viewObject = viewComponent;
    }

    public override IList<string> ListNotificationInterests()
    {
        return new List<string> { "11-38", "01-08" };
    }

    public override void OnRegister()
    {
        initUI(false, true);
        initProxy("proxy_profile", "proxy_deal");
        m_ui.GetWidget("btnClose").SetButtonCallback(() => returnUI("11-39"));
        m_ui.GetWidget("btnCall").SetButtonCallback(() => SendNotification("18-08"));
    }

    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
        case "11-38":
            // Called back: his offers open in the deal screen.
            if (m_pxDeal.HasDeal())
                returnUI("11-39", false);
            else if (m_pxDeal.IsUnlocked())
            {
                showUI(true, true);
                m_ui.GetWidget("txtTicket").SetValue(m_pxProfile.PROFILE_VO.m_beggarTicket.ToString());
                m_ui.GetWidget("txtPrice").SetValue(new Price(DealProxy.CALL_PRICE, 1).ToString());
            }
            break;
        case "01-08":
            returnUI("11-39");
            break;
        }
    }
}
