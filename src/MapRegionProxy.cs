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

	/// <summary>The save this proxy restores from and writes into.</summary>
	protected AllSaveData m_allSaveData;

	public void LoadSaveData(AllSaveData saveData)
	{
		m_allSaveData = saveData;
	}

	/// <summary>The highest map region opened (saved as AllSaveData.m_curMaxRegion).</summary>
	public int CUR_MAX_REGION { get { return m_allSaveData.m_curMaxRegion; } }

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
