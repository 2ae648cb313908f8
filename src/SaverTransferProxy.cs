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

	/// <summary>The transfer code the save was uploaded under (kept in the profile); empty when none.</summary>
	public string CODE { get { return m_allSaveData.m_profileVO.m_cloudSaverCode; } }

	/// <summary>A copy whose save went to another device under a code is locked.</summary>
	public bool IS_GAME_LOCKED { get { return !string.IsNullOrEmpty(CODE); } }

	public void SetCode(string code)
	{
		m_allSaveData.m_profileVO.m_cloudSaverCode = code;
	}

	/// <summary>The save this proxy restores from and writes into.</summary>
	protected AllSaveData m_allSaveData;

	public void LoadSaveData(AllSaveData saveData)
	{
		m_allSaveData = saveData;
	}
}
