using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;

/// <summary>
/// The long information text. "11-90" from the settings opens it; it returns with "11-91".
/// </summary>
public class HugeInfoMediator : BaseMediator
{
    public new const string NAME = "mediator_huge_info";

    public HugeInfoMediator(GameObject viewComponent) : base(NAME, viewComponent)
    {
        m_viewObject = viewComponent;
    }

    public override IList<string> ListNotificationInterests()
    {
        return new List<string> { "11-90" };
    }

    public override void HandleNotification(INotification notification)
    {
        throw new NotImplementedException();
    }
}
