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

    /// <summary>Opens the screen (the game menu's btnAchievement); closing sends RETURN.</summary>
    public const string OPEN = "NOTICE_UI_ACHIEVEMENT_SHOW";
    public const string RETURN = "NOTICE_UI_ACHIEVEMENT_RETURN";

    public AchievementMediator(GameObject viewComponent) : base(NAME, viewComponent)
    {
        m_viewObject = viewComponent;
    }

    public override IList<string> ListNotificationInterests()
    {
        return new List<string> { OPEN, "24-01", "07-02", NOTE_UI_BLANK_HIDE };
    }

    public override void OnRegister()
    {
        initUI();
        initProxy("proxy_achievement", "proxy_save_data");
    }

    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            case OPEN:
                showUI(true, true);
                // Counts catch up with the game state before they are shown; the new-flag is cleared.
                m_pxAchievement.InitAchievementStatus();
                m_pxAchievement.CheckAchievementData();
                m_pxSave.m_allSavedata.m_newAchievement = false;
                SendNotification("10-14");
                setEventCallbacks();
                refreshUI();
                break;
            case "24-01":
            case "07-02":
                if (m_isShow)
                    refreshUI();
                break;
            case NOTE_UI_BLANK_HIDE:
                returnUI(RETURN);
                break;
        }
    }

    /// <summary>One row per achievement (1-based): name and description of the next tier, count
    /// against its threshold, and the claim button while a reached tier is unclaimed.</summary>
    protected void setEventCallbacks()
    {
        m_ui.GetWidget("btnClose").SetButtonCallback(() => returnUI(RETURN));
        List<AchievementVO> status = m_pxAchievement.AchievevmentStatus;
        for (int i = 0; i < status.Count; i++)
        {
            int type = status[i].m_missionType.m_value;
            m_ui.GetWidget("btnGetReward" + (i + 1)).SetButtonCallback(() => m_pxAchievement.GetReward(type));
        }
    }

    protected void refreshUI()
    {
        List<AchievementVO> status = m_pxAchievement.AchievevmentStatus;
        for (int i = 0; i < status.Count; i++)
        {
            int type = status[i].m_missionType.m_value;
            string row = (i + 1).ToString();
            m_ui.GetWidget("txtName" + row).SetValue(m_pxAchievement.GetNextLevelAchievementName(type, status[i].level));
            m_ui.GetWidget("txtDesc" + row).SetValue(m_pxAchievement.GetNextLevelAchievementDescription(type, status[i].level));
            m_ui.GetWidget("txtProgress" + row).SetValue(status[i].countNum + "/" + m_pxAchievement.GetAchievementNextLimitValue(type, status[i].level));
            m_ui.GetWidget("btnGetReward" + row).SetEnable(m_pxAchievement.CheckIfCanGetReward(type));
        }
    }
}
