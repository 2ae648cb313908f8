using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;

/// <summary>
/// The find-the-beggar screen.
/// </summary>
public class FindBeggarMediator : BaseMediator
{
    public new const string NAME = "FindBeggarUI";

    public FindBeggarMediator(GameObject viewComponent) : base(NAME, viewComponent)
    {
        m_viewObject = viewComponent;
    }

    public override void HandleNotification(INotification notification)
    {
        throw new NotImplementedException();
    }
}
