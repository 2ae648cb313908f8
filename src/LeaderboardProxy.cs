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

	public int SATISFACTION_RANK_VAL { get { throw new NotImplementedException(); } }

	/// <summary>The band of the highest sick count reached (the first band below it).</summary>
	public SickLeaderboardVO GetSickLeaderboardBySickCount(int sickCount)
	{
		SickLeaderboardVO band = m_sickLeaderboard[0];
		foreach (SickLeaderboardVO vo in m_sickLeaderboard)
			if (vo.m_sickCount <= sickCount && vo.m_sickCount >= band.m_sickCount) band = vo;
		return band;
	}

	public SatisfactionLeaderboardVO GetSatisfactionLeaderboard()
	{
		throw new NotImplementedException();
	}

	public int GetSickRank(int sickCount)
	{
		return GetSickLeaderboardBySickCount(sickCount).m_player;
	}

	public int GetDisplaySatisfactionRank()
	{
		throw new NotImplementedException();
	}

	public List<string> GetTop9InSickRank(int sickCount)
	{
		throw new NotImplementedException();
	}

	public List<string> GetTop9InSatisfactionRank(int satisfaction)
	{
		throw new NotImplementedException();
	}

	public bool HasSickRankReward(int sickCount)
	{
		throw new NotImplementedException();
	}

	public bool HasSatisfactionReward()
	{
		throw new NotImplementedException();
	}

	public int NextAwardInSickRank()
	{
		throw new NotImplementedException();
	}

	public int NextSatisfactionRank()
	{
		throw new NotImplementedException();
	}

	public void FetchSickReward(int sickCount)
	{
		throw new NotImplementedException();
	}

	public void FetchSatisfactionReward()
	{
		throw new NotImplementedException();
	}

	public bool UpdateSatisfaction(int satisfaction)
	{
		throw new NotImplementedException();
	}

	public void ReportSickRankToGC()
	{
		throw new NotImplementedException();
	}

	public void ReprotSatisfactionRankToGC()
	{
		throw new NotImplementedException();
	}

	public void DisplayLeaderBoardInGCById(string leaderboardId)
	{
		throw new NotImplementedException();
	}
}
