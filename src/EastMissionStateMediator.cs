/*
 * Runs a window with several tabs for east-world missions. It reacts to notifications, picks one
 * of five tabs and fills that tab from proxy data. A mission status body that arrives on "32-07"
 * is routed by its fields to one of three places: the special-patient mini game, a result photo or
 * the summary panel. Button callbacks on each tab send further notifications that lead to the next
 * tab, ending at the gift tab, which draws rewards from queued drop groups. Shared fields such as
 * curMission, curPatient, curResultPic and curDropList carry state between these steps, so later
 * callbacks depend on what earlier steps stored. showWindowType must run before a tab is filled,
 * because it switches the visible tab and records mType, which most handlers check.
 */
using System.Collections;
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;

public class EastMissionStateMediator : BaseMediator
{
	/// <summary>
	/// Hide is the starting value of mType and has no tab. Each other value maps to exactly one tab
	/// name in showWindowType.
	/// </summary>
	protected enum UIType
	{
		Hide,
		MissionState,
		SpecialPatient,
		MissionComplete,
		Gift,
		Result
	}

	protected float fTimeLeast = 0f;

	/// <summary>
	/// Tab names. showWindowType and the panel lookups write these same strings out as literals, so
	/// renaming a tab means changing both places.
	/// </summary>
	protected const string TAB_MISSIONSTATE = "missionState";

	protected const string TAB_PATIENT = "missionPatient";

	protected const string TAB_COMPLETE = "missionComplete";

	protected const string TAB_GIFT = "missionGift";

	protected const string TAB_RESULT = "missionResult";

	/// <summary>
	/// The tab currently shown. The handlers for "01-05", "01-08", "11-17", "11-18" and "01-09" act
	/// only when this matches their tab and the UI is shown.
	/// </summary>
	protected UIType mType = UIType.Hide;

	/// <summary>
	/// Set by several handlers and read later by button callbacks. Only MissionComplete clears it,
	/// so any callback that runs after MissionComplete sees null.
	/// </summary>
	protected EastWorldMissionStatusVO curMission = null;

	/// <summary>
	/// Remaining countdown time. refreshMissionState recomputes it from profile time,
	/// updateMissionTime reduces it, and it is clamped at zero.
	/// </summary>
	protected float fCurLeftTime = 0f;

	/// <summary>
	/// Success percentage returned by GetDoctorValue. It scales the expected cure count, and a
	/// value of 100 or more shows the Burst widget.
	/// </summary>
	protected int iCurSuccessRate = 0;

	/// <summary>
	/// A value of -1 means no game data. Otherwise it is the 0-based position, from 0 to 2, of the
	/// correct cure item among the three choices, so the correct button is curPatientIndex + 1.
	/// </summary>
	private int curPatientIndex = -1;

	/// <summary>
	/// Patient object created by refreshPatient. Whichever path ends the mini game destroys it and
	/// clears this field together with curGameData.
	/// </summary>
	private Patient curPatient;

	private CureItemVO curCureItem;

	/// <summary>
	/// A value of 0 means nothing is chosen. Values 1 to 3 name the selected btnCure button.
	/// </summary>
	private int curSelectItem;

	/// <summary>
	/// Three indices into CureItemList, one per choice button, filled by initPatientGameData.
	/// </summary>
	private int[] curGameData;

	protected EastMissionResultVO curResult;

	/// <summary>
	/// Picture created for a result or pic wall. The btnNext callbacks destroy it and set this
	/// field to null.
	/// </summary>
	protected GameObject curResultPic;

	protected bool bPicWallShow;

	/// <summary>
	/// Event stored after a successful patient cure. It is sent, with the reward type filled in,
	/// only when the last gift of the queue is confirmed.
	/// </summary>
	private EventsInfo curEventsInfo;

	/// <summary>
	/// Non-null only after the Gift1 trigger in setMissionResultUI. While it holds entries, gift
	/// rewards are collected here and sent in one batch when the drop queue empties.
	/// </summary>
	private List<RewardVO> curRewardList;

	/// <summary>
	/// Queue of drop group IDs used as a stack. AddGifts pushes to the end and refreshGift pops the
	/// last entry.
	/// </summary>
	private List<string> curDropList = new List<string>();

	/// <summary>
	/// Drop group of the gift currently shown, kept so that resetGiftReward can draw again from the
	/// same group.
	/// </summary>
	private string curGpID;

	private RewardVO curReward;

	/// <summary>
	/// Set by GiftShowed. The gift btnOk callback does nothing until this is true, and it clears
	/// the flag when it runs.
	/// </summary>
	private bool bGiftShowed;

	/// <summary>
	/// Whether the ad-based redraw has been used for the current gift. refreshGift clears it for
	/// each new gift.
	/// </summary>
	private bool bReseted;

	private const string msResultADD = "+ {0}";

	public EastMissionStateMediator(GameObject viewComponent)
		: base("EastMissionStateUI", viewComponent)
	{
		base.m_viewObject = viewComponent;
	}

	public override IList<string> ListNotificationInterests()
	{
		// PureMVC delivers only the names listed here to HandleNotification, so a new case there
		// also needs its name added to this list.
		return new List<string> {
			"01-05", "32-07", "32-09", "32-11", "32-15", "32-19", "32-23", "33-06", "33-09", "11-57",
			"01-08", "11-17", "11-18", "01-09"
		};
	}

	public override void HandleNotification(INotification notification)
	{
		switch (notification.Name)
		{
		case "01-05":
			// Each call subtracts exactly one second, so the countdown only matches real time if
			// "01-05" arrives once per second while the MissionState tab is shown.
			if (m_isShow && mType == UIType.MissionState)
			{
				updateMissionTime(1f);
			}
			break;
		case "32-07":
		{
			// The body must be an EastWorldMissionStatusVO. A found special patient takes priority
			// over the status check and is passed on to "32-09" with the mission as its body.
			EastWorldMissionStatusVO eastWorldMissionStatusVO = (EastWorldMissionStatusVO)notification.Body;
			if (eastWorldMissionStatusVO.m_bSpecialPtFound)
			{
				curMission = eastWorldMissionStatusVO;
				SendNotification("32-09", eastWorldMissionStatusVO);
			}
			else if (eastWorldMissionStatusVO.m_status == 3)
			{
				showWindowType(UIType.MissionState);
				refreshMissionState(eastWorldMissionStatusVO);
			}
			else
			{
				// Success is decided here to choose a result. The chosen result goes to the photo
				// step on "32-11" only when the proxy says it needs showing; otherwise control
				// skips straight to the summary on "32-23".
				bool isSuccess = m_pxEastWorldMissionProxy.GetMissionResultSuccess(eastWorldMissionStatusVO);
				EastMissionResultVO randomMissionResult = m_pxEastWorldMissionProxy.GetRandomMissionResult(eastWorldMissionStatusVO, isSuccess);
				if (m_pxEastWorldMissionProxy.IsResultNeedToShowed(randomMissionResult))
				{
					curMission = eastWorldMissionStatusVO;
					SendNotification("32-08");
					SendNotification("32-11", randomMissionResult);
				}
				else
				{
					curMission = eastWorldMissionStatusVO;
					SendNotification("32-08");
					SendNotification("32-23", eastWorldMissionStatusVO);
				}
			}
			break;
		}
		case "32-09":
			curMission = (EastWorldMissionStatusVO)notification.Body;
			showWindowType(UIType.SpecialPatient);
			initPatientGameData();
			refreshPatient();
			break;
		case "32-11":
		{
			showWindowType(UIType.MissionComplete);
			// The as-cast sends a null body, or one of any other type, to showClusuResult instead
			// of showMissionPhoto.
			EastMissionResultVO eastMissionResultVO = notification.Body as EastMissionResultVO;
			if (eastMissionResultVO != null)
			{
				showMissionPhoto(eastMissionResultVO);
			}
			else
			{
				showClusuResult();
			}
			break;
		}
		case "32-23":
			showWindowType(UIType.Result);
			setMissionResultUI((EastWorldMissionStatusVO)notification.Body);
			break;
		case "32-15":
			showWindowType(UIType.Gift);
			// The body is an array of drop group IDs. They are appended to the gift queue, and the
			// last one is shown first.
			AddGifts((string[])notification.Body);
			break;
		case "32-19":
			showWindowType(UIType.MissionComplete);
			showPicWall((EastMissionResultVO)notification.Body);
			break;
		case "33-06":
		{
			EastWorldMissionStatusVO eastWorldMissionStatusVO2 = (EastWorldMissionStatusVO)notification.Body;
			// Cure starts at the mission start time plus the car time; for example, 1000 + 300
			// gives 1300.
			m_pxEastWorldMissionProxy.StartCure(eastWorldMissionStatusVO2, eastWorldMissionStatusVO2.m_startTime + eastWorldMissionStatusVO2.m_carTime);
			break;
		}
		case "33-09":
			GiftShowed();
			break;
		case "11-57":
			// Resumes only when hidden, which happens after a doctor avatar tap calls hideUI
			// before sending "11-56".
			if (base.m_isHide)
			{
				resumeUI();
			}
			break;
		case "01-08":
			if (m_isShow && mType == UIType.MissionState)
			{
				returnUI("32-08");
			}
			break;
		case "11-17":
			// refreshPatient's cancel button sends "11-17" with a message box body. Because that
			// name is also listed here, the patient object is hidden while the box is up, and
			// "11-18" shows it again.
			if (m_isShow && mType == UIType.SpecialPatient && curPatient != null)
			{
				curPatient.gameObject.SetActive(value: false);
			}
			break;
		case "11-18":
			if (m_isShow && mType == UIType.SpecialPatient && curPatient != null)
			{
				curPatient.gameObject.SetActive(value: true);
			}
			break;
		case "01-09":
			if (m_isShow && mType == UIType.MissionComplete)
			{
				refreshResultWindowType();
			}
			break;
		}
	}

