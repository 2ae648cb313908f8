using System;
using System.Collections.Generic;
using PureMVC.Patterns;

/// <summary>
/// The seven-day daily bonus (AllSaveData.m_dailyBonusVO holds the rewards).
/// </summary>
public class DailyBonusProxy : Proxy
{
	public new const string NAME = "proxy_daily_bouns";

	protected DailyBonusVO m_dailyBonusVO;

	public DailyBonusProxy() : base(NAME)
	{
	}

	public void LoadSaveData(AllSaveData saveData)
	{
		if (saveData.m_dailyBonusVO == null)
			saveData.m_dailyBonusVO = new DailyBonusVO();
		m_dailyBonusVO = saveData.m_dailyBonusVO;
	}

	/// <summary>Index of today in the seven-day cycle (1-7): the fetched day once today is fetched, else the next.</summary>
	public int GetCurDay()
	{
		return TodayFetched() ? m_dailyBonusVO.m_day : m_dailyBonusVO.m_day % 7 + 1;
	}

	public bool TodayFetched()
	{
		return m_dailyBonusVO.m_lastFetchTime >= 0 && DayOf(m_dailyBonusVO.m_lastFetchTime) == DayOf(Now);
	}

	/// <summary>Grants today's reward once a day ("17-03") and moves the cycle on.</summary>
	public void FetchBonus()
	{
		if (TodayFetched())
			return;
		int day = GetCurDay();
		m_dailyBonusVO.m_day = day;
		m_dailyBonusVO.m_lastFetchTime = Now;
		SendNotification("17-03", JsonTool.Deserialize<List<RewardVO>>(m_dailyBonusVO.DailyBouns[day - 1]).ToArray(), day.ToString());
	}

	/// <summary>Days that lost their reward text get the default one back.</summary>
	public void RefreshDailyBonus()
	{
		string[] defaults = new DailyBonusVO().DailyBouns;
		if (m_dailyBonusVO.DailyBouns == null || m_dailyBonusVO.DailyBouns.Length < 7)
			m_dailyBonusVO.DailyBouns = defaults;
		for (int i = 0; i < 7; i++)
		{
			if (string.IsNullOrEmpty(m_dailyBonusVO.DailyBouns[i]))
				m_dailyBonusVO.DailyBouns[i] = defaults[i];
		}
	}

	double Now
	{
		get { return (Facade.RetrieveProxy("proxy_profile") as ProfileProxy).PROFILE_VO.m_time; }
	}

	static DateTime DayOf(double time)
	{
		return GameDefines.STANDARD_TIME.AddSeconds(time).Date;
	}
}
