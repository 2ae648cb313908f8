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

	/// <summary>Old Peter comes once his deal is unlocked (a TYPE_UNLOCK_DEAL reward).</summary>
	public void UnlockDeal()
	{
		(Facade.RetrieveProxy("proxy_temp_data") as TempDataProxy).SaveTmpData("Deal", "1");
	}

	/// <summary>Deals three offers drawn from the beggar table into the profile (the tutorial sets the third);
	/// without force, offers on hand are kept.</summary>
	public void StartNewDeal(bool force)
	{
		if ((Facade.RetrieveProxy("proxy_temp_data") as TempDataProxy).GetTmpData("Deal") != "1" || m_beggarData.Count == 0)
			return;
		ProfileVO profile = (Facade.RetrieveProxy("proxy_profile") as ProfileProxy).PROFILE_VO;
		if (!force && profile.m_dealIds != null && profile.m_dealIds.Length >= 3)
			return;
		profile.m_dealIds = new string[3];
		for (int i = 0; i < 3; i++)
			profile.m_dealIds[i] = m_beggarData[UnityEngine.Random.Range(0, m_beggarData.Count)];
	}
}
