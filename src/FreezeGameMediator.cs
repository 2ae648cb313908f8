using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;

/// <summary>
/// The frozen-game screen: covers the game while it does not save, from a turned-back clock ("11-88") until the
/// clock recovers ("01-21"), or for good once another device holds the save (a failed upload, "30-11", with
/// SaverSyncProxy.IS_FREEZE).
/// </summary>
public class FreezeGameMediator : BaseMediator
{
    public new const string NAME = "mediator_freeze_game";

    public FreezeGameMediator(GameObject viewComponent) : base(NAME, viewComponent)
    {
        m_viewObject = viewComponent;
    }

    public override IList<string> ListNotificationInterests()
    {
        return new List<string> { "11-88", "01-21", "30-11" };
    }

    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            case "11-88":
                showUI();
                break;
            case "01-21":
                showUI(false);
                break;
            case "30-11":
                if ((Facade.RetrieveProxy("proxy_saver_sync") as SaverSyncProxy).IS_FREEZE)
                    showUI();
                break;
        }
    }

    public override void OnRegister()
    {
        initUI();
        initProxy();
    }
}
