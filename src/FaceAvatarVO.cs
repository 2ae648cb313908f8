/// <summary>
/// Face: its avatar sprite, name, designer, gem price (0 is free) and a remote unlock switch.
/// </summary>
public class FaceAvatarVO
{
	public string m_id;
	public string m_avatar;
	public LabelString m_displayName;
	public string m_designerID;
	public int m_price;
	public string m_unlockSwitch;
}
