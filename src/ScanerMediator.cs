using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;

/// <summary>
/// The illness scanner (life tree). "11-01" from the HUD opens it.
/// </summary>
public class ScanerMediator : BaseMediator
{
    public new const string NAME = "ScanerUI";

    public ScanerMediator(GameObject viewComponent) : base(NAME, viewComponent)
    {
        m_viewObject = viewComponent;
    }

    public override IList<string> ListNotificationInterests()
    {
        return new List<string> { "11-01" };
    }

    public override void HandleNotification(INotification notification)
    {
        throw new NotImplementedException();
    }
}
