using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;

/// <summary>
/// The reward screen of a watched video ad.
/// </summary>
public class AdRewardMediator : BaseMediator
{
    public new const string NAME = "mediator_ad_reward";

    public AdRewardMediator(GameObject viewComponent) : base(NAME, viewComponent)
    {
        m_viewObject = viewComponent;
    }

    public override void HandleNotification(INotification notification)
    {
        throw new NotImplementedException();
    }
}
