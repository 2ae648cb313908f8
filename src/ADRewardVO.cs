/// <summary>
/// Plain record holding an index, one reward and a float time.
/// </summary>
public class ADRewardVO
{
	public int m_index;
	public RewardVO m_reward;
	public float m_time;
}
