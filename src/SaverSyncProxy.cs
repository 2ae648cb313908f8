using System;
using PureMVC.Patterns;
using PELTARO;

/// <summary>
/// Cloud-save sync with the logged-in account, binding and unbinding login platforms.
/// </summary>
public class SaverSyncProxy : Proxy
{
	public new const string NAME = "proxy_saver_sync";

	public SaverSyncProxy() : base(NAME)
	{
	}

	/// <summary>Set while another device holds the save; the game does not save then.</summary>
	public bool IS_FREEZE { get; protected set; }

	/// <summary>When the save was last uploaded, as shown in the settings; empty when never.</summary>
	public string LAST_UPLOADING_TIME { get { throw new NotImplementedException(); } }

	public void InitLogin()
	{
		throw new NotImplementedException();
	}

	public void SyncSaver(int delay)
	{
		throw new NotImplementedException();
	}

	public void BindClick(LoginSDKEnum loginSDK)
	{
		throw new NotImplementedException();
	}

	public void UnbindClick(LoginSDKEnum loginSDK)
	{
		throw new NotImplementedException();
	}
}
