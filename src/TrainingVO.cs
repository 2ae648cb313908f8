/// <summary>
/// Training course: name, icon and title text, coin or gem cost, whether it is unlocked from the
/// start, and the property gains it gives.
/// </summary>
public class TrainingVO
{
	public string m_id;
	public LabelString m_displayName;
	public LabelString m_trainingString;
	public string m_icon;
	public int m_costCoin;
	public int m_costGem;
	public bool m_initial;
	public int m_upgradePopularity;
	public int m_upgradeIntellect;
	public int m_upgradeStrength;
}
