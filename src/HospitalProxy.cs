using System;
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Patterns;

/// <summary>
/// The hospital map: its tile map, camera, view mode and selected sickroom, and the decorations
/// (corridors, roads, lawns, gates, map items) the Build-Uncle screen offers.
/// </summary>
public class HospitalProxy : Proxy
{
	public new const string NAME = "proxy_hospital";

	/// <summary>Map view modes, as MAP_MODE holds them.</summary>
	public static class GLOB_MODE
	{
		public const int MODE2 = 2;
		public const int MODE3 = 3;
	}

	protected List<ReplaceableGarnishVO> m_corridors = new List<ReplaceableGarnishVO>();
	protected List<ReplaceableGarnishVO> m_roads = new List<ReplaceableGarnishVO>();
	protected List<ReplaceableGarnishVO> m_lawns = new List<ReplaceableGarnishVO>();
	protected List<ItemGarnishVO> m_gates = new List<ItemGarnishVO>();
	protected List<ItemGarnishVO> m_items = new List<ItemGarnishVO>();

	public HospitalProxy() : base(NAME)
	{
	}

	public TileMap TILE_MAP { get; set; }
	public Camera MAP_CAMERA { get; set; }
	public int MAP_MODE { get; set; }
	public string CURRENT_SICKROOM { get; set; }

	public void SetReplaceDatas(List<ReplaceableGarnishVO> corridors, List<ReplaceableGarnishVO> roads,
		List<ReplaceableGarnishVO> lawns, List<ItemGarnishVO> gates, List<ItemGarnishVO> items)
	{
		m_corridors = corridors;
		m_roads = roads;
		m_lawns = lawns;
		m_gates = gates;
		m_items = items;
	}

	// The available ones are those with no unlock switch or whose remote switch is on.
	public List<ReplaceableGarnishVO> AvailableCorridor { get { return m_corridors.FindAll(x => isEnabled(x.m_unlockSwitch)); } }
	public List<ReplaceableGarnishVO> AvailableRoad { get { return m_roads.FindAll(x => isEnabled(x.m_unlockSwitch)); } }
	public List<ReplaceableGarnishVO> AvailableLawn { get { return m_lawns.FindAll(x => isEnabled(x.m_unlockSwitch)); } }
	public List<ItemGarnishVO> AvailableGate { get { return m_gates.FindAll(x => isEnabled(x.m_unlockSwitch)); } }
	public List<ItemGarnishVO> AvailableMapItem { get { return m_items.FindAll(x => isEnabled(x.m_unlockSwitch)); } }

	/// <summary>A gate or map item by id.</summary>
	public ItemGarnishVO GetItemGarnishByID(string id)
	{
		ItemGarnishVO item = m_items.Find(x => x.m_id == id);
		return item != null ? item : m_gates.Find(x => x.m_id == id);
	}

	/// <summary>The available map items of a size group (99: every size).</summary>
	public List<ItemGarnishVO> GetAvailableItemLis(int sizeType)
	{
		throw new NotImplementedException();
	}

	public List<ItemGarnishVO> GetItemLis(int sizeType)
	{
		throw new NotImplementedException();
	}

	/// <summary>Rebuilds the map's static decorations from the saved build choices.</summary>
	public void BuildStaticData(bool refresh)
	{
		throw new NotImplementedException();
	}

	/// <summary>The grid position of the first static item of the type.</summary>
	public WaittingArea GetStaticItemPosition(int type)
	{
		StaticItemVO item = TILE_MAP.m_tileMapVO.m_staticItems.Find(x => x.m_type == type);
		return item == null ? null : new WaittingArea(item.m_x, item.m_y);
	}

	bool isEnabled(string unlockSwitch)
	{
		if (string.IsNullOrEmpty(unlockSwitch)) return true;
		RemoteConfigProxy remoteConfig = Facade.RetrieveProxy("proxy_remote_config") as RemoteConfigProxy;
		return remoteConfig.IsEnable(unlockSwitch);
	}
}
