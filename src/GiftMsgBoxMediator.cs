using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;

/// <summary>
/// The gift message box.
/// </summary>
public class GiftMsgBoxMediator : BaseMediator
{
    public new const string NAME = "GiftMessageBoxUI";

    public GiftMsgBoxMediator(GameObject viewComponent) : base(NAME, viewComponent)
    {
        m_viewObject = viewComponent;
    }

    public override void HandleNotification(INotification notification)
    {
        throw new NotImplementedException();
    }
}
