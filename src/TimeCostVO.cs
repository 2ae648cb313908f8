/// <summary>
/// Pair of an int count and an int cost.
/// </summary>
public class TimeCostVO
{
	public int m_count;

	public int m_cost;
}