	public override void OnRegister()
	{
		initUI(false, true);
		initProxy("proxy_profile", "proxy_eastworld_mission", "proxy_doctor", "proxy_sickroom", "proxy_patient_gift", "proxy_ad");
	}

	/// <summary>
	/// When the UI is hidden it is simply shown. Otherwise the notification paired with the
	/// outgoing tab is sent first; Hide sends nothing. The Result tab sends "32-16" here but
	/// "32-24" in MissionComplete.
	/// </summary>
	protected void showWindowType(UIType eType)
	{
		if (!base.m_isShow)
		{
			showUI();
		}
		else
		{
			switch (mType)
			{
			case UIType.MissionState:
				SendNotification("32-08");
				break;
			case UIType.SpecialPatient:
				SendNotification("32-10");
				break;
			case UIType.MissionComplete:
				SendNotification("32-12");
				break;
			case UIType.Gift:
			case UIType.Result:
				SendNotification("32-16");
				break;
			}
		}
		// mType is updated before the tab switch, so handlers that run during ShowTab already see
		// the new tab.
		mType = eType;
		switch (eType)
		{
		case UIType.MissionState:
			m_ui.ShowTab("missionState");
			break;
		case UIType.SpecialPatient:
			m_ui.ShowTab("missionPatient");
			break;
		case UIType.MissionComplete:
			m_ui.ShowTab("missionComplete");
			break;
		case UIType.Gift:
			m_ui.ShowTab("missionGift");
			break;
		case UIType.Result:
			m_ui.ShowTab("missionResult");
			break;
		}
	}

	/// <summary>
	/// The proxy is told the outcome before curMission is cleared. The UI is then returned using
	/// the code for whichever tab is current. Afterwards the patient object and the game data are
	/// dropped, and the result picture is destroyed.
	/// </summary>
	protected void MissionComplete(bool bSuccess)
	{
		if (curMission != null)
		{
			m_pxEastWorldMissionProxy.MissionComplete(curMission, bSuccess);
		}
		switch (mType)
		{
		case UIType.MissionState:
			returnUI("32-08");
			break;
		case UIType.SpecialPatient:
			returnUI("32-10");
			break;
		case UIType.MissionComplete:
			returnUI("32-12");
			break;
		case UIType.Gift:
			returnUI("32-16");
			break;
		case UIType.Result:
			returnUI("32-24");
			break;
		}
		curMission = null;
		if (curPatient != null)
		{
			GameObject.Destroy(curPatient.gameObject);
			curPatient = null;
			curGameData = null;
		}
		if (curResultPic != null)
		{
			GameObject.Destroy(curResultPic.gameObject);
		}
	}

	/// <summary>
	/// Disables both result animators and both gift animators. refreshMissionResult later enables
	/// just the success or the failure animator.
	/// </summary>
	protected void InitUIAnimation()
	{
		m_ui.GetPanel("missionComplete").GetWidget<Animator>("mainTexture_s").enabled = false;
		m_ui.GetPanel("missionComplete").GetWidget<Animator>("mainTexture_f").enabled = false;
		m_ui.GetPanel("missionGift").GetWidget<Animator>("Gift1").enabled = false;
		m_ui.GetPanel("missionGift").GetWidget<Animator>("Gift2").enabled = false;
	}

	/// <summary>
	/// Time left is the total cure time minus the time since the cure started. For example, a total
	/// of 3600 with profile time 10500 and start 10000 gives 3600 - 500 = 3100.
	/// </summary>
	protected void refreshMissionState(EastWorldMissionStatusVO mission)
	{
		curMission = mission;
		double time = m_pxProfile.PROFILE_VO.m_time;
		float totalCureTime = m_pxEastWorldMissionProxy.GetTotalCureTime(mission);
		fCurLeftTime = totalCureTime - (float)(time - mission.m_startCureTime);
		refreshMissionDoctor();
		BaseContainer panel = m_ui.GetPanel("missionState");
		panel.GetWidget<UILabel>("ChoseTitle").text = string.Format(Localization.Get("ew_126"), m_pxEastWorldMissionProxy.GetCityById(mission.m_cityId).m_Name);
		bool bSpecialPtFound = mission.m_bSpecialPtFound;
		panel.GetWidget("btnSpecial").SetEnable(bSpecialPtFound);
		// This callback sends "32-09" with no body.
		panel.GetWidget("btnSpecial").SetButtonCallback(delegate
		{
			SendNotification("32-09");
		});
		// Only the second out value, the success rate, is kept.
		m_pxEastWorldMissionProxy.GetDoctorValue(curMission, out var _, out iCurSuccessRate);
		panel.GetWidget<UILabel>("RateValue").text = $"{iCurSuccessRate}%";
		panel.GetWidget<UILabel>("MaxCureNum").text = string.Format(Localization.Get("ew_149"), m_pxEastWorldMissionProxy.GetMissionCurePatientTargetNum(curMission));
		panel.GetWidget("Burst").SetEnable(iCurSuccessRate >= 100);
		// A zero step redraws the timer, slider and cure count without using up any time.
		updateMissionTime(0f);
	}

	/// <summary>
	/// Progress is 1 minus time left over total time. The expected cures are ceil(target × rate ×
	/// 0.01 × progress); for example, target 20, rate 80 and progress 0.5 give ceil(8.0) = 8. At
	/// zero time left the UI is returned with "32-08".
	/// </summary>
	protected void updateMissionTime(float timeElapse)
	{
		if (curMission != null)
		{
			fCurLeftTime -= timeElapse;
			if (fCurLeftTime < 0f)
			{
				fCurLeftTime = 0f;
			}
			BaseContainer panel = m_ui.GetPanel("missionState");
			GameUtils.SecondToTimeFormat(fCurLeftTime, out var hour, out var min, out var sec);
			string text = GameUtils.GetTimeString(sec, min, hour);
			panel.GetWidget("txtWorkTime").SetValue(string.Format(text));
			UISlider uISlider = panel.GetWidget<UISlider>("progressWorkTime");
			float totalCureTime = m_pxEastWorldMissionProxy.GetTotalCureTime(curMission);
			float num = 1f - fCurLeftTime / totalCureTime;
			uISlider.value = num;
			int num2 = Mathf.CeilToInt((float)(m_pxEastWorldMissionProxy.GetMissionCurePatientTargetNum(curMission) * iCurSuccessRate) * 0.01f * num);
			panel.GetWidget<UILabel>("CureNum").text = string.Format(Localization.Get("ew_150"), num2);
			if (fCurLeftTime <= 0f)
			{
				returnUI("32-08");
			}
		}
	}

