/// <summary>
/// Reward types (RewardVO.m_rewardType) named by their use.
/// </summary>
public class RewardType
{
    /// <summary>The timeline's gem reward.</summary>
    public const int FatigueReset = 3;
}
