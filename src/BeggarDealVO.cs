/// <summary>
/// One of Old Peter's offers (a row of Settings/Beggar): pay an amount of one currency, get an amount of
/// another. Units as Price's: 0 coins, 1 gems, 2 butter.
/// </summary>
public class BeggarDealVO
{
	public string m_id;
	public int m_payUnit;
	public float m_payValue;
	public int m_getUnit;
	public float m_getValue;
}
