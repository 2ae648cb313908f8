using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;

/// <summary>
/// The animation panel.
/// </summary>
public class AnimationMediator : BaseMediator
{
    public new const string NAME = "AnimationPanel";

    public AnimationMediator(GameObject viewComponent) : base(NAME, viewComponent)
    {
        m_viewObject = viewComponent;
    }

    public override void HandleNotification(INotification notification)
    {
        throw new NotImplementedException();
    }
}
