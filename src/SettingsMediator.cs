/*
 * Runs the settings screen: it reacts to named notifications by showing, hiding, resuming or
 * rebuilding the panel, and turns button and toggle events into changes on shared proxies plus
 * outgoing notifications. When the screen is shown, a coroutine fills the scrolling list with
 * sub-panel prefabs chosen by channel flags, then wires the widget callbacks and copies the stored
 * settings into the widgets. If no rebuild is pending, only the wiring and refresh run. The
 * save-sync area has its own refresh keyed by a status code, and it clones login-SDK rows lazily
 * the first time. A second tab shows player statistics and a tappable doctor head.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PELTARO;

public class SettingsMediator:BaseMediator
{
	/// <summary>
	/// Set true once the redeem input trigger fires and reset to false by refreshUI; onRedeem sends
	/// a code only while this is true.
	/// </summary>
	protected bool						m_inputed;
	/// <summary>
	/// Starts true so the first show builds the list. It is set again by "04-01", and by "10-04"
	/// when CUR_MAX_REGION is 1, and cleared at the start of setSettingPanel.
	/// </summary>
	protected bool						m_needRebuild = true;

	/// <summary>
	/// Cloned login rows keyed by SDK enum. Null or empty means refreshSaverConnectUI(0) must
	/// rebuild them; setSettingPanel clears it after reloading the grid.
	/// </summary>
	private Dictionary<LoginSDKEnum, LoginSDKItem> m_loginSDKitems;

	/// <summary>
	/// Countdown of doctor-head taps on the player info tab. refreshMainInfo seeds it with
	/// Random.Range(3,15), which gives 3 to 14 because the integer maximum is exclusive, and each
	/// tap decrements it.
	/// </summary>
	private int randomunm;

	/// <summary>
	/// "SettingsUI" is the same string that the "11-99" and "11-98" handlers compare against
	/// notification.Type.
	/// </summary>
	public SettingsMediator( GameObject viewComponent ):base("SettingsUI",viewComponent)
	{
		m_viewObject=viewComponent;
	}

	/// <summary>
	/// A notification name must be listed here for HandleNotification to receive it.
	/// </summary>
	public override IList<string>    ListNotificationInterests()
	{
		return new List<string>{
			"10-04","11-19",
				"11-49",
				"04-01",
				"11-91",
				"30-02",
				"11-119",
				"30-03",
				"30-04",
				"30-05",
				"30-10",
				"30-11",
				"01-18",
				"01-08",
				"11-99",
				"11-98"};
	}
	
	public override void HandleNotification(PureMVC.Interfaces.INotification notification)
	{
		switch (notification.Name)
		{
		// Only marks the list stale; the rebuild happens on the next "11-19" show.
		case "04-01":
			m_needRebuild = true;
			break;
		case "10-04":
			if (m_pxMapRegion.CUR_MAX_REGION == 1)
				m_needRebuild = true;
			break;
		// When a rebuild is pending, the coroutine on GameFacade.Instance rebuilds the list and
		// calls setEventCallbacks and refreshUI itself once it finishes. Otherwise those two run
		// at once on the existing widgets.
		case "11-19":
			showUI(true, true);
			m_ui.ShowTab("ui");
			if (m_needRebuild)
				GameFacade.Instance.StartCoroutine(setSettingPanel());
		else
		{
			setEventCallbacks();
			refreshUI();
		}
		break;
	case "11-49":
	case "11-91":
	case "11-119":
		// Resumes only a screen that is shown and currently hidden, so a closed screen is not
		// brought back.
		if (m_isShow && m_isHide)
			resumeUI();
		break;
	// The int passed to refreshSaverConnectUI selects its branch: 0 is a full refresh, 2 shows the
	// last upload time, and 3 shows the text_722 message.
	case "30-02":
	case "01-18":
		if (m_isShow)
			refreshSaverConnectUI(0);
		break;
	case "30-10":
		if (m_isShow)
			refreshSaverConnectUI(2);
		break;
	case "30-11":
		if (m_isShow)
		refreshSaverConnectUI(3);
		break;
	case "30-05":
		// notification.Type carries the URL that onSwitchingAccount checks for emptiness.
		onSwitchingAccount(notification.Type);
		break;
	case "01-08":
		returnUI("11-20", true);
		break;
	case "11-99":
		// Hide and resume act only when the Type names this mediator and the hidden state actually
		// changes.
		if((notification.Type == "SettingsUI")&&(!m_isHide))
			hideUI();
		break;
	case "11-98":
		if((notification.Type == "SettingsUI")&&(m_isHide))
			resumeUI();
		break;
		}
	}
	
	public override void OnRegister()
	{
		initUI(false, true);
		// These proxy names are registered before any show. The refresh and handler methods read
		// m_pxSetting, m_pxProfile, m_pxSaverSync and the other m_px fields.
		initProxy(new string[]{"proxy_sound","proxy_iap",
			"proxy_profile","proxy_setting",
			"proxy_save_data","proxy_map_region",
			"proxy_notification","proxy_secretary",
			"proxy_hospital","proxy_sickroom",
			"proxy_sick","proxy_doctor",
			"proxy_saver_sync","proxy_remote_config"});
	}


	/// <summary>
	/// m_needRebuild is cleared first, so a second show while this coroutine runs does not start
	/// another rebuild. The list order below is the display order. Sound, reload, language and info
	/// are always added; the other panels depend on channel flags.
	/// </summary>
	protected IEnumerator setSettingPanel()
	{
		m_needRebuild=false;
		List<string> subPrefabList = new List<string>();
		subPrefabList.Add("Prefabs/UI/SettingUI/SubBgSound");
		if (m_pxNotify.IsIosNotificationAvailable() == true)
			subPrefabList.Add("Prefabs/UI/SettingUI/SubBgPush");
		if (GameChannelMgr.SharedInstance.AllowVideoAD == true)
			subPrefabList.Add("Prefabs/UI/SettingUI/SubBgAdSpeed");
		if (GameChannelMgr.SharedInstance.AllowRating == true)
			subPrefabList.Add("Prefabs/UI/SettingUI/SubBgRating");
		subPrefabList.Add("Prefabs/UI/SettingUI/SubBgReload");
		subPrefabList.Add("Prefabs/UI/SettingUI/SubBgLanguage");
		if (GameChannelMgr.SharedInstance.AllowMoreGameBtn == true)
			subPrefabList.Add("Prefabs/UI/SettingUI/SubBgMoreGame");
		subPrefabList.Add("Prefabs/UI/SettingUI/SubBgInfo");
		// The sign-out panel appears when a login type is configured or a platform login is
		// forced.
		if (GameChannelMgr.SharedInstance.LoginType != LoginType.None || LoginMgr.isForceLoginPlatform)
			subPrefabList.Add("Prefabs/UI/SettingUI/SubBgSignout");
		if (GameChannelMgr.SharedInstance.AllowCodeRedeem == true)
			subPrefabList.Add("Prefabs/UI/SettingUI/SubBgRedeem");
		
		// Load the prefabs, wait a frame, relayout the grid, and reconnect the panel's widgets.
		// setEventCallbacks and refreshUI then look up widgets from the new sub-prefabs by name. A
		// second frame passes before the scroll view is reset to its start.
		m_ui.GetWidget<ItemGrid>("settingItems").Load(subPrefabList);
		yield return null;
		m_ui.GetWidget<ItemGrid>("settingItems").Reset();
		(m_ui.GetPanel("ui") as BaseAutoPanel).ConnectWidgets();
		yield return null;
		m_ui.GetWidget<Transform>("settingItems").parent.GetComponent<UIScrollView>().ResetPosition();
		
		// Clearing the rows makes refreshSaverConnectUI(0), called through refreshUI, rebuild them
		// against the freshly loaded SubBgInfo panel.
		if (m_loginSDKitems != null) m_loginSDKitems.Clear();
		setEventCallbacks();
		refreshUI();
	}
	
	/// <summary>
	/// Runs after every list build and on every show that needs no rebuild, attaching the handlers
	/// to the named widgets.
	/// </summary>
	protected void setEventCallbacks()
	{
		//Credit panel
		m_ui.GetWidget("btnRating").SetButtonCallback(delegate () {
			// The current Application.version is stored as the last seen version, so refreshUI
			// keeps flagNewSet hidden until the version changes.
			SendNotification("17-02", null, ".^_^.");
			
			string versionString = Application.version;
			m_pxProfile.PROFILE_VO.m_lastVersion = versionString;
			m_ui.GetWidget("flagNewSet").SetEnable(false);
			SendNotification("10-14");
		});
		m_ui.GetWidget("btnTransferSave").SetButtonCallback(onTranserSave);
		m_ui.GetWidget("btnAboutInfo").SetButtonCallback(onAboutInfo);
		m_ui.GetWidget("btnMoreGame").SetButtonCallback(onMoreGame);
		//Switchers
		m_ui.GetWidget("switcherMusic").SetTriggerCallback(onToggleChanged);
		m_ui.GetWidget("switcherSound").SetTriggerCallback(onToggleChanged);
		m_ui.GetWidget("switcherPushFirstRoom").SetTriggerCallback(onToggleChanged);
		m_ui.GetWidget("switcherPushAllRoom").SetTriggerCallback(onToggleChanged);
		m_ui.GetWidget("switcherPushAutoDone").SetTriggerCallback(onToggleChanged);
		m_ui.GetWidget("switcherPushBuildingDone").SetTriggerCallback(onToggleChanged);
		m_ui.GetWidget("switcherOldPeterAppear").SetTriggerCallback(onToggleChanged);
		m_ui.GetWidget("switcherPushUpgradeDone").SetTriggerCallback(onToggleChanged);
		m_ui.GetWidget("switcherPushMissionStart").SetTriggerCallback(onToggleChanged);
		m_ui.GetWidget("switcherPushMissionEnd").SetTriggerCallback(onToggleChanged);
		m_ui.GetWidget("switcherPushEastWorld").SetTriggerCallback(onToggleChanged);
		//Ad speedup
		m_ui.GetWidget("btnAdSettingLeft").SetButtonCallback(onLeftAdOption);
		m_ui.GetWidget("btnAdSettingRight").SetButtonCallback(onRightAdOption);
		//Cutscene
		m_ui.GetWidget("btnCutscene").SetButtonCallback(onShowCutscene);
		//Language
		m_ui.GetWidget("btnLangSystem").SetButtonCallback(delegate () {
			onChangeLanguage("LANG_SYS");
		});
		m_ui.GetWidget("btnLangPRC").SetButtonCallback(delegate () {
			onChangeLanguage("PRC");
		});
		m_ui.GetWidget("btnLangROC").SetButtonCallback(delegate () {
			onChangeLanguage("ROC");
		});
		m_ui.GetWidget("btnLangFR").SetButtonCallback(delegate () {
			onChangeLanguage("FR");
		});
		m_ui.GetWidget("btnLangENG").SetButtonCallback(delegate () {
			onChangeLanguage("English");
		});
		m_ui.GetWidget("btnLangJP").SetButtonCallback(delegate () {
			onChangeLanguage("JP");
		});
		m_ui.GetWidget("btnLangKR").SetButtonCallback(delegate () {
			onChangeLanguage("KR");
		});
		m_ui.GetWidget("btnLangDE").SetButtonCallback(delegate () {
			onChangeLanguage("DE");
		});
		m_ui.GetWidget("btnLangES").SetButtonCallback(delegate () {
			onChangeLanguage("ES");
		});
		m_ui.GetWidget("btnLangRU").SetButtonCallback(delegate () {
			onChangeLanguage("RU");
		});
		m_ui.GetWidget("btnLangPTBR").SetButtonCallback(delegate () {
			onChangeLanguage("PTBR");
		});
		// Redeem
		m_ui.GetWidget("btnRedeem").SetButtonCallback(onRedeem);
		// Sends the input widget with "false" and records that input happened, which onRedeem
		// requires before it sends a code.
		m_ui.GetWidget("RedeemInputer").SetTriggerCallback(delegate () {
			SendNotification("11-86", m_ui.GetWidget<UIInput>("txtRedeemCode"), "false");
			m_inputed = true;
		});
		//Saver Connect
		m_ui.GetWidget("btnUpdateNow").SetButtonCallback(delegate () {
			// After the sync is requested, status 1 shows the uploading text at once; the outcome
			// arrives later through "30-10" or "30-11".
			m_pxSaverSync.SyncSaver(100000);
			refreshSaverConnectUI(1);
		});
		m_ui.GetWidget("btnSignout").SetButtonCallback(delegate () {
			m_pxSaverSync.BindClick(LoginMgr.instance.loginSDK);
		});

		m_ui.GetWidget("btnPInfo").SetButtonCallback(delegate () {
			m_ui.ShowTab("playerinfo");
			refreshMainInfo();
		});

		m_ui.GetWidget("btnpReturn").SetButtonCallback(delegate () {
			m_ui.ShowTab("ui");
		});


		// The closure captures switchtag, so it restarts at false each time setEventCallbacks
		// runs. It alternates the TwistHead2 and TwistHead1 animations.
		bool switchtag=false;
		m_ui.GetWidget("doctorbtn").SetTriggerCallback(delegate () {
			// The special action fires only when the countdown is exactly 0. Random.Range(0,3)
			// yields 0, 1 or 2: two head animations, or a message plus an item reward of 1 to 9
			// (integer max exclusive) sent with "07-02".
			if(randomunm==0)
			{
				int drawercount = Random.Range(0,3);
				switch(drawercount)
				{
				case 0:
					m_ui.GetWidget<Animator>("doctorHead").Play("TwistHead3");
					break;
				case 1:
					m_ui.GetWidget<Animator>("doctorHead").Play("TwistHead4");
					break;
				case 2:

					RewardVO typeAlert = new RewardVO();
					typeAlert.m_rewardType = 7; // 提示奖励
					typeAlert.m_target = Localization.Get("lzl_doctorcd");

					RewardVO typeBoost = new RewardVO();

					typeBoost.m_rewardType = 1; 		// 奖励 类型 道具
					typeBoost.m_count = Random.Range(1,10); 		// 奖励物品数量

					SendNotification("07-02", new RewardVO[]{typeAlert,typeBoost}, "Setting");
						break;
				}
			}
			// Trace with randomunm seeded to 3: tap one leaves 2 and plays TwistHead2, tap two
			// leaves 1 and plays TwistHead1, and tap three leaves 0 and returns. Tap four finds 0,
			// runs the random action and leaves -1. Later taps only decrement and return until
			// refreshMainInfo reseeds.
			randomunm--;
			if(randomunm<=0)
				return;
			
			if(switchtag)
			{
				m_ui.GetWidget<Animator>("doctorHead").Play("TwistHead1");
				switchtag=false;
			}else
			{
				m_ui.GetWidget<Animator>("doctorHead").Play("TwistHead2");
				switchtag=true;
			}
		});

	}
	
	/// <summary>
	/// Copies the stored flags into the switches and refreshes every dependent section. m_inputed
	/// is reset, so a redeem code needs a fresh input trigger.
	/// </summary>
	protected void refreshUI()
	{
		m_inputed=false;
		m_ui.GetWidget("switcherMusic").SetValue(m_pxSetting.SETTINGS_VO.m_musicOn);
		m_ui.GetWidget("switcherSound").SetValue(m_pxSetting.SETTINGS_VO.m_soundOn);
		m_ui.GetWidget("switcherPushFirstRoom").SetValue(m_pxSetting.SETTINGS_VO.m_pushFirstRoomOn);
		m_ui.GetWidget("switcherPushAllRoom").SetValue(m_pxSetting.SETTINGS_VO.m_pushAllRoomOn);
		m_ui.GetWidget("switcherPushAutoDone").SetValue(m_pxSetting.SETTINGS_VO.m_pushAutoDoneOn);
		m_ui.GetWidget("switcherOldPeterAppear").SetValue(m_pxSetting.SETTINGS_VO.m_pushOldPeterAppearOn);
		m_ui.GetWidget("switcherPushBuildingDone").SetValue(m_pxSetting.SETTINGS_VO.m_pushBuildingDoneOn);
		m_ui.GetWidget("switcherPushUpgradeDone").SetValue(m_pxSetting.SETTINGS_VO.m_pushUpgradeDoneOn);
		m_ui.GetWidget("switcherPushMissionStart").SetValue(m_pxSetting.SETTINGS_VO.m_pushUrgencyMissionStartOn);
		m_ui.GetWidget("switcherPushMissionEnd").SetValue(m_pxSetting.SETTINGS_VO.m_pushUrgencyMissionExpireOn);
		m_ui.GetWidget("switcherPushEastWorld").SetValue(m_pxSetting.SETTINGS_VO.m_pushEastWorld);
		refreshAdOption();
		
		//is there a new setting?
		m_ui.GetWidget("flagNewSet").SetEnable(false);
		
		if (GameChannelMgr.SharedInstance.AllowRating == true)
		{
			string versionString = Application.version;
			m_ui.GetWidget("flagNewSet").SetEnable(m_pxProfile.PROFILE_VO.m_lastVersion != versionString);
		}		
		
		refreshCreditsUI();
		refreshLanguageBtns();
		refreshSaverConnectUI(0);
		if (GameChannelMgr.SharedInstance.LoginType != LoginType.None && GameChannelMgr.SharedInstance.LoginType != LoginType.Guest)
		{
			m_ui.GetWidget<UISprite>("loginIcon").spriteName = "Guest";
		}
		refreshLoginSDKUI();
		
	}

	
	/// <summary>
	/// With a login, the label is the SDK's PNAME plus the account ID. Guest mode is checked
	/// afterwards, so its fixed literal overrides that text whenever guest mode is set.
	/// </summary>
	private void refreshLoginSDKUI()
	{
		if (LoginManager.instance.APIV1.IsLogin())
		{
			string PNAME = LoginManager.instance.GetSDKInfo(LoginMgr.instance.loginSDK).PNAME;
			UnityEngine.Debug.Log(">>>>>>" + LoginMgr.isGuestMode.ToString());
			
			m_ui.GetWidget("txtSDKaccount").SetValue(PNAME + " " + LoginManager.instance.APIV1.AccountID);
		}
		if (LoginMgr.isGuestMode)
		{
			m_ui.GetWidget("txtSDKaccount").SetValue("游客账号");
		}
	}
	
	
	/// <summary>
	/// Status codes: 0 is a full refresh that includes building the login rows, 1 shows uploading,
	/// 2 shows success with a time, and 3 shows text_722. Any other value only runs the visibility
	/// block at the end.
	/// </summary>
	private void refreshSaverConnectUI(int uploadSaveStatues=0)   //for savesync update 
	{
		switch (uploadSaveStatues)
		{
		case 0:
			// Both remote-config switches, each defaulting to true, must be enabled before the SMS
			// row may appear.
			bool checkSwitch = m_pxRemoteConfig.IsEnable("AllowSMSLogin5", true);
			if (!m_pxRemoteConfig.IsEnable("AllowSMSLoginAli", true))
				checkSwitch = false;
			// Rows are built only when the collection is missing or empty; later calls just
			// refresh the rows that exist.
			if (m_loginSDKitems == null || m_loginSDKitems.Count == 0)
			{
				m_loginSDKitems = new Dictionary<LoginSDKEnum, LoginSDKItem>();
				LoginSDKItem bindMobile = m_ui.GetWidget("LoginSDK").GetComponent<LoginSDKItem>();
				int index = 0;
				// Only SMS login entries get a row, and only when checkSwitch is true, so the
				// count is zero or the number of SMS entries in avaiableLoginSDK.
				foreach (LoginSDKEnum loginEnum in LoginMgr.instance.avaiableLoginSDK)
				{
					if (loginEnum != LoginSDKEnum.SMSLoginSDKInfo)
						continue;
					if (!checkSwitch)
						continue;
					
					
					// The "LoginSDK" widget is the template. Each row is a clone of it, and the
					// template itself is hidden once the loop ends.
					LoginSDKItem newItem = UnityEngine.Object.Instantiate(bindMobile.gameObject).GetComponent<LoginSDKItem>();
					newItem.InitDisplay(bindMobile, loginEnum, index);
					// Binding goes straight to BindClick. Unbinding shows a message box instead
					// while Sickroom8 is not UNLOCKED.
					newItem.SetButtonCallback(loginEnum, m_pxSaverSync.BindClick, (LoginSDKEnum loginSDK) => {
						
						if (m_pxSickroom.GetSickroomStatusById("Sickroom8").m_status != SickroomStatus.UNLOCKED)
						{
							SendNotification("11-17", new MsgBoxInfo(Localization.Get("text_225"),
							                                                              Localization.Get("2018_new_022"), null, null, false, false), null);
							
						}
						else
						{
							m_pxSaverSync.UnbindClick(loginSDK);
						}
						
					});
					m_loginSDKitems.Add(loginEnum, newItem);
					index++;
					
				}
				bindMobile.gameObject.SetActive(false);
				
				BaseAutoWidget updateTime = m_ui.GetWidget<BaseAutoWidget>("txtLastUpdateTime");
				BaseAutoWidget btnUpdateNow = m_ui.GetWidget<BaseAutoWidget>("btnUpdateNow");
				
				// Each row pushes the time label and button down by 240. Trace: 0 rows gives an
				// offset of +20, and 1 row gives 20 - 240 = -220 from the anchor widgets.
				updateTime.transform.localPosition = m_ui.GetWidget<BaseAutoWidget>("posUpdateTime").transform.localPosition + new Vector3(0, 20 - 240 * m_loginSDKitems.Count);
				btnUpdateNow.transform.localPosition = m_ui.GetWidget<BaseAutoWidget>("posUpdateNow").transform.localPosition + new Vector3(0, 20 - 240 * m_loginSDKitems.Count);
				
				// The info panel background is 240 tall with no rows and 490 with rows. The grid
				// is reset so the panels below it move to match.
				if (m_loginSDKitems.Count == 0)
				{
					m_ui.GetWidget<BaseAutoWidget>("SubBgInfo(Clone)").GetComponent<UISprite>().height = 240;
					m_ui.GetWidget<ItemGrid>("settingItems").Reset();
				}
				else
				{
					m_ui.GetWidget<BaseAutoWidget>("SubBgInfo(Clone)").GetComponent<UISprite>().height = 490;
					m_ui.GetWidget<ItemGrid>("settingItems").Reset();
				}
				
				
			}
			
			foreach (KeyValuePair<LoginSDKEnum, LoginSDKItem> kvp in m_loginSDKitems)
			{
				kvp.Value.Refresh(kvp.Key);
			}
			
			// Without a saver-sync proxy the text stays empty. Otherwise it reads text_722 when no
			// upload time exists, or text_723 followed by the time.
			if (LoginManager.instance.APIV1.IsLogin())
			{
				string lastUpdateTime = "";
				if (m_pxSaverSync != null)
				{
					if (string.IsNullOrEmpty(m_pxSaverSync.LAST_UPLOADING_TIME))
						lastUpdateTime = Localization.Get("text_722");
					else
						lastUpdateTime = Localization.Get("text_723") + m_pxSaverSync.LAST_UPLOADING_TIME;
				}
				m_ui.GetWidget("txtLastUpdateTime").SetValue(lastUpdateTime);
			}
			break;
		case 2:
			string successTime = m_pxSaverSync.LAST_UPLOADING_TIME;
			m_ui.GetWidget("txtLastUpdateTime").SetValue(Localization.Get("text_723") + successTime);
			break;
		case 3:
			string endTime = Localization.Get("text_722");
			m_ui.GetWidget("txtLastUpdateTime").SetValue(endTime);
			break;
		case 1:
			string uploadingTime = Localization.Get("text_721");
			m_ui.GetWidget("txtLastUpdateTime").SetValue(uploadingTime);
			break;
		}
		
		// Upload controls show only when logged in; logged out, the upload tip shows instead.
		if (LoginManager.instance.APIV1.IsLogin())
		{
			m_ui.GetWidget("txtLastUpdateTime").SetEnable(true);
			m_ui.GetWidget("btnUpdateNow").SetEnable(true);
			m_ui.GetWidget("txtUploadTip").SetEnable(false);
		}
		else
		{
			m_ui.GetWidget("txtLastUpdateTime").SetEnable(false);
			m_ui.GetWidget("btnUpdateNow").SetEnable(false);
			m_ui.GetWidget("txtUploadTip").SetEnable(true);
		}
		
		// The tip stays hidden when the rows were built and none qualified, since no row can offer
		// a login.
		if (m_loginSDKitems != null && m_loginSDKitems.Count == 0)
		{
			m_ui.GetWidget("txtUploadTip").SetEnable(false);
		}
	}
	/// <summary>
	/// An empty URL gets the text_703 message box; any other value is forwarded in the Type of
	/// "20-05".
	/// </summary>
	protected void onSwitchingAccount(string url)
	{
		if (string.IsNullOrEmpty(url))
		{
			SendNotification("11-17", new MsgBoxInfo(Localization.Get("text_225"),
			                                                              Localization.Get("text_703"), null, null, false, false), null);
			return;
		}
		
		SendNotification("20-05", null, url);
	}
	
	/// <summary>
	/// With outside links allowed, a "PRC" Localization.language enables btnWechat and btnWeibo and
	/// hides btnFacebook and btnTwitter; any other language does the reverse. onChangeLanguage
	/// calls this again so the choice follows a language switch.
	/// </summary>
	protected void refreshCreditsUI()
	{
		if (GameChannelMgr.SharedInstance.AllowOutsideLink == true)
		{
			bool isChina = (Localization.language == "PRC");
			m_ui.GetWidget("btnFacebook").SetEnable(!isChina);
			m_ui.GetWidget("btnTwitter").SetEnable(!isChina);
			m_ui.GetWidget("btnWechat").SetEnable(isChina);
			m_ui.GetWidget("btnWeibo").SetEnable(isChina);
			m_ui.GetWidget("btnFacebook").SetButtonCallback(delegate () {
				Application.OpenURL("https://www.facebook.com/GalsaDexStudio");
			});
			m_ui.GetWidget("btnTwitter").SetButtonCallback(delegate () {
				Application.OpenURL("http://www.twitter.com/GalsaDex");
			});
			m_ui.GetWidget("btnWechat").SetButtonCallback(onShowWechat);
			m_ui.GetWidget("btnWeibo").SetButtonCallback(delegate () {
				Application.OpenURL("http://weibo.com/galsadex");
			});
		}
		else
		{
			m_ui.GetWidget("btnFacebook").SetEnable(false);
			m_ui.GetWidget("btnTwitter").SetEnable(false);
			m_ui.GetWidget("btnWechat").SetEnable(false);
			m_ui.GetWidget("btnWeibo").SetEnable(false);
		}

		// The version and device ID are written on every call, whether or not links are allowed.
		m_ui.GetWidget("txtVersion").SetValue(string.Format("{0}", Application.version));
		m_ui.GetWidget("txtDeviceID").SetValue(m_pxProfile.PROFILE_VO.m_deviceID);
		
	}
	
	/// <summary>
	/// Maps the option to text: 0 is text_662, 1 is text_664 and 2 is text_663. Any other value
	/// leaves the label unchanged.
	/// </summary>
	protected void refreshAdOption()
	{
		if (m_pxSetting.SETTINGS_VO.m_adSpeedupOption == 2)
		{
			m_ui.GetWidget("txtAdSetting").SetValue(Localization.Get("text_663"));
		}
		else if (m_pxSetting.SETTINGS_VO.m_adSpeedupOption == 0)
		{
			m_ui.GetWidget("txtAdSetting").SetValue(Localization.Get("text_662"));
		}
		else if (m_pxSetting.SETTINGS_VO.m_adSpeedupOption == 1)
		{
			m_ui.GetWidget("txtAdSetting").SetValue(Localization.Get("text_664"));
		}
	}
	/// <summary>
	/// Steps back through 0..2 with wraparound. Trace: 0 becomes -1, which wraps to 2. The value is
	/// written to the settings object before the label refresh.
	/// </summary>
	protected void onLeftAdOption()
	{
		int nextOption = m_pxSetting.SETTINGS_VO.m_adSpeedupOption;
		nextOption--;
		
		if (nextOption < 0)
			nextOption = 2;
		
		m_pxSetting.SETTINGS_VO.m_adSpeedupOption = nextOption;
		
		refreshAdOption();
	}
	/// <summary>
	/// Steps forward with wraparound. Trace: 2 becomes 3, which wraps to 0.
	/// </summary>
	protected void onRightAdOption()
	{
		int nextOption = m_pxSetting.SETTINGS_VO.m_adSpeedupOption;
		nextOption++;
		
		if (nextOption > 2)
			nextOption = 0;
		
		m_pxSetting.SETTINGS_VO.m_adSpeedupOption = nextOption;
		
		refreshAdOption();
	}
	
	/// <summary>
	/// The previous values of all eleven flags are saved before the switches are reread, so exactly
	/// one "17-01" event is sent for each flag that changed. Music and sound are also applied to
	/// the sound proxy and saved to PlayerPrefs as 1 or 0.
	/// </summary>
	protected void onToggleChanged()
	{
		var vo = m_pxSetting.SETTINGS_VO;
		bool oldMusicOn = vo.m_musicOn;
		bool oldSoundOn = vo.m_soundOn;
		bool oldPushFirstRoomOn = vo.m_pushFirstRoomOn;
		bool oldPushAllRoomOn = vo.m_pushAllRoomOn;
		bool oldPushAutoDoneOn = vo.m_pushAutoDoneOn;
		bool oldPushBuildingDoneOn = vo.m_pushBuildingDoneOn;
		bool oldPushOldPeterAppearOn = vo.m_pushOldPeterAppearOn;
		bool oldPushUpgradeDoneOn = vo.m_pushUpgradeDoneOn;
		bool oldPushMissionStartOn = vo.m_pushUrgencyMissionStartOn;
		bool oldPushMissionEndOn = vo.m_pushUrgencyMissionExpireOn;
		bool oldPushEastWorldOn = vo.m_pushEastWorld;
		
		vo.m_musicOn = m_ui.GetWidget("switcherMusic").GetToggleValue();
		vo.m_soundOn = m_ui.GetWidget("switcherSound").GetToggleValue();
		vo.m_pushFirstRoomOn = m_ui.GetWidget("switcherPushFirstRoom").GetToggleValue();
		vo.m_pushAllRoomOn = m_ui.GetWidget("switcherPushAllRoom").GetToggleValue();
		vo.m_pushAutoDoneOn = m_ui.GetWidget("switcherPushAutoDone").GetToggleValue();
		vo.m_pushBuildingDoneOn = m_ui.GetWidget("switcherPushBuildingDone").GetToggleValue();
		vo.m_pushOldPeterAppearOn = m_ui.GetWidget("switcherOldPeterAppear").GetToggleValue();
		vo.m_pushUpgradeDoneOn = m_ui.GetWidget("switcherPushUpgradeDone").GetToggleValue();
		vo.m_pushUrgencyMissionStartOn = m_ui.GetWidget("switcherPushMissionStart").GetToggleValue();
		vo.m_pushUrgencyMissionExpireOn = m_ui.GetWidget("switcherPushMissionEnd").GetToggleValue();
		vo.m_pushEastWorld = m_ui.GetWidget("switcherPushEastWorld").GetToggleValue();
		
		m_pxSound.SetBgmEnable(vo.m_musicOn);
		m_pxSound.SetSoundEnable(vo.m_soundOn);
		
		PlayerPrefs.SetInt("MusicSetting", vo.m_musicOn ? 1 : 0);
		PlayerPrefs.SetInt("SoundSetting", vo.m_soundOn ? 1 : 0);
		PlayerPrefs.Save();
		if (oldMusicOn != vo.m_musicOn)
		{
			SendNotification("17-01", new EventsInfo("MusicSetting", vo.m_musicOn.ToString()), null);
		}
		if (oldSoundOn != vo.m_soundOn)
		{
			SendNotification("17-01", new EventsInfo("SoundSetting", vo.m_soundOn.ToString()), null);
		}
		if (oldPushFirstRoomOn != vo.m_pushFirstRoomOn)
		{
			SendNotification("17-01", new EventsInfo("PushChange", "FirstRoomSleep_" + vo.m_pushFirstRoomOn.ToString()), null);
		}
		if (oldPushAllRoomOn != vo.m_pushAllRoomOn)
		{
			SendNotification("17-01", new EventsInfo("PushChange", "AllRoomSleep_" + vo.m_pushAllRoomOn.ToString()), null);
		}
		if (oldPushAutoDoneOn != vo.m_pushAutoDoneOn)
		{
			SendNotification("17-01", new EventsInfo("PushChange", "PatrolOver_" + vo.m_pushAutoDoneOn.ToString()), null);
		}
		if (oldPushBuildingDoneOn != vo.m_pushBuildingDoneOn)
		{
			SendNotification("17-01", new EventsInfo("PushChange", "BuildingDone_" + vo.m_pushBuildingDoneOn.ToString()), null);
		}
		if (oldPushOldPeterAppearOn != vo.m_pushOldPeterAppearOn)
		{
			SendNotification("17-01", new EventsInfo("PushChange", "BeggerAppear_" + vo.m_pushOldPeterAppearOn.ToString()), null);
		}
		if (oldPushUpgradeDoneOn != vo.m_pushUpgradeDoneOn)
		{
			SendNotification("17-01", new EventsInfo("PushChange", "UpgradeDone_" + vo.m_pushUpgradeDoneOn.ToString()), null);
		}
		if (oldPushMissionStartOn != vo.m_pushUrgencyMissionStartOn)
		{
			SendNotification("17-01", new EventsInfo("PushChange", "UrgencyMissionStart_" + vo.m_pushUrgencyMissionStartOn.ToString()), null);
		}
		if (oldPushMissionEndOn != vo.m_pushUrgencyMissionExpireOn)
		{
			SendNotification("17-01", new EventsInfo("PushChange", "UrgencyMissionExpire_" + vo.m_pushUrgencyMissionExpireOn.ToString()), null);
		}
		if (oldPushEastWorldOn != vo.m_pushEastWorld)
		{
			SendNotification("17-01", new EventsInfo("PushChange", "EastWorld" + vo.m_pushEastWorld.ToString()), null);
		}
	}
	
	/// <summary>
	/// The screen is hidden before "11-48" is sent. The resume cases in HandleNotification can
	/// later bring it back.
	/// </summary>
	protected void onTranserSave()
	{
		hideUI();
		SendNotification("11-48");
	}
	protected void onShowWechat()
	{
		SendNotification("11-17", new MsgBoxInfo(Localization.Get("text_225"),
		                                                              Localization.Get("text_539"), null, null, false, false), null);
	}
	/// <summary>
	/// The game is saved before the cutscene flag is cleared and "01-16" is sent.
	/// </summary>
	protected void onShowCutscene()
	{
		m_pxSave.Save();
		GameUtils.SetCutsceneFlag(false);
		SendNotification("01-16");
	}
	/// <summary>
	/// refreshCreditsUI runs after the change because it reads Localization.language.
	/// </summary>
	protected void onChangeLanguage(string language)
	{
		
		m_pxSetting.ChangeLanguage(language);
		refreshLanguageBtns();
		refreshCreditsUI();
	}
	
	/// <summary>
	/// Every button is enabled first, then the one matching CUR_LANGUAGE is disabled. A key
	/// matching no case leaves all buttons enabled.
	/// </summary>
	protected void refreshLanguageBtns()
	{
		m_ui.GetWidget("btnLangSystem").SetButtonEnable(true);
		m_ui.GetWidget("btnLangPRC").SetButtonEnable(true);
		m_ui.GetWidget("btnLangROC").SetButtonEnable(true);
		m_ui.GetWidget("btnLangFR").SetButtonEnable(true);
		m_ui.GetWidget("btnLangENG").SetButtonEnable(true);
		m_ui.GetWidget("btnLangJP").SetButtonEnable(true);
		m_ui.GetWidget("btnLangKR").SetButtonEnable(true);
		m_ui.GetWidget("btnLangDE").SetButtonEnable(true);
		m_ui.GetWidget("btnLangES").SetButtonEnable(true);
		m_ui.GetWidget("btnLangRU").SetButtonEnable(true);
		m_ui.GetWidget("btnLangPTBR").SetButtonEnable(true);
		
		string curLanguage = m_pxSetting.CUR_LANGUAGE;
		switch (curLanguage)
		{
		case "LANG_SYS":
			m_ui.GetWidget("btnLangSystem").SetButtonEnable(false);
			break;
		case "PRC":
			m_ui.GetWidget("btnLangPRC").SetButtonEnable(false);
			break;
		case "ROC":
			m_ui.GetWidget("btnLangROC").SetButtonEnable(false);
			break;
		case "FR":
			m_ui.GetWidget("btnLangFR").SetButtonEnable(false);
			break;
		case "English":
			m_ui.GetWidget("btnLangENG").SetButtonEnable(false);
			break;
		case "JP":
			m_ui.GetWidget("btnLangJP").SetButtonEnable(false);
			break;
		case "KR":
			m_ui.GetWidget("btnLangKR").SetButtonEnable(false);
			break;
		case "DE":
			m_ui.GetWidget("btnLangDE").SetButtonEnable(false);
			break;
		case "ES":
			m_ui.GetWidget("btnLangES").SetButtonEnable(false);
			break;
		case "RU":
			m_ui.GetWidget("btnLangRU").SetButtonEnable(false);
			break;
		case "PTBR":
			m_ui.GetWidget("btnLangPTBR").SetButtonEnable(false);
			break;
		}
	}
	
	/// <summary>
	/// Reseeds the tap countdown and restarts the head animation on TwistHead1. Finished patients
	/// are summed as a long across all sickroom statuses. Game time is split into minutes and
	/// seconds. The collect percent is scaled and rounded; for example, 0.456 gives 46%.
	/// </summary>
	protected void refreshMainInfo()
	{
		long allComplete = 0;
		randomunm = Random.Range(3,15);
		m_ui.GetWidget<Animator>("doctorHead").Play("TwistHead1");
		
		foreach (SickroomStatusVO tempSickroomStatus in m_pxSickroom.SICKROOM_STATUS_LIST)
		{
			allComplete +=tempSickroomStatus.m_sickmanFinish;
			
		}
		int sencodTime,mintuteTime;
		string timeStr;
		GameUtils.SecondToTimeFormat(m_pxProfile.PROFILE_VO.m_gameTime, out sencodTime, out mintuteTime);
		timeStr = GameUtils.GetTimeString(0f, mintuteTime, sencodTime, 0);
		
		m_ui.GetWidget("txtSatisfaction").SetValue(ChineseNumberConvert.ToNumber(m_pxSickroom.ALL_SATISFACTION,0));
		m_ui.GetWidget("txtSickroomCnt").SetValue(m_pxSickroom.UNLOCKED_SICKROOMS.Count.ToString());
		
		m_ui.GetWidget("txtSickPercent").SetValue((Mathf.RoundToInt(m_pxSickroom.GetCollectPercent()*100.0f)).ToString()+"%");
		
		m_ui.GetWidget("txtFinishPatientCnt").SetValue(ChineseNumberConvert.Convert(allComplete)+Localization.Get("text_87"));
		m_ui.GetWidget("txtAllIncome").SetValue(ChineseNumberConvert.ToNumber((long)m_pxProfile.PROFILE_VO.m_allIncome,0)+Localization.Get("text_88"));
		m_ui.GetWidget("txtClickMoodNum").SetValue(ChineseNumberConvert.ToNumber(m_pxProfile.PROFILE_VO.m_clickMoodPatient,0));
		m_ui.GetWidget("txtGameTime").SetValue(timeStr);
		
	}
	
	/// <summary>
	/// Only logs; no other action is taken.
	/// </summary>
	protected void onMoreGame()
	{
		Debug.Log("[SettingsMediator]: onMoreGame");
	}
	
	protected void onAboutInfo()
	{
		hideUI();
		SendNotification("11-90");
	}
	/// <summary>
	/// A code is sent with "18-07" only after the input trigger has fired since the last refreshUI
	/// and the field is not empty.
	/// </summary>
	protected void onRedeem()
	{
		Debug.Log("[SettingsMediator]: onRedeem");
		string redeemCode = m_ui.GetWidget<UIInput>("txtRedeemCode").value;
		
		if (m_inputed == true && !string.IsNullOrEmpty(redeemCode))
		{
			SendNotification("18-07", "true", redeemCode);
		}
	}
}
