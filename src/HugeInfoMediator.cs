using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;

/// <summary>
/// The long information text. "11-90" from the settings opens it; it returns with "11-91".
/// </summary>
public class HugeInfoMediator : BaseMediator
{
    public new const string NAME = "mediator_huge_info";

    public HugeInfoMediator(GameObject viewComponent) : base(NAME, viewComponent)
    {
        m_viewObject = viewComponent;
    }

    public override IList<string> ListNotificationInterests()
    {
        return new List<string> { "11-90", "01-08" };
    }

    /// <summary>The text is the screen's own; btnClose or the back key returns to the settings.</summary>
    public override void HandleNotification(INotification notification)
    {
        if (notification.Name == "11-90")
        {
            showUI(true, true);
            m_ui.GetWidget("btnClose").SetButtonCallback(delegate { returnUI("11-91"); });
        }
        else if (m_isShow)
        {
            returnUI("11-91");
        }
    }

    public override void OnRegister()
    {
        initUI(false, true);
        initProxy();
    }
}
