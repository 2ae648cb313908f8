/// <summary>
/// Two leaderboard tier records, each holding a player value, twelve AI values, rewards and a push
/// flag. The satisfaction tier is bounded by a min and max value and carries a display rank.
/// </summary>
public class SatisfactionLeaderboardVO
{
	public int m_minValue;

	public int m_maxValue;

	public int m_player;

	public int m_displayRank;

	public int m_ai1;

	public int m_ai2;

	public int m_ai3;

	public int m_ai4;

	public int m_ai5;

	public int m_ai6;

	public int m_ai7;

	public int m_ai8;

	public int m_ai9;

	public int m_ai10;

	public int m_ai11;

	public int m_ai12;

	public RewardVO[] m_rewards;

	public bool m_push;
}
/// <summary>
/// Tier keyed by a sick count instead of a value range.
/// </summary>
public class SickLeaderboardVO
{
	public int m_sickCount;

	public int m_player;

	public int m_ai1;

	public int m_ai2;

	public int m_ai3;

	public int m_ai4;

	public int m_ai5;

	public int m_ai6;

	public int m_ai7;

	public int m_ai8;

	public int m_ai9;

	public int m_ai10;

	public int m_ai11;

	public int m_ai12;

	public RewardVO[] m_rewards;

	public bool m_push;
}
