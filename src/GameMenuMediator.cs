/*
 * Shows the game menu on "11-28" and wires its buttons. Each entry first sends the menu back with
 * "11-29" and then sends the notification that opens its screen; the close button only sends
 * "11-29".
 */
using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;

/// <summary>
/// The game menu. "11-28" from the HUD menu button opens it.
/// </summary>
public class GameMenuMediator : BaseMediator
{
    public new const string NAME = "GameMenu";

    public GameMenuMediator(GameObject viewComponent) : base(NAME, viewComponent)
    {
        m_viewObject = viewComponent;
    }

    public override IList<string> ListNotificationInterests()
    {
        return new List<string> { "11-28" };
    }

    public override void OnRegister()
    {
        initUI();
        initProxy();
    }

    /// <summary>Opens on "11-28"; each entry closes the menu ("11-29") and opens its screen.</summary>
    public override void HandleNotification(INotification notification)
    {
        // Only "11-28" is listened to, so the name is not checked, and every call shows the menu
        // and rewires every button.
        showUI(true, true);
        m_ui.GetWidget("btnBossRoom").SetButtonCallback(() => open("11-15"));
        m_ui.GetWidget("btnSickroomList").SetButtonCallback(() => open("11-46"));
        m_ui.GetWidget("btnSettings").SetButtonCallback(() => open("11-19"));
        m_ui.GetWidget("btnSickHistory").SetButtonCallback(() => open("11-30"));
        m_ui.GetWidget("btnTimeline").SetButtonCallback(() => open(NotifyConst.NOTICE_UI_TIMELINE_INIT));
        m_ui.GetWidget("btnAchievement").SetButtonCallback(() => open(AchievementMediator.OPEN));
        m_ui.GetWidget("btnHandbook").SetButtonCallback(() => open(NotiConst.SHOW_DOCTOR_HANDBOOK_UI));
        m_ui.GetWidget("btnPuzzle").SetButtonCallback(() => open("32-118"));
        m_ui.GetWidget("btnClose").SetButtonCallback(() => returnUI("11-29"));
    }

    protected void open(string screen)
    {
        // The menu is sent back first, so it is gone before the screen named by the next
        // notification opens.
        returnUI("11-29", false);
        SendNotification(screen);
    }
}
