using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;

/// <summary>
/// One doctor of the doctor handbook.
/// </summary>
public class DoctorHandBookDetailMediator : BaseMediator
{
    public new const string NAME = "DoctorHandbookDetailUI";

    public DoctorHandBookDetailMediator(GameObject viewComponent) : base(NAME, viewComponent)
    {
        m_viewObject = viewComponent;
    }

    public override void HandleNotification(INotification notification)
    {
        throw new NotImplementedException();
    }
}