	/// <summary>
	/// Slots 1 to 3 show the player's doctors by index into m_doctorInfoStr, with a bounds check
	/// and a null check. Slot 4 shows the NPC doctor. An empty slot shows its nullIcon and hides
	/// the avatar.
	/// </summary>
	protected void refreshMissionDoctor()
	{
		if (curMission == null)
		{
			return;
		}
		BaseContainer panel = m_ui.GetPanel("missionState");
		for (int j = 1; j <= 4; j++)
		{
			// A fresh copy of the index is made on each pass so that each tap closure keeps its
			// own slot rather than the final loop value.
			int index = j - 1;
			bool bHasDoctor = false;
			bHasDoctor = ((j != 4) ? (index < curMission.m_doctorInfoStr.Count && curMission.m_doctorInfoStr[index] != null) : (curMission.m_npcDoctor != null));
			panel.GetWidget("nullIcon" + j).SetEnable(!bHasDoctor);
			DoctorUI widget = m_ui.GetWidget<DoctorUI>("UI2DSpriteDoctor" + j);
			widget.transform.gameObject.SetActive(bHasDoctor);
			if (!bHasDoctor)
			{
				continue;
			}
			DoctorVO drVO = null;
			drVO = ((j != 4) ? m_pxDoctor.GetDoctorById(curMission.m_doctorInfoStr[index]) : curMission.m_npcDoctor);
			widget.SetAvatar(drVO);
			// Only player doctor slots get a tap handler. It hides this UI and sends the doctor
			// along with this mediator's name on "11-56".
			if (j <= 3)
			{
				panel.GetWidget("doctor" + j).SetTriggerCallback(delegate
				{
					if (bHasDoctor && index < 3)
					{
						hideUI();
						SendNotification("11-56", drVO, "EastMissionStateUI");
					}
				});
			}
		}
	}

	/// <summary>
	/// Loads a prefab from Resources under Prefabs/Patient. It returns null if the prefab is
	/// missing or has no Patient component, and in the second case it destroys the new instance so
	/// none is left behind.
	/// </summary>
	protected Patient loadPatient(string patientName)
	{
		GameObject gameObject = Resources.Load<GameObject>($"Prefabs/Patient/{patientName}");
		if (gameObject == null)
		{
			Debug.LogError($"EastMissionStateMadiator  LoadPatientFailed  {patientName}");
			return null;
		}
		GameObject instance = GameObject.Instantiate(gameObject);
		Patient component = instance.GetComponent<Patient>();
		if (component == null)
		{
			Debug.LogError($"EastMissionStateMadiator  GetPatientFailed  {patientName}");
			GameObject.Destroy(instance);
			return null;
		}
		return component;
	}

	/// <summary>
	/// An empty path or a failed load hides the texture widget. The texture is assigned even when
	/// it is null, so an earlier image does not stay attached.
	/// </summary>
	protected void setTexture(UITexture uiTexture, string texturePath)
	{
		Texture texture = null;
		bool flag = !string.IsNullOrEmpty(texturePath);
		if (flag)
		{
			texture = Resources.Load<Texture>(texturePath);
			if (texture == null)
			{
				flag = false;
				Debug.LogWarning($"LoadTextureFailed {texturePath}");
			}
		}
		uiTexture.transform.gameObject.SetActive(flag);
		uiTexture.mainTexture = texture;
	}

	/// <summary>
	/// Turns each unlocked sickroom name into a number by removing "Sickroom" and skips names that
	/// do not parse. It then draws three different entries without replacement, and each number
	/// minus one becomes an index clamped to the CureItemList bounds. With Sickroom1, Sickroom4 and
	/// Sickroom7 and five cure items, the values 0, 3 and 6 become 0, 3 and 4. The method expects
	/// at least three parsed numbers.
	/// </summary>
	protected void initPatientGameData()
	{
		// The index is reset to -1 first, so refreshPatient sees no game until the draw below has
		// finished.
		curPatientIndex = -1;
		curSelectItem = 0;
		List<int> list = new List<int>();
		foreach (string uNLOCKED_SICKROOM in m_pxSickroom.UNLOCKED_SICKROOMS)
		{
			string text = uNLOCKED_SICKROOM.Replace("Sickroom", "");
			int result = 0;
			if (int.TryParse(text, out result))
			{
				list.Add(result);
			}
		}
		curGameData = new int[3];
		for (int i = 0; i < 3; i++)
		{
			int index = Random.Range(0, list.Count);
			curGameData[i] = list[index] - 1;
			if (curGameData[i] < 0)
			{
				curGameData[i] = 0;
			}
			if (curGameData[i] >= m_pxEastWorldMissionProxy.CureItemList.Count)
			{
				curGameData[i] = m_pxEastWorldMissionProxy.CureItemList.Count - 1;
			}
			list.RemoveAt(index);
		}
		// Random.Range with int bounds excludes the upper bound, so the correct position is 0, 1
		// or 2.
		curPatientIndex = Random.Range(0, 3);
	}

	/// <summary>
	/// The patient shown is built from the correct item, curGameData[curPatientIndex], while the
	/// three buttons show all drawn items. If loading fails, the method returns before any button
	/// is wired.
	/// </summary>
	protected void refreshPatient()
	{
		if (curGameData == null || curPatientIndex == -1)
		{
			return;
		}
		BaseContainer panel = m_ui.GetPanel("missionPatient");
		int num = curGameData[curPatientIndex];
		curCureItem = m_pxEastWorldMissionProxy.CureItemList[num];
		string patientPath = curCureItem.m_patientPath;
		curPatient = loadPatient(patientPath);
		if (curPatient == null)
		{
			return;
		}
		// Every child is moved onto the panel's layer, so the whole patient is drawn with the
		// panel.
		curPatient.gameObject.layer = panel.gameObject.layer;
		Transform[] componentsInChildren = curPatient.gameObject.GetComponentsInChildren<Transform>(includeInactive: true);
		foreach (Transform transform in componentsInChildren)
		{
			transform.gameObject.layer = panel.gameObject.layer;
		}
		curPatient.transform.SetParent(panel.transform, worldPositionStays: false);
		curPatient.transform.localPosition = new Vector3(-150f, -250f);
		curPatient.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
		SpriteRenderer[] componentsInChildren2 = curPatient.gameObject.GetComponentsInChildren<SpriteRenderer>(includeInactive: true);
		foreach (SpriteRenderer spriteRenderer in componentsInChildren2)
		{
			// Sprites are turned black here. showPatientResult sets them back to white when the
			// answer is revealed.
			spriteRenderer.color = Color.black;
			spriteRenderer.sortingOrder += 3;
		}
		curPatient.IS_VIP = false;
		curPatient.showVIP = false;
		for (int k = 1; k < 4; k++)
		{
			// Per-pass copy, so each button's callback stores its own 1-based number.
			int index = k;
			panel.GetWidget("btnCure" + k).SetButtonCallback(delegate
			{
				curSelectItem = index;
				refreshItemButton();
			});
			UITexture uiTexture = panel.GetWidget<UITexture>("TextureCure" + k);
			int index2 = curGameData[k - 1];
			CureItemVO cureItemVO = m_pxEastWorldMissionProxy.CureItemList[index2];
			string texturePath = $"Images/VipCure/{cureItemVO.m_curePath}";
			setTexture(uiTexture, texturePath);
			panel.GetWidget<UILabel>("choise" + k).text = cureItemVO.m_cureName;
		}
		// The OK and cancel buttons are shown again and the slider is hidden, undoing the changes
		// PatientCureDone made in an earlier game.
		panel.GetWidget("btnOk").SetEnable(isEnable: true);
		panel.GetWidget("btnCancel").SetEnable(isEnable: true);
		panel.GetWidget("slide2").SetEnable(isEnable: false);
		refreshItemButton();
		string cityId = ((curMission != null) ? curMission.m_cityId : "");
		SendNotification("17-01", new EventsInfo("SpecialPatientShow", cityId));
		panel.GetWidget("btnOk").SetButtonCallback(delegate
		{
			// Nothing happens until an item is chosen. For example, when curPatientIndex is 2,
			// only button 3 counts as a success.
			if (curSelectItem != 0)
			{
				bool bSuccess = curSelectItem == curPatientIndex + 1;
				PatientCureDone(bSuccess);
			}
		});
		panel.GetWidget("btnCancel").SetButtonCallback(delegate
		{
			string msgTitle = Localization.Get("text_225");
			string msgContent = Localization.Get("text_specialPatientGame");
			MsgBoxInfo msgBoxInfo = new MsgBoxInfo(msgTitle, msgContent);
			msgBoxInfo.m_cancelCallback = delegate
			{
			};
			// Confirming gives up the game. The patient is removed, a failure is reported to the
			// proxy, and the UI returns with "32-10" after "32-12" is sent.
			msgBoxInfo.m_okCallback = delegate
			{
				if (curPatient != null)
				{
					GameObject.Destroy(curPatient.gameObject);
					curPatient = null;
					curGameData = null;
				}
				m_pxEastWorldMissionProxy.SpecialPatientGameResult(curMission, bSuccess: false);
				SendNotification("32-12");
				returnUI("32-10");
			};
			SendNotification("11-17", msgBoxInfo);
		});
	}

