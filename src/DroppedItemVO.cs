/// <summary>
/// Dropped item record: id, localized name, icon, reward, type and a string parameter.
/// </summary>
public class DroppedItemVO
{
	public string m_id;

	public LabelString m_desplayName;

	public string m_icon;

	public RewardVO m_reward;

	public GameEnums m_type;

	public string m_pram;
}
