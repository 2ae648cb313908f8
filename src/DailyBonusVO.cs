using System;

/// <summary>
/// The seven daily rewards, each a JSON list of RewardVO (remote config may replace them).
/// </summary>
[Serializable]
public class DailyBonusVO
{
	public string[] DailyBouns = new string[7];
}
