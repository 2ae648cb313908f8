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
	public string LAST_UPLOADING_TIME { get { return m_syncInfo == null ? "" : m_syncInfo.m_lastUploadingTime; } }

	protected SaverSyncInfoVO m_syncInfo;

	/// <summary>At the start of play: reads the sync state kept by the last session, sets up the login and follows the account's bindings.</summary>
	public void InitLogin()
	{
		string json = ObscuredPrefs.GetString("sync_saver_key", "");
		m_syncInfo = string.IsNullOrEmpty(json) ? new SaverSyncInfoVO() : JsonTool.Deserialize<SaverSyncInfoVO>(json);
		IS_FREEZE = m_syncInfo.m_freeze;
		// The game may start without the login scene: the login is set up here then.
		if (!LoginMgr.instance.m_inited)
			LoginMgr.instance.Init();
		LoginManager.instance.OnBind -= onBindingChanged;
		LoginManager.instance.OnBind += onBindingChanged;
		LoginManager.instance.OnUnBind -= onBindingChanged;
		LoginManager.instance.OnUnBind += onBindingChanged;
		// The SMS SDKs' country codes: "30-09" shows them in the SMS dialog.
		PELTARO.CISSMS.RefreshSMSCountryCode(codes => SendNotification("30-09"));
	}

	/// <summary>A bind or unbind result refreshes the account rows of the settings, with the account's logins read again.</summary>
	protected void onBindingChanged(int code, string info, System.Collections.Hashtable data)
	{
		refreshAccount(() => SendNotification("30-02"));
	}

	/// <summary>Reads the signed-in account's record (its logins, which the rows show) again, then done.</summary>
	protected void refreshAccount(Action done)
	{
		ClientProtocol.Instance.GetAccount(LoginManager.instance.AccountID, (error, account) =>
		{
			LoginDataV1 loginData = LoginManager.instance.APIV1.GetLoginData() as LoginDataV1;
			if (account != null)
			{
				loginData.SetAccountData(account);
				loginData.SaveAccount();
			}
			done();
		}, this);
	}

	/// <summary>
	/// Uploads the save to the logged-in account's cloud save; an answer later than delay milliseconds counts
	/// as failed. The HUD shows the upload ("30-06"/"30-07"); "30-10" tells success, "30-11" failure.
	/// </summary>
	public void SyncSaver(int delay)
	{
		if (m_syncInfo == null)
			InitLogin();
		if (!LoginManager.instance.IsLogined() || IS_FREEZE)
		{
			SendNotification("30-11");
			return;
		}
		SaveDataProxy saveDataProxy = Facade.RetrieveProxy("proxy_save_data") as SaveDataProxy;
		byte[] save = saveDataProxy.SyncSavedata();
		SaveVerify verify = new SaveVerify(save);
		float start = UnityEngine.Time.realtimeSinceStartup;
		SendNotification("30-06");
		AccountMgr.Inst.UploadProfile(LoginManager.instance.AccountID, BZip2CompressTool.Compress(save, 4), verify.serial, verify.deviceId, (info, url) =>
		{
			SendNotification("30-07");
			if (info == "success" && (UnityEngine.Time.realtimeSinceStartup - start) * 1000 <= delay)
			{
				m_syncInfo.m_lastUploadingTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm");
				storeSyncInfo();
				SendNotification("30-10");
				return;
			}
			// Another device took the save's lock: this copy stops saving until the login is settled again.
			if (info == "err_relogin")
			{
				m_syncInfo.m_freeze = IS_FREEZE = true;
				storeSyncInfo();
			}
			SendNotification("30-11");
		});
	}

	protected void storeSyncInfo()
	{
		ObscuredPrefs.SetString("sync_saver_key", JsonTool.Serialize(m_syncInfo));
	}

	/// <summary>
	/// Logs in with the SDK (the phone number one asks number and code in the SMS dialog, "11-118") and binds that
	/// login to the account. A login already another account's switches to that account: its cloud save's
	/// address goes with "30-05" (empty when it has none).
	/// </summary>
	public void BindClick(LoginSDKEnum loginSDK)
	{
		if (m_syncInfo == null)
			InitLogin();
		if (loginSDK == LoginSDKEnum.SMSLoginSDKInfo && LoginManager.instance.GetSDKInfo(loginSDK) != null)
			SendNotification("11-118");
		// Logged out: the SDK's login signs in to its account.
		if (!LoginManager.instance.IsLogined())
		{
			Action<string, System.Collections.Hashtable> onSignedIn = null;
			onSignedIn = (info, data) =>
			{
				LoginManager.instance.APIV1.EvtOnLogin -= onSignedIn;
				SendNotification("30-02");
			};
			LoginManager.instance.APIV1.EvtOnLogin += onSignedIn;
			LoginManager.instance.APIV1.Login(loginSDK, new System.Collections.Hashtable());
			return;
		}
		LoginEventDelegate onLogin = null;
		onLogin = (code, info, tokens) =>
		{
			LoginManager.instance.OnLogin -= onLogin;
			if (code != 0)
			{
				SendNotification("30-02");
				return;
			}
			LoginEventDelegate onBind = null;
			onBind = (bindCode, bindInfo, data) =>
			{
				LoginManager.instance.OnBind -= onBind;
				if (bindCode == 8409)
					switchAccount(loginSDK, tokens);
			};
			LoginManager.instance.OnBind += onBind;
			LoginManager.instance.Bind(loginSDK, tokens, false);
		};
		LoginManager.instance.OnLogin += onLogin;
		LoginManager.instance.Login(loginSDK);
	}

	protected void switchAccount(LoginSDKEnum loginSDK, System.Collections.Hashtable tokens)
	{
		LoginEventDelegate onSignin = null;
		onSignin = (code, info, data) =>
		{
			LoginManager.instance.OnSignin -= onSignin;
			if (code != 0)
			{
				SendNotification("30-02");
				return;
			}
			refreshAccount(() => AccountMgr.Inst.GetProfile(LoginManager.instance.AccountID, (succeed, error, profile, message) =>
			{
				SendNotification("30-05", null, profile == null ? "" : profile.S3_Uni_URL);
			}));
		};
		LoginManager.instance.OnSignin += onSignin;
		LoginManager.instance.SignIn(loginSDK, tokens);
	}

	public void UnbindClick(LoginSDKEnum loginSDK)
	{
		LoginManager.instance.UnBind(loginSDK, null);
	}
}
