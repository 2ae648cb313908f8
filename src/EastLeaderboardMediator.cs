/*
 * Refreshes and shows the East leaderboard whenever its one notification arrives. refresh merges
 * the NPC rows with the player's own row, sorts them and writes them into numbered labels, then
 * shows the rank. It enables the reward button only while a reward is due. Fetching a reward pays
 * gems through "07-02" and then redraws.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;

/// <summary>
/// The East-world leaderboard. "32-05" from the HUD opens it.
/// </summary>
public class EastLeaderboardMediator : BaseMediator
{
    public new const string NAME = "EastLeaderboardUI";

    public EastLeaderboardMediator(GameObject viewComponent) : base(NAME, viewComponent)
    {
        m_viewObject = viewComponent;
    }

    public override IList<string> ListNotificationInterests()
    {
        return new List<string> { "32-05" };
    }

    public override void OnRegister()
    {
        initUI(false, true);
        initProxy(new string[] { "proxy_eastworld_mission", "proxy_profile" });
    }

    public override void HandleNotification(INotification notification)
    {
        showUI(true, true);
        refresh();
        m_ui.GetWidget("btnClose").SetButtonCallback(() => returnUI("32-06", true));
        m_ui.GetWidget("btnGetAward").SetButtonCallback(() =>
        {
            // The reward counts the places gained since the last one was fetched.
            int gained = m_pxEastWorldMissionProxy.FetchRankReward();
            // For example, climbing from rank 5 to rank 2 gives gained 3 and pays 30 gems; nothing
            // is sent when gained is 0.
            if (gained > 0)
                SendNotification("07-02", new RewardVO[] { new RewardVO(RewardVO.TYPE_GEM, 10 * gained) }, "EastRank");
            refresh();
        });
    }

    /// <summary>The NPC hospitals and the player's, best first, the player's rank and the reward button.</summary>
    protected void refresh()
    {
        List<KeyValuePair<string, int>> rows = m_pxEastWorldMissionProxy.GetEastLeaderboard();
        rows.Add(new KeyValuePair<string, int>(m_pxProfile.GetHospitalName(), m_pxEastWorldMissionProxy.EASTWORLDSAVE.m_eastPoint));
        // Rows are sorted by descending points; List.Sort is not stable, so rows with equal points
        // may appear in any order.
        rows.Sort((a, b) => b.Value.CompareTo(a.Value));
        // There is one label pair per row, indexed from 0, so the UI needs txtName_i and
        // txtScore_i for the NPC count plus one.
        for (int i = 0; i < rows.Count; i++)
        {
            m_ui.GetWidget("txtName_" + i).SetValue(rows[i].Key);
            m_ui.GetWidget("txtScore_" + i).SetValue(rows[i].Value.ToString());
        }
        m_ui.GetWidget("txtRank").SetValue(m_pxEastWorldMissionProxy.CurEastRank.ToString());
        m_ui.GetWidget("btnGetAward").SetEnable(m_pxEastWorldMissionProxy.HasRankReward());
    }
}
