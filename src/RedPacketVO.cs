/// <summary>
/// Red packet entry: id, one reward and an int weight.
/// </summary>
public class RedPacketVO
{
	public string m_id;
	public RewardVO m_reward;
	public int m_weight;
}
