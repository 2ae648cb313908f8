/// <summary>A plain image item of the map (no room, no behaviour), by its index in the map's static items.</summary>
public class VirtualCameraStaticItem : VirtualCameraObject
{
	public const string PERFAB_NAME = "VirtualStaticItem";

	public int m_index;

	public StaticItemVO m_staticItemVO;

	public void SetZOrder(int zOrder)
	{
		m_zOrder = zOrder;
	}
}
