/// <summary>One sub-task of a mission; m_value is its task type.</summary>
public class MissionSubInfo
{
	public int m_value;

	public MissionSubInfo(int value)
	{
		m_value = value;
	}

	public static implicit operator MissionSubInfo(GameEnums info)
	{
		return new MissionSubInfo(info.m_value);
	}
}
