using System;
using PureMVC.Patterns;

/// <summary>
/// Save transfer: the upload code and whether this copy of the game is locked after uploading.
/// </summary>
public class SaverTransferProxy : Proxy
{
	public new const string NAME = "proxy_saver_transfer";

	public SaverTransferProxy() : base(NAME)
	{
	}

	public string CODE { get { throw new NotImplementedException(); } }

	public bool IS_GAME_LOCKED { get { throw new NotImplementedException(); } }

	/// <summary>The save this proxy restores from and writes into.</summary>
	protected AllSaveData m_allSaveData;

	public void LoadSaveData(AllSaveData saveData)
	{
		m_allSaveData = saveData;
	}
}
