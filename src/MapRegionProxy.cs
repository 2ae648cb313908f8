using System;
using System.Collections.Generic;
using PureMVC.Patterns;

/// <summary>
/// The life tree's map regions (flowers and leaves from the tables) and the research progress
/// toward the next one.
/// </summary>
public class MapRegionProxy : Proxy
{
	public new const string NAME = "proxy_map_region";

	protected List<FlowerVO> m_flowers = new List<FlowerVO>();
	protected List<LeafVO> m_leafs = new List<LeafVO>();

	public MapRegionProxy() : base(NAME)
	{
	}

	public void SetMapRegion(List<FlowerVO> flowers, List<LeafVO> leafs)
	{
		m_flowers = flowers;
		m_leafs = leafs;
	}

	public void LoadSaveData(AllSaveData saveData)
	{
		throw new NotImplementedException();
	}

	public int CUR_MAX_REGION { get { throw new NotImplementedException(); } }

	public float RESEARCH_PROGRESS { get { throw new NotImplementedException(); } }

	public bool IsNextScannableSickOpen()
	{
		throw new NotImplementedException();
	}

	public void UnlockArea(int region)
	{
		throw new NotImplementedException();
	}
}
