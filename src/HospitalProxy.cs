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
	// The available lists, built by BuildStaticData (as DoctorProxy's); rebuilt when the remote config changes.
	protected List<ReplaceableGarnishVO> m_availableCorridors, m_availableRoads, m_availableLawns;
	protected List<ItemGarnishVO> m_availableGates, m_availableItems;
	DateTime m_staticDataUpdateTime = new DateTime(1, 1, 2);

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
		m_availableCorridors = null;
	}

	// The available ones are those with no unlock switch or whose remote switch is on.
	public List<ReplaceableGarnishVO> AvailableCorridor { get { BuildStaticData(false); return m_availableCorridors; } }
	public List<ReplaceableGarnishVO> AvailableRoad { get { BuildStaticData(false); return m_availableRoads; } }
	public List<ReplaceableGarnishVO> AvailableLawn { get { BuildStaticData(false); return m_availableLawns; } }
	public List<ItemGarnishVO> AvailableGate { get { BuildStaticData(false); return m_availableGates; } }
	public List<ItemGarnishVO> AvailableMapItem { get { BuildStaticData(false); return m_availableItems; } }

	/// <summary>A gate or map item by id.</summary>
	public ItemGarnishVO GetItemGarnishByID(string id)
	{
		ItemGarnishVO item = m_items.Find(x => x.m_id == id);
		return item != null ? item : m_gates.Find(x => x.m_id == id);
	}

	/// <summary>The available map items of a size group: 1, 2 and 5 are the decorations' sizes, 99 the statues.</summary>
	public List<ItemGarnishVO> GetAvailableItemLis(int sizeType)
	{
		return AvailableMapItem.FindAll(x => x.m_size == sizeType);
	}

	/// <summary>All map items of a size group, available or not.</summary>
	public List<ItemGarnishVO> GetItemLis(int sizeType)
	{
		return m_items.FindAll(x => x.m_size == sizeType);
	}

	/// <summary>Builds the available lists, once per remote config (refresh: anew). A bought item
	/// (BuildVO.m_itemNeedCan) stays available behind a switch that is off.</summary>
	public void BuildStaticData(bool refresh)
	{
		RemoteConfigProxy remoteConfig = Facade.RetrieveProxy("proxy_remote_config") as RemoteConfigProxy;
		if (!refresh && m_availableCorridors != null && m_staticDataUpdateTime == remoteConfig.UPDATE_TIME) return;
		List<string> bought = (Facade.RetrieveProxy("proxy_save_data") as SaveDataProxy).m_allSavedata.m_buildVO.m_itemNeedCan;
		m_availableCorridors = m_corridors.FindAll(x => isEnabled(x.m_unlockSwitch) || bought.Contains(x.m_id));
		m_availableRoads = m_roads.FindAll(x => isEnabled(x.m_unlockSwitch) || bought.Contains(x.m_id));
		m_availableLawns = m_lawns.FindAll(x => isEnabled(x.m_unlockSwitch) || bought.Contains(x.m_id));
		m_availableGates = m_gates.FindAll(x => isEnabled(x.m_unlockSwitch) || bought.Contains(x.m_id));
		m_availableItems = m_items.FindAll(x => isEnabled(x.m_unlockSwitch) || bought.Contains(x.m_id));
		m_staticDataUpdateTime = remoteConfig.UPDATE_TIME;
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
