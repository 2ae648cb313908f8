/// <summary>
/// East-world city: name, icon, car path, the roads and bridges to build (m_Construction) with, per entry,
/// their coin and butter costs, build seconds and free-build chance (per million).
/// </summary>
public class CityInfoVO
{
	public string m_ID;
	public LabelString m_Name;
	public string m_IconName;
	public string m_Path;
	public string[] m_Construction;
	public int[] m_CoinCost;
	public int[] m_ButterCost;
	public int[] m_ConstructTime;
	public int[] m_FreeProbability;
}
