using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;

/// <summary>
/// The gift box screen.
/// </summary>
public class GiftBoxMediator : BaseMediator
{
    public new const string NAME = "GiftBoxUI";

    public GiftBoxMediator(GameObject viewComponent) : base(NAME, viewComponent)
    {
        m_viewObject = viewComponent;
    }

    public override void HandleNotification(INotification notification)
    {
        throw new NotImplementedException();
    }
}
