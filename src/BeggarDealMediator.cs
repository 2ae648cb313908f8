using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;

/// <summary>
/// The beggar (Old Peter) deal screen. A tap on Old Peter on the map ("11-38") opens it while he has offers
/// (else FindBeggarMediator calls him back); each offer's button makes that deal ("18-01").
/// </summary>
public class BeggarDealMediator : BaseMediator
{
    public new const string NAME = "BeggarDealUI";

    public BeggarDealMediator(GameObject viewComponent) : base(NAME, viewComponent)
    {
        m_viewObject = viewComponent;
    }

    public override IList<string> ListNotificationInterests()
    {
        return new List<string> { "11-38", "13-10", "01-08" };
    }

    public override void OnRegister()
    {
        initUI(false, true);
        initProxy("proxy_profile", "proxy_deal");
        m_ui.GetWidget("btnClose").SetButtonCallback(() => returnUI("11-39"));
        for (int i = 0; i < 3; i++)
        {
            string index = i.ToString();
            m_ui.GetWidget("btnDeal" + i).SetButtonCallback(() => SendNotification("18-01", null, index));
        }
    }

    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
        case "11-38":
            if (!m_pxDeal.HasDeal())
                return;
            showUI(true, true);
            Refresh();
            break;
        case "13-10":
            // A deal made: its offer goes; with none left Old Peter leaves.
            if (m_isShow && m_pxDeal.HasDeal())
                Refresh();
            else
                returnUI("11-39");
            break;
        case "01-08":
            returnUI("11-39");
            break;
        }
    }

    /// <summary>Each offer on hand shows what it costs and what it gives; a used one is hidden.</summary>
    protected void Refresh()
    {
        string[] offers = m_pxProfile.PROFILE_VO.m_dealIds;
        for (int i = 0; i < 3; i++)
        {
            BeggarDealVO deal = i < offers.Length ? m_pxDeal.GetDeal(offers[i]) : null;
            m_ui.GetWidget("btnDeal" + i).SetEnable(deal != null);
            m_ui.GetWidget("txtPay" + i).SetEnable(deal != null);
            m_ui.GetWidget("txtGet" + i).SetEnable(deal != null);
            if (deal == null)
                continue;
            m_ui.GetWidget("txtPay" + i).SetValue(new Price(deal.m_payValue, deal.m_payUnit).ToString());
            m_ui.GetWidget("txtGet" + i).SetValue(new Price(deal.m_getValue, deal.m_getUnit).ToString());
        }
    }
}