	/// <summary>
	/// The selected button uses DailyStarBoard for its normal and hover sprites and DHandbookBoard
	/// when pressed, and the other buttons use the reverse. OK is enabled only when a button is
	/// selected.
	/// </summary>
	protected void refreshItemButton()
	{
		BaseContainer panel = m_ui.GetPanel("missionPatient");
		for (int i = 1; i < 4; i++)
		{
			UIButton widget = panel.GetWidget<UIButton>("btnCure" + i);
			widget.normalSprite = ((i == curSelectItem) ? "DailyStarBoard" : "DHandbookBoard");
			widget.hoverSprite = ((i == curSelectItem) ? "DailyStarBoard" : "DHandbookBoard");
			widget.pressedSprite = ((i == curSelectItem) ? "DHandbookBoard" : "DailyStarBoard");
		}
		panel.GetWidget<UIButton>("btnOk").isEnabled = curSelectItem > 0;
	}

	private void PatientCureDone(bool bSuccess)
	{
		BaseContainer panel = m_ui.GetPanel("missionPatient");
		// The choice buttons are hidden and the progress slider is shown, so no second answer can
		// be given while the coroutine runs.
		panel.GetWidget("slide2").SetEnable(isEnable: true);
		panel.GetWidget("btnOk").SetEnable(isEnable: false);
		panel.GetWidget("btnCancel").SetEnable(isEnable: false);
		startCoroutine(_PatientCureDone(bSuccess));
	}

	/// <summary>
	/// Fills the slider over about two seconds and plays the matching effect and sound on the
	/// patient. After a further two seconds it shows the result. A success also stores an event
	/// that the gift flow sends later.
	/// </summary>
	public IEnumerator _PatientCureDone(bool bSuccess)
	{
		AudioClip sc = ResourceCache.Load<AudioClip>("Sounds/Heal4");
		AudioMgr.SharedInstance.PlaySound(sc, 0.5f);
		bool b3sDone = false;
		float fTimeElaspe = 0f;
		UISlider slide = m_ui.GetPanel("missionPatient").GetWidget<UISlider>("slide2");
		// Steps of 0.02 seconds until the elapsed time exceeds 2, which is about 100 steps. The
		// slider value is the elapsed time divided by 2.
		while (!b3sDone)
		{
			yield return new WaitForSeconds(0.02f);
			fTimeElaspe += 0.02f;
			slide.value = fTimeElaspe / 2f;
			if (fTimeElaspe > 2f)
			{
				b3sDone = true;
			}
		}
		string effectPath = ((!bSuccess) ? "TrainingFailEffect" : "TrainingSuccessEffect");
		GameObject effect = ObjectPool.SharedInstance.CreateGO("Prefabs/Effect/" + effectPath, "GameUI");
		// This needs curPatient to still exist, because the effect is parented to it.
		effect.transform.parent = curPatient.transform;
		effect.transform.localRotation = Quaternion.identity;
		effect.transform.localPosition = Vector3.zero;
		effect.transform.localScale = Vector3.one;
		if (bSuccess)
		{
			sc = ResourceCache.Load<AudioClip>("Sounds/Bell3");
			AudioMgr.SharedInstance.PlaySound(sc, 0.65f);
		}
		else
		{
			sc = ResourceCache.Load<AudioClip>("Sounds/kill_spy");
			AudioMgr.SharedInstance.PlaySound(sc, 0.65f);
		}
		yield return new WaitForSeconds(2f);
		showPatientResult(bSuccess);
		if (bSuccess)
		{
			string cityId = ((curMission != null) ? curMission.m_cityId : "");
			curEventsInfo = new EventsInfo("SpecialPatientSuccess", cityId);
		}
	}

	/// <summary>
	/// Result ID 101 is used for a success and 102 for a failure. The pic wall is shown first, and
	/// then the patient is recoloured and moved under mainTexture, so it appears inside the result
	/// panel.
	/// </summary>
	protected void showPatientResult(bool bSuccess)
	{
		int resultID = ((!bSuccess) ? 102 : 101);
		showWindowType(UIType.MissionComplete);
		showPicWall(m_pxEastWorldMissionProxy.GetMissionResultByID(resultID));
		refreshResultWindowType();
		SpriteRenderer[] componentsInChildren = curPatient.gameObject.GetComponentsInChildren<SpriteRenderer>(includeInactive: true);
		foreach (SpriteRenderer spriteRenderer in componentsInChildren)
		{
			spriteRenderer.color = Color.white;
		}
		Transform widget = m_ui.GetPanel("missionComplete").GetWidget<Transform>("mainTexture");
		curPatient.transform.SetParent(widget, worldPositionStays: false);
		curPatient.transform.localPosition = new Vector3(0f, 0f, 1f);
		// When the patient has no StaticItemPopEmoji, the effect keeps whatever parent and
		// transform the pool gave it.
		GameObject gameObject = ObjectPool.SharedInstance.CreateGO(bSuccess ? "Prefabs/Effect/CureGood" : "Prefabs/Effect/CureBad", "GameUI");
		StaticItemPopEmoji componentInChildren = curPatient.GetComponentInChildren<StaticItemPopEmoji>();
		if (componentInChildren != null)
		{
			gameObject.transform.parent = componentInChildren.m_popNode;
			gameObject.transform.localScale = new Vector3(0.7f, 0.7f);
			gameObject.transform.localPosition = new Vector3(0f, 50f, 1f);
		}
		SpriteRenderer[] componentsInChildren2 = gameObject.GetComponentsInChildren<SpriteRenderer>();
		foreach (SpriteRenderer spriteRenderer2 in componentsInChildren2)
		{
			spriteRenderer2.sortingOrder += 4;
		}
		string text = (bSuccess ? "Sounds/MissionCompelet" : "Sounds/Fail");
		AudioClip audioClip = ResourceCache.Load<AudioClip>(text);
		AudioMgr.SharedInstance.PlaySound(audioClip, 0.25f);
		// This sets btnNext's callback again after showPicWall set one. A success sends the cure
		// item's drop group on to the gift tab, while a failure returns the UI. Both outcomes are
		// reported to the proxy.
		setResultButtonCallback(delegate
		{
			if (curPatient != null)
			{
				GameObject.Destroy(curPatient.gameObject);
				curPatient = null;
				curGameData = null;
			}
			if (bSuccess)
			{
				SendNotification("32-15", new string[1] { curCureItem.m_dropGroup });
			}
			else
			{
				returnUI("32-12");
			}
			m_pxEastWorldMissionProxy.SpecialPatientGameResult(curMission, bSuccess);
		});
	}

