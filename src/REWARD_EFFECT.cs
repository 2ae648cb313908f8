/// <summary>
/// Reward types of the watch harvest: a text line, coins and butter (cans).
/// </summary>
public enum REWARD_EFFECT
{
    OTHER = 0,
    COIN = 1,
    CAN = 2
}
