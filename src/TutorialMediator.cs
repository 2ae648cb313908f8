/*
 * Drives three scripted tutorial sets, numbered 1, 3 and 4, by reacting to broadcast notifications
 * and showing hint widgets on the tutorial UI one at a time. HandleNotification passes each
 * notification to the running set in m_curTutorialSet or, while that is 0, to the first unfinished
 * set, which waits only for its own start notification. Progress lives in the profile's
 * m_tutorialSetFinish list, one slot per set: each set bumps its slot at start and at some
 * checkpoints, and endTutorial writes 100, saves and returns to 0. Starting a set normally sends
 * "13-01", ending sends "13-02", and steps send "17-01" events.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// 实现引导功能
/// </summary>
public class TutorialMediator : BaseMediator 
{
    public TutorialMediator(GameObject viewComponent) : base("TutorialUI", viewComponent)
	{
        m_viewObject = viewComponent;
    }

    /// <summary>
    /// Every name a set's switch reacts to must be listed here, since PureMVC only delivers listed
    /// notifications to HandleNotification; "13-03" and "13-04" are handled outside the sets.
    /// </summary>
    public override IList<string> ListNotificationInterests ()
	{
        return new List<string>()
		{
        	"11-28", "11-15", "11-01", "11-13", "11-27", "11-09", "11-38", "11-66", "11-86", "11-87",
        	"04-02", "04-01", "07-02", "06-02", "02-07", "05-04", "09-05",
			"18-09", "22-05", "09-12", "13-10", "13-11",
			"13-09", "13-07", "13-05", "13-06", "16-01", "16-02", "16-03", "16-04",
			"16-05", "16-06", "16-07", "16-08", "16-09",
			"16-10", "16-11",
			"13-03", "13-04"
		};
	}

    public override void HandleNotification ( INotification notification )
	{

		switch ( m_curTutorialSet)
		{
		case 1:
			tutorial1 (notification);
			break;
		case 3:
			tutorial3 ( notification );
			break;
		case 4:
			tutorial4 ( notification );
			break;
		// Idle: only the first set whose slot is still 0 gets the notification, so set 4 can start
		// only after set 1 has begun, and set 3 only after both. Example: slot 1 at 100 and slot 4
		// at 0 send everything to tutorial4, which ignores all but "22-05".
		case 0:
			if (!isTutorialDone (1))
				tutorial1 (notification);
			else if (!isTutorialDone (4))
				tutorial4 (notification);
			else if (!isTutorialDone (3))
				tutorial3 (notification);
			break;
		}

		// These two toggle the full-screen blocker whatever set is running, after the set's own
		// handling; tutorial1 also drives the same widget on "06-02" and "11-13".
		if (notification.Name == "13-03")
		{	
			m_ui.GetWidget ( "disable_screen" ).SetEnable ( true );
		}
		else if (notification.Name == "13-04")
		{
			m_ui.GetWidget ( "disable_screen" ).SetEnable ( false );
		}
	}

	#region 引导逻辑控制

    /// <summary>
    /// All widgets start hidden and the state is idle, so nothing shows until a set's start
    /// notification arrives.
    /// </summary>
    public override void OnRegister ()
	{
		initUI ( true, true );
        initProxy(new string[] { "proxy_save_data", "proxy_profile", "proxy_hospital", "proxy_recruit", "proxy_notification", "proxy_mission"});
		// A tap on the talk bubble clk_talk_N goes on to the next step: "16-0N" (10 and 11: "16-10", "16-11").
		for (int i = 1; i <= 11; i++)
		{
			// A fresh local per pass gives each lambda its own step; a lambda using i would see
			// its value after the loop ends, 12, on every button.
			string step = "16-" + i.ToString("00");
			m_ui.GetWidget ( "clk_talk_" + i ).SetButtonCallback ( () => SendNotification ( step ) );
		}
		m_ui.GetComponent<BaseAutoPanel> ().SetAllWidgetsEnable ( false );
		m_curTutorial = "";
		m_curTutorialSet = 0;
	}

	/// <summary>
	/// Pads the profile list before reading it, so empty or short saves can be indexed: an empty
	/// list gets seven zeros, a shorter one is filled up to six. Any positive slot counts, so a set
	/// reads as done as soon as it has started (slot 1), not only once endTutorial has written 100.
	/// </summary>
	protected bool isTutorialDone ( int tutorialSet )
	{
		if ( m_pxProfile.PROFILE_VO.m_tutorialSetFinish.Count == 0 )
		{
			m_pxProfile.PROFILE_VO.m_tutorialSetFinish.AddRange ( new List<int>() { 0, 0, 0, 0, 0, 0, 0});
		}
		else if ( m_pxProfile.PROFILE_VO.m_tutorialSetFinish.Count < 6 )
		{
			int count = 6 - m_pxProfile.PROFILE_VO.m_tutorialSetFinish.Count;
			for (int i = 0; i < count; i++)
			{
				m_pxProfile.PROFILE_VO.m_tutorialSetFinish.Add(0);
			}
		}

		return m_pxProfile.PROFILE_VO.m_tutorialSetFinish [tutorialSet] > 0;
	}

	/// <summary>
	/// Order matters: the slot is chosen by m_curTutorialSet, so it is written before the field
	/// goes back to 0; the tutorial argument is only logged. "13-02" lets listeners such as
	/// WatchMediator leave their tutorial mode.
	/// </summary>
	protected void endTutorial ( int tutorial )
	{
		Debug.Log ( "[TutorialMediator]: endTutorial -> " + tutorial );
		hideTutorial ();
		m_pxProfile.PROFILE_VO.m_tutorialSetFinish [ m_curTutorialSet ] = 100;
		m_pxSave.Save ();
		m_curTutorialSet = 0;
		m_pxBridge.IN_TUTORIAL = false;
		m_pxBridge.IN_LAOGE = false;
		SendNotification ( "13-02" );
	}

	/// <summary>
	/// Hides the widget shown last before showing the new one and remembering its name, so hints
	/// switched through here appear one at a time.
	/// </summary>
	protected void showTutorial ( string tutorial )
	{
		m_ui.GetWidget ( m_curTutorial ).SetEnable ( false );
		m_ui.GetWidget ( tutorial ).SetEnable ( true );
		m_curTutorial = tutorial;
	}

	protected void hideTutorial ()
	{
		m_ui.GetWidget ( m_curTutorial ).SetEnable ( false );
		m_curTutorial = "";
	}
	#endregion

	#region 引导 1

	/// <summary>
	/// Number of the running set (1, 3 or 4), or 0 while idle; it also indexes m_tutorialSetFinish,
	/// so while idle tutorial1 and tutorial4 test slot 0.
	/// </summary>
	protected int m_curTutorialSet;
	/// <summary>
	/// Widget name last passed to showTutorial, or empty after hideTutorial and registration.
	/// </summary>
	protected string m_curTutorial;
	/// <summary>
	/// Step counter within a set, reset to 1 at start and bumped on every later notification the
	/// set receives, matched or not, so the labels in "17-01" events can skip numbers.
	/// </summary>
	private int m_tutorialIndex;
	/// <summary>
	/// Slot 1 goes to 1 on "04-01", 2 on the first "13-05" and 3 on the first "13-09" that finds 2;
	/// these values let one notification mean different steps. Example: the first "13-05" (slot 1)
	/// calls UpdateCoin with 650 and points at the first patient; a later one (slot 2) sends
	/// "02-04" with type "Sickroom1" and points at the sickroom.
	/// </summary>
	protected void tutorial1 ( INotification notification )
	{
		// While idle this reads slot 0, which the padding sets to 0, so only "04-01" is acted on
		// until the set starts.
		if ( m_pxProfile.PROFILE_VO.m_tutorialSetFinish [ m_curTutorialSet ] == 0 )
		{
			if ( notification.Name == "04-01" )
			{
				SendNotification ( "13-01" );
				m_curTutorialSet = 1;
				m_pxBridge.IN_TUTORIAL = true;
				// Incremented after m_curTutorialSet is set so slot 1, not slot 0, goes to 1.
				m_pxProfile.PROFILE_VO.m_tutorialSetFinish [ m_curTutorialSet ] ++;
				showTutorial ( "clk_talk_1" );
				m_tutorialIndex = 1;
				SendNotification("17-01", new EventsInfo ("Tutorial", "1-" + m_tutorialIndex + " CLK_TALK_1"));
			}
			return;
		}
		// Example: the start labels "1-1 CLK_TALK_1"; a following "16-01" makes the counter 2 and
		// labels "1-2 CLK_TALK_2".
		m_tutorialIndex ++;
		switch ( notification.Name )
		{
		case "16-01":
			AudioMgr.SharedInstance.PlayButtonClickSE();
			showTutorial ( "clk_talk_2" );
				SendNotification("17-01", new EventsInfo ("Tutorial", "1-" + m_tutorialIndex + " CLK_TALK_2"));
			break;
		case "16-02":
			AudioMgr.SharedInstance.PlayButtonClickSE();
			showTutorial ( "clk_talk_3" );
				SendNotification("17-01", new EventsInfo ("Tutorial", "1-" + m_tutorialIndex + " CLK_TALK_3"));
			break;
		case "16-03":
			AudioMgr.SharedInstance.PlayButtonClickSE();
			showTutorial ( "clk_to_scan" );
				SendNotification("17-01", new EventsInfo ("Tutorial", "1-" + m_tutorialIndex + " CLK_TO_SCAN"));
			break;
		case "11-01":
			showTutorial ( "clk_scan" );
				SendNotification("17-01", new EventsInfo ("Tutorial", "1-" + m_tutorialIndex + " CLK_SCAN"));
			break;
		case "13-06":
			hideTutorial ();
				SendNotification("17-01", new EventsInfo ("Tutorial", "1-" + m_tutorialIndex + " SCAN_SICK"));
			break;
		case "07-02":
			showTutorial ( "clk_get_reward" );
				SendNotification("17-01", new EventsInfo ("Tutorial", "1-" + m_tutorialIndex + " GET_REWARD"));
			break;
		case "13-05":
			if (m_pxProfile.PROFILE_VO.m_tutorialSetFinish[ m_curTutorialSet ] == 1)
			{
				hideTutorial ();
				m_pxProfile.UpdateCoin (650);
				SendNotification ( "05-05" );
				showTutorial ( "clk_first_patient" );
				m_pxProfile.PROFILE_VO.m_tutorialSetFinish [ m_curTutorialSet ] ++;
			}
			else
			{
					SendNotification("02-04", null, "Sickroom1");
				showTutorial ( "clk_first_sickroom" );
			}
				SendNotification("17-01", new EventsInfo ("Tutorial", "1-" + m_tutorialIndex + " CLK"));
			break;
		case "05-04":
			showTutorial ( "clk_build_sickroom" );
				SendNotification("17-01", new EventsInfo ("Tutorial", "1-" + m_tutorialIndex + " BUILD_SICKROOM"));
			break;
		case "06-02":
			hideTutorial ();
			// The blocker stays up after the hint is hidden until "11-13" clears it.
			m_ui.GetWidget ( "disable_screen" ).SetEnable ( true );
				SendNotification("17-01", new EventsInfo ("Tutorial", "1-" + m_tutorialIndex + " DISABLE_SCREEN"));
			break;
		case "11-13":
			m_ui.GetWidget ( "disable_screen" ).SetEnable ( false );
			showTutorial ( "clk_get_reward" );
				SendNotification("17-01", new EventsInfo ("Tutorial", "1-" + m_tutorialIndex + " GET_REWARD"));
			break;
		case "16-04":
			AudioMgr.SharedInstance.PlayButtonClickSE();
			showTutorial ( "clk_dispatch_doctor" );
				SendNotification("17-01", new EventsInfo ("Tutorial", "1-" + m_tutorialIndex + " CLK_DISPATCH"));
			break;
		case "13-09":
			// Only the "13-09" that finds slot 2 shows the fourth talk; later ones just send the
			// event.
			if (m_pxProfile.PROFILE_VO.m_tutorialSetFinish[ m_curTutorialSet ] == 2)
			{
				showTutorial ( "clk_talk_4" );
				m_pxProfile.PROFILE_VO.m_tutorialSetFinish [ m_curTutorialSet ] ++;
			}
				SendNotification("17-01", new EventsInfo ("Tutorial", "1-" + m_tutorialIndex + " CLK_TALK_4"));
			break;
		case "11-09":
			showTutorial ( "clk_choose_doctor" );
				SendNotification("17-01", new EventsInfo ("Tutorial", "1-" + m_tutorialIndex + " CLK_CHOOSE_DOCTOR"));
			break;
		case "13-07":
			showTutorial ( "clk_send_doctor" );
			SendNotification("17-01", new EventsInfo ("Tutorial", "1-" + m_tutorialIndex + " CLK_SEND_DOCTOR"));
			break;
		case "09-05":
			showTutorial ( "clk_talk_5" );
			SendNotification("17-01", new EventsInfo ("Tutorial", "1-" + m_tutorialIndex + " CLK_TALK_5"));
			break;
		case "16-05":
			AudioMgr.SharedInstance.PlayButtonClickSE();
			SendNotification ( "02-10", m_pxHospital.GetStaticItemPosition ( 21) );
			showTutorial ( "clk_mission_board" );
			SendNotification("17-01", new EventsInfo ("Tutorial", "1-" + m_tutorialIndex + " CLK_MISSION_BOARD"));
			break;
		case "11-66":
			AudioMgr.SharedInstance.PlayButtonClickSE();
			// The set ends before this event is sent, so it goes out after "13-02" with
			// m_curTutorialSet back at 0.
			endTutorial ( 1 );
			SendNotification("17-01", new EventsInfo ("Tutorial", "1-" + m_tutorialIndex + " FINISH_TUTORIAL_1"));
			break;
		default:
			break;
		}
	}

	#endregion

	#region 引导 3

	/// <summary>
	/// Reads slot 3 directly, and sets IN_LAOGE on every call, the idle check included, until
	/// endTutorial clears it. Slot 3 goes to 1 on "18-09", then to 2, 3 and 4 on "16-06", "16-07"
	/// and "11-38", each only when it finds the value before, so these steps advance in that order
	/// only.
	/// </summary>
	protected void tutorial3 ( INotification notification )
	{
		m_pxBridge.IN_LAOGE = true;

		if ( m_pxProfile.PROFILE_VO.m_tutorialSetFinish [ 3 ] == 0 )
		{
			if ( notification.Name == "18-09" )
			{
				SendNotification ( "13-01" );
				m_curTutorialSet = 3;
				m_pxProfile.PROFILE_VO.m_tutorialSetFinish [ m_curTutorialSet ] ++;
				m_tutorialIndex = 1;
				SendNotification("17-01", new EventsInfo ("Tutorial", "3-" + m_tutorialIndex + " START_TUTORIAL_BEGGAR"));
			}
			return;
		}
		m_tutorialIndex ++;
		switch ( notification.Name )
		{
		case "13-05":
			SendNotification("02-10", m_pxHospital.GetStaticItemPosition ( 18 ) );
			showTutorial ( "clk_talk_6" );
			// IN_TUTORIAL is raised at the first hint rather than at start; "16-07" clears it and
			// "11-38" raises it again.
			m_pxBridge.IN_TUTORIAL = true;
			SendNotification("17-01", new EventsInfo ("Tutorial", "3-" + m_tutorialIndex + " CLK_TALK_6"));
			break;
		case "16-06":
			if (m_pxProfile.PROFILE_VO.m_tutorialSetFinish [ 3 ] == 1)
			{
				showTutorial ( "clk_talk_7" );
				m_pxProfile.PROFILE_VO.m_tutorialSetFinish [ 3 ] ++;
				AudioMgr.SharedInstance.PlayButtonClickSE();
			}
			SendNotification("17-01", new EventsInfo ("Tutorial", "3-" + m_tutorialIndex + " CLK_TALK_7"));
			break;
		case "16-07":
			if ( m_pxProfile.PROFILE_VO.m_tutorialSetFinish [ 3 ] == 2 )
			{
				showTutorial ( "clk_boss_room" );
				m_pxBridge.IN_TUTORIAL = false;
				m_pxProfile.PROFILE_VO.m_tutorialSetFinish [ 3 ] ++;
				AudioMgr.SharedInstance.PlayButtonClickSE();
				// Writes a fixed deal id into entry 2 of the profile's m_dealIds.
				m_pxProfile.PROFILE_VO.m_dealIds [ 2 ] = "BeggerItem12";
		    }
				SendNotification("17-01", new EventsInfo ("Tutorial", "3-" + m_tutorialIndex + " CLK_BOSS_ROOM"));
			break;
		case "11-38":
			if ( m_pxProfile.PROFILE_VO.m_tutorialSetFinish [ 3 ] == 3 )
			{
				showTutorial ( "clk_choose_deal" );
				m_pxBridge.IN_TUTORIAL = true;
				m_pxProfile.PROFILE_VO.m_tutorialSetFinish [ 3 ] ++;
			}
				SendNotification("17-01", new EventsInfo ("Tutorial", "3-" + m_tutorialIndex + " CLK_CHOOSE_DEAL"));
			break;
		case "13-10":
			if ( m_pxProfile.PROFILE_VO.m_tutorialSetFinish [ 3 ] == 4 )
			{
				// The notification type carries the outcome as the text "true"; any other type,
				// null included, picks clk_talk_9. The slot stays 4, so a repeated "13-10" shows a
				// hint again.
				if ( notification.Type == "true" )
				{
					showTutorial ( "clk_talk_8" );
						SendNotification("17-01", new EventsInfo ("Tutorial", "3-" + m_tutorialIndex + " CLK_TALK_8"));
				}
				else
				{
					showTutorial ( "clk_talk_9" );
						SendNotification("17-01", new EventsInfo ("Tutorial", "3-" + m_tutorialIndex + " CLK_TALK_9"));
				}
			}
			break;
		case "16-08":
			showTutorial ( "clk_talk_9" );
			AudioMgr.SharedInstance.PlayButtonClickSE();
				SendNotification("17-01", new EventsInfo ("Tutorial", "3-" + m_tutorialIndex + " CLK_TALK_9"));
			break;
		case "16-09":
			endTutorial ( 3 );
			AudioMgr.SharedInstance.PlayButtonClickSE();
			m_pxNotify.Regist ();
			SendNotification("17-01", new EventsInfo ("Tutorial", "3-" + m_tutorialIndex + " FINISH_TUTORIAL_BEGGAR"));
			break;
		default:
			break;
		}
	}
	#endregion

	#region 引导 4
	/// <summary>
	/// Starts on "22-05", whose body is a mission id: the set begins only if that mission has an
	/// entry whose m_value is 20, and a failed lookup stops here.
	/// </summary>
	protected void tutorial4 ( INotification notification )
	{
		if (m_pxProfile.PROFILE_VO.m_tutorialSetFinish [ m_curTutorialSet ] == 0)
		{
			
			if ( notification.Name == "22-05" )
			{
				MissionBoardVO missionData = m_pxMission.GetMissionById ( notification.Body as string );
				if ( missionData == null )
				{
					return;
				}
				bool isChoose = false;

				foreach ( GameEnums _item in missionData.m_missions )
				{
					if ( _item.m_value == 20 )
					{
						isChoose = true;
						break;
					}
				}
				if ( isChoose )
				{
					// With an avatar doctor name already set, slot 4 is bumped without making 4
					// the current set and without "13-01", so isTutorialDone(4) turns true and the
					// idle dispatch moves on to set 3.
					if (string.IsNullOrEmpty(m_pxProfile.PROFILE_VO.m_avatarDoctor)) 
					{
						SendNotification("13-01");
					    m_curTutorialSet = 4;
						m_pxProfile.PROFILE_VO.m_tutorialSetFinish[4] ++;
					}
					else
					{
						m_pxProfile.PROFILE_VO.m_tutorialSetFinish[4] ++;
					}
					m_tutorialIndex = 1;
					SendNotification("17-01", new EventsInfo ("Tutorial", "4-" + m_tutorialIndex + " START_TUTORIAL_MY_DOCTOR"));
				}
			}
			return;
		}
		m_tutorialIndex ++;
		switch ( notification.Name )
		{
		// Once running, these steps are not gated by slot values, so each reacts to its
		// notification whenever it arrives.
		case "13-05":
			showTutorial ( "clk_talk_10" );
			m_pxBridge.IN_TUTORIAL = true;
			AudioMgr.SharedInstance.PlayButtonClickSE();
				SendNotification("17-01", new EventsInfo ("Tutorial", "4-" + m_tutorialIndex + " CLK_TALK_10"));
			break;
		case "16-10":
			showTutorial ( "clk_menu" );
			AudioMgr.SharedInstance.PlayButtonClickSE();
				SendNotification("17-01", new EventsInfo ("Tutorial", "4-" + m_tutorialIndex + " CLK_MENU"));
			break;
		case "11-28":
			showTutorial ( "clk_menu_boss_room" );
			AudioMgr.SharedInstance.PlayButtonClickSE();
				SendNotification("17-01", new EventsInfo ("Tutorial", "4-" + m_tutorialIndex + " CLK_BOSS_ROOM"));
			break;
		case "11-15":
			showTutorial ( "clk_boss_room_avatar_tab" );
			AudioMgr.SharedInstance.PlayButtonClickSE();
				SendNotification("17-01", new EventsInfo ("Tutorial", "4-" + m_tutorialIndex + " CLK_AVATAR_TAB"));
			break;
		case "13-11":
			showTutorial ( "clk_avatar_name_inputer" );
			AudioMgr.SharedInstance.PlayButtonClickSE();
				SendNotification("17-01", new EventsInfo ("Tutorial", "4-" + m_tutorialIndex + " CLK_INPUTER"));
			break;
		case "11-86":
			hideTutorial ();
			SendNotification("17-01", new EventsInfo ("Tutorial", "4-" + m_tutorialIndex + " HIDE_TUTPRIAL"));
			break;
		case "11-87":
			showTutorial ( "clk_talk_11" );
			SendNotification("17-01", new EventsInfo ("Tutorial", "4-" + m_tutorialIndex + " CLK_TALK_11"));
			break;
		case "16-11":
			endTutorial ( 4 );
			AudioMgr.SharedInstance.PlayButtonClickSE();
			SendNotification("17-01", new EventsInfo ("Tutorial", "4-" + m_tutorialIndex + " FINISH_TUTORIAL_MY_DOCTOR"));
			break;
		default:
			break;
		}
	}
    #endregion
}
