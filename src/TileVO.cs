using System.Collections.Generic;

/// <summary>
/// One map cell: its base and upper entity indexes (into TileMapVO's entities, negative for none),
/// region, whether it blocks walking, and its walls.
/// </summary>
public class TileVO
{
	public int m_btEntity = -1;
	public int m_upEntity = -1;
	public int m_regionID;
	public bool m_block;
	public List<TileWallVO> m_walls;
}
