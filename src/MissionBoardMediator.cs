/*
 * Runs a mission board screen with two tabs: one for the current mainline mission and one for the
 * current urgency mission. All mission state comes from the proxy in m_pxMission. The show
 * notification refreshes the urgency mission in the proxy, fills both tabs, wires the buttons and
 * picks the starting tab. Later notifications repaint only while the board is shown, and UPDATE
 * ticks the countdown texts. refreshMissionBoard draws each tab with up to three sub-missions and
 * four reward icons. A per-sub-mission help overlay can offer a skip button gated by a shared
 * cooldown; m_onMissionHelp and m_isSkip carry state between the overlay, the cooldown refresh and
 * onReturn.
 */
using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;

public class MissionBoardMediator : BaseMediator
{
	// 审少运
	public const string TAB_MAINLINE_MISSION = "[TabMainlineMission]";

	// 突少运
	public const string TAB_URGENCY_MISSION = "[TabUrgencyMission]";

	//副础姚樖炭恭
	private bool m_isSkip;

	//塞贡炭恭由示筏郴
	private bool m_onMissionHelp;

	/// <summary>
	/// Registers under the mediator name "MissionBoardUI" and keeps the passed view object in
	/// m_viewObject.
	/// </summary>
	public MissionBoardMediator(GameObject viewComponent)
		: base("MissionBoardUI", viewComponent)
	{
		m_viewObject = viewComponent;
	}

	/// <summary>
	/// HandleNotification's switch has no default, so only these six names have any effect.
	/// </summary>
	public override IList<string> ListNotificationInterests()
	{
		return new List<string>()
		{
			NotiConst.SHOW_UI_MISSION_BOARD,
			NotiConst.MISSION_TRIGGER_MISSION,
			NotiConst.UPDATE_MISSION,
			NotiConst.UPDATE,
			NotiConst.INTERFACE_PIC_GUIDE,
			NotifyConst.NOTIFY_MISSION_REFRESH_BOARD,
		};
	}

	public override void HandleNotification(INotification notification)
	{
		switch (notification.Name)
		{
			case NotiConst.MISSION_TRIGGER_MISSION:
				// The body is cast with as, so a body of any other type reaches the proxy as null.
				m_pxMission.TriggerMission(notification.Body as MissionTriggerVO);
				break;

			case NotiConst.SHOW_UI_MISSION_BOARD:
				// Order matters: the proxy refreshes the urgency mission before refreshUI so the
				// urgency tab reads the current CUR_URGENCY_MISSION, and callbacks are rebound
				// each time the board opens.
				SendNotification(NotiConst.TO_BACK_UI, "missionboard");
				showUI();

				// 测杭幽欣薄
				SendNotification(NotiConst.UPDATE_SEEN_STATE, null);
				m_pxMission.RefreshUrgencyMission();

				refreshUI();
				setEventCallbacks();

				// The mainline tab opens first whenever the proxy has a mainline mission id;
				// otherwise the urgency tab opens.
				if (String.IsNullOrEmpty(m_pxMission.CUR_MAINLINE_MISSION))
					m_ui.ShowTab(TAB_URGENCY_MISSION);
				else
					m_ui.ShowTab(TAB_MAINLINE_MISSION);
				break;

			case NotiConst.UPDATE:
				// The countdowns only tick while the board is shown and not hidden; the cooldown
				// text also needs the help overlay open.
				if (m_isShow && !m_isHide)
				{
					refreshRestUrgencyTime();
					refreshSkipCooldownTime();
				}
				break;

			case NotifyConst.NOTIFY_MISSION_REFRESH_BOARD:
				// These repaint requests are dropped while the board is not shown, so the show
				// path must do a full refreshUI itself.
				if (m_isShow)
					refreshUI();
				break;

			// 塞贡刷新
			case NotiConst.UPDATE_MISSION:
				if (m_isShow)
					refreshUrgencyMission();
				break;

			// 册臂指示
			case NotiConst.INTERFACE_PIC_GUIDE:
				if (m_isShow)
					onReturn();
				break;
		}
	}

	// 岿呻
	public override void OnRegister()
	{
		// initUI runs before initProxy. initProxy is given the mission and profile proxy names
		// that later handlers reach through m_pxMission and m_pxProfile.
		initUI();
		initProxy(ProxyConst.MISSION, ProxyConst.PROFILE);
	}

