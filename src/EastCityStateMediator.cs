using System;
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

    public override void HandleNotification(INotification notification)
    {
        throw new NotImplementedException();
    }
}
