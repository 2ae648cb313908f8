using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;

/// <summary>
/// The forced app update screen. GameFacade sends "01-20" when the app is older than the remote
/// minimum.
/// </summary>
public class ForceUpdateMediator : BaseMediator
{
    public new const string NAME = "mediator_force_update";

    public ForceUpdateMediator(GameObject viewComponent) : base(NAME, viewComponent)
    {
        m_viewObject = viewComponent;
    }

    public override IList<string> ListNotificationInterests()
    {
        return new List<string> { "01-20" };
    }

    public override void HandleNotification(INotification notification)
    {
        throw new NotImplementedException();
    }
}