	// 路
	protected void onReturn()
	{
		// Closes the board and may then send MISSION_PROGRESS twice. The first is sent when
		// CUR_ONLY_MISSION equals the empty string and the bridge is not in a tutorial. The second
		// uses the SP type when a skip was made while the board was open.
		returnUI(NotiConst.UI_RETURN_MISSION_BOARD, true);

		// よ痕挤辉楚
		if (m_pxMission.CUR_ONLY_MISSION == "" && !(Facade.RetrieveProxy(ProxyConst.BRIDGE) as BridgeProxy).IN_TUTORIAL)
			SendNotification(NotiConst.MISSION_PROGRESS, null);
		
		// 茶礼姚樖炭恭
		if (m_isSkip)
		{
			// m_isSkip is cleared here, so each skip produces one SP progress notification on the
			// next close.
			SendNotification(NotiConst.MISSION_PROGRESS, null, UIConstKey.UIPanel.SP);
			m_isSkip = false;
		}
	}

	// 刷新UI
	protected void refreshUI()
	{
		// development::mainline
		MissionBoardVO dvtMainlineMission = null;
		// With no mainline id the VO stays null, which refreshMissionBoard shows as the hint. The
		// reward button is then left in whatever state it last had.
		if (String.IsNullOrEmpty(m_pxMission.CUR_MAINLINE_MISSION))
		{
			dvtMainlineMission = null;
		}
		else
		{
			dvtMainlineMission = m_pxMission.GetMissionById(m_pxMission.CUR_MAINLINE_MISSION);

			// button
			m_ui.GetWidget("btnGetReward").SetButtonEnable(m_pxMission.IsMissionFinish(m_pxMission.CUR_MAINLINE_MISSION));
		}

		// refresh
		refreshMissionBoard(m_ui.GetPanel(TAB_MAINLINE_MISSION), dvtMainlineMission);
		// The urgency tab is repainted too. The trailing onCloseHelp means any full refresh,
		// including the one after a skip, also closes an open help overlay.
		refreshUrgencyMission();

		// 礼森腑
		onCloseHelp();
	}

	// 刷新他按嫉
	protected void refreshUrgencyMission()
	{
		// emergency
		MissionBoardVO dvtEmergencyMission = null;
		BaseContainer panel = null;
		// Same pattern as the mainline tab, using CUR_URGENCY_MISSION and btnGetUrgencyReward.
		if (String.IsNullOrEmpty(m_pxMission.CUR_URGENCY_MISSION))
		{
			dvtEmergencyMission = null;
		}
		else
		{
			dvtEmergencyMission = m_pxMission.GetMissionById(m_pxMission.CUR_URGENCY_MISSION);

			// button
			m_ui.GetWidget("btnGetUrgencyReward").SetButtonEnable(m_pxMission.IsMissionFinish(m_pxMission.CUR_URGENCY_MISSION));
		}
		panel = m_ui.GetPanel(TAB_URGENCY_MISSION);

		// refresh
		refreshMissionBoard(panel, dvtEmergencyMission);

		// left time
		if (dvtEmergencyMission != null)
		{
			// With a current urgency mission, the content is shown and ComingSoon is hidden.
			panel.GetWidget("ComingSoon").SetEnable(false);
		}
		else if (!String.IsNullOrEmpty(m_pxMission.NEXT_URGENCY_MISSION))
		{
			// With no current mission but a next one queued, this hides the hint that
			// refreshMissionBoard just enabled and shows ComingSoon instead. With neither, the
			// hint stays and ComingSoon is hidden.
			panel.GetWidget("hint").SetEnable(false);
			panel.GetWidget("ComingSoon").SetEnable(true);
		}
		else
		{
			panel.GetWidget("hint").SetEnable(true);
			panel.GetWidget("ComingSoon").SetEnable(false);
		}
	}
	
