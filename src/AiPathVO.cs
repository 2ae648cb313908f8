/// <summary>
/// A path the East-world AI cars drive, with the range of seconds a car takes on it.
/// </summary>
public class AiPathVO
{
	public string m_Name;
	public int m_AiMinTime;
	public int m_AiMaxTime;
}
