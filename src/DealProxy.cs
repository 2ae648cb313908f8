using System;
using System.Collections.Generic;
using PureMVC.Patterns;

/// <summary>
/// Old Peter's (the beggar's) deals.
/// </summary>
public class DealProxy : Proxy
{
	public new const string NAME = "proxy_deal";

	protected List<string> m_beggarData = new List<string>();

	public DealProxy() : base(NAME)
	{
	}

	public void SetBeggarData(List<string> beggarData)
	{
		m_beggarData = beggarData;
	}

	/// <summary>The save this proxy restores from and writes into.</summary>
	protected AllSaveData m_allSaveData;

	public void LoadSaveData(AllSaveData saveData)
	{
		m_allSaveData = saveData;
	}

	public void UnlockDeal()
	{
		throw new NotImplementedException();
	}

	public void StartNewDeal(bool force)
	{
		throw new NotImplementedException();
	}
}
