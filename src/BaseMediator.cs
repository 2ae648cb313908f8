/*
 * Base class for PureMVC mediators that each drive one TabPanel screen. It holds the panel, its
 * optional Animator, open/hidden/frozen flags and whichever proxies a subclass asks for. A
 * subclass sets m_viewObject or calls AssignUI, then calls initUI and initProxy. After that,
 * showUI and returnUI open and close the screen, hideUI and resumeUI cover and uncover it, and
 * freezeUI and unfreezeUI block returnUI for a while. A static counter shared by all subclasses
 * tracks how many counted screens are open, and returnUI and processTurnBack also raise
 * BridgeProxy.RETURN_UI_COUNT.
 */
using System.Collections;
using System.Collections.Generic;
using LeanCloud;
using Newtonsoft.Json;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;

public class BaseMediator : Mediator
{
	/// <summary>
	/// Shared by every mediator instance. showUI adds one on open and takes one away on close, and
	/// returnUI takes one away, but only for mediators whose m_countUI is true.
	/// </summary>
	public static int m_openUiCount;

	/// <summary>Close request for the open screen: the back key ("01-08" from GameFacade) or a tap on its blank area.</summary>
	protected const string NOTE_UI_BLANK_HIDE = "01-08";

	/// <summary>A touch outside the open screen (no sender yet).</summary>
	protected const string NOTE_UI_TOUCH_OUTSIDE = "01-26";

	/// <summary>
	/// initUI reads the TabPanel and Animator from this object, so it must be set before initUI
	/// runs; the constructor does not set it.
	/// </summary>
	protected GameObject m_viewObject;

	/// <summary>
	/// Every show, hide and coroutine helper below uses this panel, so initUI or AssignUI has to
	/// run before any of them.
	/// </summary>
	protected TabPanel m_ui;

	/// <summary>
	/// Each proxy field stays null unless its name is passed to initProxy; only m_pxBridge is
	/// fetched on every initProxy call.
	/// </summary>
	protected LocalizationProxy m_pxLocalization;

	protected BridgeProxy m_pxBridge;

	protected DoctorProxy m_pxDoctor;

	protected EventProxy m_pxEvent;

	protected HospitalProxy m_pxHospital;

	protected MapRegionProxy m_pxMapRegion;

	protected NameProxy m_pxName;

	protected NotificationProxy m_pxNotify;

	protected PatientProxy m_pxPatient;

	protected ProfileProxy m_pxProfile;

	protected SaveDataProxy m_pxSave;

	protected SecretaryProxy m_pxSecretary;

	protected SickProxy m_pxSick;

	protected SickroomProxy m_pxSickroom;

	protected TimelineProxy m_pxTimeline;

	protected IAPProxy m_pxIAP;

	protected SoundProxy m_pxSound;

	protected DailyBonusProxy m_pxDailyBonus;

	protected LeaderboardProxy m_pxLeaderboard;

	protected DealProxy m_pxDeal;

	protected SpyProxy m_pxSpy;

	protected AdProxy m_pxAd;

	protected RecruitProxy m_pxRecruit;

	protected RemoteConfigProxy m_pxRemoteConfig;

	protected SaverTransferProxy m_pxSaverTransfer;

	protected GiftPackProxy m_pxGiftPack;

	protected DiscountProxy m_pxDiscount;

	protected BillboardProxy m_pxBillboard;

	protected MissionProxy m_pxMission;

	protected AchievementProxy m_pxAchievement;

	protected PromotionProxy m_pxPromotion;

	protected SettingProxy m_pxSetting;

	protected TwoDcodeProxy m_pxTwoDcode;

	protected WuKongProxy m_pxWuKong;

	protected TroubleProxy m_pxTrouble;

	protected NarrativeProxy m_pxNarrative;

	protected PatientGiftProxy m_pxPatientGift;

	protected AvatarProxy m_pxAvatar;

	protected WatchProxy m_pxWatch;

	protected SaverSyncProxy m_pxSaverSync;

	protected EastWorldMissionProxy m_pxEastWorldMissionProxy;

	protected ChangEProxy m_pxChangE;

	protected ChristmasSockProxy m_pxChristmasSock;

	protected StatueProxy m_pxStatue;

	protected TempDataProxy m_pxTempData;

	protected PillProxy m_pxPill;

	protected AdPlayerProxy m_pxAdPlayer;

	protected WechatProxy m_pxWechat;

	/// <summary>
	/// When null, the panel is switched with SetEnable directly; otherwise the "Open", "Close",
	/// "OpenStay" and "CloseStay" animation states are played instead.
	/// </summary>
	protected Animator m_animator;

