using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;

/// <summary>
/// The beggar (Old Peter) deal screen.
/// </summary>
public class BeggarDealMediator : BaseMediator
{
    public new const string NAME = "BeggarDealUI";

    public BeggarDealMediator(GameObject viewComponent) : base(NAME, viewComponent)
    {
        m_viewObject = viewComponent;
    }

    public override void HandleNotification(INotification notification)
    {
        throw new NotImplementedException();
    }
}
