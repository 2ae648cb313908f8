/// <summary>
/// East-world mission row: the drop group per mission level (m_RandomDrop[level - 1]) and the
/// favoured star-sign numbers.
/// </summary>
public class EastWorldMissionVO
{
	public string m_ID;
	public string[] m_RandomDrop;
	public string[] m_Constellation;
}
