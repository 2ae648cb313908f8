using System;
using System.Collections.Generic;
using PureMVC.Patterns;

/// <summary>
/// The illness and satisfaction leaderboards (bands from the tables) and their rewards.
/// </summary>
public class LeaderboardProxy : Proxy
{
	public new const string NAME = "proxy_leaderboard";

	protected List<SickLeaderboardVO> m_sickLeaderboard = new List<SickLeaderboardVO>();
	protected List<SatisfactionLeaderboardVO> m_satisfactionLeaderboard = new List<SatisfactionLeaderboardVO>();

	public LeaderboardProxy() : base(NAME)
	{
	}

	public void SetSickLeaderboard(List<SickLeaderboardVO> sickLeaderboard, List<SatisfactionLeaderboardVO> satisfactionLeaderboard)
	{
		m_sickLeaderboard = sickLeaderboard;
		m_satisfactionLeaderboard = satisfactionLeaderboard;
	}

	/// <summary>The save this proxy restores from and writes into.</summary>
	protected AllSaveData m_allSaveData;

	public void LoadSaveData(AllSaveData saveData)
	{
		m_allSaveData = saveData;
	}

	/// <summary>The player's value on the illness board against the virtual rivals: the illnesses found (scan regions opened).</summary>
	public int SICK_RANK_VAL_FOR_VIRTUAL { get { return m_allSaveData.m_curMaxRegion; } }

	/// <summary>The satisfaction of the hospital now (all rooms).</summary>
	public int SATISFACTION_RANK_VAL { get { return (Facade.RetrieveProxy("proxy_sickroom") as SickroomProxy).ALL_SATISFACTION; } }

	/// <summary>The band of the highest sick count reached (the first band below it).</summary>
	public SickLeaderboardVO GetSickLeaderboardBySickCount(int sickCount)
	{
		SickLeaderboardVO band = m_sickLeaderboard[0];
		foreach (SickLeaderboardVO vo in m_sickLeaderboard)
			if (vo.m_sickCount <= sickCount && vo.m_sickCount >= band.m_sickCount) band = vo;
		return band;
	}

	/// <summary>The band holding the best satisfaction counted (the last band above them all).</summary>
	public SatisfactionLeaderboardVO GetSatisfactionLeaderboard()
	{
		int value = m_allSaveData.m_satisfaction;
		SatisfactionLeaderboardVO band = m_satisfactionLeaderboard.Find(x => x.m_minValue <= value && value <= x.m_maxValue);
		return band != null ? band : m_satisfactionLeaderboard[m_satisfactionLeaderboard.Count - 1];
	}

	public int GetSickRank(int sickCount)
	{
		return GetSickLeaderboardBySickCount(sickCount).m_player;
	}

	public int GetDisplaySatisfactionRank()
	{
		return GetSatisfactionLeaderboard().m_displayRank;
	}

	/// <summary>Nine rows from the top: "" is the player's row at its rank, the others rival names in order.</summary>
	protected List<string> top9(int playerRank)
	{
		List<string> rows = new List<string>();
		for (int row = 1, rival = 1; row <= 9; row++)
			rows.Add(row == playerRank ? "" : "leaderboard_ai_" + rival++);
		return rows;
	}

	public List<string> GetTop9InSickRank(int sickCount)
	{
		return top9(GetSickRank(sickCount));
	}

	public List<string> GetTop9InSatisfactionRank(int satisfaction)
	{
		return top9(GetDisplaySatisfactionRank());
	}

	/// <summary>A band reached whose rewards were not fetched yet (each band once, upward).</summary>
	public bool HasSickRankReward(int sickCount)
	{
		SickLeaderboardVO band = GetSickLeaderboardBySickCount(sickCount);
		return band.m_sickCount <= sickCount && band.m_sickCount > m_allSaveData.m_sickRewardFetched && band.m_rewards.Length > 0;
	}

	public bool HasSatisfactionReward()
	{
		SatisfactionLeaderboardVO band = GetSatisfactionLeaderboard();
		return band.m_minValue > m_allSaveData.m_satisfactionRewardFetched && band.m_rewards.Length > 0;
	}

	/// <summary>The rank of the next band up; -1 at the top.</summary>
	public int NextAwardInSickRank()
	{
		SickLeaderboardVO current = GetSickLeaderboardBySickCount(SICK_RANK_VAL_FOR_VIRTUAL);
		SickLeaderboardVO next = null;
		foreach (SickLeaderboardVO vo in m_sickLeaderboard)
			if (vo.m_sickCount > current.m_sickCount && (next == null || vo.m_sickCount < next.m_sickCount)) next = vo;
		return next == null ? -1 : next.m_player;
	}

	public int NextSatisfactionRank()
	{
		SatisfactionLeaderboardVO current = GetSatisfactionLeaderboard();
		SatisfactionLeaderboardVO next = null;
		foreach (SatisfactionLeaderboardVO vo in m_satisfactionLeaderboard)
			if (vo.m_minValue > current.m_minValue && (next == null || vo.m_minValue < next.m_minValue)) next = vo;
		return next == null ? -1 : next.m_displayRank;
	}

	public void FetchSickReward(int sickCount)
	{
		if (!HasSickRankReward(sickCount))
			return;
		SickLeaderboardVO band = GetSickLeaderboardBySickCount(sickCount);
		m_allSaveData.m_sickRewardFetched = band.m_sickCount;
		SendNotification("07-02", band.m_rewards, "Leaderboard");
	}

	public void FetchSatisfactionReward()
	{
		if (!HasSatisfactionReward())
			return;
		SatisfactionLeaderboardVO band = GetSatisfactionLeaderboard();
		m_allSaveData.m_satisfactionRewardFetched = band.m_minValue;
		SendNotification("07-02", band.m_rewards, "Leaderboard");
	}

	/// <summary>Counts a new best satisfaction; true when it reaches a higher band.</summary>
	public bool UpdateSatisfaction(int satisfaction)
	{
		if (satisfaction <= m_allSaveData.m_satisfaction)
			return false;
		SatisfactionLeaderboardVO before = GetSatisfactionLeaderboard();
		m_allSaveData.m_satisfaction = satisfaction;
		return GetSatisfactionLeaderboard() != before;
	}

	public void ReportSickRankToGC()
	{
		GameServiceMgr.Instance.SubmitScore(GameServiceMgr.SICK_LEADBOARD, SICK_RANK_VAL_FOR_VIRTUAL);
	}

	public void ReprotSatisfactionRankToGC()
	{
		GameServiceMgr.Instance.SubmitScore(GameServiceMgr.SATISFACTION_LEADERBOARD, m_allSaveData.m_satisfaction);
	}

	public void DisplayLeaderBoardInGCById(string leaderboardId)
	{
		GameServiceMgr.Instance.ShowLeaderboard(leaderboardId);
	}
}
