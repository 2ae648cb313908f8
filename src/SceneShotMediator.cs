using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;

/// <summary>
/// The photo mode. "11-80" (body: the screen shot) from the HUD opens it.
/// </summary>
public class SceneShotMediator : BaseMediator
{
    public new const string NAME = "SceneShotUI";

    public SceneShotMediator(GameObject viewComponent) : base(NAME, viewComponent)
    {
        m_viewObject = viewComponent;
    }

    public override IList<string> ListNotificationInterests()
    {
        return new List<string> { "11-80" };
    }

    public override void HandleNotification(INotification notification)
    {
        throw new NotImplementedException();
    }
}
