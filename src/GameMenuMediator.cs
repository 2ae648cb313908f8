using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;

/// <summary>
/// The game menu. "11-28" from the HUD menu button opens it.
/// </summary>
public class GameMenuMediator : BaseMediator
{
    public new const string NAME = "GameMenu";

    public GameMenuMediator(GameObject viewComponent) : base(NAME, viewComponent)
    {
        m_viewObject = viewComponent;
    }

    public override IList<string> ListNotificationInterests()
    {
        return new List<string> { "11-28" };
    }

    public override void HandleNotification(INotification notification)
    {
        throw new NotImplementedException();
    }
}
