/// <summary>
/// One level of a statue (or pedestal): name, text, colour (r,g,b), costs, the "id:count"
/// materials list, UI offset "x,y" and the statue's top level.
/// </summary>
public class StatueItemVO
{
	public string m_StatueAvatar;
	public int m_Level;
	public int m_MaxLevel;
	public LabelString m_StatueName;
	public LabelString m_StatueDesc;
	public int[] m_StatueColor;
	public int m_CoinCost;
	public int m_RpCost;
	public string m_Materials;
	public string m_UIOffset;
}
