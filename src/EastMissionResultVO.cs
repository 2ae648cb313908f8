/// <summary>
/// East mission result card: title and colour, text, picture prefab, whether it counts as a
/// success (1) and its type (1 is shown once).
/// </summary>
public class EastMissionResultVO
{
	public int m_id;
	public LabelString m_title;
	public string m_titleColor;
	public LabelString m_context;
	public string m_mainTexture;
	public int m_resultSuccess;
	public int m_resultType;
}
