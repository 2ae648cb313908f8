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

	public void LoadSaveData(AllSaveData saveData)
	{
		throw new NotImplementedException();
	}
}
