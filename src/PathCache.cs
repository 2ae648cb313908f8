using System.Collections.Generic;

/// <summary>Routes between waiting spots, found once by AStar and kept per map.</summary>
public class PathCache
{
	private static PathCache s_inst;

	private TileMap m_map;

	private Dictionary<string, PathInfo> m_paths = new Dictionary<string, PathInfo>();

	public static PathCache Inst
	{
		get
		{
			if (s_inst == null)
			{
				s_inst = new PathCache();
			}
			return s_inst;
		}
	}

	public PathInfo GetCache(TileMap map, WaittingArea src, WaittingArea dst)
	{
		if (m_map != map)
		{
			m_map = map;
			m_paths.Clear();
		}
		string key = src._x + "," + src._y + ">" + dst._x + "," + dst._y;
		PathInfo path;
		if (!m_paths.TryGetValue(key, out path))
		{
			path = AStar.GetPath(map, src._x, src._y, dst._x, dst._y);
			// An empty route is not kept, so a later call searches again.
			if (path.Count > 0)
			{
				m_paths[key] = path;
			}
		}
		return path;
	}
}