	/// <summary>
	/// Records the result and sets btnNext to open the summary tab through "32-23" with curMission,
	/// which the "32-07" handler stored.
	/// </summary>
	protected void showMissionPhoto(EastMissionResultVO resultVO)
	{
		if (resultVO == null)
		{
			Debug.LogWarning("EastMissionStateMediator showMissionPhoto Failed");
			return;
		}
		curResult = resultVO;
		refreshMissionResult(resultVO);
		m_pxEastWorldMissionProxy.RecordMissionResult(resultVO);
		setResultButtonCallback(delegate
		{
			if (curResultPic != null)
			{
				GameObject.Destroy(curResultPic);
				curResultPic = null;
			}
			returnUI("32-20");
			if (curMission != null)
			{
				SendNotification("32-23", curMission);
			}
		});
		refreshResultWindowType();
	}

	/// <summary>
	/// On success the rewards array has four entries: coin, butter and two type-7 entries. On
	/// failure it has only coin and butter. setResultReward displays only the first two.
	/// </summary>
	protected void showMissionResult(EastWorldMissionStatusVO mission)
	{
		if (mission == null)
		{
			Debug.LogWarning("EastMissionStateMediator showMissionResult Failed");
			return;
		}
		curMission = mission;
		bool missionResultSuccess = m_pxEastWorldMissionProxy.GetMissionResultSuccess(mission);
		EastMissionResultVO randomMissionResult = m_pxEastWorldMissionProxy.GetRandomMissionResult(mission, missionResultSuccess);
		if (randomMissionResult == null)
		{
			Debug.LogWarning("EastMissionStateMediator showMissionResult Failed");
			return;
		}
		curResult = randomMissionResult;
		refreshMissionResult(randomMissionResult);
		m_pxEastWorldMissionProxy.RecordMissionResult(randomMissionResult);
		RewardVO[] rewards = (missionResultSuccess ? new RewardVO[4] : new RewardVO[2]);
		int rewardNum = m_pxEastWorldMissionProxy.GetRewardNum(mission, RewardVO.TYPE_COIN, missionResultSuccess);
		int rewardNum2 = m_pxEastWorldMissionProxy.GetRewardNum(mission, RewardVO.TYPE_BUTTER, missionResultSuccess);
		rewards[0] = new RewardVO(RewardVO.TYPE_COIN, rewardNum);
		rewards[1] = new RewardVO(RewardVO.TYPE_BUTTER, rewardNum2);
		if (missionResultSuccess)
		{
			string cityName = m_pxEastWorldMissionProxy.GetCityById(curMission.m_cityId).m_Name;
			rewards[2] = new RewardVO(7, 1, string.Format(Localization.Get("ew_138"), cityName));
			rewards[3] = new RewardVO(7, 1, Localization.Get("ew_139"));
		}
		setResultReward(rewards);
		if (!missionResultSuccess)
		{
			EventsInfo eventsInfo = new EventsInfo("EastMissionComplete", "Fail");
			eventsInfo.m_param["cityId"] = curMission.m_cityId;
			eventsInfo.m_param["CoinCount"] = rewardNum.ToString();
			eventsInfo.m_param["ButterCount"] = rewardNum2.ToString();
			SendNotification("17-01", eventsInfo);
		}
		else
		{
			EventsInfo eventsInfo2 = new EventsInfo("EastMissionComplete", "Success");
			eventsInfo2.m_param["cityId"] = curMission.m_cityId;
			eventsInfo2.m_param["CoinCount"] = rewardNum.ToString();
			eventsInfo2.m_param["ButterCount"] = rewardNum2.ToString();
			SendNotification("17-01", eventsInfo2);
		}
		setResultButtonCallback(delegate
		{
			SendNotification("07-02", rewards);
			// The mission level is 1-based; for example, level "2" picks m_RandomDrop[1]. This is
			// read before MissionComplete runs, because MissionComplete clears curMission.
			int num3 = int.Parse(mission.m_missionLevel);
			string text = m_pxEastWorldMissionProxy.GetMissionInfoById(mission.m_missionId).m_RandomDrop[num3 - 1];
			MissionComplete(missionResultSuccess);
			if (missionResultSuccess)
			{
				SendNotification("32-15", new string[1] { text });
			}
		});
		refreshResultWindowType();
	}

	protected void showClusuResult()
	{
		// Uses fixed result ID 28. The drop group gets larger as KilledClusu passes each threshold
		// in the ladder below.
		EastMissionResultVO missionResultByID = m_pxEastWorldMissionProxy.GetMissionResultByID(28);
		if (missionResultByID == null)
		{
			Debug.LogWarning("EastMissionStateMediator showClusuResult Failed");
			return;
		}
		string dropGroupID = "100302";
		// The checks run in ascending order, and each passing check overwrites the one before. For
		// example, 100 kills passes the 10, 35 and 90 checks but not 180, which gives "100803";
		// exactly 10 kills keeps "100302".
		if (m_pxEastWorldMissionProxy.KilledClusu > 10)
		{
			dropGroupID = "100503";
		}
		if (m_pxEastWorldMissionProxy.KilledClusu > 35)
		{
			dropGroupID = "100703";
		}
		if (m_pxEastWorldMissionProxy.KilledClusu > 90)
		{
			dropGroupID = "100803";
		}
		if (m_pxEastWorldMissionProxy.KilledClusu > 180)
		{
			dropGroupID = "100903";
		}
		if (m_pxEastWorldMissionProxy.KilledClusu > 540)
		{
			dropGroupID = "101003";
		}
		// When the result does not need showing, the photo is skipped and the gifts open at once.
		if (!m_pxEastWorldMissionProxy.IsResultNeedToShowed(missionResultByID))
		{
			SendNotification("32-15", new string[1] { dropGroupID });
			return;
		}
		curResult = missionResultByID;
		refreshMissionResult(missionResultByID);
		m_pxEastWorldMissionProxy.RecordMissionResult(missionResultByID);
		setResultButtonCallback(delegate
		{
			if (curResultPic != null)
			{
				GameObject.Destroy(curResultPic);
				curResultPic = null;
			}
			SendNotification("32-15", new string[1] { dropGroupID });
		});
		refreshResultWindowType();
	}

	/// <summary>
	/// Fills the title and text, shows mainTexture and places an optional picture 350 units up at
	/// 0.8 scale. It also hides the down and right parts, and btnNext then returns the UI with
	/// "32-20".
	/// </summary>
	protected void showPicWall(EastMissionResultVO picWall)
	{
		if (picWall == null)
		{
			Debug.LogWarning("EastMissionStateMediator showPicWall Failed");
			return;
		}
		Color titleColor = getColorByString(picWall.m_titleColor);
		setResultTitle(picWall.m_title, titleColor);
		if (picWall.m_context == null)
		{
			setResultText("");
		}
		else
		{
			setResultText(picWall.m_context);
		}
		Transform widget = m_ui.GetPanel("missionComplete").GetWidget<Transform>("mainTexture");
		widget.gameObject.SetActive(value: true);
		if (!string.IsNullOrEmpty(picWall.m_mainTexture))
		{
			curResultPic = GameObject.Instantiate(Resources.Load<GameObject>(picWall.m_mainTexture));
			curResultPic.transform.SetParent(widget, worldPositionStays: false);
			curResultPic.transform.localPosition = new Vector3(0f, 350f);
			curResultPic.transform.localScale = new Vector3(0.8f, 0.8f);
		}
		bPicWallShow = true;
		BaseContainer panel = m_ui.GetPanel("missionComplete");
		panel.GetWidget("down").SetEnable(isEnable: false);
		panel.GetWidget("right").SetEnable(isEnable: false);
		setResultButtonCallback(delegate
		{
			if (curResultPic != null)
			{
				GameObject.Destroy(curResultPic);
				curResultPic = null;
			}
			returnUI("32-20");
		});
	}

	/// <summary>
	/// An empty title hides the label. Color.cyan is the marker that getColorByString returns for
	/// no usable color, so in that case the label keeps its current color.
	/// </summary>
	protected void setResultTitle(string szTitle, Color color)
	{
		UILabel widget = m_ui.GetPanel("missionComplete").GetWidget<UILabel>("lbTitle");
		bool flag = !string.IsNullOrEmpty(szTitle);
		widget.gameObject.SetActive(flag);
		if (flag)
		{
			widget.text = szTitle;
		}
		if (color != Color.cyan)
		{
			widget.color = color;
		}
	}