	// 刷新咐势
	protected void refreshMissionBoard(BaseContainer ui, MissionBoardVO mission)
	{
		// A null mission shows only the hint; the status items and reward icons keep their
		// previous contents.
		if (mission == null)
		{
			ui.GetWidget("hint").SetEnable(true);
			ui.GetWidget("MissionContent").SetEnable(false);
			return;
		}

		ui.GetWidget("hint").SetEnable(false);
		ui.GetWidget("MissionContent").SetEnable(true);
		ui.GetWidget("txtMissionName").SetValue(String.Format(Localization.Get("leo_146"/*Development Report */), mission.m_displayName));

		// There are exactly three status widgets, MissionStatusItem1..3. Slots past
		// m_missions.Length are hidden, and sub-missions past the third are never drawn. For
		// example, two sub-missions fill items 1 and 2 and hide item 3.
		for (int i = 0; i < 3; i++)
		{
			var widget = ui.GetWidget<MissionStatusItem>("MissionStatusItem" + (i + 1));
			if (i < mission.m_missions.Length)
			{
				// 刷新姓撑
				widget.SetMission(m_pxMission.GetSubMissionName(mission, i));
				// Boolean sub-missions show only a finished flag and never a progress bar.
				if (m_pxMission.IsBoolSubMission(mission, i))
				{
					widget.SetMissionFinishFlag(m_pxMission.IsSubMissionFinish(mission, i));
					widget.ShowMissionProgress(false);
				}
				else
				{
					bool isComplete = false;
					int aim = m_pxMission.GetProgressMissionAim(mission, i);
					int progress = m_pxMission.GetSubMissionProgress(mission, i);
					// Counted sub-missions are complete when progress reaches the aim, or when the
					// proxy reports them skipped. For example, aim 5 and progress 3 is not
					// complete, so the flag is off and SetProgressMission(3, 5) is shown.
					isComplete = (aim <= progress);
					if (m_pxMission.GetMissionSkip(mission, i))
						isComplete = true;
					if (isComplete)
					{
						widget.SetMissionFinishFlag(true);
						widget.ShowMissionProgress(false);
					}
					else
					{
						widget.SetMissionFinishFlag(false);
						widget.ShowMissionProgress(true);
						widget.SetProgressMission(progress, aim);
					}
				}
			}
			else
			{
				widget.SetHide();
			}
		}

		// There are four reward icon slots, RewardIcon1..4, filled in order from m_rewards and
		// hidden past its length.
		for (int i = 0; i < 4; i++)
		{
			var iconWidget = ui.GetWidget<RewardIcon>("RewardIcon" + (i + 1));
			if (i < mission.m_rewards.Length)
			{
				iconWidget.Show(true);
				iconWidget.SetReward(mission.m_rewards[i]);
			}
			else
			{
				iconWidget.Show(false);
			}
		}
	}

	// 刷新咐势挡鲁绘兜楷
	protected void refreshRestUrgencyTime()
	{
		// The proxy refreshes first on every tick, so the current and next urgency ids are
		// re-evaluated before any time is read.
		m_pxMission.RefreshUrgencyMission();

		MissionBoardVO emergencyMission = null;
		if (!String.IsNullOrEmpty(m_pxMission.CUR_URGENCY_MISSION))
			emergencyMission = m_pxMission.GetMissionById(m_pxMission.CUR_URGENCY_MISSION);

		int hour = 0, minute = 0, second = 0;

		if (emergencyMission != null)
		{
			// The remaining seconds are split into hours, minutes and seconds, and GetTimeString
			// takes them in reverse order (second, minute, hour).
			GameUtils.SecondToTimeFormat((float)m_pxMission.GetUrgencyMissionRestTime(), out hour, out minute, out second);

			string udtTimeString = GameUtils.GetTimeString(second, minute, hour);
			m_ui.GetWidget("txtMissionRestTime").SetValue(udtTimeString);
		}
		else if (!String.IsNullOrEmpty(m_pxMission.NEXT_URGENCY_MISSION))
		{
			// When there is no current urgency mission, the countdown targets the next one and
			// writes to txtNextUrgencyTime. With neither id set, both texts are left unchanged.
			GameUtils.SecondToTimeFormat((float)m_pxMission.GetNextUrgencyMissionRestTime(), out hour, out minute, out second);

			string udtTimeString = GameUtils.GetTimeString(second, minute, hour);
			m_ui.GetWidget("txtNextUrgencyTime").SetValue(udtTimeString);
		}
	}

