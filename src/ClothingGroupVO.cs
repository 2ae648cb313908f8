/// <summary>
/// Outfit: the avatar part sprites, its name, designer, gem price (0 is free), a remote unlock
/// switch and a weight for random outfits.
/// </summary>
public class ClothingGroupVO
{
	public string m_id;
	public LabelString m_displayName;
	public string m_designerID;
	public int m_price;
	public string m_unlockSwitch;
	public int m_weight;
	public string m_avatarBody;
	public string m_avatarArm;
	public string m_avatarFoot;
	public string m_avatarHeadOrnaments;
	public string m_avatarBodyOrnaments;
}