	/// <summary>
	/// Empty text is still assigned, so older text is cleared, and the label is hidden.
	/// </summary>
	protected void setResultText(string szText)
	{
		UILabel widget = m_ui.GetPanel("missionComplete").GetWidget<UILabel>("lbText");
		widget.text = szText;
		widget.gameObject.SetActive(!string.IsNullOrEmpty(szText));
	}

	/// <summary>
	/// A null array hides both tips widgets. Otherwise slots 1 and 2 take rewards[0] and
	/// rewards[1], so at least two entries are needed. The R variants are used whenever the
	/// orientation is not portrait.
	/// </summary>
	public void setResultReward(RewardVO[] rewards)
	{
		BaseContainer panel = m_ui.GetPanel("missionComplete");
		panel.GetWidget("tipsReward").SetEnable(rewards != null);
		panel.GetWidget("tipsRewardR").SetEnable(rewards != null);
		if (rewards != null)
		{
			for (int i = 1; i <= 2; i++)
			{
				string name = ((GameFacade.Instance.SCREEN_ORIENTATION == SCREEN_ORIENTATION.PORTRAIT) ? $"RewardIcon{i}" : $"RewardIcon{i}R");
				panel.GetWidget<RewardIcon>(name).SetReward(rewards[i - 1]);
			}
		}
	}

	protected void refreshResultWindowType()
	{
		m_ui.GetPanel("missionComplete").GetWidget<UIWidget>("down").transform.gameObject.SetActive(value: false);
		m_ui.GetPanel("missionComplete").GetWidget<UIWidget>("right").transform.gameObject.SetActive(value: false);
	}

	/// <summary>
	/// A result counts as a success when m_resultSuccess is 1. Result type 1 puts the localized
	/// success or failure word in front of the title, for example "ew_127 text-Title". The picture
	/// is parented to the matching animator and is shifted 180 on x for a failure.
	/// </summary>
	protected void refreshMissionResult(EastMissionResultVO resultVO)
	{
		if (resultVO == null)
		{
			Debug.LogWarning("EastMissionStateMediator refreshMissionResult Failed");
			return;
		}
		refreshResultWindowType();
		Color titleColor = getColorByString(resultVO.m_titleColor);
		bool flag = resultVO.m_resultSuccess == 1;
		string text = resultVO.m_title;
		if (resultVO.m_resultType == 1)
		{
			string resultText = (flag ? Localization.Get("ew_127") : Localization.Get("ew_128"));
			text = $"{resultText}-{resultVO.m_title}";
		}
		setResultTitle(text, titleColor);
		if (resultVO.m_context == null)
		{
			setResultText("");
		}
		else
		{
			setResultText(resultVO.m_context);
		}
		string widgetName = ((!flag) ? "mainTexture_f" : "mainTexture_s");
		Animator widget = m_ui.GetPanel("missionComplete").GetWidget<Animator>(widgetName);
		widget.enabled = true;
		if (!string.IsNullOrEmpty(resultVO.m_mainTexture))
		{
			curResultPic = Object.Instantiate(Resources.Load<GameObject>(resultVO.m_mainTexture));
			curResultPic.transform.SetParent(widget.transform, worldPositionStays: false);
			curResultPic.transform.localPosition = (flag ? Vector3.zero : new Vector3(180f, 0f));
			curResultPic.transform.localScale = new Vector3(0.8f, 0.8f);
		}
		string text2 = (flag ? "Sounds/MissionCompelet" : "Sounds/Fail");
		AudioClip audioClip = ResourceCache.Load<AudioClip>(text2);
		AudioMgr.SharedInstance.PlaySound(audioClip, 0.25f);
	}

	/// <summary>
	/// Parses "r,g,b" integers and scales each by 0.0039; for example, "255,128,0" gives roughly
	/// 0.9945, 0.4992 and 0. Parts after the third are ignored. Empty input, fewer than three
	/// parts, or a part that does not parse all return the cyan marker.
	/// </summary>
	protected Color getColorByString(string sColor)
	{
		Color white = Color.cyan;
		if (string.IsNullOrEmpty(sColor))
		{
			return white;
		}
		string[] array = sColor.Split(',');
		if (array.Length < 3)
		{
			return white;
		}
		int[] array2 = new int[3];
		for (int i = 0; i < 3; i++)
		{
			if (!int.TryParse(array[i], out array2[i]))
			{
				Debug.LogWarning("ParseColorFailed " + sColor);
				return white;
			}
		}
		return new Color((float)array2[0] * 0.0039f, (float)array2[1] * 0.0039f, (float)array2[2] * 0.0039f);
	}

	/// <summary>
	/// All result flows share the single btnNext button, so whichever method sets this last decides
	/// what Next does.
	/// </summary>
	protected void setResultButtonCallback(EventDelegate.Callback callback)
	{
		m_ui.GetPanel("missionComplete").GetWidget("btnNext").SetButtonCallback(callback);
	}

	/// <summary>
	/// Null and empty IDs are skipped. The last queued group is shown first, so the queue must hold
	/// at least one entry when this runs.
	/// </summary>
	protected void AddGifts(string[] dropGroups)
	{
		foreach (string text in dropGroups)
		{
			if (!string.IsNullOrEmpty(text))
			{
				curDropList.Add(text);
			}
		}
		refreshGift(curDropList[curDropList.Count - 1]);
	}

	/// <summary>
	/// Pops the last queued entry, which is what both callers pass in. It then clears the redraw
	/// flag and draws a reward. If the draw returns null, curReward keeps its earlier value, even
	/// though the icon is given the null.
	/// </summary>
	protected void refreshGift(string dropGroupID)
	{
		if (string.IsNullOrEmpty(dropGroupID))
		{
			Debug.LogWarning("EastMissionStateMediator refreshGift Failed");
			return;
		}
		resetGift();
		curDropList.RemoveAt(curDropList.Count - 1);
		curGpID = dropGroupID;
		bReseted = false;
		RewardVO finalRandomReward = m_pxPatientGift.GetFinalRandomReward(dropGroupID);
		if (finalRandomReward != null)
		{
			curReward = finalRandomReward;
		}
		BaseContainer panel = m_ui.GetPanel("missionGift");
		RewardIcon widget = panel.GetWidget<RewardIcon>("RewardIcon");
		widget.SetReward(finalRandomReward);
		widget.transform.localScale = new Vector3(2f, 2f);
		widget.transform.localRotation = Quaternion.identity;
		panel.GetWidget("btnOk").SetButtonCallback(delegate
		{
			// Acts only after GiftShowed. Without a collection list each reward is sent on its own
			// at once. With a list, rewards are added and sent together when the queue is empty,
			// and then the UI returns and any stored event is sent.
			if (bGiftShowed)
			{
				bGiftShowed = false;
				if (curRewardList == null || curRewardList.Count == 0)
				{
					SendNotification("07-02", new RewardVO[1] { curReward });
				}
				else
				{
					curRewardList.Add(curReward);
				}
				if (curDropList.Count == 0)
				{
					if (curRewardList != null && curRewardList.Count > 0)
					{
						SendNotification("07-02", curRewardList.ToArray());
						curRewardList.Clear();
						curRewardList = null;
					}
					returnUI("32-16");
					if (curEventsInfo != null)
					{
						curEventsInfo.m_value = curReward.m_rewardType;
						SendNotification("17-01", curEventsInfo);
						curEventsInfo = null;
					}
					curReward = null;
				}
				else
				{
					refreshGift(curDropList[curDropList.Count - 1]);
				}
			}
		});
	}

