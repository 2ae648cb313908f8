/// <summary>One wall of a tile, drawn over the floor; it takes the lowest z-order of its tile's wall range.</summary>
public class VirtualCameraWall : VirtualCameraObject
{
	public const string PERFAB_NAME = "VirtualWall";

	public TileWallVO m_wall;

	public void SetZOrder(int minZOrder, int maxZOrder)
	{
		m_zOrder = minZOrder;
	}
}
