using System.Collections.Generic;

/// <summary>
/// The hospital map: m_width x m_height cells stored row by row (index = y * m_width + x), the
/// entities the cells and items refer to by index, the placed static items, and the tile size.
/// </summary>
public class TileMapVO
{
	public int m_width;
	public int m_height;
	public int m_tileWidth;
	public int m_tileHeight;
	public TileVO[] m_tiles;
	public List<MapEntityVO> m_entities = new List<MapEntityVO>();
	public List<StaticItemVO> m_staticItems = new List<StaticItemVO>();

	public int GetIndex(int x, int y)
	{
		return y * m_width + x;
	}

	public int GetTileX(int index)
	{
		return index % m_width;
	}

	public int GetTileY(int index)
	{
		return index / m_width;
	}

	/// <summary>Null outside the map or for an empty cell.</summary>
	public TileVO GetTile(int x, int y)
	{
		if (x < 0 || y < 0 || x >= m_width || y >= m_height) return null;
		return m_tiles[GetIndex(x, y)];
	}

	/// <summary>Null for a negative or unknown index.</summary>
	public MapEntityVO GetMapEntity(int index)
	{
		if (index < 0 || index >= m_entities.Count) return null;
		return m_entities[index];
	}
}
