using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;

/// <summary>
/// The save transfer screen. "11-48" from the settings opens it; it returns with "11-49".
/// </summary>
public class SaverTransferMediator : BaseMediator
{
    public new const string NAME = "SaverTransferUI";

    public SaverTransferMediator(GameObject viewComponent) : base(NAME, viewComponent)
    {
        m_viewObject = viewComponent;
    }

    public override IList<string> ListNotificationInterests()
    {
        return new List<string> { "11-48" };
    }

    public override void HandleNotification(INotification notification)
    {
        throw new NotImplementedException();
    }
}
