using System;
using System.Collections.Generic;
using PureMVC.Patterns;

/// <summary>
/// Old Peter's (the beggar's) deals.
/// </summary>
public class DealProxy : Proxy
{
	public new const string NAME = "proxy_deal";

	/// <summary>Gems to call Old Peter back when no beggar ticket is on hand.</summary>
	public const int CALL_PRICE = 10;

	/// <summary>The currencies by unit (Price's), as the deal events name them ("COIN=>GEM").</summary>
	public static readonly string[] UNIT_NAMES = { "COIN", "GEM", "BUTTER" };

	protected List<BeggarDealVO> m_beggarData = new List<BeggarDealVO>();

	public DealProxy() : base(NAME)
	{
	}

	public void SetBeggarData(List<BeggarDealVO> beggarData)
	{
		m_beggarData = beggarData;
	}

	/// <summary>The save this proxy restores from and writes into.</summary>
	protected AllSaveData m_allSaveData;

	public void LoadSaveData(AllSaveData saveData)
	{
		m_allSaveData = saveData;
	}

	public bool IsUnlocked()
	{
		return (Facade.RetrieveProxy("proxy_temp_data") as TempDataProxy).GetTmpData("Deal") == "1";
	}

	public BeggarDealVO GetDeal(string id)
	{
		return m_beggarData.Find(x => x.m_id == id);
	}

	/// <summary>Old Peter is here while an offer of his is left.</summary>
	public bool HasDeal()
	{
		string[] ids = (Facade.RetrieveProxy("proxy_profile") as ProfileProxy).PROFILE_VO.m_dealIds;
		return ids != null && Array.Exists(ids, x => x != null);
	}

	/// <summary>Old Peter comes once his deal is unlocked (a TYPE_UNLOCK_DEAL reward); the beggar tutorial starts ("18-09").</summary>
	public void UnlockDeal()
	{
		(Facade.RetrieveProxy("proxy_temp_data") as TempDataProxy).SaveTmpData("Deal", "1");
		SendNotification("18-09");
	}

	/// <summary>Deals three offers drawn from the beggar table into the profile (the tutorial sets the third);
	/// without force, offers on hand are kept.</summary>
	public void StartNewDeal(bool force)
	{
		if (!IsUnlocked() || m_beggarData.Count == 0)
			return;
		ProfileVO profile = (Facade.RetrieveProxy("proxy_profile") as ProfileProxy).PROFILE_VO;
		if (!force && profile.m_dealIds != null && profile.m_dealIds.Length >= 3)
			return;
		profile.m_dealIds = new string[3];
		for (int i = 0; i < 3; i++)
			profile.m_dealIds[i] = m_beggarData[UnityEngine.Random.Range(0, m_beggarData.Count)].m_id;
	}
}