	// 霹吧窝丢
	protected void setEventCallbacks()
	{
		// The reward and instant buttons are found on m_ui directly; the help buttons below are
		// found per tab panel.
		m_ui.GetWidget("btnGetReward").SetButtonCallback(onGetMainlineReward);
		m_ui.GetWidget("btnGetUrgencyReward").SetButtonCallback(onGetUrgencyReward);

		m_ui.GetWidget("btnInstantUrgency").SetButtonCallback(onInstantUrgency);

		//绰升赢->官册涩绊->pg
		m_ui.GetPanel(TAB_MAINLINE_MISSION).GetWidget("btnHelp1").SetButtonCallback(() => { showHelpInfo(TAB_MAINLINE_MISSION, 0); });
		m_ui.GetPanel(TAB_MAINLINE_MISSION).GetWidget("btnHelp2").SetButtonCallback(() => { showHelpInfo(TAB_MAINLINE_MISSION, 1); });
		m_ui.GetPanel(TAB_MAINLINE_MISSION).GetWidget("btnHelp3").SetButtonCallback(() => { showHelpInfo(TAB_MAINLINE_MISSION, 2); });

		//绊级官册->官册涩绊->pg
		m_ui.GetPanel(TAB_URGENCY_MISSION).GetWidget("btnHelp1").SetButtonCallback(() => { showHelpInfo(TAB_URGENCY_MISSION, 0); });
		m_ui.GetPanel(TAB_URGENCY_MISSION).GetWidget("btnHelp2").SetButtonCallback(() => { showHelpInfo(TAB_URGENCY_MISSION, 1); });
		m_ui.GetPanel(TAB_URGENCY_MISSION).GetWidget("btnHelp3").SetButtonCallback(() => { showHelpInfo(TAB_URGENCY_MISSION, 2); });

		//禄
		m_ui.GetPanel(TAB_MAINLINE_MISSION).GetWidget("btnCloseMissionHelp").SetButtonCallback(onCloseHelp);
		m_ui.GetPanel(TAB_URGENCY_MISSION).GetWidget("btnCloseMissionHelp").SetButtonCallback(onCloseHelp);
	}

	//由示贡实秸涩绊
	protected void showHelpInfo(string tabName, int subMissionIndex)
	{
		//臊眶旅嚎
		m_onMissionHelp = true;

		// m_onMissionHelp was set just before this line. It lets refreshSkipCooldownTime, called
		// below and on every UPDATE, touch the skip widgets.
		m_ui.GetPanel(tabName).GetWidget("MissionHelp").SetEnable(true);
		BaseContainer panel = m_ui.GetPanel(tabName);

		//绊菲鲁本痕
		MissionBoardVO missionVO = null;
		if (tabName == TAB_MAINLINE_MISSION)
		{
			missionVO = m_pxMission.GetMissionById(m_pxMission.CUR_MAINLINE_MISSION);
		}
		else if (tabName == TAB_URGENCY_MISSION)
		{
			missionVO = m_pxMission.GetMissionById(m_pxMission.CUR_URGENCY_MISSION);
		}
		// The sub-mission's m_value acts as its type. It selects both the help content and whether
		// skipping is allowed.
		MissionSubInfo subMissionInfo = missionVO.m_missions[subMissionIndex];
		int type = subMissionInfo.m_value;
		
		//底涩绊
		panel.GetWidget("SpHelp1").SetEnable(false);
		// All thirteen image helps and the text help are hidden first, so only the one chosen
		// below stays visible.
		panel.GetWidget("SpHelp2").SetEnable(false);
		panel.GetWidget("SpHelp3").SetEnable(false);
		panel.GetWidget("SpHelp4").SetEnable(false);
		panel.GetWidget("SpHelp5").SetEnable(false);
		panel.GetWidget("SpHelp6").SetEnable(false);
		panel.GetWidget("SpHelp7").SetEnable(false);
		panel.GetWidget("SpHelp8").SetEnable(false);
		panel.GetWidget("SpHelp9").SetEnable(false);
		panel.GetWidget("SpHelp10").SetEnable(false);
		panel.GetWidget("SpHelp11").SetEnable(false);
		panel.GetWidget("SpHelp12").SetEnable(false);
		panel.GetWidget("SpHelp13").SetEnable(false);
		panel.GetWidget("txtMissionText").SetEnable(false);

		//库根Text涩绊
		string textHelpID = getMissionHelpID(type);
		// Text help takes priority. getMissionImageHelpID is used only when the type has no text
		// key. Across types 0 to 49 the two lookup tables are disjoint, and together they cover
		// every value.
		if (String.IsNullOrEmpty(textHelpID))
		{
			//使眉涩绊
			string imageHelpID = getMissionImageHelpID(type);
			panel.GetWidget(imageHelpID).SetEnable(true);
		}
		else
		{
			panel.GetWidget("txtMissionText").SetEnable(true);
			panel.GetWidget("txtMissionText").SetValue(Localization.Get(textHelpID));
		}

		// 宣佰赢爪菊阀副绊
		bool prcCanSkip = true;
		// Skipping is offered only when all three hold: the language is not "PRC", the proxy
		// allows skipping this type, and the sub-mission is not already finished.
		if (Localization.language == "PRC")
		{
			prcCanSkip = false;
		}
		//副绊
		if (!(m_pxMission.isMissionCanSkip(type)))
			prcCanSkip = false;
		if (m_pxMission.IsSubMissionFinish(missionVO, subMissionIndex))
			prcCanSkip = false;

		if (!prcCanSkip)
		{
			panel.GetWidget("txtSkip").SetEnable(false);
			panel.GetWidget("txtSkipTime").SetEnable(false);
			panel.GetWidget("btnSkipMission").SetEnable(false);
			panel.GetWidget("btnSkipMission").SetButtonCallback(null);
		}
		else
		{
			panel.GetWidget("txtSkip").SetEnable(true);
			panel.GetWidget("txtSkipTime").SetEnable(true);
			panel.GetWidget("btnSkipMission").SetEnable(true);
			// The skip button is made visible but disabled; refreshSkipCooldownTime enables it
			// once the cooldown reaches zero.
			panel.GetWidget("btnSkipMission").SetButtonEnable(false);
			panel.GetWidget("btnSkipMission").SetButtonCallback(
				() =>
				{
					int curSubMissionIndex = subMissionIndex;
					bool isMainline = (tabName == TAB_MAINLINE_MISSION);
					// The proxy marks the sub-mission skipped on the mainline or urgency side,
					// chosen by tab. refreshUI then repaints and closes the overlay, and m_isSkip
					// makes the next onReturn send the SP progress notification.
					m_pxMission.SetSkipCurSubMission(isMainline, curSubMissionIndex);
					refreshUI();
					m_isSkip = true;
				}
			);

			refreshSkipCooldownTime();
		}
	}

