using System;
using PureMVC.Patterns;

/// <summary>
/// The notice board: the current announcement from remote config and its reward.
/// </summary>
public class BillboardProxy : Proxy
{
	public new const string NAME = "proxy_billboard";

	public BillboardProxy() : base(NAME)
	{
	}

	public AfficheVO CUR_ANNOUNCEMENT { get; protected set; }

	/// <summary>The save this proxy restores from and writes into.</summary>
	protected AllSaveData m_allSaveData;

	public void LoadSaveData(AllSaveData saveData)
	{
		m_allSaveData = saveData;
	}

	/// <summary>The remote config's announcement becomes the current one (its text in the game's language, else the first).</summary>
	public void UpdateAnnounce(RemoteConfig rc)
	{
		string text;
		if (!rc.m_announceText.TryGetValue(Localization.language, out text))
			text = System.Linq.Enumerable.FirstOrDefault(rc.m_announceText.Values) ?? "";
		CUR_ANNOUNCEMENT = new AfficheVO
		{
			m_num = rc.m_announceNum, m_text = text, m_imageUrl = rc.m_annouceImageUrl, m_rewards = rc.m_announceReward.ToArray(),
			m_time = rc.m_announceTime, m_language = rc.m_announceLanguage.ToArray(), m_version = rc.m_announceVersion.ToArray()
		};
	}

	/// <summary>A verified announcement whose number is above the last one confirmed.</summary>
	public bool HasNewAnnouncement()
	{
		return VerifyAnnouncement() && savedNum("AnnounceConfirmed") < CUR_ANNOUNCEMENT.m_num;
	}

	/// <summary>An announcement is valid when numbered and meant for this language and version (an empty list means all).</summary>
	public bool VerifyAnnouncement()
	{
		AfficheVO a = CUR_ANNOUNCEMENT;
		return a != null && a.m_num > 0
			&& (a.m_language == null || a.m_language.Length == 0 || Array.IndexOf(a.m_language, Localization.language) >= 0)
			&& (a.m_version == null || a.m_version.Length == 0 || Array.IndexOf(a.m_version, UnityEngine.Application.version) >= 0);
	}

	/// <summary>Marks the announcement read and hands out its reward once ("07-02").</summary>
	public void ConfirmAnnouncement()
	{
		if (CanFetchReward())
		{
			tempData.SaveTmpData("AnnounceFetched", CUR_ANNOUNCEMENT.m_num.ToString());
			SendNotification("07-02", CUR_ANNOUNCEMENT.m_rewards, "Announcement");
		}
		tempData.SaveTmpData("AnnounceConfirmed", CUR_ANNOUNCEMENT.m_num.ToString());
		SendNotification("10-20");
	}

	public bool HasReward()
	{
		return CUR_ANNOUNCEMENT != null && CUR_ANNOUNCEMENT.m_rewards != null && CUR_ANNOUNCEMENT.m_rewards.Length > 0;
	}

	public bool CanFetchReward()
	{
		return HasReward() && savedNum("AnnounceFetched") < CUR_ANNOUNCEMENT.m_num;
	}

	TempDataProxy tempData { get { return Facade.RetrieveProxy("proxy_temp_data") as TempDataProxy; } }

	int savedNum(string key)
	{
		int num;
		return int.TryParse(tempData.GetTmpData(key), out num) ? num : 0;
	}
}
