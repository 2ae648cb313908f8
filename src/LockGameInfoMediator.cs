/*
 * Shows a message window whose text comes from UI_LOCKED_GAME_OPEN_INFO and returns it on
 * DIALOGUE_BOX_CLOSE.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;

public class LockGameInfoMediator : BaseMediator
{
    public LockGameInfoMediator(GameObject viewComponent)
        : base("mediator_lock_game_info", viewComponent)

    {
        m_viewObject = viewComponent;
    }

    public override IList<string> ListNotificationInterests()
    {
        return new List<string>()
        {
            NotificationName.UI_LOCKED_GAME_OPEN_INFO,
            NotificationName.DIALOGUE_BOX_CLOSE
        };
    }

    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            case NotificationName.UI_LOCKED_GAME_OPEN_INFO:
                showUI();
                // The message text travels in the notification's Type string.
                m_ui.GetWidget("txtInfo").SetValue(notification.Type);
                break;

            case NotificationName.DIALOGUE_BOX_CLOSE:
                // Returned on every DIALOGUE_BOX_CLOSE, whether or not this window is showing.
                returnUI("11-89", true);
                break;
        }
    }

    public override void OnRegister()
    {
        initUI();
        initProxy();
    }
}