	protected bool m_isShow;
	public bool IS_SHOW { get { return m_isShow; } }

	/// <summary>
	/// Set by hideUI and cleared by resumeUI or initUI; while true, returnUI does nothing even
	/// though m_isShow is still true.
	/// </summary>
	protected bool m_isHide;

	/// <summary>
	/// Decides whether this screen counts toward m_openUiCount.
	/// </summary>
	protected bool m_countUI;

	/// <summary>
	/// While true, returnUI is ignored.
	/// </summary>
	protected bool m_freeze;

	public BaseMediator(string mediatorName)
		: this(mediatorName, null)
	{
	}

	/// <summary>
	/// A null name falls back to NAME for the mediator, but the panel is given the argument exactly
	/// as passed. The panel is only told its mediator name when the view is a GameObject with a
	/// TabPanel; otherwise no link is made.
	/// </summary>
	public BaseMediator(string mediatorName, object viewComponent)
	{
		m_mediatorName = ((mediatorName == null) ? NAME : mediatorName);
		m_viewComponent = viewComponent;
		GameObject gameObject = m_viewComponent as GameObject;
		if (!(gameObject == null))
		{
			TabPanel component = gameObject.GetComponent<TabPanel>();
			if (!(component == null))
			{
				component.SetMediatorName(mediatorName);
			}
		}
	}

	/// <summary>
	/// Fills the same view fields the constructor and initUI use, but leaves the show, hide, freeze
	/// and count flags untouched.
	/// </summary>
	public void AssignUI(TabPanel panel)
	{
		m_viewObject = panel.gameObject;
		m_viewComponent = panel.gameObject;
		m_ui = panel.GetComponent<TabPanel>();
		m_animator = m_viewObject.GetComponent<Animator>();
	}

	/// <summary>
	/// Passing show=false does not disable the panel; it only records the closed state. The open
	/// counter is not changed here, since only showUI and returnUI change it.
	/// </summary>
	protected void initUI(bool show = false, bool countUI = true)
	{
		m_ui = m_viewObject.GetComponent<TabPanel>();
		if (show)
		{
			m_ui.SetEnable(show);
		}
		m_isShow = show;
		m_isHide = false;
		m_freeze = false;
		m_countUI = countUI;
		m_animator = m_viewObject.GetComponent<Animator>();
	}

