using System;
using PureMVC.Patterns;
using PELTARO;
using CodeStage.AntiCheat.ObscuredTypes;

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

	protected SaverSyncInfoVO m_syncInfo;

	/// <summary>At the start of play: reads the sync state kept by the last session, sets up the login and follows the account's bindings.</summary>
	public void InitLogin()
	{
		string json = ObscuredPrefs.GetString("sync_saver_key", "");
		m_syncInfo = string.IsNullOrEmpty(json) ? new SaverSyncInfoVO() : JsonTool.Deserialize<SaverSyncInfoVO>(json);
		// The game may start without the login scene: the login is set up here then.
		if (!LoginMgr.instance.m_inited)
			LoginMgr.instance.Init();
		LoginManager.instance.OnBind -= onBindingChanged;
		LoginManager.instance.OnBind += onBindingChanged;
		LoginManager.instance.OnUnBind -= onBindingChanged;
		LoginManager.instance.OnUnBind += onBindingChanged;
	}

	/// <summary>A bind or unbind result refreshes the account rows of the settings.</summary>
	protected void onBindingChanged(int code, string info, System.Collections.Hashtable data)
	{
		SendNotification("30-02");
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
