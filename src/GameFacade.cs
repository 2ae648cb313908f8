using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using PureMVC.Interfaces;
using PureMVC.Core;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// GameFacade类，实现MVC中的Facade接口
/// </summary>

public class GameFacade:MonoBehaviour, IFacade
{
    /// <summary>SCREEN_ORIENTATION values (as GameUtils.GetScreenOrientation gives them).</summary>
    public const int SCREEN_ORIENTATION_PORTRAIT = 0;
    public const int SCREEN_ORIENTATION_LANDSCAPE = 1;
    public const int SCREEN_ORIENTATION_LANDSCAPE_INVERTED = 2;

    protected static volatile IFacade m_instance;
    public static GameFacade Instance
    {
        get
        {
            return m_instance as GameFacade;
        }
    }

	//GameObject that need global
	protected List<GameObject> m_persistentObjects = new List<GameObject>();

	public Camera m_uiCamera;
	public Camera m_hospitalCamera;
    public Camera m_eastworldCamera;

	public GameObject m_hospitalScene;

    public GameObject[] m_uiObjects;

	//这个模块提供了要被不同位置访问的公用方法
	protected IController m_controller;
	protected IModel m_model;
	protected IView m_view;
	
	protected bool m_inited;
    protected int m_curOrientation;
	protected bool m_running;
	
	protected List<string> m_proxyNames;
	protected List<string> m_notificationNames;
	protected List<string> m_mediatorNames;
    protected Dictionary<string, string> m_uiMediatorMap;

