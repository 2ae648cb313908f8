using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;

/// <summary>
/// The achievements screen.
/// </summary>
public class AchievementMediator : BaseMediator
{
    public new const string NAME = "AchievementUI";

    public AchievementMediator(GameObject viewComponent) : base(NAME, viewComponent)
    {
        m_viewObject = viewComponent;
    }

    public override void HandleNotification(INotification notification)
    {
        throw new NotImplementedException();
    }
}
