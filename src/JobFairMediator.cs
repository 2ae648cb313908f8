using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;

/// <summary>
/// The job fair. NotiConst.SHOW_JOB_FAIR_UI opens it; BridgeProxy.SHOW_RECRUIT_TAB_FIRST opens it
/// on the recruit tab.
/// </summary>
public class JobFairMediator : BaseMediator
{
    public new const string NAME = "JobFairUI";

    public JobFairMediator(GameObject viewComponent) : base(NAME, viewComponent)
    {
        m_viewObject = viewComponent;
    }

    public override IList<string> ListNotificationInterests()
    {
        return new List<string> { NotiConst.SHOW_JOB_FAIR_UI };
    }

    public override void HandleNotification(INotification notification)
    {
        throw new NotImplementedException();
    }
}
