/*
 * One handler serves both interests: the mask is shown when the name is "11-44" and hidden for
 * anything else, which here can only be "11-45".
 */
using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;

/// <summary>
/// The loading mask: "11-44" shows it and "11-45" hides it.
/// </summary>
public class MaskMediator : BaseMediator
{
    public new const string NAME = "MaskUI";

    public MaskMediator(GameObject viewComponent) : base(NAME, viewComponent)
    {
        m_viewObject = viewComponent;
    }

    public override IList<string> ListNotificationInterests()
    {
        return new List<string> { "11-44", "11-45" };
    }

    public override void OnRegister()
    {
        initUI(false, false);
        initProxy();
    }

    public override void HandleNotification(INotification notification)
    {
        // No count is kept, so two shows are undone by a single hide.
        showUI(notification.Name == "11-44", false);
    }
}
