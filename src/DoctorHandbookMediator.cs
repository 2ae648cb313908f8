using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;

/// <summary>
/// The doctor handbook (all doctors).
/// </summary>
public class DoctorHandbookMediator : BaseMediator
{
    public new const string NAME = "DoctorHandbookUI";

    public DoctorHandbookMediator(GameObject viewComponent) : base(NAME, viewComponent)
    {
        m_viewObject = viewComponent;
    }

    public override void HandleNotification(INotification notification)
    {
        throw new NotImplementedException();
    }
}
