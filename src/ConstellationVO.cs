/// <summary>
/// Doctor star sign: base property ranges, rarity weights (by rarity index) and the tendencies it
/// can give.
/// </summary>
public class ConstellationVO
{
	public string m_id;
	public int m_basePopularityMin;
	public int m_basePopularityMax;
	public int m_baseIntellectMin;
	public int m_baseIntellectMax;
	public int m_baseStrengthMin;
	public int m_baseStrengthMax;
	public int[] m_rareList;
	public string[] m_tendencyList;
}
