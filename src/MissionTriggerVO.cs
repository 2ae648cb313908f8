/// <summary>
/// Each constructor sets only the parameters it takes; the rest stay null or 0.
/// </summary>
public class MissionTriggerVO
{
	public int m_type;

	public string m_strParam;

	public int m_intParam;

	public MissionTriggerVO()
	{
	}

	public MissionTriggerVO(int type, string strParam)
	{
		m_type = type;
		m_strParam = strParam;
	}

	public MissionTriggerVO(int type, int intParam)
	{
		m_type = type;
		m_intParam = intParam;
	}

	public MissionTriggerVO(int type, int intParam, string strParam)
	{
		m_type = type;
		m_intParam = intParam;
		m_strParam = strParam;
	}
}