	//刷新副础姚樖炭恭聪CD
	protected void refreshSkipCooldownTime()
	{
		// Does nothing unless a help overlay is open.
		if (!m_onMissionHelp)
		{
			return;
		}
		float time = m_pxMission.GetSkipCooldownTime();
		int hour = 0, minute = 0, second = 0;
		GameUtils.SecondToTimeFormat(time, out hour, out minute, out second);
		string udtTimeString = GameUtils.GetTimeString(second, minute, hour);
		// Mathf.Approximately treats a float cooldown near zero as expired. Both tabs' skip
		// widgets are updated regardless of which tab's overlay is open.
		if (UnityEngine.Mathf.Approximately(time, 0.0f))
		{
			m_ui.GetPanel(TAB_MAINLINE_MISSION).GetWidget("txtSkipTime").SetEnable(false);
			m_ui.GetPanel(TAB_MAINLINE_MISSION).GetWidget("btnSkipMission").SetButtonEnable(true);

			m_ui.GetPanel(TAB_URGENCY_MISSION).GetWidget("txtSkipTime").SetEnable(false);
			m_ui.GetPanel(TAB_URGENCY_MISSION).GetWidget("btnSkipMission").SetButtonEnable(true);
		}
		else
		{
			// While cooling down, the skip button stays disabled and both tabs show the remaining
			// time.
			m_ui.GetPanel(TAB_MAINLINE_MISSION).GetWidget("txtSkipTime").SetEnable(true);
			m_ui.GetPanel(TAB_MAINLINE_MISSION).GetWidget("btnSkipMission").SetButtonEnable(false);

			m_ui.GetPanel(TAB_URGENCY_MISSION).GetWidget("txtSkipTime").SetEnable(true);
			m_ui.GetPanel(TAB_URGENCY_MISSION).GetWidget("btnSkipMission").SetButtonEnable(false);

			m_ui.GetPanel(TAB_MAINLINE_MISSION).GetWidget("txtSkipTime").SetValue(udtTimeString);
			m_ui.GetPanel(TAB_URGENCY_MISSION).GetWidget("txtSkipTime").SetValue(udtTimeString);
		}
	}

	//禄
	protected void onCloseHelp()
	{
		// Clears the flag so UPDATE stops refreshing the cooldown, and hides the overlay on both
		// tabs.
		m_onMissionHelp = false;
		m_ui.GetPanel(TAB_MAINLINE_MISSION).GetWidget("MissionHelp").SetEnable(false);
		m_ui.GetPanel(TAB_URGENCY_MISSION).GetWidget("MissionHelp").SetEnable(false);
	}

