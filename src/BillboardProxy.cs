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

	public void UpdateAnnounce(RemoteConfig rc)
	{
		throw new NotImplementedException();
	}

	public bool HasNewAnnouncement()
	{
		throw new NotImplementedException();
	}

	public bool VerifyAnnouncement()
	{
		throw new NotImplementedException();
	}

	public void ConfirmAnnouncement()
	{
		throw new NotImplementedException();
	}

	public bool HasReward()
	{
		throw new NotImplementedException();
	}

	public bool CanFetchReward()
	{
		throw new NotImplementedException();
	}
}
