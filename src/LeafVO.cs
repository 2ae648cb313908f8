/// <summary>
/// Leaf record: localized name, icon, RP count, unlock rewards and population.
/// </summary>
public class LeafVO
{
	public string m_id;

	public LabelString m_displayName;

	public string m_icon;

	public int m_rpCount;

	public RewardVO[] m_unlockRewards;

	public long m_population;
}
