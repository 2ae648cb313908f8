using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;

/// <summary>
/// Screen effects. NotifyConst.NOTIFY_EFFECT_OPEN (body: WaittingArea, type: effect prefab path)
/// plays one.
/// </summary>
public class ScreenEffectMediator : BaseMediator
{
    public new const string NAME = "mediator_screen_effect";

    public ScreenEffectMediator(GameObject viewComponent) : base(NAME, viewComponent)
    {
        m_viewObject = viewComponent;
    }

    public override IList<string> ListNotificationInterests()
    {
        return new List<string> { NotifyConst.NOTIFY_EFFECT_OPEN };
    }

    public override void HandleNotification(INotification notification)
    {
        throw new NotImplementedException();
    }
}