	/// <summary>
	/// Plays a click sound every time, but enables OK only on the first call after each refreshGift
	/// or redraw. btnAgain appears only if video ads are allowed and no redraw has been used, and
	/// whether it can be pressed follows CanWatchVideoAd.
	/// </summary>
	protected void GiftShowed()
	{
		AudioClip clip = ResourceCache.Load<AudioClip>("Sounds/btn_click");
		AudioMgr.SharedInstance.PlaySound(clip);
		if (!bGiftShowed)
		{
			BaseContainer bc = m_ui.GetPanel("missionGift");
			bc.GetWidget("btnOk").SetEnable(isEnable: true);
			bc.GetWidget<UIButton>("btnOk").isEnabled = true;
			bc.GetWidget("btnAgain").SetEnable(GameChannelMgr.SharedInstance.AllowVideoAD && !bReseted);
			bc.GetWidget("btnAgain").SetButtonEnable(m_pxAd.CanWatchVideoAd(0, showHint: true, "EwAdResetGift"));
			bc.GetWidget("btnAgain").SetButtonCallback(delegate
			{
				m_pxAd.ShowVideoAd(delegate
				{
					bc.GetWidget("btnAgain").SetButtonEnable(isEnable: false);
					resetGiftReward();
				});
			});
			bGiftShowed = true;
			// OK sits right of centre at x 193 when btnAgain is visible, and centred at x 0
			// otherwise.
			if (bc.GetWidget<Transform>("btnAgain").gameObject.activeSelf)
			{
				bc.GetWidget<Transform>("btnOk").transform.localPosition = new Vector3(193f, -415f, 0f);
			}
			else
			{
				bc.GetWidget<Transform>("btnOk").transform.localPosition = new Vector3(0f, -415f, 0f);
			}
		}
	}

	/// <summary>
	/// Allows one redraw per gift from the same group, keeping the old reward if the draw returns
	/// null. Clearing bGiftShowed means the next "33-09" enables OK again.
	/// </summary>
	protected void resetGiftReward()
	{
		if (!string.IsNullOrEmpty(curGpID) && !bReseted)
		{
			RewardVO finalRandomReward = m_pxPatientGift.GetFinalRandomReward(curGpID);
			if (finalRandomReward != null)
			{
				curReward = finalRandomReward;
			}
			resetGift();
			RewardIcon widget = m_ui.GetPanel("missionGift").GetWidget<RewardIcon>("RewardIcon");
			widget.SetReward(curReward);
			widget.transform.localScale = new Vector3(2f, 2f);
			bReseted = true;
			bGiftShowed = false;
		}
	}

	/// <summary>
	/// Requires a GiftLightControl on the panel object. It hides and disables OK and hides btnAgain
	/// until GiftShowed runs.
	/// </summary>
	protected void resetGift()
	{
		BaseContainer panel = m_ui.GetPanel("missionGift");
		panel.gameObject.GetComponent<GiftLightControl>().ResetGift();
		panel.GetWidget("btnOk").SetEnable(isEnable: false);
		panel.GetWidget<UIButton>("btnOk").isEnabled = false;
		panel.GetWidget("btnAgain").SetEnable(isEnable: false);
	}

	/// <summary>
	/// The doctor slots work as in refreshMissionDoctor, and here a failed doctor lookup also shows
	/// the empty icon. Success and reward counts are computed once and shared by the event and the
	/// callbacks. The animation coroutine later reveals btnGift1 for a success or btnOk for a
	/// failure.
	/// </summary>
	protected void setMissionResultUI(EastWorldMissionStatusVO mission)
	{
		if (mission == null)
		{
			Debug.LogWarning("EastMissionStateMediator setMissionResultUI Failed");
			return;
		}
		curMission = mission;
		BaseContainer panel = m_ui.GetPanel("missionResult");
		string cityName = m_pxEastWorldMissionProxy.GetCityById(mission.m_cityId).m_Name;
		panel.GetWidget<UILabel>("cityName").text = cityName;
		for (int i = 1; i <= 4; i++)
		{
			int index = i - 1;
			bool flag = false;
			flag = ((i != 4) ? (index < curMission.m_doctorInfoStr.Count && curMission.m_doctorInfoStr[index] != null) : (curMission.m_npcDoctor != null));
			DoctorUI widget = panel.GetWidget<DoctorUI>("UI2DSpriteDoctor" + i);
			widget.transform.gameObject.SetActive(flag);
			if (flag)
			{
				DoctorVO drVO = null;
				drVO = ((i != 4) ? m_pxDoctor.GetDoctorById(curMission.m_doctorInfoStr[index]) : curMission.m_npcDoctor);
				if (drVO != null)
				{
					widget.SetAvatar(drVO);
				}
				else
				{
					flag = false;
				}
			}
			panel.GetWidget("nullIcon" + i).SetEnable(!flag);
		}
		// These parts stay hidden until the coroutine reveals the ones that apply.
		panel.GetWidget("iconBigSuccess").SetEnable(isEnable: false);
		panel.GetWidget("Tips").SetEnable(isEnable: false);
		panel.GetWidget("lbResult").SetEnable(isEnable: false);
		bool bSuccess = m_pxEastWorldMissionProxy.GetMissionResultSuccess(mission);
		int rCoinCount = m_pxEastWorldMissionProxy.GetRewardNum(mission, RewardVO.TYPE_COIN, bSuccess);
		int rButterCount = m_pxEastWorldMissionProxy.GetRewardNum(mission, RewardVO.TYPE_BUTTER, bSuccess);
		string value = (bSuccess ? "Success" : "Fail");
		EventsInfo param = new EventsInfo("EastMissionComplete", value);
		param.m_param["cityId"] = curMission.m_cityId;
		param.m_param["CoinCount"] = rCoinCount.ToString();
		param.m_param["ButterCount"] = rButterCount.ToString();
		SendNotification("17-01", param);
		panel.GetWidget("btnOk").SetEnable(isEnable: false);
		// Failure path: the coin and butter are sent, and the mission is closed as failed.
		panel.GetWidget("btnOk").SetButtonCallback(delegate
		{
			RewardVO[] rewards = new RewardVO[2]
			{
				new RewardVO(RewardVO.TYPE_COIN, rCoinCount),
				new RewardVO(RewardVO.TYPE_BUTTER, rButterCount)
			};
			SendNotification("07-02", rewards);
			MissionComplete(bSuccess: false);
		});
		panel.GetWidget("btnGift1").SetEnable(isEnable: false);
		// Success path: the collection list is filled, so the gifts that follow are batched
		// together with these rewards. A city level-up adds one more entry.
		panel.GetWidget("Gift1").SetTriggerCallback(delegate
		{
			string key = m_pxEastWorldMissionProxy.GetCityById(mission.m_cityId).m_IconName;
			bool isUpLevel = m_pxEastWorldMissionProxy.IsUpLevel(key);
			curRewardList = new List<RewardVO>();
			curRewardList.Add(new RewardVO(RewardVO.TYPE_COIN, rCoinCount));
			curRewardList.Add(new RewardVO(RewardVO.TYPE_BUTTER, rButterCount));
			curRewardList.Add(new RewardVO(7, 1, string.Format(Localization.Get("ew_138"), cityName)));
			curRewardList.Add(new RewardVO(7, 1, string.Format(Localization.Get("ew_153"), 2)));
			if (isUpLevel)
			{
				curRewardList.Add(new RewardVO(7, 1, string.Format(Localization.Get("ew_152"), cityName)));
			}
			int missionLevel = int.Parse(curMission.m_missionLevel);
			string dropGroup = m_pxEastWorldMissionProxy.GetMissionInfoById(curMission.m_missionId).m_RandomDrop[missionLevel - 1];
			// A big success queues the same drop group twice, which opens two gifts.
			string[] dropGroups = ((!m_pxEastWorldMissionProxy.GetMissionBigSuccess(curMission)) ? new string[1] { dropGroup } : new string[2] { dropGroup, dropGroup });
			// MissionComplete runs after the drop group has been read from curMission and before
			// the gift tab opens.
			MissionComplete(bSuccess: true);
			SendNotification("32-15", dropGroups);
		});
		startCoroutine(_showMissionResultENUM(bSuccess));
	}

