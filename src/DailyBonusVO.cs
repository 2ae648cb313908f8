using System;

/// <summary>
/// The seven daily rewards, each a JSON list of RewardVO (remote config may replace them).
/// </summary>
[Serializable]
public class DailyBonusVO
{
	public string[] DailyBouns = new string[7]
	{
		"[{\"m_rewardType\":1,\"m_count\":500}]",
		"[{\"m_rewardType\":3,\"m_count\":5}]",
		"[{\"m_rewardType\":1,\"m_count\":1000}]",
		"[{\"m_rewardType\":10,\"m_count\":1}]",
		"[{\"m_rewardType\":1,\"m_count\":2000}]",
		"[{\"m_rewardType\":3,\"m_count\":9}]",
		"[{\"m_rewardType\":3,\"m_count\":10}]"
	};
	/// <summary>The last fetched day of the cycle (1-7), 0 before the first.</summary>
	public int m_day;
	/// <summary>Profile time (seconds since STANDARD_TIME) of the last fetch, -1 before the first.</summary>
	public double m_lastFetchTime = -1;
}
