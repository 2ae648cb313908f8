/*
 * Keeps the ad rewards table passed to SetData and the player's ad counters; LoadSaveData holds
 * the same counter instance the save holds.
 */
using System.Collections.Generic;
using PureMVC.Patterns;

/// <summary>
/// Ad rewards table and the player's ad counters (AllSaveData.m_adPlayerVO).
/// </summary>
public class AdPlayerProxy : Proxy
{
	public new const string NAME = "proxy_ad_player";

	protected List<ADRewardVO> m_adRewards = new List<ADRewardVO>();
	protected AdPlayerVO m_adPlayerVO;

	public AdPlayerProxy() : base(NAME)
	{
	}

	public void SetData(List<ADRewardVO> adRewards)
	{
		m_adRewards = adRewards;
	}

	public void LoadSaveData(AllSaveData saveData)
	{
		// A save without ad counters gets new ones, so m_adPlayerVO is never null after loading.
		if (saveData.m_adPlayerVO == null)
			saveData.m_adPlayerVO = new AdPlayerVO();
		m_adPlayerVO = saveData.m_adPlayerVO;
	}
}
