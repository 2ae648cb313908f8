using System;
using System.Collections.Generic;

/// <summary>
/// Saved hospital-grounds decoration: the chosen corridor, road, lawn and gate, the build level,
/// music, items paid for and the new-item counts shown as red points.
/// </summary>
[Serializable]
public class BuildVO
{
	public int m_buildLevel;
	public string m_corridor;
	public string m_road;
	public string m_lawn;
	public string m_gate;
	public string m_bgm;
	public float lawnDensity;
	public List<string> m_itemNeedCan = new List<string>();
	public List<string> m_oldItemId = new List<string>();
	/// <summary>The decorated map cells (name "NULL" for a cleared cell).</summary>
	public List<GridItemVO> m_item = new List<GridItemVO>();
	public int newcorridor;
	public int newroad;
	public int newlawn;
	public int newgate;
	public int newitem;
	public int newsn;

	public ReplaceableGarnishVO GetCorridorById(string id)
	{
		return hospital().AvailableCorridor.Find(x => x.m_id == id);
	}

	public ReplaceableGarnishVO GetRoadById(string id)
	{
		return hospital().AvailableRoad.Find(x => x.m_id == id);
	}

	public ReplaceableGarnishVO GetLawnById(string id)
	{
		return hospital().AvailableLawn.Find(x => x.m_id == id);
	}

	public ItemGarnishVO GetGateById(string id)
	{
		return hospital().AvailableGate.Find(x => x.m_id == id);
	}

	/// <summary>Records the cells of a finished build in m_item, each in place of what its cell held.</summary>
	public void AddItemLis(List<GridItemVO> items)
	{
		foreach (GridItemVO item in items)
		{
			m_item.RemoveAll(x => x.x == item.x && x.y == item.y);
			m_item.Add(new GridItemVO(item.x, item.y, item.name, null));
		}
	}

	/// <summary>Counts the red points: per category the items unlocked at the build level and not yet seen
	/// (m_oldItemId); decorations are the map items of sizes 1, 2 and 5, statues (newsn) those of size 99.</summary>
	public void refreshRedPointNum()
	{
		HospitalProxy h = hospital();
		newcorridor = h.AvailableCorridor.FindAll(x => isNew(x.m_id, x.m_unlockLevel)).Count;
		newroad = h.AvailableRoad.FindAll(x => isNew(x.m_id, x.m_unlockLevel)).Count;
		newlawn = h.AvailableLawn.FindAll(x => isNew(x.m_id, x.m_unlockLevel)).Count;
		newgate = h.AvailableGate.FindAll(x => isNew(x.m_id, x.m_unlockLevel)).Count;
		newitem = h.AvailableMapItem.FindAll(x => x.m_size != 99 && isNew(x.m_id, x.m_unlockLevel)).Count;
		newsn = h.GetAvailableItemLis(99).FindAll(x => isNew(x.m_id, x.m_unlockLevel)).Count;
	}

	bool isNew(string id, int unlockLevel)
	{
		return unlockLevel <= m_buildLevel && !m_oldItemId.Contains(id);
	}

	static HospitalProxy hospital()
	{
		return GameFacade.Instance.RetrieveProxy("proxy_hospital") as HospitalProxy;
	}
}
