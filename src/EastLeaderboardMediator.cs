using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;

/// <summary>
/// The East-world leaderboard. "32-05" from the HUD opens it.
/// </summary>
public class EastLeaderboardMediator : BaseMediator
{
    public new const string NAME = "EastLeaderboardUI";

    public EastLeaderboardMediator(GameObject viewComponent) : base(NAME, viewComponent)
    {
        m_viewObject = viewComponent;
    }

    public override IList<string> ListNotificationInterests()
    {
        return new List<string> { "32-05" };
    }

    public override void HandleNotification(INotification notification)
    {
        throw new NotImplementedException();
    }
}
