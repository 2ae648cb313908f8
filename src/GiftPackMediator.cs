using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;

/// <summary>
/// The gift pack screen. "11-54" from the HUD gift pack button opens it.
/// </summary>
public class GiftPackMediator : BaseMediator
{
    public new const string NAME = "GiftPackUI";

    public GiftPackMediator(GameObject viewComponent) : base(NAME, viewComponent)
    {
        m_viewObject = viewComponent;
    }

    public override IList<string> ListNotificationInterests()
    {
        return new List<string> { "11-54" };
    }

    public override void HandleNotification(INotification notification)
    {
        throw new NotImplementedException();
    }
}
