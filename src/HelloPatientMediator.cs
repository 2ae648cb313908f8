using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;

/// <summary>
/// The patient greeting screen.
/// </summary>
public class HelloPatientMediator : BaseMediator
{
    public new const string NAME = "HelloPatientUI";

    public HelloPatientMediator(GameObject viewComponent) : base(NAME, viewComponent)
    {
        m_viewObject = viewComponent;
    }

    public override void HandleNotification(INotification notification)
    {
        throw new NotImplementedException();
    }
}
