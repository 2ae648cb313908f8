using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;

/// <summary>
/// The mission of an East-world city. "32-03" (type: city name) opens it.
/// </summary>
public class EastWorldMissionMediator : BaseMediator
{
    public new const string NAME = "EastWorldMissionUI";

    public EastWorldMissionMediator(GameObject viewComponent) : base(NAME, viewComponent)
    {
        m_viewObject = viewComponent;
    }

    public override IList<string> ListNotificationInterests()
    {
        return new List<string> { "32-03" };
    }

    public override void HandleNotification(INotification notification)
    {
        throw new NotImplementedException();
    }
}
