/// <summary>
/// Achievement settings record: localized name and description arrays, platform ID arrays, a
/// mission type, value and reward arrays, and an icon.
/// </summary>
public class AchievementSettingVO
{
	public string m_id;
	public LabelString[] m_displayNames;
	public LabelString[] m_describes;
	public string[] m_gamecenterID;
	public string[] m_googleplayID;
	public GameEnums m_missionType;
	public int[] m_missionValue;
	public RewardVO[] m_rewards;

	public string m_icon;
}
