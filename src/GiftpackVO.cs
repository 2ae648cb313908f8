/// <summary>
/// Gift pack record: localized name, type, rewards, IAP id, foods, remote switch, page and reusable
/// flag.
/// </summary>
public class GiftpackVO
{
	public string m_id;
	public bool m_enable;
	public LabelString m_dispalyName;
	public GameEnums m_type;
	public RewardVO[] m_rewards;
	public string m_idIAP;
	public int m_param;
	public string[] m_foods;
	public string m_remoteSwitch;
	public int m_page;
	public bool m_reusable;
}
