/// <summary>
/// Each constructor sets only the parameters it takes; the rest stay null or 0.
/// </summary>
public class MissionTriggerVO
{
	/// <summary>Trigger (mission) types: coins and butter earned (amount in m_intParam).</summary>
	public const int TRIGGER_COIN = 13;
	public const int TRIGGER_BUTTER = 14;
	/// <summary>A sickroom's income harvested (time in m_intParam, sickroom id in m_strParam).</summary>
	public const int TRINGGER_HARVEST_COIN = 15;
	/// <summary>A beggar story node unlocked (node id in m_strParam).</summary>
	public const int TRIGGER_UNLOCK_BEGGAR_NOVEL = 16;

	public int m_type;

	public string m_strParam;

	public int m_intParam;

	public MissionTriggerVO()
	{
	}

	public MissionTriggerVO(int type)
	{
		m_type = type;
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
