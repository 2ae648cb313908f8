using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;

/// <summary>
/// The photo mode. "11-80" (body: the screen shot) from the HUD opens it.
/// </summary>
public class SceneShotMediator : BaseMediator
{
    public new const string NAME = "SceneShotUI";

    public SceneShotMediator(GameObject viewComponent) : base(NAME, viewComponent)
    {
        m_viewObject = viewComponent;
    }

    public override IList<string> ListNotificationInterests()
    {
        return new List<string> { "11-80", "01-08" };
    }

    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            case "11-80":
                m_screenShot = notification.Body as Texture2D;
                m_ui.GetWidget<UITexture>("Texture").mainTexture = m_screenShot;
                showUI(true, true);
                break;
            case "01-08":
                returnUI("11-81", true);
                break;
        }
    }

    private Texture2D m_screenShot;

    public override void OnRegister()
    {
        initUI(false, true);
        initProxy();
        m_ui.GetWidget("btnClose").SetButtonCallback(delegate { returnUI("11-81", true); });
        // The photo goes to the share bar as a JPG file; "ST" (scene shot) picks the share texts there.
        m_ui.GetWidget("btnShare").SetButtonCallback(delegate
        {
            string path = Application.temporaryCachePath + "/SceneShot.jpg";
            System.IO.File.WriteAllBytes(path, m_screenShot.EncodeToJPG());
            returnUI("11-81", true);
            SendNotification("11-78", "ST", path);
        });
    }
}
