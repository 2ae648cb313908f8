using System;
using PureMVC.Interfaces;
using UnityEngine;

/// <summary>
/// The doctor slots. LIST_IDLE_DOCTORS is sent when the idle doctors change.
/// </summary>
public class DoctorSlotMediator : BaseMediator
{
    public new const string NAME = "DoctorSlotUI";

    public const string LIST_IDLE_DOCTORS = "LIST_IDLE_DOCTORS";

    public DoctorSlotMediator(GameObject viewComponent) : base(NAME, viewComponent)
    {
        m_viewObject = viewComponent;
    }

    public override void HandleNotification(INotification notification)
    {
        throw new NotImplementedException();
    }
}
