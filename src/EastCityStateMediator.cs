using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;

/// <summary>
/// The East-world city info. "32-13" (type: city name) opens it.
/// </summary>
public class EastCityStateMediator : BaseMediator
{
    public new const string NAME = "EastCityStateUI";

    public EastCityStateMediator(GameObject viewComponent) : base(NAME, viewComponent)
    {
        m_viewObject = viewComponent;
    }

    public override IList<string> ListNotificationInterests()
    {
        return new List<string> { "32-13" };
    }

    public override void OnRegister()
    {
        initUI(false, true);
        initProxy(new string[] { "proxy_eastworld_mission" });
    }

    /// <summary>The city's name and why no mission can be taken there: locked, or its doctors are on the road.</summary>
    public override void HandleNotification(INotification notification)
    {
        CityInfoVO city = m_pxEastWorldMissionProxy.GetCityByName(notification.Type);
        showUI(true, true);
        m_ui.GetWidget("txtCity").SetValue((string)city.m_Name);
        m_ui.GetWidget("txtState").SetValue(Localization.Get(m_pxEastWorldMissionProxy.IsShowCity(notification.Type) ? "ew_city_busy" : "ew_city_locked"));
        m_ui.GetWidget("btnClose").SetButtonCallback(() => returnUI("32-14", true));
    }
}
