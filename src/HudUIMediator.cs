/*
 * Keeps the main game HUD in step with game state by reacting to PureMVC notifications and reading
 * many proxies: coin, gem and rank labels, which side buttons show, popups for finished
 * sub-missions and achievements, and a scrolling broadcast ticker. "01-03" must arrive first,
 * because it shows the HUD, binds every button through Init and puts the view in hospital mode.
 * The repeating "01-05" update drives the timers and the ticker: moveAllBroadcastMessage scrolls
 * labels and, when there is room, SendComplainOrMission posts "17-04", which comes back in as
 * addBroadcastMessage. The mediator also switches between the hospital and East world views with a
 * screenshot wipe, shows a hold-to-confirm progress bar at a map point, and takes cropped photos
 * for sharing. State shared across calls includes the ticker list, the cached sleeping-sickroom
 * count, the focused East world mission and the guard flags for the camera coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using PureMVC.Interfaces;
using PureMVC.Patterns;

public class HudUIMediator : BaseMediator
{
	/// <summary>
	/// Horizontal distance a ticker label scrolls per unit of deltaTime in moveAllBroadcastMessage.
	/// refreshTroubleBar also reuses it as the vertical offset between the trouble bar and the
	/// patrol bar.
	/// </summary>
	protected const float m_messageMoveSpeed 	= 100f;
	/// <summary>
	/// Gap kept between one ticker label's right edge and the next label. It is also the margin a
	/// label must pass beyond posLeft before it is removed.
	/// </summary>
	protected const float m_messageSpace		= 200f;
	/// <summary>
	/// Read only in SendComplainOrMission: when its NextValue is 0 and a mission is unfinished, the
	/// ticker shows a sub-mission progress line instead of a complaint.
	/// </summary>
	protected RandomCardStack m_sendComplainStack = new RandomCardStack(1,2);
	/// <summary>
	/// Built lazily by NEXT_COMPLAIN from the narrative list sizes at first use. Later changes to
	/// those list sizes do not rebuild it.
	/// </summary>
	protected RandomCardStack m_complainStack;
	/// <summary>
	/// Built lazily in moveAllBroadcastMessage. Its NextValue plus 10 becomes the two-digit suffix
	/// of the voice clip played with a complaint.
	/// </summary>
	protected RandomCardStack m_recordStack;
	/// <summary>
	/// Live ticker labels in the order they were added, so the last entry is the rightmost one.
	/// addBroadcastMessage places new labels after it, and moveAllBroadcastMessage checks it to
	/// decide when a new line is due.
	/// </summary>
	protected List<GameObject> m_broadcastMessages 	= new List<GameObject>();
	/// <summary>
	/// Cached number of sickrooms in Sleep status. "10-03" compares against it to skip redundant
	/// rebuilds, and refreshButtonGroup shows auto-harvest only when it is 2 or more.
	/// </summary>
	protected int m_sleepSickroomCount = 0;
	/// <summary>
	/// Last forecast income that was shown. The starting value of -1 makes the first real forecast
	/// differ, so the label tweens at least once.
	/// </summary>
	protected float m_lastRefreshIncome = -1f;
	/// <summary>
	/// Sub-mission index (0 to 2) last posted to the ticker, or -1 before any.
	/// SendComplainOrMission uses it to avoid repeating the same sub-mission twice in a row when
	/// another one is unfinished.
	/// </summary>
	protected int m_lastShowMissionID = -1;
	/// <summary>
	/// Leaderboard flash state saved when entering the East world and restored by ToHospital. It
	/// stays false until the first East world visit.
	/// </summary>
	private bool isHospitalFlash;
	/// <summary>
	/// Most recent photo from CameraScreenShot. It is destroyed right before the next capture
	/// allocates a new one.
	/// </summary>
	protected Texture2D m_screenShot;
	/// <summary>
	/// Local position in the UI camera's space, computed by checkBuildTime and applied to
	/// HoldProgress by startCheckTime.
	/// </summary>
	protected Vector3 cPos;
	/// <summary>
	/// Mission whose car is shown on the car panel. "33-04" sets it; "33-05", btnMenu and btnReturn
	/// clear it.
	/// </summary>
	protected EastWorldMissionStatusVO n_focasMission;
	/// <summary>
	/// Car prefab instance currently parented under carParent. ctrlCarInfo destroys it on every
	/// call, so at most one exists.
	/// </summary>
	protected GameObject n_focasCar;
	/// <summary>
	/// Cleared by StopCheckTime to break the hold progress loop and to suppress the "11-94" it
	/// would otherwise send.
	/// </summary>
	protected bool cProgress = true;

	/// <summary>
	/// Registers under the name "HudUI"; the "11-99" and "11-98" cases accept only notifications
	/// whose Type equals this same string.
	/// </summary>
	public HudUIMediator(GameObject viewComponent) : base("HudUI", viewComponent)
	{
		m_viewObject = viewComponent;
	}

	/// <summary>
	/// PureMVC delivers only the names returned here, so a case added to HandleNotification also
	/// needs its name in this list to ever run.
	/// </summary>
	public override IList<string> ListNotificationInterests ()
	{
		return new List<string>
		{
			"01-03",
			"10-01",
			"10-02",
			"10-13",
			"06-01",
			"10-04",
			"11-01",
			"11-02",
			"10-11",
			"01-05",
			"17-04",
			"17-05",
			"11-99",
			"11-98",
			"10-14",
			"10-03",
			"10-19",
			"10-20",
			"01-09",
			"18-11",
			"06-21",
			"22-02",
			"22-03",
			"24-01",
			"22-05",
			"22-06",
			"10-18",
			"01-19",
			"11-67",
			"10-15",
			"06-25",
			"04-03",
			"04-04",
			"32-01",
			"33-04",
			"33-05",
			"33-15",
			"30-06",
			"30-07",
			"06-02",
			"33-19",
			"10-06",
			"01-18"
		};
	}

	/// <summary>
	/// Dispatches on the notification name. Some names carry a string payload in Type (ticker text,
	/// a sub-mission index, the flag "1", an event name); others carry an object in Body.
	/// </summary>
	public override void HandleNotification (INotification notification)
	{
		switch(notification.Name)
		{
		case "01-03":
			// Order matters here: widgets are shown before Init binds callbacks and switches to
			// hospital mode, and the sleep count is refreshed before refreshUI because
			// refreshButtonGroup reads it.
			showUI(true, true);
			Init();
			refreshSleepSickroomCount();
			refreshUI();
		break;

		case "10-01":
			rollToNewCoinAndRP();
		break;

		case "10-02":
			refreshButterButton();
			rollToNewCoinAndRP();
		break;

		case "10-04":
		case "10-06":
		case "11-02":
		case "06-02":
		case "06-01":
		case "33-19":
			refreshUI();
		break;

		case "11-99": 
			// Ignored unless it is aimed at this mediator by Type and the HUD is currently shown,
			// so requests meant for other panels do not disable the HUD.
			if(notification.Type != "HudUI" || !m_isShow)
				break;
			m_ui.SetEnable(false);
		break;

		case "11-98": 
			if(notification.Type != "HudUI" || !m_isShow)
				break;
			m_ui.SetEnable(true);
		break;

		case "11-01": 
			m_ui.GetWidget("btnLifeTreeFlash").SetEnable(false);
		break;
		
		case "10-03": 
			// The old count is kept so the button group is rebuilt only when the number of
			// sleeping sickrooms actually changed.
			int oldCount = m_sleepSickroomCount;
			refreshSleepSickroomCount();
			if(oldCount == m_sleepSickroomCount) 
				break;
			refreshButtonGroup();
		break;

		case "10-11": 
		case "10-19": 
		case "10-20": 
		case "10-18": 
		case "18-11": 
			refreshButtonGroup();
		break;

		case "10-13":
			flashLeaderboardBtn(true);
		break;
		
		case "01-05":
			// Repeating update. It refreshes every timer bar, advances the ticker by a deltaTime
			// of 1, meaning 100 units per one-second tween, and re-hides btnWechat on each pass.
			refreshPartolBar();
			refreshIncomeInfo();
			moveAllBroadcastMessage(1f);
			refreshTroubleBar();
			refreshCarInfo();
			refreshMissionPoint();
			refreshMissionInfoNum();
			m_ui.GetWidget("btnWechat").SetEnable(false);
		break;

		case "17-04":
			addBroadcastMessage(notification.Type, false);
		break;

		case "17-05":
			addBroadcastMessage(notification.Type, true);
		break;

		case "10-14":
			refreshNewNotation();
		break;

		case "06-21":
			m_ui.GetWidget("btnAutoHarvest").SetEnable(false);
		break;

		case "01-09":
			// Re-stacks the buttons now. Then, through "01-07" delayed actions, it resyncs the
			// ticker's y position after 0.1 s and re-stacks again after 0.25 s, once the anchors
			// have had time to settle.
			refreshGroup();
			SendNotification("01-07", new DelayActionInfo(RefreshBroadcastMsgYAxis, 0.1f));
			SendNotification("01-07", new DelayActionInfo(refreshGroup, 0.25f));
		break;

		case "22-02":
			// Type is parsed with int.Parse as the finished sub-mission index, so a non-numeric
			// Type throws a FormatException before the button group refreshes.
			onFinishBoardMission(notification.Body as MissionBoardVO , int.Parse(notification.Type));
			refreshButtonGroup();
		break;

		case "22-03":
		case "22-05":
		case "22-06":
		case "11-67":
			refreshButtonGroup();
		break;

		case "24-01":
			// The finish event is sent before the visibility check, so every achievement is
			// reported. A second achievement arriving while the popup is still showing gets no
			// popup; it is dropped, not queued.
			SendNotification("17-01", new EventsInfo("AchievementFinish", ((int)notification.Body).ToString()));
			if(m_ui.GetWidget<Transform>("GetNewAchievement").gameObject.activeInHierarchy)
				break;
			onGetNewAchievement((int)notification.Body);
		break;

		case "01-19":
			if(!GameChannelMgr.SharedInstance.AllowShare)
				break;
			// onClick is cleared and rebound on each "01-19", so a click always captures this
			// notification's Body and Type. stopCamera then slides the button in for 2 seconds.
			m_ui.GetWidget<UIButton>("CameraBtn").onClick.Clear();
			m_ui.GetWidget<UIButton>("CameraBtn").onClick.Add(new EventDelegate(() =>
				{
					GameFacade.Instance.StartCoroutine(CameraScreenShot(notification.Body as WaittingArea, notification.Type.ToString()));
				}));
			GameFacade.Instance.StartCoroutine(stopCamera(2f));
		break;

		case "10-15":
			// The shop badge is refreshed only while the HUD is visible, but every ThemeStaticItem
			// and SwitchActive in the scene is told about the config change either way.
			if(m_isShow)
				refreshShopDiscount();
			foreach(ThemeStaticItem item in UnityEngine.Object.FindObjectsOfType<ThemeStaticItem>())
				item.RemoteConfigUpdate();
			foreach(SwitchActive switchActive in UnityEngine.Object.FindObjectsOfType<SwitchActive>())
				switchActive.RemoteConfigUpdate();
		break;

		case "06-25":
			// The trouble bar is shown only when Type is exactly the string "1"; any other value
			// hides it.
			m_ui.GetWidget<Transform>("barMedicalTrouble").gameObject.SetActive(notification.Type == "1");
		break;

		case "04-03":
			checkBuildTime((Vector3)notification.Body);
		break;
		
		case "04-04":
			StopCheckTime();
		break;
		
		case "32-01":
			GameFacade.Instance.StartCoroutine(ToEastWorld());
		break;

		case "33-04":
			// The "as" cast yields null for any other Body type; ctrlCarInfo then still slides the
			// panels in, but shows no car.
			n_focasMission = notification.Body as EastWorldMissionStatusVO;
			ctrlCarInfo(true);
		break;

		case "33-05":
			n_focasMission = null;
			ctrlCarInfo(false);
		break;

		case "33-15":
			BackHospital();
		break;

		case "30-06":
			PlayUploadAnimation(true);
		break;

		case "30-07":
			PlayUploadAnimation(false);
		break;

		case "01-18":
			refreshIncomeInfo();
		break;
		}
	}

	void Init()
	{
		// Binds every HUD button callback and parks the camera button. It ends with ToHospital()
		// without a transition, so the HUD starts in hospital mode with the cameras switched
		// directly.
		m_ui.GetWidget("btnLifeTree").SetButtonCallback(()=>{
			SendNotification("11-01");
		});
		
		m_ui.GetWidget("btnMenu").SetButtonCallback(()=>{
			// The menu button also drops the focused mission and slides the car panel away before
			// opening the menu.
			n_focasMission = null;
			ctrlCarInfo(false);
			SendNotification("11-28");
			SendNotification("25-02" , "active");
		});
		
		m_ui.GetWidget("btnShop").SetButtonCallback(()=>{
			// In the East world the shop button opens the East shop.
			if (m_pxEastWorldMissionProxy.m_isInEastWorld)
				SendNotification("32-27");
			else if (GameChannelMgr.SharedInstance.AllowIAP)
				SendNotification("11-34" , null , "TabShop");
		});
		
		m_ui.GetWidget("btnGift").SetButtonCallback(()=>{
			SendNotification("11-34" , null , "TabGift");
		});
		
		m_ui.GetWidget("btnLeaderboard").SetButtonCallback(()=>{
			// Both branches clear the leaderboard flash after opening their own leaderboard view.
			if(!m_pxEastWorldMissionProxy.m_isInEastWorld)
			{
				SendNotification("11-36");
				flashLeaderboardBtn(false);
			}
			else
			{
				SendNotification("32-05");
				flashLeaderboardBtn(false);
			}
		});
		
		m_ui.GetWidget("btnAutoHarvest").SetButtonCallback(onAutoHarvest);
		
		m_ui.GetWidget("btnGiftPack").SetButtonCallback(()=>{
			SendNotification("11-54", null, "true");
		});
		
		m_ui.GetWidget("btnDiscount").SetButtonCallback(()=>{
			SendNotification("11-58");
		});
		
		m_ui.GetWidget("btnBillboard").SetButtonCallback(()=>{
			SendNotification("11-60");
		});
		
		m_ui.GetWidget("btnMission").SetButtonCallback(()=>{
			SendNotification("11-66");
		});
		
		// The camera button waits at StartPos, hidden, until "01-19" slides it in; the flash
		// overlay also starts hidden.
		m_ui.GetWidget<Transform>("CameraBtn").localPosition = m_ui.GetWidget<Transform>("StartPos").localPosition;
		m_ui.GetWidget<UIButton>("CameraBtn").gameObject.SetActive(false);
		m_ui.GetWidget<UISprite>("CameraFlash").gameObject.SetActive(false);
		m_ui.GetWidget("btnWechat").SetButtonCallback(()=>{
			SendNotification("11-124");
		});
		m_ui.GetWidget("btnBigMap").SetButtonCallback(()=>{
			SendNotification("32-01");
		});
		ToHospital();
	}

	#region Override IMediator

	public override void OnRegister ()
	{
		// initUI(false, false) leaves the HUD hidden until "01-03". The proxies named here back
		// the m_px fields read throughout this class.
		initUI(false, false);
		initProxy(
			"proxy_profile",
			"proxy_sickroom" ,
			"proxy_map_region",
			"proxy_daily_bouns",
			"proxy_leaderboard",
			"proxy_doctor" ,
			"proxy_timeline",
			"proxy_secretary",
			"proxy_gift_pack" , "proxy_discount" , "proxy_billboard",
			"proxy_ad" ,
			"proxy_mission",
			"proxy_achievement",
			"proxy_gift_pack" , "proxy_discount" , "proxy_billboard",
			"proxy_ad" , "proxy_mission" , "proxy_save_data" ,
			"proxy_sick",
			"proxy_hospital",
			"proxy_remote_config",
			"proxy_narrative",
			"proxy_patient_gift",
			"proxy_eastworld_mission",
			"proxy_wechat"
		);
	}

	protected void refreshSleepSickroomCount()
	{
		// Counts sickrooms whose status is Sleep. For example, statuses Sleep, Busy, Sleep give 2,
		// which is enough to enable auto-harvest.
		int count = 0;
		foreach(var sickroomVO in m_pxSickroom.SICKROOM_STATUS_LIST)
			if(sickroomVO.m_status == SickroomStatusVO.Status.Sleep)
				count ++;
		m_sleepSickroomCount = count;
	}
	
	#endregion

	protected void refreshGroup()
	{
		// Stacks only the active children of btnGroup, so hidden buttons leave no gaps. Child i
		// tweens to y = 7.8 - 148.3 * i after a 0.25 * i second delay, giving a cascade. The third
		// active button (i = 2) moves to y = -288.8 starting 0.5 s in.
		List<GameObject> aliveGos	= new List<GameObject>();
		Transform btnGroup 	= m_ui.GetWidget<Transform>("btnGroup");
		for(int i = 0 ; i < btnGroup.childCount ; i++)
		{
			Transform child = btnGroup.GetChild(i);
			if(child.gameObject.activeInHierarchy)
				aliveGos.Add(child.gameObject);
		}
		for(int i = 0 ; i < aliveGos.Count ; i++)
		{
			var tween = TweenPosition.Begin(aliveGos[i] , 0.25f, new Vector3(0, 7.8f - 148.3f * i, 0));
			tween.delay = 0.25f * i;
		}
	}

	public Vector3 GetCoinIconWorldPosition()
	{
		// These three accessors return world-space positions of HUD widgets for use by other code;
		// the RP position is taken from btnLifeTree.
		return m_ui.GetWidget<Transform>("iconCoin").transform.position;
	}

	public Vector3 GetRPIconWorldPosition()
	{
		return m_ui.GetWidget<Transform>("btnLifeTree").transform.position;
	}

	public Vector3 GetMenuWorldPosition()
	{
		return m_ui.GetWidget<Transform>("btnMenu").transform.position;
	}

    protected void refreshIncomeInfo()
	{
		// Sickroom1为第一个病房
		if(!Facade.HasMediator("mediator_sickroom_" + "Sickroom1"))
			return;
		// The forecast is compared exactly as a float, and the label is tweened to its rounded
		// value only when it changed. Chinese uses a localized per-minute template with the coin
		// name, and other languages use "{0} $/m".
		float currentForecasts = m_pxSickroom.GetHospitalForecastIncome();
		if(m_lastRefreshIncome != currentForecasts)
		{
			m_lastRefreshIncome = currentForecasts;
			if(LocalizeMgr.SharedInstance.IsChinese)
				TweenNumberLabel.Begin(m_ui.GetWidget<Transform>("txtForecasts").gameObject, 0.5f, Mathf.RoundToInt(currentForecasts)).formater = string.Format(Localization.Get("timeset_m") , "{0}"+GameDefines.COIN_NAME+"/");
			else
				TweenNumberLabel.Begin(m_ui.GetWidget<Transform>("txtForecasts").gameObject, 0.5f, Mathf.RoundToInt(currentForecasts)).formater = "{0} $/m";
			UITweener tweener = m_ui.GetWidget<UITweener>("pigJumper");
			// The pig jumper restarts only when it is not already playing, so rapid forecast
			// changes do not cut its animation short.
			if(!tweener.enabled)
			{
				tweener.ResetToBeginning();
				tweener.PlayForward();
			}
		}
    }

    private void refreshPartolBar()
    {
	    // Remaining patrol time is m_autoHavestTime minus the profile clock. For example, 5400 s
	    // left shows as 1 h 30 min; seconds are dropped because 0 is passed for them.
	    if(m_pxProfile.InAutoHarvestMode(0.0))
	    {
		    m_ui.GetWidget("barPatrol").SetEnable(true);
		    int hour, min; 
		    GameUtils.SecondToTimeFormat(m_pxProfile.PROFILE_VO.m_autoHavestTime - (float)m_pxProfile.PROFILE_VO.m_time, out hour, out min); 
		    string time = GameUtils.GetTimeString(0f, min, hour, 0);
		    m_ui.GetWidget("barPatrol").SetValue(Localization.Get("text_300") + " " + time);
	    }
	    else
	    {
		    m_ui.GetWidget("barPatrol").SetEnable(false);
	    }
    }

    private void refreshTroubleBar()
    {
	    // Remaining trouble time is one hour minus the seconds since m_troubleDisAppearTime. For
	    // example, 600 s elapsed gives 3000 s, which displays as 50 min 0 s. Once negative, the
	    // method returns without touching the label or the bar position.
	    float time = 3600f - ((float)m_pxProfile.PROFILE_VO.m_time - (float)m_pxProfile.PROFILE_VO.m_troubleDisAppearTime);
	    if(time < 0)
		    return;
	    int hour, min ,sec; 
	    GameUtils.SecondToTimeFormat(time, out hour, out min, out sec); 
	    string times = GameUtils.GetTimeString(sec, min, hour, 0);
	    m_ui.GetWidget("barMedicalTrouble").SetValue(Localization.Get("lzl_ynsj") + " " + times);
	    Transform troubleBar = m_ui.GetWidget<Transform>("barMedicalTrouble");
	    Transform patrolBar = m_ui.GetWidget<Transform>("barPatrol");
	    // When the patrol bar is visible and the trouble bar sits on the same row, the trouble bar
	    // drops 100 units below it. When the patrol bar is hidden, the trouble bar takes the
	    // patrol bar's slot.
	    if(patrolBar.gameObject.activeSelf)
	    {
		    if(troubleBar.localPosition.y == patrolBar.localPosition.y)
			    TweenPosition.Begin(troubleBar.gameObject, 0.2f, patrolBar.localPosition - new Vector3(0f, m_messageMoveSpeed, 0f));
	    }
	    else
	    {
		    TweenPosition.Begin(troubleBar.gameObject, 0.2f, patrolBar.localPosition);
	    }
    }

    protected void refreshUI()
    {
	    // Coin is rounded and shown with thousands separators. The rank comes from the East world
	    // rank or the leaderboard, depending on where the player is.
	    m_ui.GetWidget("txtCoin"	).SetValue(((int)Math.Round(m_pxProfile.PROFILE_VO.m_coin)).ToString("N0"));
	    int rank = m_pxEastWorldMissionProxy.m_isInEastWorld ? m_pxEastWorldMissionProxy.CurEastRank : m_pxLeaderboard.GetSickRank(m_pxLeaderboard.SICK_RANK_VAL_FOR_VIRTUAL);
	    m_ui.GetWidget("txtSickRank").SetValue(rank.ToString());

	    m_ui.GetWidget("txtGem"		).SetValue(Mathf.FloorToInt(m_pxProfile.PROFILE_VO.getGemNum(true)).ToString("N0"));
	    UILabel label = m_ui.GetWidget<Transform>("txtGem").GetComponent<UILabel>();
	    // Gem text of four or more characters, such as "1,234" which has five, switches the label
	    // to shrink inside a fixed 214 width; shorter text is allowed to resize freely.
	    if(label.text.Length >= 4)
	    {
		    label.overflowMethod = UILabel.Overflow.ShrinkContent;
		    label.width = 214;
	    }
	    else
	    {
		    label.overflowMethod = UILabel.Overflow.ResizeFreely;
	    }
	    // The button refreshes run after the labels; refreshButtonGroup ends by re-stacking the
	    // group. btnBigMap shows only when the East world is open.
	    refreshButterButton();
	    refreshButtonGroup();
	    refreshShopDiscount();
	    refreshNewNotation();
	    m_ui.GetWidget("btnBigMap").SetEnable(m_pxEastWorldMissionProxy.isOpen());
    }

    protected void refreshShopDiscount()
    {
	    bool hasDiscount = false;
	    // Gem packs 0 through 5 are checked in order, and the first with a discount value strictly
	    // between 0 and 100 sets the flag. A value of 0 or 100 means no discount.
	    if(m_pxRemoteConfig.GetNumParam1ToInt("DiscountGempack0", 0) > 0 && m_pxRemoteConfig.GetNumParam1ToInt("DiscountGempack0", 0) < 100)
		    hasDiscount = true;
	    else if(m_pxRemoteConfig.GetNumParam1ToInt("DiscountGempack1", 0) > 0 && m_pxRemoteConfig.GetNumParam1ToInt("DiscountGempack1", 0) < 100)
		    hasDiscount = true;
	    else if(m_pxRemoteConfig.GetNumParam1ToInt("DiscountGempack2", 0) > 0 && m_pxRemoteConfig.GetNumParam1ToInt("DiscountGempack2", 0) < 100)
		    hasDiscount = true;
	    else if(m_pxRemoteConfig.GetNumParam1ToInt("DiscountGempack3", 0) > 0 && m_pxRemoteConfig.GetNumParam1ToInt("DiscountGempack3", 0) < 100)
		    hasDiscount = true;
	    else if(m_pxRemoteConfig.GetNumParam1ToInt("DiscountGempack4", 0) > 0 && m_pxRemoteConfig.GetNumParam1ToInt("DiscountGempack4", 0) < 100)
		    hasDiscount = true;
	    else if(m_pxRemoteConfig.GetNumParam1ToInt("DiscountGempack5", 0) > 0 && m_pxRemoteConfig.GetNumParam1ToInt("DiscountGempack5", 0) < 100)
		    hasDiscount = true;

	    // The discount badge can show only on channels that allow in-app purchase, whatever the
	    // config says.
	    if(GameChannelMgr.SharedInstance.AllowIAP)
	    {
		    m_ui.GetWidget("iconShopInDiscount").SetEnable(hasDiscount);
	    }
	    else
	    {
		    m_ui.GetWidget("iconShopInDiscount").SetEnable(false);
	    }
    }

    protected void refreshButtonGroup()
    {
	    // The daily gift button hides once today's bonus has been fetched, and the auto-harvest
	    // button needs at least two sleeping sickrooms.
	    if(m_pxDailyBonus.TodayFetched())
		    m_ui.GetWidget("btnGift").SetEnable(false);
	    else 
		    m_ui.GetWidget("btnGift").SetEnable(true);

	    if(m_sleepSickroomCount >= 2)
		    m_ui.GetWidget("btnAutoHarvest").SetEnable(true);
	    else
		    m_ui.GetWidget("btnAutoHarvest").SetEnable(false);
	    bool canDiscount = false;
	    // A gift pack discount counts only when its config value is strictly between 0 and 100 and
	    // the matching pack's status is 1. Packs 2, 3 and 6 are checked.
	    if(m_pxRemoteConfig.GetNumParam1ToInt("DiscountGiftpack2", 0) > 0 && m_pxRemoteConfig.GetNumParam1ToInt("DiscountGiftpack2", 0) < 100 && m_pxGiftPack.GetGiftPackStatus("GiftpackVO2") == 1)
	    	canDiscount = true;
	    else if(m_pxRemoteConfig.GetNumParam1ToInt("DiscountGiftpack3", 0) > 0 && m_pxRemoteConfig.GetNumParam1ToInt("DiscountGiftpack3", 0) < 100 && m_pxGiftPack.GetGiftPackStatus("GiftpackVO3") == 1)
	        canDiscount = true;
	    else if(m_pxRemoteConfig.GetNumParam1ToInt("DiscountGiftpack6", 0) > 0 && m_pxRemoteConfig.GetNumParam1ToInt("DiscountGiftpack6", 0) < 100 && m_pxGiftPack.GetGiftPackStatus("GiftpackVO6") == 1)
	        canDiscount = true;
	    bool hasGiftPack = GameChannelMgr.SharedInstance.AllowGiftpack;
	    bool hasUnclaimed = m_pxGiftPack.HasUnclaimedGiftPack();
	    // The gift pack button needs channel permission and any of these: a live discount, an
	    // unclaimed pack, or the proxy's show flag. Its flash appears only for an unclaimed pack.
	    if(hasGiftPack && (canDiscount || hasUnclaimed || m_pxGiftPack.SHOW_GIFT_PACK_BUTTON))
	    {
		    m_ui.GetWidget("btnGiftPack").SetEnable(true);
		    if(hasUnclaimed)
			    m_ui.GetWidget("btnGiftPackFlash").SetEnable(true);
		    else
			    m_ui.GetWidget("btnGiftPackFlash").SetEnable(false);
		    m_ui.GetWidget("iconKFCInDiscount").SetEnable(canDiscount);
	    }
	    else
	    {
		    m_ui.GetWidget("btnGiftPack").SetEnable(false);
	    }

	    if(m_pxDiscount.HasDiscountItem())
	    {
		    DiscountVO discountVO = m_pxDiscount.CURRENT_DISCOUNT_ITEM;
		    // The discount label text is picked by SKU prefix. If no prefix matches, the label
		    // keeps whatever text it had before, while the button is still enabled.
		    if(discountVO.m_iapSku.StartsWith("com.peltaro.ch.timelimited_day1") || discountVO.m_iapSku.StartsWith("com.peltaro.ch.timelimited_day1"))
			    m_ui.GetWidget("txtDiscount").SetValue("-50%");
		    else if(discountVO.m_iapSku.StartsWith("com.peltaro.ch.timelimited_12"))
			    m_ui.GetWidget("txtDiscount").SetValue("-30%");
		    else if(discountVO.m_iapSku.StartsWith("com.peltaro.ch.timelimited_25"))
			    m_ui.GetWidget("txtDiscount").SetValue("-35%");
		    else if(discountVO.m_iapSku.StartsWith("com.peltaro.ch.timelimited_50"))
			    m_ui.GetWidget("txtDiscount").SetValue("-40%");
		    else if(discountVO.m_iapSku.StartsWith("com.peltaro.ch.timelimited_100"))
			    m_ui.GetWidget("txtDiscount").SetValue("-45%");
		    m_ui.GetWidget("btnDiscount").SetEnable(true);
	    }
	    else
	    {
		    m_ui.GetWidget("btnDiscount").SetEnable(false);
	    }

	    if(GameChannelMgr.SharedInstance.AllowAnnc)
	    {
		    // Announcements show only on channels that allow them, and only when the proxy reports
		    // a new one.
		    m_ui.GetWidget("btnBillboard").SetEnable(m_pxBillboard.HasNewAnnouncement());
	    }
	    else
	    {
		    m_ui.GetWidget("btnBillboard").SetEnable(false);
	    }

        bool activeMisison = true;

        // The mission button stays hidden during the first four mainline missions, NewMainMB1-1
        // through NewMainMB1-4.
        if (m_pxMission.CUR_MAINLINE_MISSION == "NewMainMB1-1" || m_pxMission.CUR_MAINLINE_MISSION == "NewMainMB1-2" || m_pxMission.CUR_MAINLINE_MISSION == "NewMainMB1-3" || m_pxMission.CUR_MAINLINE_MISSION == "NewMainMB1-4")
        {
            activeMisison = false;
        }

        m_ui.GetWidget("btnMission").SetEnable(activeMisison);
	    if(activeMisison)
	    {
		    string id = "";
		    // The mainline mission takes precedence over the urgent one. If both are empty, an
		    // empty id is looked up, and a null result hides all three masks and the flash.
		    if (!string.IsNullOrEmpty(m_pxMission.CUR_MAINLINE_MISSION))
			{
				id = m_pxMission.CUR_MAINLINE_MISSION;
			}
			else if(!string.IsNullOrEmpty(m_pxMission.CUR_URGENCY_MISSION))
			{
				id = m_pxMission.CUR_URGENCY_MISSION;
			}
            MissionBoardVO missionVO = m_pxMission.GetMissionById(id);
		    if(missionVO == null)
		    {
				m_ui.GetWidget("missionMask1").SetEnable(false);
				m_ui.GetWidget("missionMask2").SetEnable(false);
				m_ui.GetWidget("missionMask3").SetEnable(false);
				m_ui.GetWidget("missionFlash").SetEnable(false);
		    }
			else
			{
				m_ui.GetWidget("missionMask1").SetEnable(m_pxMission.IsSubMissionFinish(missionVO , 0));

				m_ui.GetWidget("missionMask2").SetEnable(m_pxMission.IsSubMissionFinish(missionVO , 1));

				m_ui.GetWidget("missionMask3").SetEnable(m_pxMission.IsSubMissionFinish(missionVO , 2));

				// The mission flash lights only when all three sub-missions of the current mission
				// are finished.
				m_ui.GetWidget("missionFlash").SetEnable(m_pxMission.IsSubMissionFinish(missionVO , 0) && m_pxMission.IsSubMissionFinish(missionVO , 1) && m_pxMission.IsSubMissionFinish(missionVO , 2));
			}
	    }
	    // Re-stacks the group because the visibility changes above may have added or removed
	    // buttons.
	    refreshGroup();
    }

    protected void refreshButterButton()
    {
        // Tweens the RP bar to the current research progress. The flash lights only when the
        // region is below 11, the bar is full (at least 1) and the next scannable sick is open.
        float researchProgressValue = m_pxMapRegion.RESEARCH_PROGRESS;

	    TweenProgressBar.Begin(m_ui.GetWidget<Transform>("progressRP").gameObject, 0.35f, researchProgressValue);

	    if(m_pxMapRegion.CUR_MAX_REGION < 11 && researchProgressValue >= 1)
	    {
		    if(m_pxMapRegion.IsNextScannableSickOpen())
				m_ui.GetWidget("btnLifeTreeFlash").SetEnable(true);
            else
				m_ui.GetWidget("btnLifeTreeFlash").SetEnable(false);
        }
	    else
	    {
		    m_ui.GetWidget("btnLifeTreeFlash").SetEnable(false);
	    }
    }

    protected void refreshNewNotation()
    {
        //空图分享送rp的小红点
	    bool hasShareEmptyVersionReward = false;
	    // The share-reward dot counts only on channels that allow rating, and only while the saved
	    // m_lastVersion differs from Application.version.
	    if(GameChannelMgr.SharedInstance.AllowRating)
	    {
		    string curVersion = Application.version;
		    hasShareEmptyVersionReward = m_pxProfile.PROFILE_VO.m_lastVersion != curVersion;
	    }
        // MenuBoard plays "New" if any proxy reports something new or claimable, and "Idle"
        // otherwise.
        if(m_pxSickroom.HasNewSickroom() || m_pxDoctor.HasNewDoctor() || m_pxTimeline.HasNewStoryNode() || m_pxDoctor.HANDBOOK_NEWDOCTORS.Count > 0 || m_pxAchievement.CheckIfCanGetGem() || hasShareEmptyVersionReward
			|| m_pxPatientGift.isNew() || m_pxEastWorldMissionProxy.GetPuzzleHasGift(-1))
            m_ui.GetWidget("MenuBoard").PlayAnimation("New");
        else
            m_ui.GetWidget("MenuBoard").PlayAnimation("Idle");
    }

    protected void rollToNewCoinAndRP()
    {
	    // The animated version of the refreshUI labels: values are truncated with an int cast
	    // here, where refreshUI rounds coin and floors gems. The same gem-width rule as refreshUI
	    // is then applied to the label's current text.
	    TweenNumberLabel.Begin(m_ui.GetWidget<Transform>("txtCoin").gameObject, 0.5f, (int) m_pxProfile.PROFILE_VO.m_coin).str_format = "N0";
	    TweenNumberLabel.Begin(m_ui.GetWidget<Transform>("txtGem").gameObject, 0.5f, (int) m_pxProfile.PROFILE_VO.getGemNum(true)).str_format = "N0";
	    UILabel label = m_ui.GetWidget<Transform>("txtGem").GetComponent<UILabel>();
	    if(label.text.Length >= 4)
	    {
		    label.overflowMethod = UILabel.Overflow.ShrinkContent;
		    label.width = 214;
	    }
	    else
	    {
		    label.overflowMethod = UILabel.Overflow.ResizeFreely;
	    }
    }

    protected void flashLeaderboardBtn(bool flash)
    {
	    // Toggles the "flash" child of btnLeaderboard; ToEastWorld reads this same child to save
	    // the hospital state.
	    m_ui.GetWidget<Transform>("btnLeaderboard").transform.Find("flash").gameObject.SetActive(flash);
    }

    protected void addBroadcastMessage(string message, bool isImportant)
    {
	    // Normal lines are dropped once three labels are live. Important lines are still accepted
	    // until more than five are live, so up to six can exist.
	    if(!isImportant && m_broadcastMessages.Count >= 3)
		    return;
	    if(m_broadcastMessages.Count > 5)
		    return;
	    Vector3 leftPos = m_ui.GetWidget<Transform>("posLeft").localPosition;
	    Vector3 rightPos = m_ui.GetWidget<Transform>("posRight").localPosition;

	    // Labels come from the object pool and are reparented beside posLeft. A pooled label may
	    // still have an enabled TweenPosition from its last use, so it is switched off before the
	    // label is positioned.
	    GameObject boardMsg = ObjectPool.SharedInstance.CreateGO("Prefabs/Effect/" + (isImportant ? "txtBoardcastImportant" : "txtBoardcast") , "GameUI", null, true);
	    boardMsg.transform.parent = m_ui.GetWidget<Transform>("posLeft").parent;
	    boardMsg.transform.localScale = Vector3.one;
	    boardMsg.transform.localRotation = Quaternion.identity;
	    TweenPosition tweenPosition = boardMsg.GetComponent<TweenPosition>();
	    if(tweenPosition != null && tweenPosition.enabled)
	    {
			tweenPosition.enabled = false;
	    }
	    string text = string.Format(Localization.Get(isImportant ? "text_377" : "text_378") , message);
	    boardMsg.GetComponent<UILabel>().text = text;
	    // The first label starts at posRight's x. Later labels go after the last label's right
	    // edge plus the 200 gap, but never left of posRight. For example, last x 500 and width 300
	    // give 1000; with posRight at 800, 1000 is used.
	    if(m_broadcastMessages.Count == 0)
	    {
		    boardMsg.transform.localPosition = new Vector3(rightPos.x, leftPos.y, leftPos.z);
	    }
	    else
	    {
		    GameObject lastMsg = m_broadcastMessages[m_broadcastMessages.Count - 1];
		    UILabel label = lastMsg.GetComponent<UILabel>();
		    float nextPos = lastMsg.transform.localPosition.x + label.width + m_messageSpace;
		    boardMsg.transform.localPosition = new Vector3(Mathf.Max(nextPos, rightPos.x), leftPos.y, leftPos.z);
	    }
	    m_broadcastMessages.Add(boardMsg);
    }
	
    protected void RefreshBroadcastMsgYAxis()
    {
        // Anchors are reset so posLeft reports its current y after a layout change. Only labels
        // with a running tween are moved: their from, to and current y are all set to that y, so
        // the tween keeps the new row.
        UIWidget widget = m_ui.GetWidget<UIWidget>("posLeft");
        UIWidget widget2 = m_ui.GetWidget<UIWidget>("posRight");
        widget.ResetAndUpdateAnchors();
        widget2.ResetAndUpdateAnchors();
        float yAxis = widget.transform.localPosition.y;
	    m_broadcastMessages.ForEach((GameObject label) => {
		    TweenPosition twPos = label.GetComponent<TweenPosition>();
		    if(twPos != null && twPos.enabled)
		    {
		        Vector3 newPos = twPos.from;
                newPos.y = yAxis;
			    twPos.from = newPos;

                newPos = twPos.to;
                newPos.y = yAxis;
			    twPos.to = newPos;

                newPos = label.transform.localPosition;
                newPos.y = yAxis;
			    label.transform.localPosition = newPos;
		    }
	    });
    }

    protected string NEXT_COMPLAIN
    {
        get{
		    // Indexes one combined list, BOARDCAST followed by EX_BOARDCAST. With 5 and 3 entries,
		    // index 6 maps to EX_BOARDCAST[1]. When both lists are empty it returns "". An index
		    // past both lists falls back to BOARDCAST[0].
		    int complainCount = m_pxNarrative.BOARDCAST.Count + m_pxNarrative.EX_BOARDCAST.Count;
		    if(complainCount == 0)
				return "";
			if(m_complainStack == null)
				m_complainStack = new RandomCardStack(complainCount-1, 3);
			int complainIndex  = m_complainStack.NextValue;
		    if(complainIndex < m_pxNarrative.BOARDCAST.Count)
			    return m_pxNarrative.BOARDCAST[complainIndex];
		    else if(complainIndex < (m_pxNarrative.BOARDCAST.Count + m_pxNarrative.EX_BOARDCAST.Count))
			    return (string)m_pxNarrative.EX_BOARDCAST[complainIndex - m_pxNarrative.BOARDCAST.Count];
		    return m_pxNarrative.BOARDCAST[0];
        }
    }

    protected void onAutoHarvest()
    {
	    // Sends "06-19" with Type "true"; this is the callback bound to btnAutoHarvest.
	    SendNotification("06-19", null, "true");
    }

	protected void moveAllBroadcastMessage(float deltaTime)
	{
		// Anchors are updated first so the edge positions match the current screen layout.
		UIWidget widgetLeft = m_ui.GetWidget<UIWidget>("posLeft");
		widgetLeft.UpdateAnchors();
		UIWidget widgetRight = m_ui.GetWidget<UIWidget>("posRight");
		widgetRight.UpdateAnchors();
		Vector3 leftPos = widgetLeft.transform.localPosition;
		Vector3 rightPos = widgetRight.transform.localPosition;
		List<GameObject> needDestory = new List<GameObject>();

		// Labels whose right edge plus the gap lies left of posLeft are marked for removal. The
		// others get a tween of deltaTime seconds moving them 100 * deltaTime units left, with y
		// and z snapped to posRight's row.
		m_broadcastMessages.ForEach((GameObject label) => {
			Vector3 point = label.transform.localPosition;
			if(point.x + label.GetComponent<UILabel>().width + m_messageSpace < leftPos.x)
			{
				needDestory.Add(label);
				return ;
			}
			Vector3 toPos = new Vector3(point.x  - m_messageMoveSpeed * deltaTime, rightPos.y, rightPos.z);
			var tween = TweenPosition.Begin(label, deltaTime, toPos);
			tween.from = new Vector3(point.x, rightPos.y, rightPos.z);
		});

		// Removal happens after the pass because the list is being enumerated by ForEach; removed
		// labels go back to the pool.
		needDestory.ForEach((GameObject label) => {
			m_broadcastMessages.Remove(label);
			ObjectPool.SharedInstance.DestroyGO(label ,"");
		});
		needDestory.Clear();

		bool shouldComplain = false;
		// A new line is due when the ticker is empty or the last label has cleared posRight by the
		// gap. For example, x 700 plus width 150 plus 200 gives 1050, which is not below a
		// posRight of 1000, so the ticker waits.
		if(m_broadcastMessages.Count == 0)
		{
		   shouldComplain = true;
		}
		else
		{
			GameObject lastMsg = m_broadcastMessages[m_broadcastMessages.Count - 1];
			UILabel label = lastMsg.GetComponent<UILabel>();
			if(lastMsg.transform.localPosition.x + label.width + m_messageSpace < rightPos.x)
			{
				shouldComplain = true;
			}
		}
		if(shouldComplain)
		{
			// 本次发送抱怨
			if(SendComplainOrMission())
			{
				// A voice clip can play only when a complaint was sent, not a mission line, and
				// then with a 10% chance. The clip number is the stack value plus 10, formatted as
				// two digits.
				if(m_recordStack == null)
					m_recordStack = new RandomCardStack(6, 3);
				if(UnityEngine.Random.Range(0,100) < 10)
					AudioMgr.SharedInstance.PlayRecord(ResourceCache.Load<AudioClip>("Sounds/Record/boardcast_" + (m_recordStack.NextValue + 10).ToString("00"), true));
			}
		}
	}

	protected void onFinishBoardMission(MissionBoardVO mission , int index)
    {
        // The banner slides to the origin over 0.5 s, holds 2 s, slides up to y 236 and is
        // deactivated. The tweens' onFinished lists are cleared before each Add so callbacks from
        // an earlier run do not fire again.
        GameObject obj =	m_ui.GetWidget<Transform>("FinishMission").gameObject;
		obj.SetActive(true);
		string sub = m_pxMission.GetSubMissionName(mission , index);
		m_ui.GetWidget("txtFinishMission").SetValue(Localization.Get("leo_154") + sub);
	    m_ui.GetWidget("iconGetMission1").SetEnable(m_pxMission.IsSubMissionFinish(mission , 0));
	    m_ui.GetWidget("iconGetMission2").SetEnable(m_pxMission.IsSubMissionFinish(mission , 1));
	    m_ui.GetWidget("iconGetMission3").SetEnable(m_pxMission.IsSubMissionFinish(mission , 2));
	    
	    TweenPosition motionTween = TweenPosition.Begin(obj , 0.5f, Vector3.zero);
		motionTween.delay = 0;
		motionTween.onFinished.Clear();
		motionTween.onFinished.Add(new EventDelegate(() =>{
			TweenPosition tween = TweenPosition.Begin(obj , 0.5f, new Vector3(0 , 236 , 0));
			tween.delay = 2;
			tween.onFinished.Clear();
			tween.onFinished.Add(new EventDelegate(() =>{
				obj.SetActive(false);
			}));
		}));
    }

	protected void onGetNewAchievement(int type)
	{
		// Uses the same slide-in, hold and slide-out sequence as onFinishBoardMission, showing the
		// name for the achievement's current level.
		GameObject obj = m_ui.GetWidget<Transform>("GetNewAchievement").gameObject;
		obj.SetActive(true);
		int level = m_pxAchievement.GetAchievementStatusLevel(type);
		string name = m_pxAchievement.GetCurrentLevelAchievementName(type , level);
		m_ui.GetWidget("txtGetNewReward").SetValue(string.Format(Localization.Get("text_612"), name));

		TweenPosition motionTween = TweenPosition.Begin(obj , 0.5f, Vector3.zero);
		motionTween.delay = 0;
		motionTween.onFinished.Clear();
		motionTween.onFinished.Add(new EventDelegate(() =>{
			TweenPosition tween = TweenPosition.Begin(obj , 0.5f, new Vector3(0 , 236 , 0));
			tween.delay = 2;
			tween.onFinished.Clear();
			tween.onFinished.Add(new EventDelegate(() =>{
				obj.SetActive(false);
			}));
		}));
	}

	protected bool SendComplainOrMission()
	{
		// Picks the mainline mission, or the urgent one if there is none. A mission line is used
		// only when that mission exists, is unfinished and the stack yields 0; otherwise a
		// complaint is sent.
		string mainMissionId = m_pxMission.CUR_MAINLINE_MISSION;
		if(string.IsNullOrEmpty(mainMissionId))
			mainMissionId = m_pxMission.CUR_URGENCY_MISSION;
		if(!string.IsNullOrEmpty(mainMissionId) && !m_pxMission.IsMissionFinish(mainMissionId) && m_sendComplainStack.NextValue == 0)
		{
			// 使用任务
			MissionBoardVO missionBoardVO = m_pxMission.GetMissionById(mainMissionId);
			List<int> unfinishedMissions = new List<int>();
			for(int i = 0 ; i < 3 ; i ++)
			{
				if(!m_pxMission.IsSubMissionFinish(missionBoardVO , i) )
				{
					unfinishedMissions.Add(i);
				}
			}
			// The last shown sub-mission is removed only when another unfinished one remains. For
			// example, unfinished {0, 2} with last 2 always picks 0 this time.
			if(unfinishedMissions.Count > 1 && unfinishedMissions.Contains(m_lastShowMissionID))
			{
				unfinishedMissions.Remove(m_lastShowMissionID);
			}
			int index = unfinishedMissions[UnityEngine.Random.Range(0, unfinishedMissions.Count)];
			string mission_progress = "";
			// A yes/no sub-mission always shows (0/1), while a counted one shows its progress over
			// its aim, such as (3/10).
			if(m_pxMission.IsBoolSubMission(missionBoardVO , index))
			{
				mission_progress = "(0/1)";
			}
			else
			{
				int progressMissionAim = m_pxMission.GetProgressMissionAim(missionBoardVO , index);
				int subMissionProgress = m_pxMission.GetSubMissionProgress(missionBoardVO , index);
				mission_progress = string.Format("({0}/{1})" , subMissionProgress , progressMissionAim);
			}
			m_lastShowMissionID = index;
			string name = m_pxMission.GetSubMissionName(missionBoardVO , index);
			// Both branches post "17-04" as a normal line, so the text comes back into
			// addBroadcastMessage and is subject to its three-label cap. The return value tells
			// the caller whether a complaint (true) or a mission line (false) went out.
			SendNotification("17-04", null, string.Format(Localization.Get("leo_146"),
			name) + mission_progress);
			return false;
		}
		else
		{
			string complain = NEXT_COMPLAIN;
			// A complaint that is a localization key is translated; otherwise it is shown as raw
			// text.
			if(Localization.Exists(complain))
				SendNotification("17-04", null, Localization.Get(complain));
			else
				SendNotification("17-04", null, complain);
			return true;
		}
	}

	protected IEnumerator ToEastWorld()
	{
		// Runs as a coroutine started on GameFacade. When MAP_MODE is 2, "02-05" is sent before
		// anything else.
		if(m_pxHospital.MAP_MODE == 2)
			SendNotification("02-05");
		
		m_pxEastWorldMissionProxy.m_isInEastWorld = true;
		refreshMissionInfoNum();
		m_ui.GetWidget("HospitalHudUI").SetEnable(false);
		m_ui.GetWidget("EastWorldHudUI").SetEnable(true);
		// btnReturn snaps the menu, return button and car panel back to their hidden rows, then
		// goes back with the wipe transition.
		m_ui.GetWidget("btnReturn").SetButtonCallback(()=>{
			n_focasMission = null;
			TweenPosition.Begin(m_ui.GetWidget<Transform>("btnMenu").gameObject , 0.2f, new Vector3(130f , 129f , 0f));
			m_ui.GetWidget<Transform>("btnReturn").localPosition = new Vector3(-130f , 129f , 0f);
			m_ui.GetWidget<Transform>("carInfoBoard").localPosition = new Vector3(0f , -165f , 0f);
			BackHospital();
		});

		//玩家点击大地图时，改变右上方的排名图标
		var atlasSprite = m_ui.GetWidget<UISprite>("btnLeaderboard");
		atlasSprite.atlas = Resources.Load<UIAtlas>("Atlas/EastWorldAtlas");
		atlasSprite.spriteName = "top_2";
		m_ui.GetWidget<UIButton>("btnLeaderboard").normalSprite = "top_2";
		int rank = m_pxEastWorldMissionProxy.CurEastRank;
		var rankLabel = m_ui.GetWidget<UILabel>("txtSickRank");
		rankLabel.text = rank.ToString();
		rankLabel.color = new Color(0, 0.16f, 0.664f);
		
		// The hospital flash state must be saved before it is overwritten with the East world
		// reward flag; ToHospital restores it.
		isHospitalFlash = m_ui.GetWidget<Transform>("btnLeaderboard").transform.Find("flash").gameObject.activeSelf;
		flashLeaderboardBtn(m_pxEastWorldMissionProxy.HasRankReward());
		
		//抓取医院摄像机画面作为背景图片
		RenderTexture rt = null;
		// The shorter screen side is 1024 and the longer is scaled to the aspect ratio. For
		// example, 1920x1080 gives ceil(1024 * 1920 / 1080) = 1821 by 1024.
		if(Screen.width > Screen.height)
		{
			rt = new RenderTexture(Mathf.CeilToInt(1024f * Screen.width / Screen.height), 1024, 16);
		}
		else
		{
			rt = new RenderTexture(1024, Mathf.CeilToInt(1024f * Screen.height / Screen.width), 16);
		}
		// Each capture waits for the end of a frame, then renders the camera into rt. The hospital
		// view is captured first, then the East camera is enabled, and a frame later it is
		// captured too.
		yield return new WaitForEndOfFrame();
		GameFacade.Instance.m_hospitalCamera.targetTexture = rt;
		Texture2D hospitalCamTex = TakeCameraScreenShot(GameFacade.Instance.m_hospitalCamera);
		GameFacade.Instance.m_hospitalCamera.targetTexture = null;
		// For the rest of the transition the hospital camera sits above the East camera, at depth
		// 0.5 against 0.
		GameFacade.Instance.m_hospitalCamera.depth = 0.5f;
		GameFacade.Instance.m_eastworldCamera.depth = 0f;
		//抓取东边世界画面作为背景图片
		GameFacade.Instance.m_eastworldCamera.enabled = true;
		yield return new WaitForEndOfFrame();
		GameFacade.Instance.m_eastworldCamera.targetTexture = rt;
		Texture2D eastWorldCamTex = TakeCameraScreenShot(GameFacade.Instance.m_eastworldCamera);
		GameFacade.Instance.m_eastworldCamera.targetTexture = null;
		//加载遮罩化图片，替换
		UITexture transTexture = m_ui.GetWidget<UITexture>("SceneTrans");
		Material material = transTexture.material;
		material.SetTexture("_BaseTex", hospitalCamTex);
		material.SetTexture("_TargetTex", eastWorldCamTex);
		material.SetTexture("_MainTex", ResourceCache.Load<Texture2D>("Images/Transitions/Trans-left", true));
		// Time starts at 0.04 (0.4 * 50 / 500), so the wipe opens at _Trans 0.1 and then follows
		// frame time up to 0.4 s. The texture object is deactivated and reactivated after every
		// _Trans change.
		float timeMax = 0.4f;
		float time = timeMax * 50/500.0f;
		material.SetFloat("_Trans", Mathf.Lerp(0 , 1 , (time/ timeMax)));
		transTexture.gameObject.SetActive(false);
		transTexture.gameObject.SetActive(true);
		yield return new WaitForEndOfFrame();
		while(time < timeMax)
		{
			yield return null;
			time = (time += Time.deltaTime);
			time = Mathf.Min(timeMax, time);
			material.SetFloat("_Trans", Mathf.Lerp(0 , 1 , (time/ timeMax)));
			transTexture.gameObject.SetActive(false);
			transTexture.gameObject.SetActive(true);
		}
		//播放动画
		//保证100% final
		material.SetFloat("_Trans", 1);
		transTexture.gameObject.SetActive(false);
		transTexture.gameObject.SetActive(true);
		//播放动画
		yield return null;
		transTexture.gameObject.SetActive(false);
		//切换摄像机
		GameFacade.Instance.m_hospitalCamera.enabled = false;
		GameFacade.Instance.m_hospitalCamera.GetComponent<UICamera>().enabled = false;
		GameFacade.Instance.m_hospitalCamera.depth = 0f;
		GameFacade.Instance.m_eastworldCamera.enabled = true;
		GameFacade.Instance.m_eastworldCamera.GetComponent<UICamera>().enabled = true;
		GameFacade.Instance.m_eastworldCamera.depth = 0.5f;
		//清除图片
		material.SetTexture("_BaseTex", null);
		material.SetTexture("_TargetTex", null);
		material.SetTexture("_MainTex", null);
		GameObject.Destroy(hospitalCamTex);
		GameObject.Destroy(eastWorldCamTex);
		GameObject.Destroy(rt);
	}

	private Texture2D TakeCameraScreenShot(Camera camera)
	{
		// The caller must set camera.targetTexture before calling. The method renders once, reads
		// the full target into a new RGB24 texture and restores the previously active render
		// texture. The caller owns the returned texture and must destroy it.
		var cam = camera;
		RenderTexture oldRT = RenderTexture.active;
        // 申请RenderTexture，并将它设为camera.targetTexture和RenderTexture.active，
        //然后调用一次camera.Render()，把图像绘制到RenderTexture上。
        RenderTexture.active = cam.targetTexture;
        cam.Render();
        //申请一个Texture2D新图像，把RenderTexture.active中的内容读取到纹理中。
        Texture2D tex = new Texture2D(cam.targetTexture.width, cam.targetTexture.height, TextureFormat.RGB24, false);
        tex.ReadPixels(new Rect(0, 0, cam.targetTexture.width, cam.targetTexture.height), 0, 0);
        tex.Apply();
        //最后，恢复RenderTexture.active。
        RenderTexture.active = oldRT;
		return tex;
	}

	protected IEnumerator TransToHospital()
    {
		// Mirrors ToEastWorld in reverse: East is captured first, then hospital, with the
		// Trans-right mask.
		RenderTexture rt = null;
		if(Screen.width > Screen.height)
		{
			rt = new RenderTexture(Mathf.CeilToInt(1024f * Screen.width / Screen.height), 1024, 16);
		}
		else
		{
			rt = new RenderTexture(1024, Mathf.CeilToInt(1024f * Screen.height / Screen.width), 16);
		}
		
        yield return new WaitForEndOfFrame();
		//抓取东边世界画面作为背景图片
		GameFacade.Instance.m_eastworldCamera.targetTexture = rt;
		Texture2D eastWorldCamTex = TakeCameraScreenShot(GameFacade.Instance.m_eastworldCamera);
		GameFacade.Instance.m_eastworldCamera.targetTexture = null;
		//抓取医院摄像机画面作为背景图片
		GameFacade.Instance.m_hospitalCamera.depth = 0f;
		GameFacade.Instance.m_eastworldCamera.depth = 0.5f;
		GameFacade.Instance.m_hospitalCamera.enabled = true;
		yield return new WaitForEndOfFrame();
		GameFacade.Instance.m_hospitalCamera.targetTexture = rt;
		Texture2D hospitalCamTex = TakeCameraScreenShot(GameFacade.Instance.m_hospitalCamera);
		GameFacade.Instance.m_hospitalCamera.targetTexture = null;
		//加载遮罩化图片，替换
		UITexture transTexture = m_ui.GetWidget<UITexture>("SceneTrans");
		Material material = transTexture.material;
		material.SetTexture("_BaseTex", eastWorldCamTex);
		material.SetTexture("_TargetTex", hospitalCamTex);
		material.SetTexture("_MainTex", ResourceCache.Load<Texture2D>("Images/Transitions/Trans-right", true));
		float timeMax = 0.4f;
		float time = timeMax * 50/500.0f;
		material.SetFloat("_Trans", Mathf.Lerp(0 , 1 , (time/ timeMax)));
		transTexture.gameObject.SetActive(false);
		transTexture.gameObject.SetActive(true);
		yield return new WaitForEndOfFrame();
		// "33-01" goes out after the first wipe frame here, whereas the immediate path in
		// ToHospital sends it after switching cameras.
		SendNotification("33-01");
		while(time < timeMax)
		{
			yield return null;
			time = (time += Time.deltaTime);
			time = Mathf.Min(timeMax, time);
			material.SetFloat("_Trans", Mathf.Lerp(0 , 1 , (time/ timeMax)));
			transTexture.gameObject.SetActive(false);
			transTexture.gameObject.SetActive(true);
		}
		//播放动画
		//保证100% final
		material.SetFloat("_Trans", 1);
		transTexture.gameObject.SetActive(false);
		transTexture.gameObject.SetActive(true);
		//播放动画
		yield return null;
		transTexture.gameObject.SetActive(false);
		//切换会医院摄像机
		GameFacade.Instance.m_hospitalCamera.enabled = true;
		GameFacade.Instance.m_hospitalCamera.GetComponent<UICamera>().enabled = true;
		GameFacade.Instance.m_hospitalCamera.depth = 0f;
		GameFacade.Instance.m_eastworldCamera.enabled = false;
		GameFacade.Instance.m_eastworldCamera.GetComponent<UICamera>().enabled = false;
		GameFacade.Instance.m_eastworldCamera.depth = 0.5f;
		//清除图片
		material.SetTexture("_BaseTex", null);
		material.SetTexture("_TargetTex", null);
		material.SetTexture("_MainTex", null);
		GameObject.Destroy(hospitalCamTex);
		GameObject.Destroy(eastWorldCamTex);
		GameObject.Destroy(rt);
	}

	private void ToHospital(bool trans = false)
	{
	    // Resets the HUD to hospital mode: the flag, both HUD groups, the leaderboard sprite and
	    // the rank label.
	    m_pxEastWorldMissionProxy.m_isInEastWorld = false;
		m_ui.GetWidget("HospitalHudUI").SetEnable(true);
		m_ui.GetWidget("EastWorldHudUI").SetEnable(false);

		//玩家点击大地图时，改变右上方的排名图标
		var atlasSprite = m_ui.GetWidget<UISprite>("btnLeaderboard");
		atlasSprite.atlas = Resources.Load<UIAtlas>("Atlas/UIAtlas");
		atlasSprite.spriteName = "top";
		m_ui.GetWidget<UIButton>("btnLeaderboard").normalSprite = "top";
		int rank = m_pxLeaderboard.GetSickRank(m_pxLeaderboard.SICK_RANK_VAL_FOR_VIRTUAL);
		var rankLabel = m_ui.GetWidget<UILabel>("txtSickRank");
		rankLabel.text = rank.ToString();
		rankLabel.color = Color.white;

		// Restores the flash saved by ToEastWorld, then rebuilds buttons for the hospital context.
		flashLeaderboardBtn(isHospitalFlash);
		refreshButtonGroup();
		// Init calls this without a transition, so the cameras switch at once. BackHospital passes
		// true to run the wipe coroutine instead.
		if(trans)
		{
			GameFacade.Instance.StartCoroutine(TransToHospital());
		}
		else
		{
			GameFacade.Instance.m_hospitalCamera.enabled = true;
			GameFacade.Instance.m_hospitalCamera.GetComponent<UICamera>().enabled = true;
			GameFacade.Instance.m_hospitalCamera.depth = 0f;
			GameFacade.Instance.m_eastworldCamera.enabled = false;
			GameFacade.Instance.m_eastworldCamera.GetComponent<UICamera>().enabled = false;
			GameFacade.Instance.m_eastworldCamera.depth = 0.5f;
			SendNotification("33-01");
		}
	}

	protected void BackHospital()
	{
		ToHospital(true);
	}

	/// <summary>
	/// Guard for stopCamera: it is true while the camera button is out.
	/// </summary>
	private bool cameraing = false;

	private IEnumerator stopCamera(float time)
	{
		// A second call while the button is already out yields once and ends without extending the
		// timer.
		if(cameraing)
		{
			yield return null;
			
		}
		else{
			cameraing = true;

			// The button slides from StartPos to EndPos over 0.2 s, stays for the given time and
			// slides back. It remains active at StartPos afterwards.
			m_ui.GetWidget<Transform>("CameraBtn").localPosition = m_ui.GetWidget<Transform>("StartPos").localPosition;
			m_ui.GetWidget<UIButton>("CameraBtn").gameObject.SetActive(true);

			TweenPosition.Begin(m_ui.GetWidget<Transform>("CameraBtn").gameObject,0.2f , m_ui.GetWidget<Transform>("EndPos").localPosition);

			yield return new WaitForSeconds(time);
			TweenPosition.Begin(m_ui.GetWidget<Transform>("CameraBtn").gameObject,0.2f , m_ui.GetWidget<Transform>("StartPos").localPosition);

			cameraing = false;
		}
	}
	
	/// <summary>
	/// Guard that blocks a second CameraScreenShot while one is running.
	/// </summary>
	private bool cameraing2 = false;

	//摄影模式
	private IEnumerator CameraScreenShot(WaittingArea wa, string name)
	{
		if(cameraing2)
		{
			yield return null;
			
		}
		else{
			cameraing2 = true;
			// The area's _x is incremented and its _y decremented before it is sent with "02-10".
			// "02-03" is then sent with the map camera's size minus 1.2 and Type "True".
			wa._x++;
			wa._y--;
			SendNotification("02-10",wa);
			SendNotification("02-03", m_pxHospital.MAP_CAMERA.orthographicSize-1.2f , true.ToString());
			// Waits 0.2 s, one frame and the end of a frame, so the moved camera has rendered
			// before the pixels are read.
			yield return new WaitForSeconds(0.2f);
			yield return null;
			yield return new WaitForEndOfFrame();

			// The crop rectangle runs between the screen positions of shotStart and shotEnd as
			// seen by the "UICamera" object's camera; its width and height are truncated to int.
			Vector3 s = GameObject.Find("UICamera").GetComponent<Camera>().WorldToScreenPoint(m_ui.GetWidget<UITexture>("shotStart").transform.position);
			Vector3 e = GameObject.Find("UICamera").GetComponent<Camera>().WorldToScreenPoint(m_ui.GetWidget<UITexture>("shotEnd").transform.position);
			Rect rect = new Rect(s.x,s.y,e.x - s.x,e.y - s.y);
			
			// The previous photo, including one already handed out through "11-80", is destroyed
			// before the new texture is allocated.
			MonoBehaviour.DestroyImmediate(m_screenShot);
			m_screenShot = new Texture2D((int)rect.width ,(int)rect.height , TextureFormat.ARGB32,false);
	        m_screenShot.ReadPixels(rect,0,0);
	        m_screenShot.Apply();

			//加截屏音效
			AudioMgr.SharedInstance.PlaySound(ResourceCache.Load<AudioClip>("Sounds/Shutter", true) , 0.8f , 1.0f);
			m_ui.GetWidget<UISprite>("CameraFlash").gameObject.SetActive(true);
			m_ui.GetWidget<UISprite>("CameraFlash").alpha = 1;
			
            // The flash fades in eighteen steps of 0.08 at 0.03 s each, about 0.54 s in total; the
            // value passes below zero on the thirteenth step, after which the flash is hidden.
            for(int i = 0 ; i < 18 ; i++)
            {
				m_ui.GetWidget<UISprite>("CameraFlash").alpha =  m_ui.GetWidget<UISprite>("CameraFlash").alpha - 0.08f;
                yield return new WaitForSeconds(0.03f);
            }
			m_ui.GetWidget<UISprite>("CameraFlash").gameObject.SetActive(false);
	        
	        // Logs the share event under the name given by "01-19", then sends the photo texture
	        // with "11-80".
	        SendNotification("17-01",new EventsInfo("SharePhotoStart",name));

			SendNotification("11-80",m_screenShot);

			cameraing2 = false;
		}
	}

	protected void checkBuildTime(Vector3 v)
	{
		// Converts the map point into a screen point, drops z, then converts it into the UI
		// camera's world space and then its local space. The progress coroutine runs on m_ui,
		// which StopCheckTime stops.
		Vector3 wpos = m_pxHospital.MAP_CAMERA.WorldToScreenPoint(new Vector3(v.x,v.y));

		wpos = new Vector3(wpos.x , wpos.y,0);

		Vector3 pos = m_pxBridge.UI_CAMERA.ScreenToWorldPoint(wpos);
		cPos = m_pxBridge.UI_CAMERA.transform.InverseTransformPoint(pos);
		cProgress = true;
		m_ui.StartCoroutine(startCheckTime());
	}
	
	IEnumerator startCheckTime()
	{
		// Shows nothing for the first 0.2 s. The alpha is first snapped to 0, then faded to 1 over
		// 0.2 s.
		yield return new WaitForSeconds(0.2f);

		cProgress = true;
		TweenAlpha a = TweenAlpha.Begin(m_ui.GetWidget<Transform>("HoldProgress").gameObject , 0.01f , 0f);
		a.onFinished.Clear();
		yield return new WaitForSeconds(0.01f);
		m_ui.GetWidget<Transform>("HoldProgress").gameObject.SetActive(true);
		TweenAlpha b = TweenAlpha.Begin(m_ui.GetWidget<Transform>("HoldProgress").gameObject , 0.2f , 1f);
		b.from = 0;
		b.onFinished.Clear();
		
		m_ui.GetWidget<Transform>("HoldProgress").localPosition = cPos;
		m_ui.GetWidget<UISlider>("holdProgressBar").value = 0f;
		float alltime = 1;
		float steptime = 40;
		float value = 0;
		// Runs 41 steps (i from 0 to 40), adding 1/40 each time with 0.025 s waits, about 1.025 s
		// in total. Clearing cProgress breaks out early.
		for(int i = 0 ; i <= steptime;i++)
		{
			if(!cProgress)
			{
				break;
			}
			value = value + (1/steptime);
			m_ui.GetWidget<UISlider>("holdProgressBar").value = value;

			yield return new WaitForSeconds(alltime/steptime);
		}

		// "11-94" is sent only when the hold was not cancelled and MAP_MODE is not 3; the bar is
		// then faded out.
		if(cProgress && m_pxHospital.MAP_MODE != 3)
		{
			SendNotification("11-94");
		}
		StopCheckTime();
	}

	protected void StopCheckTime()
	{
		// Cancels a hold: clearing the flag stops the loop from sending "11-94", and
		// StopAllCoroutines ends every coroutine on m_ui, not only this one. The bar fades out
		// over 0.2 s and is then disabled.
		cProgress = false;
		m_ui.StopAllCoroutines();
		TweenAlpha b = TweenAlpha.Begin(m_ui.GetWidget<Transform>("HoldProgress").gameObject , 0.2f , 0f);
		b.from = 1;
		b.onFinished.Clear();
		b.onFinished.Add(new EventDelegate(()=>{
			m_ui.GetWidget("HoldProgress").SetEnable(false);
		}));
	}

	# region focas

	protected void ctrlCarInfo(bool _isshow)
	{
		// Any previous car is destroyed first, whether showing or hiding.
		if(n_focasCar != null)
		{
			GameObject.Destroy(n_focasCar);
		}

		if(_isshow)
		{
			AudioMgr.SharedInstance.PlayButtonClickSE();
			if(n_focasMission != null)
			{
				m_ui.GetWidget<UISprite>("carAddress").spriteName = n_focasMission.m_cityIcon;
				m_ui.GetWidget<UISprite>("carAddress").MakePixelPerfect();
				// The car prefab is loaded by the mission's car name, parented under carParent and
				// moved to layer 10 along with all its children.
				n_focasCar = GameObject.Instantiate(Resources.Load("Prefabs/EastWorld/Car/" + n_focasMission.m_carName)) as GameObject;
				n_focasCar.transform.parent = m_ui.GetWidget<Transform>("carParent");
				n_focasCar.transform.localPosition = Vector3.zero;
				n_focasCar.transform.localScale	= Vector3.one;
				SetLayer(n_focasCar.transform, 10);
				// Progress is elapsed time over carTime. For example, a start 300 s ago with a
				// carTime of 1200 gives 0.25.
				m_ui.GetWidget<UISlider>("carInfoProcess").value = (float)(m_pxProfile.PROFILE_VO.m_time - n_focasMission.m_startTime)/n_focasMission.m_carTime;

				refreshCarInfo();
			}

			// Showing lifts the menu and return buttons to y 459 and raises the board to 165;
			// hiding moves them to 129 and -165.
			TweenPosition.Begin(m_ui.GetWidget<Transform>("btnMenu").gameObject , 0.2f, new Vector3(130f , 459f , 0f));
			TweenPosition.Begin(m_ui.GetWidget<Transform>("btnReturn").gameObject , 0.2f, new Vector3(-130f , 459f , 0f));
			TweenPosition.Begin(m_ui.GetWidget<Transform>("carInfoBoard").gameObject , 0.2f, new Vector3(0f , 165f , 0f));
		}
		else
		{
			TweenPosition.Begin(m_ui.GetWidget<Transform>("btnMenu").gameObject , 0.2f, new Vector3(130f , 129f , 0f));
			TweenPosition.Begin(m_ui.GetWidget<Transform>("btnReturn").gameObject , 0.2f, new Vector3(-130f , 129f , 0f));
			TweenPosition.Begin(m_ui.GetWidget<Transform>("carInfoBoard").gameObject , 0.2f, new Vector3(0f , -165f , 0f));
		}
	}

	protected void refreshCarInfo()
	{
		// Remaining time is carTime minus the time elapsed since m_startTime. At zero or below,
		// "33-05" clears the focus and hides the panel.
		if(n_focasMission == null)
			return;
		float time = (float)(n_focasMission.m_carTime - (m_pxProfile.PROFILE_VO.m_time - n_focasMission.m_startTime));
		int hour , min , sec ;
		GameUtils.SecondToTimeFormat(time , out hour , out min , out sec);
		string times = GameUtils.GetTimeString(sec , min , hour , 0);
		m_ui.GetWidget("carTime").SetValue(times);

		TweenProgress.Begin(m_ui.GetWidget<UISlider>("carInfoProcess").gameObject ,1f, ((float)(m_pxProfile.PROFILE_VO.m_time - n_focasMission.m_startTime)/n_focasMission.m_carTime));
		if(time <= 0)
		{
			SendNotification("33-05");
		}
	}
#endregion

#region  东边世界
	protected void refreshMissionPoint()
	{
		// The BigMap flash follows the East world proxy's new-mission flag.
		m_ui.GetWidget("BigMapFlash").SetEnable(m_pxEastWorldMissionProxy.isNewMission());
	}
	//东边世界数字刷新
	protected void refreshMissionInfoNum()
	{
		// Runs only inside the East world. Rows stack downward from firstPos, and each visible row
		// above pushes later rows down 114. With init 0, complete 2 and special 1, compelemission
		// sits at -269, specialpatient at -383 and specialevent at -497.
		if(m_pxEastWorldMissionProxy.m_isInEastWorld)
		{
			int initmissionNum = 0;//		初始任务数量
			int compelemissionNum = 0;//		领取任务数量
			int specialpatientNum = 0;//		获取到的特殊病人的数量
			m_pxEastWorldMissionProxy.GetMissionInfoNum(out initmissionNum , out compelemissionNum , out specialpatientNum);

			m_ui.GetWidget("initmissionLabel").SetValue(initmissionNum.ToString());
			m_ui.GetWidget("compelemissionLabel").SetValue(compelemissionNum.ToString());
			m_ui.GetWidget("specialpatientLabel").SetValue(specialpatientNum.ToString());
			// The special event row always shows an empty count; its visibility depends on the
			// profile time alone.
			m_ui.GetWidget("specialeventLabel").SetValue("");

			int i = 0;
			int j = 0;
			int k = 0;
			Vector3 firstPos = new Vector3(69f, -269f, 0f);
			if(initmissionNum == 0)
			{
				m_ui.GetWidget("initmission").SetEnable(false);

			}
			else
			{
				i = i - 114;
				j = j - 114;
				k = k - 114;
				m_ui.GetWidget("initmission").SetEnable(true);
			}
			
			if(compelemissionNum == 0)
			{
				m_ui.GetWidget("compelemission").SetEnable(false);
			}
			else
			{
				j = j - 114;
				k = k - 114;
				m_ui.GetWidget("compelemission").SetEnable(true);
			}

			if(specialpatientNum == 0)
			{
				m_ui.GetWidget("specialpatient").SetEnable(false);	
			}
			else
			{
				k = k - 114;
				m_ui.GetWidget("specialpatient").SetEnable(true);
			}

			m_ui.GetWidget("specialevent").SetEnable(m_pxEastWorldMissionProxy.IsSpecialEventAppear(m_pxProfile.PROFILE_VO.m_time));

			m_ui.GetWidget<Transform>("initmission").localPosition = firstPos;
			m_ui.GetWidget<Transform>("compelemission").localPosition = firstPos + new Vector3(0 , i , 0);
			m_ui.GetWidget<Transform>("specialpatient").localPosition = firstPos + new Vector3(0 , j , 0);
			m_ui.GetWidget<Transform>("specialevent").localPosition = firstPos + new Vector3(0 , k , 0);
		}
	}

#endregion

	protected void SetLayer(Transform parent, int layerID)
	{
		// Applies the layer to the object and, recursively, to every descendant.
		parent.gameObject.layer = layerID;
		foreach(Transform child in parent)
			SetLayer(child, layerID);
	}

	protected void PlayUploadAnimation(bool enable)
	{
		// The btnMenu animator plays "Connecting" while enabled and "Idle" otherwise, driven by
		// "30-06" and "30-07".
		m_ui.GetWidget<Animator>("btnMenu").Play(enable ? "Connecting" : "Idle");
	}
}
