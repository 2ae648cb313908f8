using System;
using PureMVC.Patterns;

/// <summary>
/// Video and full-screen ads. Video ad types: 0 East world, 1 sickroom speed-up, 2 training
/// cooldown reset.
/// </summary>
public class AdProxy : Proxy
{
	public new const string NAME = "proxy_ad";
	public const int AD_TYPE_VIDEO_REWARD_TRAIN = 2;

	public AdProxy() : base(NAME)
	{
	}

	/// <summary>The save this proxy restores from and writes into.</summary>
	protected AllSaveData m_allSaveData;

	public void LoadSaveData(AllSaveData saveData)
	{
		m_allSaveData = saveData;
		Refresh();
	}

	/// <summary>Starts the ad SDK once (AdMgr.Init does nothing the second time), so ads load for the session.</summary>
	public void Refresh()
	{
		if (AdMgr.SharedInstance != null)
			AdMgr.SharedInstance.Init();
	}

	/// <summary>Whether a video ad of the type can be shown now; tag names the placement. The settings'
	/// ad speed-up option 2 (off) stops the speed-up ads.</summary>
	public bool CanWatchVideoAd(int adType, bool showHint, string tag)
	{
		if (adType == 1 && m_allSaveData.m_settingsVO.m_adSpeedupOption == 2) return false;
		return AdMgr.SharedInstance != null && AdMgr.SharedInstance.HasVideoAd;
	}

	/// <summary>Shows a video ad; onReward runs when it was watched to the end.</summary>
	public void ShowVideoAd(Action onReward, Action onFail = null)
	{
		string shown = AdMgr.SharedInstance == null ? "" : AdMgr.SharedInstance.PlayVideo(delegate(bool success, string network)
		{
			if (success)
				onReward();
			else if (onFail != null)
				onFail();
		});
		if (string.IsNullOrEmpty(shown) && onFail != null)
			onFail();
	}

	/// <summary>An interstitial, when one is loaded; nothing otherwise.</summary>
	public void ShowFullScreenAd()
	{
		if (AdMgr.SharedInstance != null)
			AdMgr.SharedInstance.PlayInterstitial(null);
	}
}