	/// <summary>
	/// Names that match no case are skipped without error. A registered proxy of another type comes
	/// back as null because of the as cast. Keys must match exactly, including "proxy_daily_bouns".
	/// </summary>
	protected void initProxy(params string[] proxys)
	{
		m_pxBridge = Facade.RetrieveProxy("proxy_bridge") as BridgeProxy;
		for (int i = 0; i < proxys.Length; i++)
		{
			switch (proxys[i])
			{
			case "proxy_profile":
				m_pxProfile = Facade.RetrieveProxy("proxy_profile") as ProfileProxy;
				break;
			case "proxy_save_data":
				m_pxSave = Facade.RetrieveProxy("proxy_save_data") as SaveDataProxy;
				break;
			case "proxy_secretary":
				m_pxSecretary = Facade.RetrieveProxy("proxy_secretary") as SecretaryProxy;
				break;
			case "proxy_sick":
				m_pxSick = Facade.RetrieveProxy("proxy_sick") as SickProxy;
				break;
			case "proxy_sickroom":
				m_pxSickroom = Facade.RetrieveProxy("proxy_sickroom") as SickroomProxy;
				break;
			case "proxy_doctor":
				m_pxDoctor = Facade.RetrieveProxy("proxy_doctor") as DoctorProxy;
				break;
			case "proxy_event":
				m_pxEvent = Facade.RetrieveProxy("proxy_event") as EventProxy;
				break;
			case "proxy_hospital":
				m_pxHospital = Facade.RetrieveProxy("proxy_hospital") as HospitalProxy;
				break;
			case "proxy_map_region":
				m_pxMapRegion = Facade.RetrieveProxy("proxy_map_region") as MapRegionProxy;
				break;
			case "proxy_name":
				m_pxName = Facade.RetrieveProxy("proxy_name") as NameProxy;
				break;
			case "proxy_notification":
				m_pxNotify = Facade.RetrieveProxy("proxy_notification") as NotificationProxy;
				break;
			case "proxy_patient":
				m_pxPatient = Facade.RetrieveProxy("proxy_patient") as PatientProxy;
				break;
			case "proxy_timeline":
				m_pxTimeline = Facade.RetrieveProxy("proxy_timeline") as TimelineProxy;
				break;
			case "proxy_iap":
				m_pxIAP = Facade.RetrieveProxy("proxy_iap") as IAPProxy;
				break;
			case "proxy_sound":
				m_pxSound = Facade.RetrieveProxy("proxy_sound") as SoundProxy;
				break;
			case "proxy_daily_bouns":
				m_pxDailyBonus = Facade.RetrieveProxy("proxy_daily_bouns") as DailyBonusProxy;
				break;
			case "proxy_leaderboard":
				m_pxLeaderboard = Facade.RetrieveProxy("proxy_leaderboard") as LeaderboardProxy;
				break;
			case "proxy_deal":
				m_pxDeal = Facade.RetrieveProxy("proxy_deal") as DealProxy;
				break;
			case "proxy_spy":
				m_pxSpy = Facade.RetrieveProxy("proxy_spy") as SpyProxy;
				break;
			case "proxy_trouble":
				m_pxTrouble = Facade.RetrieveProxy("proxy_trouble") as TroubleProxy;
				break;
			case "proxy_ad":
				m_pxAd = Facade.RetrieveProxy("proxy_ad") as AdProxy;
				break;
			case "proxy_recruit":
				m_pxRecruit = Facade.RetrieveProxy("proxy_recruit") as RecruitProxy;
				break;
			case "proxy_remote_config":
				m_pxRemoteConfig = Facade.RetrieveProxy("proxy_remote_config") as RemoteConfigProxy;
				break;
			case "proxy_saver_transfer":
				m_pxSaverTransfer = Facade.RetrieveProxy("proxy_saver_transfer") as SaverTransferProxy;
				break;
			case "proxy_gift_pack":
				m_pxGiftPack = Facade.RetrieveProxy("proxy_gift_pack") as GiftPackProxy;
				break;
			case "proxy_discount":
				m_pxDiscount = Facade.RetrieveProxy("proxy_discount") as DiscountProxy;
				break;
			case "proxy_billboard":
				m_pxBillboard = Facade.RetrieveProxy("proxy_billboard") as BillboardProxy;
				break;
			case "proxy_mission":
				m_pxMission = Facade.RetrieveProxy("proxy_mission") as MissionProxy;
				break;
			case "proxy_achievement":
				m_pxAchievement = Facade.RetrieveProxy("proxy_achievement") as AchievementProxy;
				break;
			case "proxy_promotion":
				m_pxPromotion = Facade.RetrieveProxy("proxy_promotion") as PromotionProxy;
				break;
			case "proxy_setting":
				m_pxSetting = Facade.RetrieveProxy("proxy_setting") as SettingProxy;
				break;
			case "proxy_twodcode":
				m_pxTwoDcode = Facade.RetrieveProxy("proxy_twodcode") as TwoDcodeProxy;
				break;
			case "proxy_wukong":
				m_pxWuKong = Facade.RetrieveProxy("proxy_wukong") as WuKongProxy;
				break;
			case "proxy_localization":
				m_pxLocalization = Facade.RetrieveProxy("proxy_localization") as LocalizationProxy;
				break;
			case "proxy_narrative":
				m_pxNarrative = Facade.RetrieveProxy("proxy_narrative") as NarrativeProxy;
				break;
			case "proxy_patient_gift":
				m_pxPatientGift = Facade.RetrieveProxy("proxy_patient_gift") as PatientGiftProxy;
				break;
			case "proxy_avatar":
				m_pxAvatar = Facade.RetrieveProxy("proxy_avatar") as AvatarProxy;
				break;
			case "proxy_watch":
				m_pxWatch = Facade.RetrieveProxy("proxy_watch") as WatchProxy;
				break;
			case "proxy_saver_sync":
				m_pxSaverSync = Facade.RetrieveProxy("proxy_saver_sync") as SaverSyncProxy;
				break;
			case "proxy_eastworld_mission":
				m_pxEastWorldMissionProxy = Facade.RetrieveProxy("proxy_eastworld_mission") as EastWorldMissionProxy;
				break;
			case "proxy_change":
				m_pxChangE = Facade.RetrieveProxy("proxy_change") as ChangEProxy;
				break;
			case "proxy_christmas_sock":
				m_pxChristmasSock = Facade.RetrieveProxy("proxy_christmas_sock") as ChristmasSockProxy;
				break;
			case "proxy_statue":
				m_pxStatue = Facade.RetrieveProxy("proxy_statue") as StatueProxy;
				break;
			case "proxy_temp_data":
				m_pxTempData = Facade.RetrieveProxy("proxy_temp_data") as TempDataProxy;
				break;
			case "proxy_pill":
				m_pxPill = Facade.RetrieveProxy("proxy_pill") as PillProxy;
				break;
			case "proxy_ad_player":
				m_pxAdPlayer = Facade.RetrieveProxy("proxy_ad_player") as AdPlayerProxy;
				break;
			case "proxy_wechat":
				m_pxWechat = Facade.RetrieveProxy("proxy_wechat") as WechatProxy;
				break;
			}
		}
	}

