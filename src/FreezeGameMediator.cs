using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;

/// <summary>
/// The frozen-game screen.
/// </summary>
public class FreezeGameMediator : BaseMediator
{
    public new const string NAME = "mediator_freeze_game";

    public FreezeGameMediator(GameObject viewComponent) : base(NAME, viewComponent)
    {
        m_viewObject = viewComponent;
    }

    public override void HandleNotification(INotification notification)
    {
        throw new NotImplementedException();
    }
}
