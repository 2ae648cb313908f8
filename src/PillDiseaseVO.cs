/// <summary>
/// Pill disease record: id, type, icon and localized talk lines.
/// </summary>
public class PillDiseaseVO
{
	public string m_id;

	public GameEnums m_type;

	public string m_icon;

	public LabelString[] m_talks;
}
