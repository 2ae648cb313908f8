/// <summary>
/// Pill record: localized name and description, icon, five int values by condition, and a minimum
/// and maximum count.
/// </summary>
public class PillVO
{
	public string m_id;

	public LabelString m_name;

	public LabelString m_desc;

	public string m_icon;

	public int m_noDisease;

	public int m_spring;

	public int m_depression;

	public int m_hypocritical;

	public int m_subHealth;

	public int m_minCount;

	public int m_maxCount;
}