	/// <summary>
	/// Closes the screen and then sends msg. The guard makes a second call, or a call while covered
	/// or frozen, a no-op, so the counter and RETURN_UI_COUNT move only once per close.
	/// </summary>
	protected void returnUI(string msg, bool playSoundEffect = true)
	{
		if (!m_isShow || m_isHide || m_freeze)
		{
			return;
		}
		if (m_countUI)
		{
			m_openUiCount--;
		}
		// Input is cut off before the close starts, so taps made during the close animation are
		// not handled.
		m_ui.SetUiEventEnable(false);
		if (m_animator == null)
		{
			m_ui.SetEnable(false);
		}
		else
		{
			m_animator.Play("Close");
		}
		m_isShow = false;
		if (playSoundEffect)
		{
			AudioMgr.SharedInstance.PlayButtonCancelSE();
		}
		// m_isShow is already false here, so code reacting to msg sees the screen as closed.
		SendNotification(msg);
		m_pxBridge.RETURN_UI_COUNT++;
	}

	/// <summary>
	/// Raises the return count without closing anything, for back steps handled some other way.
	/// </summary>
	protected void processTurnBack()
	{
		m_pxBridge.RETURN_UI_COUNT++;
	}

	/// <summary>
	/// Returns early when the state already matches, so repeated calls never count the same screen
	/// twice.
	/// </summary>
	protected void showUI(bool show = true, bool isani = true)
	{
		if (show == m_isShow)
		{
			return;
		}
		if (m_countUI)
		{
			if (show)
			{
				m_openUiCount++;
			}
			else
			{
				m_openUiCount--;
			}
		}
		if (m_animator == null)
		{
			m_ui.SetEnable(show);
		}
		else if (m_ui.gameObject.activeSelf & isani)
		{
			m_animator.Play((!show) ? "Close" : "Open");
		}
		else
		{
			m_ui.SetEnable(show);
		}
		m_isShow = show;
		// Input is turned on only while the screen is shown.
		m_ui.SetUiEventEnable(m_isShow);
	}

	/// <summary>
	/// Covers the screen without marking it closed: m_isShow and the counter stay as they are, and
	/// only m_isHide blocks returnUI until resumeUI runs.
	/// </summary>
	protected void hideUI()
	{
		m_ui.SetUiEventEnable(false);
		if (m_animator == null)
		{
			m_ui.SetEnable(false);
		}
		else
		{
			m_animator.Play("CloseStay");
		}
		m_isHide = true;
	}

	protected void resumeUI()
	{
		m_ui.SetUiEventEnable(true);
		if (m_animator == null)
		{
			m_ui.SetEnable(true);
		}
		else
		{
			m_animator.Play("OpenStay");
		}
		m_isHide = false;
	}

	protected void freezeUI()
	{
		m_freeze = true;
	}

	/// <summary>
	/// Clearing the flag waits for the next fixed update, so a returnUI from the same input that
	/// ended the freeze is still blocked. The coroutine runs on GameFacade, so it finishes even if
	/// the panel is inactive.
	/// </summary>
	protected void unfreezeUI()
	{
		GameFacade.Instance.StartCoroutine(delayUnfreezeUI());
	}

	private IEnumerator delayUnfreezeUI()
	{
		yield return new WaitForFixedUpdate();
		m_freeze = false;
	}

	/// <summary>
	/// Coroutines run on the panel's MonoBehaviour and stop if its GameObject is deactivated or
	/// destroyed.
	/// </summary>
	protected void startCoroutine(IEnumerator routine)
	{
		m_ui.StartCoroutine(routine);
	}

	protected void startCoroutine(string routine)
	{
		m_ui.StartCoroutine(routine);
	}

	/// <summary>
	/// Unity's StopCoroutine(string) stops only coroutines started by that name on this same panel,
	/// so it pairs with the string overload above.
	/// </summary>
	protected void stopCoroutine(string routine)
	{
		m_ui.StopCoroutine(routine);
	}
}
