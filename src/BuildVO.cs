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

	/// <summary>Records the cells of a finished build in m_item.</summary>
	public void AddItemLis(List<GridItemVO> items)
	{
		throw new NotImplementedException();
	}

	public void refreshRedPointNum()
	{
		throw new NotImplementedException();
	}

	static HospitalProxy hospital()
	{
		return GameFacade.Instance.RetrieveProxy("proxy_hospital") as HospitalProxy;
	}
}
