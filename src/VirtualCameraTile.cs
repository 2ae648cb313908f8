/// <summary>A floor tile of the map (base or upper layer).</summary>
public class VirtualCameraTile : VirtualCameraObject
{
	public const string PERFAB_NAME = "VirtualTile";

	public void SetZOrder(int zOrder)
	{
		m_zOrder = zOrder;
	}

	/// <summary>Draws the tile with another image (a new floor type).</summary>
	public void SetImage(string image)
	{
		m_image = image;
		Draw();
	}
}
