using System;
using PureMVC.Interfaces;
using UnityEngine;

/// <summary>
/// The gacha. UPDATE_STUB_TICKET (body: count) is sent when ticket stubs are gained.
/// </summary>
public class GachaMediator : BaseMediator
{
    public new const string NAME = "GachaUI";

    public const string UPDATE_STUB_TICKET = "UPDATE_STUB_TICKET";

    public GachaMediator(GameObject viewComponent) : base(NAME, viewComponent)
    {
        m_viewObject = viewComponent;
    }

    public override void HandleNotification(INotification notification)
    {
        throw new NotImplementedException();
    }
}
