/// <summary>
/// A wall on a cell edge: its kind, entity index and whether it is drawn unflipped.
/// </summary>
public class TileWallVO
{
	public int m_type;
	public int m_entity;
	public bool IsMirror;
}
