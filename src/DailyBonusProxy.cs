using System;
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

	/// <summary>Index of today in the seven-day cycle.</summary>
	public int GetCurDay()
	{
		throw new NotImplementedException();
	}

	public bool TodayFetched()
	{
		throw new NotImplementedException();
	}

	public void FetchBonus()
	{
		throw new NotImplementedException();
	}

	public void RefreshDailyBonus()
	{
		throw new NotImplementedException();
	}
}
