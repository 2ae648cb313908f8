/*
 * Drives the leaderboard window with two tabs, one ranking by sick count and one by satisfaction.
 * All ranks, rewards and display values come from the leaderboard proxy, and the hospital name
 * comes from the profile proxy. Opening the window wires the buttons, enables the platform
 * leaderboard button for the current channel, fills both tabs and reports both scores. Reward
 * notifications only check whether a rank change should be announced with a notice, a marquee
 * message and a sound. A rename button set up during a refresh raises m_onRename, and the later
 * rename notification is acted on only while that flag is set.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;

public class LeaderboardMediator : BaseMediator
{
    /// <summary>
    /// Panel names passed to GetPanel and ShowTab. Each tab holds its own widgets with the same
    /// names, such as btnGetAward and txtPlayerRankInfo, so lookups must go through the right
    /// panel.
    /// </summary>
    public const string TAB_MEDIC = "TabMedic";

    public const string TAB_SATISFACTION = "TabSatisfaction";

    /// <summary>
    /// Set when a rename button on either tab is clicked and cleared in onCheckRename, so
    /// NOTIFY_REANAME_HOSPITAL is handled only after a rename started from this window.
    /// </summary>
    protected bool m_onRename;

    public LeaderboardMediator(GameObject viewComponent)
		:base("LeaderboardUI", viewComponent)
    {
        m_viewObject = viewComponent;
    }

    public override IList<string> ListNotificationInterests()
    {
        return new List<string>()
		{
		    NotificationName.UI_LEADERBOARD_OPEN,
            NotificationName.NOTIFY_RANK_REWARD,
            NotificationName.NOTIFY_SATISFACTION_REWARD,
            NotificationName.NOTIFY_APPLICATION_RUNNING,

		    NotificationName.NOTIFY_REANAME_HOSPITAL,
		};
    }

    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            case NotificationName.UI_LEADERBOARD_OPEN:

                SendNotification(NotificationName.UI_OPEN_NOTICE, "leaderboard");
                showUI();

                // Both award buttons are wired on every open, so they always point at this
                // mediator's reward handlers.
                m_ui.GetPanel(TAB_MEDIC).GetWidget("btnGetAward").SetButtonCallback(onGetSickReward);
                m_ui.GetPanel(TAB_SATISFACTION).GetWidget("btnGetAward").SetButtonCallback(onGetSatisReward);

                // Both platform buttons are switched off on both tabs first, so a channel that is
                // neither iOS nor GooglePlay shows neither; the checks below turn on only the one
                // matching the channel.
                m_ui.GetPanel(TAB_MEDIC).GetWidget("btnGameCenter").SetEnable(false);
                m_ui.GetPanel(TAB_SATISFACTION).GetWidget("btnGameCenter").SetEnable(false);
                m_ui.GetPanel(TAB_MEDIC).GetWidget("btnLeaderboard").SetEnable(false);
                m_ui.GetPanel(TAB_SATISFACTION).GetWidget("btnLeaderboard").SetEnable(false);

                if (GameChannelMgr.SharedInstance.CurrentChannelId == "iOS")
                {
                    m_ui.GetPanel(TAB_MEDIC).GetWidget("btnGameCenter").SetEnable(true);
                    m_ui.GetPanel(TAB_SATISFACTION).GetWidget("btnGameCenter").SetEnable(true);
                    m_ui.GetPanel(TAB_MEDIC).GetWidget("btnGameCenter").SetButtonCallback(onGameCenter1);
                    m_ui.GetPanel(TAB_SATISFACTION).GetWidget("btnGameCenter").SetButtonCallback(onGameCenter2);
                }
                if (GameChannelMgr.SharedInstance.CurrentChannelId == "GooglePlay")
                {
                    m_ui.GetPanel(TAB_MEDIC).GetWidget("btnLeaderboard").SetEnable(true);
                    m_ui.GetPanel(TAB_SATISFACTION).GetWidget("btnLeaderboard").SetEnable(true);
                    // The GooglePlay buttons reuse the iOS handlers, which open the leaderboard
                    // with id sick_rank or satisfaction_rank through the proxy.
                    m_ui.GetPanel(TAB_MEDIC).GetWidget("btnLeaderboard").SetButtonCallback(onGameCenter1);
                    m_ui.GetPanel(TAB_SATISFACTION).GetWidget("btnLeaderboard").SetButtonCallback(onGameCenter2);
                }

                // The satisfaction value is passed to the proxy before the tabs are drawn, so the
                // satisfaction tab reads updated data; the returned bool is ignored here, unlike
                // in NOTIFY_SATISFACTION_REWARD.
                m_pxLeaderboard.UpdateSatisfaction(m_pxLeaderboard.SATISFACTION_RANK_VAL);

                // The sick tab is shown first, but both tabs are filled now so switching tabs
                // shows current data without another refresh.
                m_ui.ShowTab(TAB_MEDIC);
                refreshSickLeaderboard();
                refreshSatisfactionLeaderboard();

                reportScore();
                break;

            // 病症榜有新通知
            case NotificationName.NOTIFY_RANK_REWARD:
                checkSickRankPush();
                break;

            // 满意度的领奖
            case NotificationName.NOTIFY_SATISFACTION_REWARD:
                // The rank-change announcement runs only when UpdateSatisfaction returns true.
                if (m_pxLeaderboard.UpdateSatisfaction(m_pxLeaderboard.SATISFACTION_RANK_VAL))
                {
                    checkSatisfactionRankPush();
                }
                break;

            case NotificationName.NOTIFY_APPLICATION_RUNNING:
                // Ignored while the window is hidden; when shown, the window is returned and a
                // full-screen ad is requested.
                if (!m_isShow)
                {
                    return;
                }

                returnUI("11-37", true);

                m_pxAd.ShowFullScreenAd();
                break;

            case NotificationName.NOTIFY_REANAME_HOSPITAL:
                // Rename notifications not started from this window's rename buttons are ignored.
                if (!m_onRename)
                {
                    return;
                }

                onCheckRename();
                break;
        }
    }

    public override void OnRegister()
    {
        // Requests the profile, leaderboard and ad proxies that the handlers below read.
        initUI();
        initProxy(
                  ProxyName.PROFILE, ProxyName.LEADERBOARD, ProxyName.AD
        );
    }

    // =====================================================================
    // 病症榜
    protected void refreshSickLeaderboard()
    {
        // Fills the sick tab's rows from the proxy's top list, computed against the player's
        // value. Each non-empty entry is a localization key, and an empty entry marks the player's
        // own row.
        int virtual_val = m_pxLeaderboard.SICK_RANK_VAL_FOR_VIRTUAL;

        List<string> rank = m_pxLeaderboard.GetTop9InSickRank(virtual_val);

        // The rename button starts hidden and is shown only if the player's own row is in the
        // list, so a player outside the list cannot rename from this tab.
        m_ui.GetWidget("btnRename").SetEnable(false);
        int showIdx = 1;
        // i and showIdx advance together, so row widgets labelNumN and txtNameN show rank[N-1]; an
        // empty entry at rank[3], for example, puts the player's name in txtName4. Rows beyond
        // rank.Count are not touched.
        for (int i = 1; i <= rank.Count; i++)
        {
            var id = rank[i-1];
            var labelRankId = "labelNum" + showIdx;
            var labelNameId = "txtName" + showIdx;
            if (string.IsNullOrEmpty(id))
            {
                // add the player hospital name
                m_ui.GetPanel(TAB_MEDIC).GetWidget(labelNameId).SetValue(m_pxProfile.GetHospitalName());

                m_ui.GetPanel(TAB_MEDIC).GetWidget<UILabel>(labelNameId).color = new Color(0f, 1f, 0.808f);
                m_ui.GetPanel(TAB_MEDIC).GetWidget<UILabel>(labelRankId).color = new Color(0f, 1f, 0.808f);

                m_ui.GetWidget("btnRename").SetEnable(true);
                // The rename button is moved to the height of the player's row, taken from the
                // rank label's parent, while keeping its own x and z.
                float y = m_ui.GetPanel(TAB_MEDIC).GetWidget<UILabel>(labelRankId).transform.parent.localPosition.y;
                var tf = m_ui.GetWidget<UIButton>("btnRename").transform;
                var lp = tf.localPosition;
                lp.y = y;
                tf.localPosition = lp;

                // The click fills the shared txtRenameInput with the current name and asks for
                // text input; setting m_onRename lets the following NOTIFY_REANAME_HOSPITAL
                // through.
                m_ui.GetWidget("btnRename").SetButtonCallback(() =>
                {
                    var inputTF = m_ui.GetWidget<UIInput>("txtRenameInput");
                    inputTF.value = m_pxProfile.GetHospitalName();
                    SendNotification(NotificationName.UI_FUNCTION_NEED_TEXTINPUT_REANAME, inputTF);

                    m_onRename = true;
                });
            }
            else
            {
                m_ui.GetPanel(TAB_MEDIC).GetWidget(labelNameId).SetValue(Localization.Get(id));

                // Rows are coloured by position: row 1 gets one colour, rows 2 and 3 another, and
                // the rest white. The player's own row gets its separate colour whatever its
                // position.
                if (showIdx == 1)
                {
                    m_ui.GetPanel(TAB_MEDIC).GetWidget<UILabel>(labelNameId).color = new Color(0.937f, 1f, 0.157f);
                    m_ui.GetPanel(TAB_MEDIC).GetWidget<UILabel>(labelRankId).color = new Color(0.937f, 1f, 0.157f);
                }
                else if (showIdx == 2 || showIdx == 3)
                {
                    m_ui.GetPanel(TAB_MEDIC).GetWidget<UILabel>(labelNameId).color = new Color(1f, 0.4f, 0.98f);
                    m_ui.GetPanel(TAB_MEDIC).GetWidget<UILabel>(labelRankId).color = new Color(1f, 0.4f, 0.98f);
                }
                else
                {
                    m_ui.GetPanel(TAB_MEDIC).GetWidget<UILabel>(labelNameId).color = Color.white;
                    m_ui.GetPanel(TAB_MEDIC).GetWidget<UILabel>(labelRankId).color = Color.white;
                }
            }
            showIdx++;
        }

        // Shows the player's rank and value through a format string. This text and the next-award
        // hint are hidden while a reward can be claimed.
        m_ui.GetPanel(TAB_MEDIC).GetWidget("txtPlayerRankInfo").SetValue(string.Format(Localization.Get("text_152"), m_pxLeaderboard.GetSickRank(virtual_val), virtual_val));        

        if (m_pxLeaderboard.HasSickRankReward(virtual_val))
        {
            m_ui.GetPanel(TAB_MEDIC).GetWidget("btnGetAward").SetEnable(true);
            m_ui.GetPanel(TAB_MEDIC).GetWidget("wgtNextAward").SetEnable(false);
            m_ui.GetPanel(TAB_MEDIC).GetWidget("txtPlayerRankInfo").SetEnable(false);
            m_ui.GetPanel(TAB_MEDIC).GetWidget("btnHint").SetEnable(false);
        }
        else
        {
            m_ui.GetPanel(TAB_MEDIC).GetWidget("btnGetAward").SetEnable(false);
            m_ui.GetPanel(TAB_MEDIC).GetWidget("wgtNextAward").SetEnable(true);
            m_ui.GetPanel(TAB_MEDIC).GetWidget("txtPlayerRankInfo").SetEnable(true);
            m_ui.GetPanel(TAB_MEDIC).GetWidget("btnHint").SetEnable(true);
            // A value of -1 means there is no known next award, and it is shown as ???.
            int award = m_pxLeaderboard.NextAwardInSickRank();
            if (award == -1)
            {
                m_ui.GetPanel(TAB_MEDIC).GetWidget("txtNextAward").SetValue(string.Format(Localization.Get("text_153"), "???"));
            }
            else
            {
                m_ui.GetPanel(TAB_MEDIC).GetWidget("txtNextAward").SetValue(string.Format(Localization.Get("text_153"), award));
            }
        }
    }

    // =====================================================================
    // 满意度榜
    protected void refreshSatisfactionLeaderboard()
    {
        // Same layout and rules as the sick tab, but it uses btnRename1 and a different colour for
        // rows 2 and 3. The rank text comes from GetDisplaySatisfactionRank, and the reward check
        // takes no value.
        int val = m_pxLeaderboard.SATISFACTION_RANK_VAL;

        List<string> rank = m_pxLeaderboard.GetTop9InSatisfactionRank(val);

        m_ui.GetWidget("btnRename1").SetEnable(false);
        int showIdx = 1;
        for (int i = 1; i <= rank.Count; i++)
        {
            var id = rank[i - 1];
            var labelRankId = "labelNum" + showIdx;
            var labelNameId = "txtName" + showIdx;
            if (string.IsNullOrEmpty(id))
            {
                // add the player hospital name
                m_ui.GetPanel(TAB_SATISFACTION).GetWidget(labelNameId).SetValue(m_pxProfile.GetHospitalName());

                m_ui.GetPanel(TAB_SATISFACTION).GetWidget<UILabel>(labelNameId).color = new Color(0f, 1f, 0.808f);
                m_ui.GetPanel(TAB_SATISFACTION).GetWidget<UILabel>(labelRankId).color = new Color(0f, 1f, 0.808f);

                m_ui.GetWidget("btnRename1").SetEnable(true);
                var y = m_ui.GetPanel(TAB_SATISFACTION).GetWidget<UILabel>(labelRankId).transform.parent.localPosition.y;
                var tf = m_ui.GetWidget<UIButton>("btnRename1").transform;
                var lp = tf.localPosition;
                lp.y = y;
                tf.localPosition = lp;

                m_ui.GetWidget("btnRename1").SetButtonCallback(() =>
                {
                    var inputTF = m_ui.GetWidget<UIInput>("txtRenameInput");
                    inputTF.value = m_pxProfile.GetHospitalName();
                    SendNotification(NotificationName.UI_FUNCTION_NEED_TEXTINPUT_REANAME, inputTF);

                    m_onRename = true;
                });
            }
            else
            {
                m_ui.GetPanel(TAB_SATISFACTION).GetWidget(labelNameId).SetValue(Localization.Get(id));

                if (showIdx == 1)
                {
                    m_ui.GetPanel(TAB_SATISFACTION).GetWidget<UILabel>(labelNameId).color = new Color(0.937f, 1f, 0.157f);
                    m_ui.GetPanel(TAB_SATISFACTION).GetWidget<UILabel>(labelRankId).color = new Color(0.937f, 1f, 0.157f);
                }
                else if (showIdx == 2 || showIdx == 3)
                {
                    m_ui.GetPanel(TAB_SATISFACTION).GetWidget<UILabel>(labelNameId).color = new Color(0, 0.761f, 1f);
                    m_ui.GetPanel(TAB_SATISFACTION).GetWidget<UILabel>(labelRankId).color = new Color(0, 0.761f, 1f);
                }
                else
                {
                    m_ui.GetPanel(TAB_SATISFACTION).GetWidget<UILabel>(labelNameId).color = Color.white;
                    m_ui.GetPanel(TAB_SATISFACTION).GetWidget<UILabel>(labelRankId).color = Color.white;
                }
            }
            showIdx++;
        }

        m_ui.GetPanel(TAB_SATISFACTION).GetWidget("txtPlayerRankInfo").SetValue(string.Format(Localization.Get("text_162"), m_pxLeaderboard.GetDisplaySatisfactionRank(), val));        

        if (m_pxLeaderboard.HasSatisfactionReward())
        {
            m_ui.GetPanel(TAB_SATISFACTION).GetWidget("btnGetAward").SetEnable(true);
            m_ui.GetPanel(TAB_SATISFACTION).GetWidget("wgtNextAward").SetEnable(false);
            m_ui.GetPanel(TAB_SATISFACTION).GetWidget("txtPlayerRankInfo").SetEnable(false);
            m_ui.GetPanel(TAB_SATISFACTION).GetWidget("btnHint").SetEnable(false);
        }
        else
        {
            m_ui.GetPanel(TAB_SATISFACTION).GetWidget("btnGetAward").SetEnable(false);
            m_ui.GetPanel(TAB_SATISFACTION).GetWidget("wgtNextAward").SetEnable(true);
            m_ui.GetPanel(TAB_SATISFACTION).GetWidget("txtPlayerRankInfo").SetEnable(true);
            m_ui.GetPanel(TAB_SATISFACTION).GetWidget("btnHint").SetEnable(true);
            // Uses the same text_153 format as the sick tab; -1 again becomes ???.
            int award = m_pxLeaderboard.NextSatisfactionRank();
            if (award == -1)
            {
                m_ui.GetPanel(TAB_SATISFACTION).GetWidget("txtNextAward").SetValue(string.Format(Localization.Get("text_153"), "???"));
            }
            else
            {
                m_ui.GetPanel(TAB_SATISFACTION).GetWidget("txtNextAward").SetValue(string.Format(Localization.Get("text_153"), award));
            }
        }
    }

    protected void onCheckRename()
    {
        Debug.Log("check name");
        
        // The flag is cleared first, so a repeated rename notification is ignored until a rename
        // button is clicked again.
        m_onRename = false;

        var input = m_ui.GetWidget<UIInput>("txtRenameInput");
        // The new name is read from the input's label text.
        m_pxProfile.RenameHospital(input.label.text);

        // 刷新排行榜
        refreshSatisfactionLeaderboard();
        // Both tabs are rebuilt, since either may show the player's row with the old name.
        refreshSickLeaderboard();
    }

    protected void checkSickRankPush()
    {
        int virtual_val = m_pxLeaderboard.SICK_RANK_VAL_FOR_VIRTUAL;

        // The proxy result says whether the sick-rank change should be announced (m_push) and
        // gives the value formatted into the marquee text (m_player).
        var fetched = m_pxLeaderboard.GetSickLeaderboardBySickCount(virtual_val);
        if (fetched.m_push)
        {
            // An announcement raises the new-notice badge, queues a marquee message and plays a
            // broadcast sound.
            SendNotification(NotificationName.UI_NOTICE_NEW);
            SendNotification(NotificationName.NOTIFY_NEED_MARQUEE_MESSAGE, null,
                             string.Format(Localization.Get("text_169"), fetched.m_player));
            AudioMgr.SharedInstance.PlayRecord(ResourceCache.Load<AudioClip>("Sounds/Record/boardcast_05"));
        }
    }

    protected void checkSatisfactionRankPush()
    {
        var fetched = m_pxLeaderboard.GetSatisfactionLeaderboard();
        if (fetched.m_push)
        {
            SendNotification(NotificationName.UI_NOTICE_NEW);
            SendNotification(NotificationName.NOTIFY_NEED_MARQUEE_MESSAGE, null,
                             string.Format(Localization.Get("text_170"), fetched.m_player));
            AudioMgr.SharedInstance.PlayRecord(ResourceCache.Load<AudioClip>("Sounds/Record/boardcast_06"));
        }
    }

    protected void onGetSickReward()
    {
        // The window is returned before the reward is fetched, so the reward flow runs with this
        // window closed.
        returnUI("11-37", true);

        m_pxLeaderboard.FetchSickReward(m_pxLeaderboard.SICK_RANK_VAL_FOR_VIRTUAL);
    }

    protected void onGetSatisReward()
    {
        returnUI("11-37", true);

        m_pxLeaderboard.FetchSatisfactionReward();
    }

    /// <summary>
    /// Sends both current ranks to the platform leaderboard through the proxy; it is called each
    /// time the window opens.
    /// </summary>
    protected void reportScore()
    {
        m_pxLeaderboard.ReportSickRankToGC();
        m_pxLeaderboard.ReprotSatisfactionRankToGC();
    }

    protected void onGameCenter1()
    {
        Debug.Log("[LeaderboardMediator]: onGameCenter1");
        string sickLeaderBoardId = "sick_rank";
        m_pxLeaderboard.DisplayLeaderBoardInGCById(sickLeaderBoardId);
    }

    protected void onGameCenter2()
    {
        Debug.Log("[LeaderboardMediator]: onGameCenter2");
        string satisfactionLeaderBoardId = "satisfaction_rank";
        m_pxLeaderboard.DisplayLeaderBoardInGCById(satisfactionLeaderBoardId);
    }
}
