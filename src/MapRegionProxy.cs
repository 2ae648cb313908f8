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

	/// <summary>Research points gathered toward the next leaf's cost, 0..1; 1 when every leaf is open.</summary>
	public float RESEARCH_PROGRESS
	{
		get
		{
			if (!IsNextScannableSickOpen() || m_leafs[CUR_MAX_REGION].m_rpCount <= 0)
				return 1f;
			float rp = (Facade.RetrieveProxy("proxy_profile") as ProfileProxy).PROFILE_VO.m_researchPoint;
			return Math.Min(1f, rp / m_leafs[CUR_MAX_REGION].m_rpCount);
		}
	}

	/// <summary>A leaf is left to scan.</summary>
	public bool IsNextScannableSickOpen()
	{
		return CUR_MAX_REGION < m_leafs.Count;
	}

	/// <summary>Opens the map region (0-based) and those before it; region n follows the n-th leaf scanned.</summary>
	public void UnlockArea(int region)
	{
		if (region > m_allSaveData.m_curMaxRegion)
			m_allSaveData.m_curMaxRegion = region;
	}
}
