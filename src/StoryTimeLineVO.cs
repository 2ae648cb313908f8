/// <summary>
/// Timeline record: localized name, linked node ids, gem reward and type.
/// </summary>
public class StoryTimeLineVO
{
	public string m_id;

	public LabelString m_displayName;

	public string[] m_linkedNodes;

	public int m_gemReward;

	public int m_type;
}