    void Awake()
	{	
		m_instance = this;
		m_inited = false;
		m_running = true;

         //设置不自动休眠，即不自动息屏
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

	void Start()
	{
		this.m_controller = Controller.Instance;
		this.m_model = Model.Instance;
		this.m_view = View.Instance;

		this.m_proxyNames = new List<string>();
		this.m_notificationNames = new List<string>();
		this.m_mediatorNames = new List<string>();
        this.m_uiMediatorMap = new Dictionary<string, string>();
        BaseMediator.m_openUiCount = 0;

        this.RegisterProxy(new SaveDataProxy());
        this.RegisterProxy(new LocalizationProxy());
        this.RegisterProxy(new BridgeProxy());
        this.RegisterProxy(new GameDataProxy());
        this.RegisterProxy(new MapRegionProxy());
        this.RegisterProxy(new SickroomProxy());
        this.RegisterProxy(new SickProxy());
        this.RegisterProxy(new DoctorProxy());
        this.RegisterProxy(new ProfileProxy());
        this.RegisterProxy(new NameProxy());
        this.RegisterProxy(new HospitalProxy());
        this.RegisterProxy(new PatientProxy());
        this.RegisterProxy(new EventProxy());
        this.RegisterProxy(new SecretaryProxy());
        this.RegisterProxy(new NotificationProxy());
        this.RegisterProxy(new TimelineProxy());
        this.RegisterProxy(new SoundProxy());
        this.RegisterProxy(new DailyBonusProxy());
        this.RegisterProxy(new LeaderboardProxy());
        this.RegisterProxy(new DealProxy());
        this.RegisterProxy(new SpyProxy());
        this.RegisterProxy(new AdProxy());
        this.RegisterProxy(new RecruitProxy());
        this.RegisterProxy(new RemoteConfigProxy());
        this.RegisterProxy(new SaverTransferProxy());
        this.RegisterProxy(new GiftPackProxy());
        this.RegisterProxy(new DiscountProxy());
        this.RegisterProxy(new BillboardProxy());
        this.RegisterProxy(new MissionProxy());
        this.RegisterProxy(new AchievementProxy());
        this.RegisterProxy(new PromotionProxy());
        this.RegisterProxy(new SettingProxy());
        this.RegisterProxy(new IAPProxy());
        this.RegisterProxy(new TwoDcodeProxy());
        this.RegisterProxy(new WuKongProxy());
        this.RegisterProxy(new NarrativeProxy());
        this.RegisterProxy(new TroubleProxy());
        this.RegisterProxy(new PatientGiftProxy());
        this.RegisterProxy(new AvatarProxy());
        this.RegisterProxy(new WatchProxy());
        this.RegisterProxy(new SaverSyncProxy());
        this.RegisterProxy(new EastWorldMissionProxy());
        this.RegisterProxy(new ChangEProxy());
        this.RegisterProxy( new ChristmasSockProxy() );
        this.RegisterProxy( new StatueProxy() );
        this.RegisterProxy( new TempDataProxy() );
        this.RegisterProxy(new PillProxy());
        this.RegisterProxy(new AdPlayerProxy());
        this.RegisterProxy(new WechatProxy());

        this.RegisterCommand("01-10", typeof(CompatibilityCheckCmd));
        this.RegisterCommand("01-01", typeof(InitGameDataCmd));
        this.RegisterCommand("01-02", typeof(InitGameLogicCmd));
        this.RegisterCommand("02-01", typeof(ClickSickroomCmd));
        this.RegisterCommand("06-02", typeof(BuildingSickroomCmd));
        this.RegisterCommand("06-03", typeof(InstantBuildingCmd));
        this.RegisterCommand("07-01", typeof(ScanNewSickCmd));
        this.RegisterCommand("07-02", typeof(GetRewardsCmd));
        this.RegisterCommand("09-02", typeof(TrainingDoctorCmd));
        this.RegisterCommand("09-03", typeof(FireDoctorCmd));
        this.RegisterCommand("09-04", typeof(HireDoctorCmd));
        this.RegisterCommand("09-05", typeof(DispatchDoctorCmd));
        this.RegisterCommand("06-08", typeof(UpgradeSickroomCmd));
        this.RegisterCommand("03-02", typeof(PackOffPatientCmd));
        this.RegisterCommand("05-01", typeof(CreatePatientCmd));
        this.RegisterCommand("09-06", typeof(CreateDoctorAvatarCmd));
        this.RegisterCommand("09-07", typeof(ExpandMaxDoctorCmd));
        this.RegisterCommand("04-02", typeof(DoSecretaryAffairCmd));
        this.RegisterCommand("06-04", typeof(InstantWorkingCmd));
        this.RegisterCommand("09-09", typeof(ExpandHireLimitCmd));
        this.RegisterCommand("05-02", typeof(ClickPatientCmd));
        this.RegisterCommand("05-05", typeof(CreateFirstPatientCmd));
        this.RegisterCommand("15-01", typeof(PurchaseItemCmd));
        this.RegisterCommand("06-16", typeof(SatisfactionAdjustCmd));
        this.RegisterCommand("06-14", typeof(InstantUpgradeCmd));
        this.RegisterCommand("17-01", typeof(EventStatisticCmd));
        this.RegisterCommand("17-02", typeof(RatingCmd));
        this.RegisterCommand("17-03", typeof(FetchDaliyBonusCmd));
        this.RegisterCommand("09-12", typeof(CreatePlayerAvatarCmd));
        this.RegisterCommand("18-01", typeof(BeggarDealCmd));
        this.RegisterCommand("18-03", typeof(GenAvatarQRCmd));
        this.RegisterCommand("18-04", typeof(RecognizeAvatarQRCmd));
        this.RegisterCommand("18-05", typeof(GenStoryNodeQRCmd));
        this.RegisterCommand("18-06", typeof(RecognizeStoryNodeQRCmd));
        this.RegisterCommand("18-07", typeof(RecognizeRedeemQRCmd));
        this.RegisterCommand("19-01", typeof(StartRecruitCmd));
        this.RegisterCommand("06-05", typeof(HarvestIncomeCmd));
        this.RegisterCommand("14-03", typeof(CatchSpyDogCmd));
        this.RegisterCommand("01-12", typeof(CanInsufficientCmd));
        this.RegisterCommand("20-01", typeof(UploadSaverCmd));
        this.RegisterCommand("01-15", typeof(StartNewGameCmd));
        this.RegisterCommand("20-03", typeof(DownloadSaverCmd));
        this.RegisterCommand("18-08", typeof(PromptBeggarCmd));
        this.RegisterCommand("18-10", typeof(FetchGiftPackCmd));
        this.RegisterCommand("09-14", typeof(GetAllDoctorInfoCmd));
        this.RegisterCommand("06-19", typeof(AutoHarvestCmd));
        this.RegisterCommand("09-15", typeof(BeginPutADCmd));
        this.RegisterCommand("22-04", typeof(InstantShowMissionCmd));
        this.RegisterCommand("20-05", typeof(ApplyDownloadSaverCmd));
        this.RegisterCommand("09-16", typeof(InstantTrainingCmd));
        this.RegisterCommand("09-19", typeof(ResetAvatarCmd));
        this.RegisterCommand("09-21", typeof(RenameAvatarDoctorCmd));
        this.RegisterCommand("09-23", typeof(ClickBillboardCmd));
        this.RegisterCommand("09-24", typeof(UploadAvatarAppearanceCmd));
        this.RegisterCommand("09-25", typeof(DownloadFriendsAvatarCmd));
        this.RegisterCommand("09-26", typeof(BuildCmd));
        this.RegisterCommand("22-07", typeof(CheckMissionCmd));
        this.RegisterCommand("01-24", typeof(PunishCmd));
        this.RegisterCommand("01-16", typeof(ReloadGameCmd));
        this.RegisterCommand("18-14", typeof(GetChristmasSockCmd));
        this.RegisterCommand(NotifysConst.ANNOUNCE_SAVE_CHRISTMAS_SOCK, typeof(SaveChristmasSockCmd));
        this.RegisterCommand("05-08", typeof(ResearchPillCmd));
        this.RegisterCommand("05-10", typeof(MakePillCmd));
        this.RegisterCommand("05-15", typeof(InstantPillResearchCmd));

        this.RegisterMediator(new HospitalMediator(m_hospitalScene));
		this.RegisterMediator(new TimeManagerMediator());
		this.RegisterMediator(new GameEventMediator());
		this.RegisterMediator(new DropItemMediator());
        this.RegisterMediator( new WatchMediator() );
        this.RegisterMediator( new KTPlayMediator() );

        this.RegisterMediator(new MaskMediator(GetUI("MaskUI")));
		this.RegisterMediator(new MapPlaceHolderMediator(GetUI("ScreenShotMask")));
        this.RegisterMediator(new ScanerMediator(GetUI("ScanerUI")));
        this.RegisterMediator(new HudUIMediator(GetUI("HudUI")));
		this.RegisterMediator(new MessageBoxMediator(GetUI("MessageBoxUI")));
		this.RegisterMediator(new SickroomOptionMediator(GetUI("SickroomOptionUI")));
		this.RegisterMediator(new DispatchDoctorMediator(GetUI("DispatchDoctorUI")));
		this.RegisterMediator(new JobFairMediator(GetUI("JobFairUI")));
		this.RegisterMediator(new BossRoomMediator(GetUI("BossRoomUI")));
        this.RegisterMediator(new AnimationMediator( GetUI("AnimationPanel") ));	
		this.RegisterMediator(new SettingsMediator(GetUI("SettingsUI")));
        this.RegisterMediator(new TrainingMediator(GetUI("TrainingUI")));
		this.RegisterMediator(new TutorialMediator(GetUI("TutorialUI")));
		this.RegisterMediator(new TimelineMediator(GetUI("TimelineUI")));
		this.RegisterMediator(new StoryNodeDetailMediator(GetUI("StoryNodeDetailUI")));
        this.RegisterMediator(new HelloPatientMediator(GetUI("HelloPatientUI"))); 
        this.RegisterMediator(new OperateSickroomMediator(GetUI("OperateSickroomUI")));
        this.RegisterMediator(new GameMenuMediator( GetUI("GameMenu") ));
        this.RegisterMediator(new SickHistoryMediator( GetUI("SickHistory") ));
        this.RegisterMediator(new GiftMsgBoxMediator( GetUI("GiftMessageBoxUI")));
        this.RegisterMediator(new ShopMediator( GetUI("ShopUI") ));
        this.RegisterMediator(new LeaderboardMediator( GetUI("LeaderboardUI") ));
        this.RegisterMediator(new BeggarDealMediator(GetUI("BeggarDealUI")));
        this.RegisterMediator(new QRScanMediator(GetUI("QRScan")));
		this.RegisterMediator(new QRShowMediator(GetUI("QRShow")));
        this.RegisterMediator(new SickroomListMediator(GetUI("SickroomListUI")));
        this.RegisterMediator(new SaverTransferMediator(GetUI("SaverTransferUI"))); 
        this.RegisterMediator(new LockedGameMediator( GetUI( "LockedGameUI" )));
        this.RegisterMediator(new FindBeggarMediator(GetUI("FindBeggarUI")));
        this.RegisterMediator( new GiftPackMediator( GetUI( "GiftPackUI" ) ) );
        this.RegisterMediator(new DoctorDetailMediator(GetUI("DoctorDetailUI")));
        this.RegisterMediator(new DiscountMediator( GetUI( "DiscountUI" )));
        this.RegisterMediator(new BillboardMediator( GetUI( "BillboardUI" )));
        this.RegisterMediator(new DoctorHandbookMediator( GetUI( "DoctorHandbookUI" ) ));
        this.RegisterMediator(new DoctorHandBookDetailMediator( GetUI( "DoctorHandbookDetailUI" ) ));
        this.RegisterMediator(new MissionBoardMediator( GetUI( "MissionBoardUI" )));
        this.RegisterMediator(new ShareAdMediator( GetUI( "ShareAdUI" ) ));
        this.RegisterMediator( new ShowAdMediator( GetUI( "ShowAdUI" ) ) );
        this.RegisterMediator(new AchievementMediator( GetUI( "AchievementUI" )));
        this.RegisterMediator(new TodayStarMediator( GetUI( "TodayStarUI" )));
        this.RegisterMediator(new ScreenEffectMediator( GetUI( "mediator_screen_effect" ) ));
        this.RegisterMediator(new ShareBarMediator( GetUI( "ShareBarUI" ) ));
        this.RegisterMediator(new SceneShotMediator( GetUI( "SceneShotUI" ) ));
        this.RegisterMediator(new ForceUpdateMediator( GetUI( "mediator_force_update" )));
        this.RegisterMediator(new CutPeachMediator( GetUI( "CutPeachUI" ) ) );
        this.RegisterMediator(new MobileInputMediator( GetUI( "MobileInputUI" ) ) );
        this.RegisterMediator( new LockGameInfoMediator( GetUI( "mediator_lock_game_info" ) ) );
        this.RegisterMediator( new HugeInfoMediator( GetUI( "mediator_huge_info" )));
        this.RegisterMediator(new MoneyWindowMediator( GetUI( "MoneyWindowUI" ) ) );
        this.RegisterMediator(new BuildUncleMediator( GetUI( "BuildUncleUI" ) ) );
        this.RegisterMediator(new MissionBarMediator( GetUI( "MissionBarUI" ) ) );
        this.RegisterMediator(new DesignerMediator( GetUI( "DesignerUI" ) ));
        this.RegisterMediator(new GiftBoxMediator( GetUI( "GiftBoxUI" ) ) );
        this.RegisterMediator(new LotteryMediator( GetUI( "LotteryUI" ) ));
        this.RegisterMediator(new ClothesMediator( GetUI( "ClothesUI" ) ));
        this.RegisterMediator(new StudyBookMediator( GetUI( "StudyBookUI" ) ));

        this.RegisterMediator(new EastWorldMainMediator( GetUI("EastWorldMainUI") ));
        this.RegisterMediator(new PuzzleMediator( GetUI("PuzzleUI") ));
        this.RegisterMediator(new EastWorldMissionMediator( GetUI("EastWorldMissionUI") ));
        this.RegisterMediator(new EastLeaderboardMediator( GetUI("EastLeaderboardUI") ));
        this.RegisterMediator(new EastMissionStateMediator( GetUI("EastMissionStateUI") ));
        this.RegisterMediator(new EastCityStateMediator( GetUI( "EastCityStateUI" ) ));
        this.RegisterMediator(new EastWorldBuildMediator( GetUI( "EastWorldBuildUI" ) ));
        this.RegisterMediator(new SMSVerifyMediator( GetUI( "mediator_sms_verify" ) ));
        this.RegisterMediator( new FreezeGameMediator( GetUI( "mediator_freeze_game" ) ) );
        this.RegisterMediator( new EastTutorialMediator( GetUI( "EastTutorialUI" ) ) );
        this.RegisterMediator( new ShioMediator( GetUI( "ShioUI" ) ) );
        this.RegisterMediator( new EastShopMediator( GetUI( "EastShopUI" ) ) );
        this.RegisterMediator( new PillBoxMediator( GetUI( "PillBoxUI" ) ) );
        this.RegisterMediator( new PurchaseChooseMediator( GetUI( "PurchaseChooseUI" ) ) );
        this.RegisterMediator( new AdRewardMediator( GetUI( "mediator_ad_reward" ) ) );
        this.RegisterMediator( new WechatAwardMediator( GetUI( "mediator_wechat_award" ) ) );
        this.RegisterMediator( new AuthBoxMediator( GetUI( "mediator_auth_box" ) ) );

        (RetrieveProxy("proxy_bridge") as BridgeProxy).UI_CAMERA = m_uiCamera;

        m_curOrientation = GameUtils.GetScreenOrientation(0);
		m_inited = true;
       
		this.SendNotification("01-01");
        this.SendNotification("17-01", new EventsInfo("SandBoxInfo", Application.sandboxType.ToString()));
    }

	void Update()
	{
		if(m_running)
			this.SendNotification("01-04");   

		if (Input.GetKeyUp(KeyCode.Escape))
		{
            BridgeProxy bridgeProxy = Instance.RetrieveProxy("proxy_bridge") as BridgeProxy;
            bridgeProxy.RETURN_UI_COUNT = 0;
            if ( !bridgeProxy.IN_TUTORIAL )
            {
                if ( !( RetrieveProxy( "proxy_saver_sync" ) as SaverSyncProxy ).IS_FREEZE )
                {
                    SendNotification( "01-08" );
                }

                if ( bridgeProxy.RETURN_UI_COUNT == 0 )
                {
                    tryExitGame();
                }
                else
                {
                    bridgeProxy.RETURN_UI_COUNT = 0;
                }
            }
		}
		
		if(ALLOW_AUTO_ROTATION)
		{
			int newOrientation = GameUtils.GetScreenOrientation(m_curOrientation);
			if(newOrientation != m_curOrientation)
			{
				m_curOrientation = newOrientation;
				SendNotification("01-09", m_curOrientation);
			}
		}
	}
	
	void OnApplicationPause(bool pauseStatus)
	{
        if ( pauseStatus == false )
        {
            GameUtils.CleanIosNotification();
        }

        if (m_inited && ((RetrieveProxy("proxy_bridge") as BridgeProxy).HOSPITAL_CREATE_DONE == true))
        {
            if ( pauseStatus == true )
            {
                this.SendNotification( "17-01", new EventsInfo( "GamePause", Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork ? "LocalArea" : "CarrierData" ) );
                this.pauseGame(true);
            }
            else
            {
                this.resumeGame();
            }
        }
    }
	
	void OnApplicationFocus(bool focusStatus)
	{
		GameUtils.RefreshScreenRotation(ALLOW_AUTO_ROTATION, false);
        if(focusStatus == true)
        {
            GameUtils.CleanIosNotification();
        }
    }

	public void AddPersistentObject(GameObject go)
	{
		if(!m_persistentObjects.Contains(go))
			m_persistentObjects.Add(go);
	}
	
	public void DestroyGame()
	{
		foreach(GameObject go in m_persistentObjects)
		{
			GameObject.Destroy(go);
		}
		m_persistentObjects.Clear();

        foreach (string proxy in m_proxyNames)
        {
            this.RemoveProxy(proxy);
        }

        foreach (string proxy in m_notificationNames)
        {
            this.RemoveCommand(proxy);
        }

        foreach (string proxy in m_mediatorNames)
        {
            this.RemoveMediator(proxy);
        }

		GameObject.Destroy(this.gameObject);

		m_instance = null;
		m_inited = false;
	}

    public void UpdateAppMinVersion( RemoteConfig rc )
    {
        string appMinVersion = rc.m_minVersion;
        string updateAppUrl = rc.m_downloadUrl;

        ObscuredPrefs.SetString( "min_version", appMinVersion );
        ObscuredPrefs.SetString( "update_app_url", updateAppUrl );

        this.SendNotification( "01-20" );
    }

    public void DownloadFile( string url, Action<WWW> callback )
    {
        StartCoroutine( downloading( url, callback ) );
    }

    public int SCREEN_ORIENTATION
    {
        get { return GameUtils.GetScreenOrientation( m_curOrientation ); }
    }
	
	//设置游戏暂停或继续，当开启调试场景时需要暂停游戏
	public void SetGameRunning(bool running)
	{
		if(running)
        {
			resumeGame();
            m_uiCamera.enabled = true;
            m_uiCamera.GetComponent<UICamera>().enabled = true;
            if ( !(RetrieveProxy("proxy_eastworld_mission") as EastWorldMissionProxy).m_isInEastWorld)
            {
                m_hospitalCamera.enabled = true;
                m_hospitalCamera.GetComponent<UICamera>().enabled = true;
            }
        }
		else
        {
            m_uiCamera.enabled = false;
            m_uiCamera.GetComponent<UICamera>().enabled = false;
            m_hospitalCamera.enabled = false;
            m_hospitalCamera.GetComponent<UICamera>().enabled = false;
            this.pauseGame(false);
        }
		
		m_running = running;
	}

	// downloading
	protected IEnumerator downloading( string url, Action<WWW> callback )
    {
		WWW www = new WWW( url );

		yield return www;
		if( www.isDone )
		{
			callback( www );
		}
	}

	protected bool ALLOW_AUTO_ROTATION
	{
		get
		{
			#if UNITY_ANDROID && !UNITY_EDITOR
				return AndroidRotationLockUtil.AllowAutorotation();
			#else
				return false;
			#endif
		}
	}

	protected float m_lastTryBackTime;
	protected void tryExitGame()
	{
		(RetrieveProxy("proxy_save_data") as SaveDataProxy).Save();
        if ( PELTARO.IAPManager.instance.IsUsingSDKExit() )
        {
            PELTARO.IAPManager.instance.UnInit();
        }
        else if ( !PELTARO.LoginManager.instance.APIV1.IsUseSDKexit() )
        {
            float currTime = Time.realtimeSinceStartup;

            if ( currTime - m_lastTryBackTime > 2f )
            {
                PELTARO.PELTARONative.Android_ShowAndroidToast( Localization.Get( "text_506" ), true );
            }
            else
            {
                UnityEngine.Debug.Log( "quit" );
                PELTARO.QuitingGame.instance.Quit(Application.Quit);
            }
            m_lastTryBackTime = currTime;
        }
    }

	protected void pauseGame(bool setOnNotification)
	{
		NotificationProxy notificationProxy = RetrieveProxy("proxy_notification") as NotificationProxy;
		SaveDataProxy saveDataProxy = RetrieveProxy("proxy_save_data") as SaveDataProxy;
		
		if (setOnNotification)
			notificationProxy.SetOnNotifications();
		
		saveDataProxy.Save();
	}
	
	protected void resumeGame()
	{
		NotificationProxy notificationProxy = RetrieveProxy("proxy_notification") as NotificationProxy;
		DiscountProxy discountProxy = RetrieveProxy("proxy_discount") as DiscountProxy;
		DoctorProxy doctorProxy = RetrieveProxy("proxy_doctor") as DoctorProxy;
        BridgeProxy bridgeProxy = RetrieveProxy( "proxy_bridge" ) as BridgeProxy;
        ProfileProxy profileProxy = RetrieveProxy( "proxy_profile" ) as ProfileProxy;
        AdProxy adProxy = RetrieveProxy( "proxy_ad" ) as AdProxy;
        IAPProxy iapProxy = RetrieveProxy( "proxy_iap" ) as IAPProxy;
        RetrieveProxy( "proxy_patient_gift" );

        bridgeProxy.IS_TODAY_FIRST_PLAY = profileProxy.RefreshLoginTime();

        notificationProxy.CleanNotifications();
        discountProxy.InitDiscountInfo();
        doctorProxy.RefreshDoctorStatisticInfos();
        doctorProxy.SyncSelfAvatarDoctor( false );
        doctorProxy.SyncFriendsAvatarDoctors( null, false );
        adProxy.Refresh();
        iapProxy.FetchItemPrice();

        if ( bridgeProxy.IS_TODAY_FIRST_PLAY == true )
        {
            profileProxy.PROFILE_VO.m_todayGiftnum = 0;
        }
        // The Christmas event's sock of the day.
        if ((RetrieveProxy("proxy_christmas_sock") as ChristmasSockProxy).CanGetSock())
            this.SendNotification("18-14");
        this.SendNotification( "01-24" );
        this.SendNotification("01-17");
    }
	
	public GameObject GetUI(string name)
	{
		foreach(GameObject obj in m_uiObjects)
		{
			if(obj.name == name)
			{
				return obj;
			}
		}

        GameObject go = new GameObject(name);
        TabPanel tabPanel = go.AddComponent<TabPanel>();
        // A screen's prefab root is an NGUI panel (MissionBarMediator sets its depth); the settings
        // screen's root also scrolls its sections (SettingsMediator resets it).
        go.AddComponent<UIPanel>();
        if (name == "SettingsUI")
            go.AddComponent<UIScrollView>();
        tabPanel.SetShadow();
        go.transform.SetParent(m_uiCamera.transform);
        return go;
	}

	protected void loadDebugScene() 
	{
		StartCoroutine(loadingDebugScene());
	}

	protected IEnumerator loadingDebugScene()
    {
		yield return null;

		this.SendNotification("11-44");
		
		AsyncOperation ao = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("Debug", UnityEngine.SceneManagement.LoadSceneMode.Additive);
		while(!ao.isDone) 
		{
			yield return new WaitForFixedUpdate();
		}
		
		this.SendNotification("11-45");
	}
	
	#region IFacade
	public void RegisterProxy(IProxy proxy)
	{
		m_model.RegisterProxy(proxy);
		m_proxyNames.Add(proxy.ProxyName);
	}
	
	public void RegisterCommand(string notificationName, Type commandType)
	{
		m_controller.RegisterCommand(notificationName, commandType);
		m_notificationNames.Add(notificationName);
	}
	
	public void RegisterMediator(IMediator mediator)
	{
		m_view.RegisterMediator(mediator);
		m_mediatorNames.Add(mediator.MediatorName);
	}
	
	public virtual IProxy RetrieveProxy(string proxyName)
	{
		return m_model.RetrieveProxy(proxyName);
	}
	
	public virtual IProxy RemoveProxy(string proxyName)
	{
		return m_model.RemoveProxy(proxyName);
	}
	
	public virtual bool HasProxy(string proxyName)
	{
		return m_model.HasProxy(proxyName);
	}
	
	public virtual void RemoveCommand(string notificationName)
	{
		m_controller.RemoveCommand(notificationName);
	}
	
	public virtual bool HasCommand(string notificationName)
	{
		return m_controller.HasCommand(notificationName);
	}
	
	public virtual IMediator RetrieveMediator(string mediatorName)
	{
		return m_view.RetrieveMediator(mediatorName);
	}
	
	public virtual IMediator RemoveMediator(string mediatorName)
	{
		return m_view.RemoveMediator(mediatorName);
	}
	
	public virtual bool HasMediator(string mediatorName)
	{
		return m_view.HasMediator(mediatorName);
	}
	
	public virtual void NotifyObservers(INotification notification)
	{
		m_view.NotifyObservers(notification);
	}

	public virtual void SendNotification(string notificationName)
	{
		this.NotifyObservers(new PureMVC.Patterns.Notification(notificationName));
	}

	public virtual void SendNotification(string notificationName, object body)
	{
		this.NotifyObservers(new PureMVC.Patterns.Notification(notificationName, body));
	}

	public virtual void SendNotification(string notificationName, object body, string type)
	{
		this.NotifyObservers(new PureMVC.Patterns.Notification(notificationName, body, type));
	}
	#endregion

}
