using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// The forced app update screen. GameFacade sends "01-20" when the app is older than the remote
/// minimum.
/// </summary>
public class ForceUpdateMediator : BaseMediator
{
    public new const string NAME = "mediator_force_update";

    public ForceUpdateMediator(GameObject viewComponent) : base(NAME, viewComponent)
    {
        m_viewObject = viewComponent;
    }

    public override IList<string> ListNotificationInterests()
    {
        return new List<string> { "01-20" };
    }

    /// <summary>An app older than the remote minimum version shows the screen, which only leads to the update.</summary>
    public override void HandleNotification(INotification notification)
    {
        string minVersion = ObscuredPrefs.GetString("min_version", "");
        if (string.IsNullOrEmpty(minVersion) || !GameUtils.IsVersionSmaller(Application.version, minVersion))
            return;
        showUI();
        m_ui.GetWidget("txtVersion").SetValue(Application.version + " < " + minVersion);
        m_ui.GetWidget("btnUpdate").SetButtonCallback(() => Application.OpenURL(ObscuredPrefs.GetString("update_app_url", "")));
    }

    public override void OnRegister()
    {
        initUI();
        initProxy();
    }
}
