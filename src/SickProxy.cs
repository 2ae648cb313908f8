using System;
using System.Collections.Generic;
using PureMVC.Patterns;

/// <summary>
/// The illnesses and their classifications (the handbook pages), from the tables.
/// </summary>
public class SickProxy : Proxy
{
	public new const string NAME = "proxy_sick";

	protected List<SickVO> m_sicks = new List<SickVO>();
	protected List<ClassificationVO> m_classifies = new List<ClassificationVO>();

	public SickProxy() : base(NAME)
	{
	}

	public void SetSickData(List<SickVO> sicks, List<ClassificationVO> classifies)
	{
		m_sicks = sicks;
		m_classifies = classifies;
	}

	public List<ClassificationVO> SICK_CLASSIFY_LIST { get { return m_classifies; } }

	public int SICK_COUNT { get { return m_sicks.Count; } }

	public SickVO GetSickById(string id)
	{
		return m_sicks.Find(x => x.m_id == id);
	}

	public bool HasSick(string id)
	{
		return m_sicks.Exists(x => x.m_id == id);
	}

	/// <summary>Id of an illness drawn at random.</summary>
	public string GetRandomSick()
	{
		return m_sicks[UnityEngine.Random.Range(0, m_sicks.Count)].m_id;
	}
}