	// 瓣
	protected void onGetMainlineReward()
	{
		// The board closes first, then the proxy fetches the mainline reward with the MISSP panel
		// key. The urgency variant passes an empty string instead.
		onReturn();
		m_pxMission.FetchMissionReward(m_pxMission.CUR_MAINLINE_MISSION, UIConstKey.UIPanel.MISSP);
	}

	// 瓣
	protected void onGetUrgencyReward()
	{
		onReturn();
		m_pxMission.FetchMissionReward(m_pxMission.CUR_URGENCY_MISSION, "");
	}

	// 槛掸灰叭
	protected void onInstantUrgency()
	{
		// The price comes from the profile proxy's GetTimeCost applied to the seconds left until
		// the next urgency mission. It is shown through the "text_609" format in a message box.
		int gemTaken = m_pxProfile.GetTimeCost(m_pxMission.GetNextUrgencyMissionRestTime());

		SendNotification(UIConstKey.NC.UI_POPUP_MSGBOX,
			new MsgBoxInfo(Localization.Get("text_225"), String.Format(Localization.Get("text_609"), gemTaken),
			() =>
			{
				// 今楷眉痕贸
				SendNotification(NotiConst.MISSION_START_NEXT_URGENCY_MISSION);
			},
			() =>
			{ 
				// Cancelling only closes the message box; only the confirm callback starts the
				// next urgency mission.
				return; 
			},false,false)
		);
	}

	// 赢爪潮钩刘楚
	protected string getMissionHelpID(int type)
	{
		// Returns a localization key for types that have text help, and null for all others.
		// showHelpInfo treats null as the cue to use an image help.
		switch (type)
		{
			case 4:
				return "leo_208";
			case 5:
				return "leo_209";
			case 6:
				return "leo_210";
			case 7:
				return "leo_211";
			case 8:
				return "leo_212";
			case 9:
				return "leo_213";
			case 10:
				return "leo_214";
			case 11:
				return "leo_215";
			case 12:
				return "leo_216";
			case 13:
				return "leo_217";
			case 14:
				return "leo_218";
			case 19:
				return "leo_219";
			case 20:
				return "leo_220";
			case 23:
				return "leo_222";
			case 26:
				return "leo_223";
			case 27:
				return "leo_224";
			case 29:
				return "leo_225";
			case 31:
				return "leo_227";
			case 32:
				return "leo_228";
			case 33:
				return "leo_229";
			case 34:
				return "leo_230";
			case 35:
				return "leo_231";
			case 37:
				return "leo_233";
			case 38:
				return "leo_234";
			case 39:
				return "leo_235";
			case 40:
				return "leo_236";
			case 41:
				return "leo_237";
			case 42:
				return "leo_238";
			case 43:
				return "leo_239";

			case 44:
				return "leo_300";
			case 45:
				return "leo_301";
			case 46:
				return "leo_302";
			case 47:
				return "leo_303";
			case 48:
				return "leo_304";
			case 49:
				return "leo_305";

			default:
				return null;
		}
	}

	// 赢爪潮匙片涩绊
	protected string getMissionImageHelpID(int type)
	{
		// Types 15, 16 and 17 share the SpHelp2 image; every other listed type has its own SpHelp
		// widget, and unlisted types return null.
		switch (type)
		{
			case 15:
			//开贡焊乘宰抚(哎低)
			case 16:
			//急贺崎乘宰抚(哎低)
			case 17:
			//陷贺赏乘宰抚(哎低)
				return "SpHelp2";
			//临钩爆(El Vainita)--舍幔职钩SpHelp1
			case 18:
				return "SpHelp1";
			//晶哈炮寞叭家
			case 21:
				return "SpHelp6";
			//牢茄府憋尔家
			case 22:
				return "SpHelp7";
			//贸揪把瘤(滑客耨库)
			case 24:
				return "SpHelp3";
			//实图找焊
			case 25:
				return "SpHelp4";
			//蜡巢怖扁角鞍
			case 28:
				return "SpHelp5";
			//计距扁
			case 36:
				return "SpHelp8";
			//厉培(哎低)
			case 0:
				return "SpHelp9";
			//厉培案傲(哎低)
			case 30:
				return "SpHelp10";
			//滴
			case 2:
				return "SpHelp11";
			//绊
			case 3:
				return "SpHelp12";
			//雀
			case 1:
				return "SpHelp13";
			default:
				return null;
		}
	}
}
