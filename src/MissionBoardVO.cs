/// <summary>
/// Mission board record: mission and precondition arrays with their param arrays, rewards, next
/// mission id and time limit.
/// </summary>
public class MissionBoardVO
{
	public string m_id;
	public LabelString m_displayName;
	public GameEnums[] m_missions;
	public int[] m_missionParams;
	public RewardVO[] m_rewards;
	public string m_nextMission;
	public int m_timeLimit;
	public GameEnums[] m_preConditions;
	public int[] m_preConditionParams;
}