	/// <summary>
	/// Sets every block to transparent, then fades in the city and doctors, the result board and
	/// the slider in turn. The coin and butter figures start from the success amounts on both
	/// paths.
	/// </summary>
	public IEnumerator _showMissionResultENUM(bool bSuccess)
	{
		BaseContainer bc = m_ui.GetPanel("missionResult");
		GameObject goCityInfo = bc.GetWidget<Transform>("cityInfo").gameObject;
		GameObject goDoctorList = bc.GetWidget<Transform>("DoctorsList").gameObject;
		GameObject goResultBoard = bc.GetWidget<Transform>("resultBoard").gameObject;
		GameObject goSlide = bc.GetWidget<Transform>("slide2").gameObject;
		GameObject goButton = bc.GetWidget<Transform>(bSuccess ? "btnGift1" : "btnOk").gameObject;
		TweenAlpha.Begin(goCityInfo, 0.01f, 0f);
		TweenAlpha.Begin(goDoctorList, 0.01f, 0f);
		TweenAlpha.Begin(goResultBoard, 0.01f, 0f);
		TweenAlpha.Begin(goSlide, 0.01f, 0f);
		TweenAlpha.Begin(goButton, 0.01f, 0f);
		yield return new WaitForSeconds(0.1f);
		TweenAlpha.Begin(goCityInfo, 0.2f, 1f);
		TweenAlpha.Begin(goDoctorList, 0.2f, 1f);
		yield return new WaitForSeconds(0.3f);
		TweenAlpha.Begin(goResultBoard, 0.3f, 1f);
		yield return new WaitForSeconds(0.1f);
		TweenAlpha.Begin(goSlide, 0.3f, 1f);
		UISlider slide = bc.GetWidget<UISlider>("slide2");
		UILabel txtSlide = bc.GetWidget<UILabel>("slideLabel2");
		UILabel txtCoin = bc.GetWidget<UILabel>("txtCoin");
		UILabel txtButter = bc.GetWidget<UILabel>("txtButter");
		UILabel txtContribution = bc.GetWidget<UILabel>("txtContibution");
		UILabel txtJSWM = bc.GetWidget<UILabel>("txtJSWM");
		UILabel txtResult = bc.GetWidget<UILabel>("lbResult");
		int rCoinCount = m_pxEastWorldMissionProxy.GetRewardNum(curMission, RewardVO.TYPE_COIN, bSuccess: true);
		int rButterCount = m_pxEastWorldMissionProxy.GetRewardNum(curMission, RewardVO.TYPE_BUTTER, bSuccess: true);
		int targetNum = m_pxEastWorldMissionProxy.GetMissionCurePatientTargetNum(curMission);
		int cureNum = m_pxEastWorldMissionProxy.GetMissionCurePatientNum(curMission, bSuccess);
		AudioClip ac = ResourceCache.Load<AudioClip>("Sounds/Di");
		if (bSuccess)
		{
			// Interpolating the constant 0 renders "+ 0".
			txtCoin.text = $"+ {0}";
			txtButter.text = $"+ {0}";
			txtContribution.text = $"+ {0}";
			txtJSWM.text = $"+ {0}";
			int iMax = 100;
			for (int i2 = 0; i2 < iMax; i2++)
			{
				yield return new WaitForSeconds(0.01f);
				// With 100 steps, t runs from 0 to 0.99, so the exact final values are written
				// after the loop.
				float t = (float)i2 * 1f / (float)iMax;
				int curNum = Mathf.FloorToInt((float)cureNum * t);
				if (i2 % 3 == 0)
				{
					AudioMgr.SharedInstance.PlaySound(ac, 0.5f);
				}
				slide.value = t;
				txtSlide.text = $"{curNum} / {targetNum}";
				int curCoin = Mathf.FloorToInt((float)rCoinCount * t);
				int curButter = Mathf.FloorToInt((float)rButterCount * t);
				txtCoin.text = $"+ {curCoin}";
				txtButter.text = $"+ {curButter}";
			}
			txtSlide.text = $"{cureNum} / {targetNum}";
			txtCoin.text = $"+ {rCoinCount}";
			txtButter.text = $"+ {rButterCount}";
			txtContribution.text = $"+ {2}";
			txtJSWM.text = $"+ {1}";
			slide.value = 1f;
			yield return new WaitForSeconds(0.3f);
			txtResult.gameObject.SetActive(value: true);
			txtResult.text = Localization.Get("ew_127");
			txtResult.color = NGUIText.ParseColor("FFFF02");
			AudioClip audioClip = ResourceCache.Load<AudioClip>("Sounds/Bell3");
			AudioMgr.SharedInstance.PlaySound(audioClip, 0.65f);
			yield return new WaitForSeconds(0.3f);
			if (m_pxEastWorldMissionProxy.GetMissionBigSuccess(curMission))
			{
				Component widget = bc.GetWidget<UISprite>("iconBigSuccess");
				widget.gameObject.SetActive(value: true);
				widget.transform.localScale = new Vector3(3f, 3f, 1f);
				// The big success icon shrinks from scale 3 to 1.8048 over 0.1 seconds.
				TweenScale.Begin(widget.gameObject, 0.1f, new Vector3(1.8048f, 1.8048f, 1f));
			}
		}
		else
		{
			txtCoin.text = $"+ {rCoinCount}";
			txtButter.text = $"+ {rButterCount}";
			txtContribution.text = $"+ {3}";
			txtJSWM.text = $"+ {1}";
			int iMax = 30;
			// On failure the slider only reaches the fraction cured over target; for example, 6 of
			// 20 gives 0.3.
			float fTarget = (float)cureNum / (float)targetNum;
			for (int i2 = 0; i2 < iMax; i2++)
			{
				yield return new WaitForSeconds(0.01f);
				float t = (float)i2 * 1f / (float)iMax;
				int curNum = Mathf.FloorToInt((float)cureNum * t);
				if (i2 % 3 == 0)
				{
					AudioMgr.SharedInstance.PlaySound(ac, 0.5f);
				}
				slide.value = t * fTarget;
				txtSlide.text = $"{curNum} / {targetNum}";
			}
			yield return new WaitForSeconds(0.3f);
			txtResult.gameObject.SetActive(value: true);
			txtResult.text = Localization.Get("ew_128");
			txtResult.color = NGUIText.ParseColor("F85757");
			AudioClip audioClip = ResourceCache.Load<AudioClip>("Sounds/kill_spy");
			AudioMgr.SharedInstance.PlaySound(audioClip, 0.65f);
			yield return new WaitForSeconds(0.2f);
			bc.GetWidget("Tips").SetEnable(isEnable: true);
			yield return new WaitForSeconds(0.3f);
			int steps = 30;
			int rCoinF = m_pxEastWorldMissionProxy.GetRewardNum(curMission, RewardVO.TYPE_COIN, bSuccess: false);
			int rButterF = m_pxEastWorldMissionProxy.GetRewardNum(curMission, RewardVO.TYPE_BUTTER, bSuccess: false);
			// Counts down from the success amounts to the failure amounts over 31 steps. For
			// example, 100 success coins and 40 failure coins give 40 + floor(60 × 0.5) = 70 at j
			// = 15.
			for (int j = steps; j >= 0; j--)
			{
				yield return new WaitForSeconds(0.01f);
				float t2 = (float)j * 1f / (float)steps;
				int curCoin2 = rCoinF + Mathf.FloorToInt((float)(rCoinCount - rCoinF) * t2);
				int curButter2 = rButterF + Mathf.FloorToInt((float)(rButterCount - rButterF) * t2);
				txtCoin.text = $"+ {curCoin2}";
				txtButter.text = $"+ {curButter2}";
			}
			txtCoin.text = $"+ {rCoinF}";
			txtButter.text = $"+ {rButterF}";
			txtContribution.text = $"+ {0}";
			txtJSWM.text = $"+ {0}";
		}
		yield return new WaitForSeconds(0.3f);
		// Shows btnGift1 or btnOk, as chosen at the start, and shows lbDouble for a big success.
		goButton.SetActive(value: true);
		bc.GetWidget("lbDouble").SetEnable(m_pxEastWorldMissionProxy.GetMissionBigSuccess(curMission));
		TweenAlpha.Begin(goButton, 0.2f, 1f);
	}

	public void Test()
	{
		// Switches to the Gift tab without queueing or drawing any gift.
		showWindowType(UIType.Gift);
	}
}
