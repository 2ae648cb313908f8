/// <summary>
/// East shop entry: the reward type and count it sells and the reward type and count it costs.
/// </summary>
public class EastShopItemVO
{
	public LabelString m_shopLabel;
	public int m_itemType;
	public int m_itemCount;
	public int m_costType;
	public int m_costCount;
}
