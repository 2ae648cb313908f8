/*
 * Shows and edits the options of a single sickroom, whose id is held in m_sickroomId. "11-07" sets
 * that id, wires the buttons and switches, and draws the panel through refreshUI, which reads the
 * sickroom data and status from the proxy. The handlers change the status object directly
 * (satisfaction and switch flags) and then send notifications. "10-03" or "06-15" carrying the
 * same id redraws the panel. The left and right arrows move to another unlocked sickroom and send
 * "06-15" with its id, which this mediator also receives and uses to redraw itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;

public class SickroomOptionMediator : BaseMediator
{
	/// <summary>
	/// Read by every handler; set by "11-07" and by the left and right arrow handlers.
	/// </summary>
	protected string m_sickroomId;

	public SickroomOptionMediator(GameObject viewComponent) : base("SickroomOptionUI",viewComponent)
	{
		m_viewObject = viewComponent;

	}

	public override IList<string> ListNotificationInterests ()
	{
		return new List<string>{    "11-07",
									"10-03",
									"06-15",
									"06-17",
									"01-08" };
	}

	public override void HandleNotification (INotification notification)
	{
		string name = notification.Name;

		if(name == "11-07")
		{
			SendNotification("25-02", "upgradesickroom");

			// The Type field carries the sickroom id.
			m_sickroomId = notification.Type;
			
			//显示UI
			showUI(true, true);

			m_ui.GetWidget("btnLevelUp").SetButtonCallback(onUpgrade);
			m_ui.GetWidget("switchFlower").SetTriggerCallback(onFlowerSwitchChanged);
			m_ui.GetWidget("switchMusic").SetTriggerCallback(onMusicSwitchChanged);
			m_ui.GetWidget("switchAircondition").SetTriggerCallback(onAirconditionSwitchChanged);
			m_ui.GetWidget("btnClean").SetButtonCallback(onCleanSickroom);
			m_ui.GetWidget("btnRightRoom").SetButtonCallback(onRightSickroom);
			m_ui.GetWidget("btnLeftRoom").SetButtonCallback(onLeftSickroom);

			refreshUI();
		}
		else if(name == "10-03" || name == "06-15")
		{
			//刷新UI
			if(notification.Type == m_sickroomId && m_isShow)
			{
				refreshUI();
			}
		}
		else if(name == "06-17" || name == "01-08")
		{
			// Closes on either notification, whether or not the panel is shown.
			returnUI("11-08", true);
		}
	}

	public override void OnRegister ()
	{
		initUI();

		initProxy(new string[]{"proxy_sickroom", "proxy_doctor", "proxy_save_data", "proxy_hospital", "proxy_sick", "proxy_patient"});
	}

	protected void refreshUI()
	{
		SickroomVO info = m_pxSickroom.GetSickroomById(m_sickroomId);
		SickroomStatusVO statusVO = m_pxSickroom.GetSickroomStatusById(m_sickroomId);
		
		// The level label shows m_level + 1, so level 0 displays as 1.
		m_ui.GetWidget("txtName").SetValue(info.m_displayName + string.Format(Localization.Get("leo_343"), statusVO.m_level + 1));
		
		Facade.RetrieveMediator("mediator_sickroom_" + m_sickroomId);
		
		// Upgrading is allowed only while level is below 4.
		m_ui.GetWidget("btnLevelUp").SetButtonEnable(statusVO.m_level < 4);

		Price cost = m_pxSickroom.GetLevelUpCost(m_sickroomId);

		// A positive cost shows the coin icon for unit 0, otherwise the other icon, with the
		// amount rounded to an integer; a zero or negative cost hides the cost and shows
		// txtLevelMax instead.
		if(cost._value > 0)
		{
			if(cost._unit == 0)
			{
				m_ui.GetWidget("iconLvUpCoin").SetEnable(true);
				m_ui.GetWidget("iconLvUpCan").SetEnable(false);
			}
			else
			{
				m_ui.GetWidget("iconLvUpCoin").SetEnable(false);
				m_ui.GetWidget("iconLvUpCan").SetEnable(true);
			}

			m_ui.GetWidget("txtLevelCost").SetEnable(true);
			m_ui.GetWidget("txtLevelCost").SetValue(Mathf.RoundToInt((float)cost._value).ToString());
			m_ui.GetWidget("txtLevelMax").SetEnable(false);
		}
		else
		{
			m_ui.GetWidget("iconLvUpCoin").SetEnable(false);
			m_ui.GetWidget("iconLvUpCan").SetEnable(false);
			m_ui.GetWidget("txtLevelCost").SetEnable(false);
			m_ui.GetWidget("txtLevelMax").SetEnable(true);
		}
		
		// The bar fraction is satisfaction / maxSatisfaction; for example, 30 of 50 gives 0.6,
		// tweened over 0.15.
		TweenProgress.Begin(m_ui.GetWidget<Transform>("barSatisfaction").gameObject, 0.15f, (float)statusVO.m_satisfaction / (float)info.m_maxSatisfaction);
		TweenNumberLabel.Begin(m_ui.GetWidget<Transform>("txtSatisfaction").gameObject, 0.15f, statusVO.m_satisfaction);

		m_ui.GetWidget("txtInfo").SetValue(string.Format(Localization.Get("text_322"), m_pxSickroom.GetPerPatientMinTherapyTime(info.m_id)));
		// A positive maintenance cost gets a colour tag prefix; otherwise the raw value is
		// formatted.
		if(statusVO.m_perPatientMaintenanceCost > 0)
		{
		m_ui.GetWidget("txtMaintenanceCost").SetValue(string.Format(Localization.Get("leo_047"), "[F86767]" + (statusVO.m_perPatientMaintenanceCost.ToString()), GameDefines.COIN_NAME));
		}
		else
		{
			m_ui.GetWidget("txtMaintenanceCost").SetValue(string.Format(Localization.Get("leo_047"), statusVO.m_perPatientMaintenanceCost, GameDefines.COIN_NAME));
		}
		
		// Shows the original max therapy time, and appends the growth reduction as "(-time)" in
		// another colour only when it is above zero.
		string maxTime = "[BDBEBE]" + GameUtils.GetTimeString((int)m_pxSickroom.GetPerPatientOriginalMaxTherapyTime(info), 0, 0, 0);
		float currentPerPatientMaxTreatTime = m_pxSickroom.GetPerPatientGrowMaxTherapyTime(info, statusVO);
		if(currentPerPatientMaxTreatTime > 0)
		{
			maxTime += string.Format("[3DCF2F](-{0})", GameUtils.GetTimeString(currentPerPatientMaxTreatTime, 0, 0, 0));
		}
        
		m_ui.GetWidget("txtMaxSpeed").SetValue(maxTime);
		
		// Unlock ladder: clean at level 1, flowers at 2, music at 3 and air conditioning at 4.
		// Each unlock hint stays visible while the level is below its threshold.
		m_ui.GetWidget("btnClean").SetEnable(statusVO.m_level >= 1);
		m_ui.GetWidget("switchFlower").SetEnable(statusVO.m_level >= 2);
		m_ui.GetWidget("switchMusic").SetEnable(statusVO.m_level >= 3);
		m_ui.GetWidget("switchAircondition").SetEnable(statusVO.m_level >= 4);

		m_ui.GetWidget("txtUnlockSwitch1").SetEnable(statusVO.m_level < 1);
		m_ui.GetWidget("txtUnlockSwitch2").SetEnable(statusVO.m_level < 2);
		m_ui.GetWidget("txtUnlockSwitch3").SetEnable(statusVO.m_level < 3);
		m_ui.GetWidget("txtUnlockSwitch4").SetEnable(statusVO.m_level < 4);
		
		m_ui.GetWidget("switchFlower").SetValue(statusVO.m_greenPlantsOn);
		m_ui.GetWidget("switchMusic").SetValue(statusVO.m_musicOn);
		m_ui.GetWidget("switchAircondition").SetValue(statusVO.m_airconditionOn);

		SickVO sick = m_pxSick.GetSickById(info.m_sickName);
		PatientVO patient = m_pxPatient.GetPatientById(sick.m_patientID);

		// VIP percent = 100 × vipProbability × satisfaction / maxSatisfaction; for example, 0.2
		// with 30 of 50 gives 12.
		m_ui.GetWidget("txtVIPPrpperty").SetValue(string.Format(Localization.Get("leo_134"), 100.0f * patient.m_vipProbability * statusVO.m_satisfaction / info.m_maxSatisfaction));
	}

	/// <summary>
	/// Does nothing at max satisfaction. Otherwise it adds 1 directly on the status object, floats
	/// a "+1" effect under the clean button, sends "10-12" and a MissionTriggerVO(7,1), and
	/// redraws.
	/// </summary>
	protected void onCleanSickroom()
	{
		SickroomStatusVO statusVO = m_pxSickroom.GetSickroomStatusById(m_sickroomId);
		SickroomVO info = m_pxSickroom.GetSickroomById(m_sickroomId);
		
		if(statusVO.m_satisfaction < info.m_maxSatisfaction)
		{
			statusVO.m_satisfaction += 1;

			GameObject text = ObjectPool.SharedInstance.CreateGO("Prefabs/Effect/AddSatisfaction", "GameUI");
			text.transform.parent = m_ui.GetWidget<Transform>("btnClean");
			text.transform.localPosition = Vector3.zero;
			text.transform.localRotation = Quaternion.identity;
			text.transform.localScale = Vector3.one;
			
			text.GetComponentInChildren<UILabel>().text = Localization.Get("text_358") + " +1";

			SendNotification("10-12");

			SendNotification("22-01", new MissionTriggerVO(7,1));

			refreshUI();
		}
	}

	/// <summary>
	/// The diff is measured around onSatisfactionSwitchChanged, so it only sees satisfaction
	/// changes made synchronously while "06-16" is handled. Gains spawn a "+diff" effect and a coin
	/// label of diff × 5 (diff 3 shows "-15"); drops or no change show nothing.
	/// </summary>
	protected void onFlowerSwitchChanged()
	{
		SickroomStatusVO statusVO = m_pxSickroom.GetSickroomStatusById(m_sickroomId);
		int originalValue = statusVO.m_satisfaction;

		onSatisfactionSwitchChanged();

		int diff = statusVO.m_satisfaction - originalValue;
		
		if(diff > 0)
		{
			GameObject text = ObjectPool.SharedInstance.CreateGO("Prefabs/Effect/AddSatisfaction", "GameUI");
			text.transform.parent = m_ui.GetWidget<Transform>("switchFlower");
			text.transform.localPosition = Vector3.zero;
			text.transform.localRotation = Quaternion.identity;
			text.transform.localScale = Vector3.one;
			
			text.GetComponentInChildren<UILabel>().text = Localization.Get("满意度") + " +" + diff;

			GameObject reduceCoin = ObjectPool.SharedInstance.CreateGO("Prefabs/Effect/ReduceCoin", "GameUI");
			reduceCoin.transform.parent = m_ui.GetWidget<Transform>("switchFlower");
			reduceCoin.transform.localPosition = Vector3.zero;
			reduceCoin.transform.localRotation = Quaternion.identity;
			reduceCoin.transform.localScale = Vector3.one;
			
			reduceCoin.GetComponentInChildren<UILabel>().text = "-" + Mathf.FloorToInt(diff * 5).ToString() + GameDefines.COIN_NAME;
		}
	}

	/// <summary>
	/// Same flow as the flower switch, with the effects parented to the music switch.
	/// </summary>
	protected void onMusicSwitchChanged()
	{
		SickroomStatusVO statusVO = m_pxSickroom.GetSickroomStatusById(m_sickroomId);
		int originalValue = statusVO.m_satisfaction;

		onSatisfactionSwitchChanged();

		int diff = statusVO.m_satisfaction - originalValue;

		if(diff > 0)
		{
			GameObject text = ObjectPool.SharedInstance.CreateGO("Prefabs/Effect/AddSatisfaction", "GameUI");
			text.transform.parent = m_ui.GetWidget<Transform>("switchMusic");
			text.transform.localPosition = Vector3.zero;
			text.transform.localRotation = Quaternion.identity;
			text.transform.localScale = Vector3.one;
			
			text.GetComponentInChildren<UILabel>().text = Localization.Get("满意度") + " +" + diff;

			GameObject reduceCoin = ObjectPool.SharedInstance.CreateGO("Prefabs/Effect/ReduceCoin", "GameUI");
			reduceCoin.transform.parent = m_ui.GetWidget<Transform>("switchMusic");
			reduceCoin.transform.localPosition = Vector3.zero;
			reduceCoin.transform.localRotation = Quaternion.identity;
			reduceCoin.transform.localScale = Vector3.one;
			
			reduceCoin.GetComponentInChildren<UILabel>().text = "-" + Mathf.FloorToInt(diff * 5).ToString() + GameDefines.COIN_NAME;
		}
	}

	/// <summary>
	/// Same flow as the flower switch, with the effects parented to the air-conditioning switch.
	/// </summary>
	protected void onAirconditionSwitchChanged()
	{
		SickroomStatusVO statusVO = m_pxSickroom.GetSickroomStatusById(m_sickroomId);
		int originalValue = statusVO.m_satisfaction;

		onSatisfactionSwitchChanged();

		int diff = statusVO.m_satisfaction - originalValue;

		if(diff > 0)
		{
			GameObject text = ObjectPool.SharedInstance.CreateGO("Prefabs/Effect/AddSatisfaction", "GameUI");
			text.transform.parent = m_ui.GetWidget<Transform>("switchAircondition");
			text.transform.localPosition = Vector3.zero;
			text.transform.localRotation = Quaternion.identity;
			text.transform.localScale = Vector3.one;
			
			text.GetComponentInChildren<UILabel>().text = Localization.Get("text_358") + " +" + diff;

			GameObject reduceCoin = ObjectPool.SharedInstance.CreateGO("Prefabs/Effect/ReduceCoin", "GameUI");
			reduceCoin.transform.parent = m_ui.GetWidget<Transform>("switchAircondition");
			reduceCoin.transform.localPosition = Vector3.zero;
			reduceCoin.transform.localRotation = Quaternion.identity;
			reduceCoin.transform.localScale = Vector3.one;
			
			reduceCoin.GetComponentInChildren<UILabel>().text = "-" + Mathf.FloorToInt(diff * 5).ToString() + GameDefines.COIN_NAME;
		}
	}

	/// <summary>
	/// Copies all three toggle states, not only the changed one, so any switch handler syncs the
	/// whole set before "06-16" is sent.
	/// </summary>
	protected void onSatisfactionSwitchChanged()
	{
		SickroomStatusVO statusVO = m_pxSickroom.GetSickroomStatusById(m_sickroomId);

		statusVO.m_greenPlantsOn =  m_ui.GetWidget("switchFlower").GetToggleValue();
		statusVO.m_musicOn = m_ui.GetWidget("switchMusic").GetToggleValue();
		statusVO.m_airconditionOn = m_ui.GetWidget("switchAircondition").GetToggleValue();
		
		SendNotification("06-16", null, m_sickroomId);
	}

	/// <summary>
	/// Only sends the request; the panel redraws when a "10-03" or "06-15" with this id arrives.
	/// </summary>
	protected void onUpgrade()
	{
		SendNotification("06-08", null, m_sickroomId);
	}

	/// <summary>
	/// Starts from the hospital's CURRENT_SICKROOM rather than m_sickroomId. It steps backward with
	/// wrap-around until a sickroom's status is 3 or 4; for example, in [a,b,c] starting at a, the
	/// first step wraps to c. An id not in the list gives IndexOf −1, which also wraps to the last
	/// entry.
	/// </summary>
	protected void onLeftSickroom()
	{
		List<string> unlockSickrooms = m_pxSickroom.UNLOCKED_SICKROOMS;
		int currentIndex = unlockSickrooms.IndexOf(m_pxHospital.CURRENT_SICKROOM);
		
		SickroomStatusVO statusVO = null;
		
		do
		{
			currentIndex--;
			if(currentIndex < 0)
				currentIndex = unlockSickrooms.Count - 1;
			
			m_sickroomId = unlockSickrooms[currentIndex];
			statusVO = m_pxSickroom.GetSickroomStatusById(m_sickroomId);
		}
		while(statusVO.m_status != 3 && statusVO.m_status != 4);
		
		SendNotification("02-04", null, m_sickroomId);
		// This "06-15" carries the new m_sickroomId, so this mediator's own handler redraws the
		// panel if it is shown.
		SendNotification("06-15", null, m_sickroomId);
	}
	
	/// <summary>
	/// Mirror of onLeftSickroom, stepping forward and wrapping past the end to index 0; an id not
	/// in the list starts at index 0.
	/// </summary>
	protected void onRightSickroom()
	{
		List<string> unlockSickrooms = m_pxSickroom.UNLOCKED_SICKROOMS;
		int currentIndex = unlockSickrooms.IndexOf(m_pxHospital.CURRENT_SICKROOM);
		
		SickroomStatusVO statusVO = null;
		
		do
		{
			currentIndex++;
			if(currentIndex >= unlockSickrooms.Count)
				currentIndex = 0;
			
			m_sickroomId = unlockSickrooms[currentIndex];
			statusVO = m_pxSickroom.GetSickroomStatusById(m_sickroomId);
		}
		while(statusVO.m_status != 3 && statusVO.m_status != 4);
		
		SendNotification("02-04", null, m_sickroomId);
		SendNotification("06-15", null, m_sickroomId);
	}
}
