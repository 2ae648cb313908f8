/*
 * Drives a paged list of sickroom cards. On "11-46" it shows the UI, recomputes the shared
 * CureData ranges, and loads one card per SICKROOM_LIST entry through the onSetSickroom and
 * onReleaseSickroom callbacks. It then shows page 0. The arrow buttons cycle m_currentPage through
 * four pages, and each page change is pushed to every loaded card. Because m_cureData is passed
 * into each card as it is set, it must be refreshed before cards are bound.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Interfaces;
using PureMVC.Patterns;

public class SickroomListMediator : BaseMediator
{
	/// <summary>
	/// Kept within 0..3 by onLeft and onRight, and reset to 0 each time the list opens; it indexes
	/// m_typeTitle.
	/// </summary>
	protected int	m_currentPage;
	/// <summary>
	/// One title key per page; its four entries match the wrap limits in onLeft and onRight and the
	/// four page widgets.
	/// </summary>
	protected string[] m_typeTitle = new string[]{	"text_391",
													"text_392",
													"text_393",
													"text_394" };

	/// <summary>
	/// One instance is reused for every card; RefreshSickroomCureData overwrites its fields in
	/// place.
	/// </summary>
	private CureData m_cureData = new CureData();
	
	/// <summary>
	/// Largest and smallest per-sickroom figures across the counted sickrooms; max fields start at
	/// 0 and min fields at 99999, so a min still at 99999 means no counted sickroom had a nonzero
	/// value for it.
	/// </summary>
	public class CureData
	{
		public int m_maxMaxCureCountValue;
		public int m_maxMinCureCountValue;
		public int m_maxMissCountValue;
		public int m_minMaxCureCountValue;
		public int m_minMinCureCountValue;
		public int m_minMissCountValue;
		public float m_maxWorkTime;
		public float m_minWorkTime;
		public int m_maxCoinIncome;
		public int m_minCoinIncome;
		public int m_maxRpIncome;
		public int m_minRpIncome;
		public int m_sickroomCount;
	}
	
	public SickroomListMediator(GameObject viewComponent) : base("SickroomListUI",viewComponent)
	{
		m_viewObject = viewComponent;
	}

	public override IList<string> ListNotificationInterests ()
	{
		return new List<string>{ 	"11-46",
									"10-03",
									"01-08"};
	}

	public override void HandleNotification (INotification notification)
	{
		string name;

		name = notification.Name;

		if(name == "11-46")
		{
			//显示UI
			SendNotification("25-02", "sickroomlist");
			showUI(true, true);

			// Must run before Load, since onSetSickroom hands m_cureData to each card.
			RefreshSickroomCureData();

			// The item count comes from SICKROOM_LIST, so a card's index maps straight back to
			// that list in every callback below.
			m_ui.GetWidget<Loader>("Container").Load(	m_pxSickroom.SICKROOM_LIST.Count,
														onSetSickroom,
														onReleaseSickroom);
			m_ui.GetWidget("btnArrowL").SetButtonCallback(onLeft);
			m_ui.GetWidget("btnArrowR").SetButtonCallback(onRight);

			// Set after Load so showPage can push page 0 to the cards now in ITEM_LIST.
			m_currentPage = 0;
			showPage(m_currentPage);
		}
		else if(name == "10-03")
		{
			// The notification Type carries a sickroom id; the card is rebuilt only while the list
			// is visible.
			if(m_isShow)
			{
				//刷新科室升级信息
				refreshUpgradeSickroomInfo(notification.Type);
			}
		}
		else if(name == "01-08")
		{
			if(m_isShow)
			{
				//关闭UI
				onBack();
			}
		}
	}

	public override void OnRegister ()
	{
		initUI();

		initProxy(new string[]{"proxy_sickroom", "proxy_ad"});
	}

	protected void onBack()
	{
		returnUI("11-47", true);

		m_pxAd.ShowFullScreenAd();
	}

	/// <summary>
	/// Binds a card to the sickroom at this SICKROOM_LIST position, with its status, data, the
	/// shared cure ranges, the current page and both click handlers.
	/// </summary>
	protected void onSetSickroom(GameObject go, int index)
	{
		SickroomCardItem card = go.GetComponent<SickroomCardItem>();

		string sickroomId = m_pxSickroom.SICKROOM_LIST[index].m_id;
		card.SetSickroom(index,	m_pxSickroom.GetSickroomStatusById(sickroomId),
								m_pxSickroom.GetSickroomById(sickroomId),
								m_cureData);

		card.ShowPage(m_currentPage);

		card.EVENT_CLICK_UPGRADE = onClickUpgrade;
		card.EVENT_CLICK_ICON = onClickSickroomIcon;
	}
	
	/// <summary>
	/// Detaches the handlers so a released card can no longer call into this mediator.
	/// </summary>
	protected void onReleaseSickroom(GameObject go)
	{
		SickroomCardItem card = go.GetComponent<SickroomCardItem>();

		card.EVENT_CLICK_UPGRADE = null;
		card.EVENT_CLICK_ICON = null;
	}

	/// <summary>
	/// Wraps from page 0 to page 3.
	/// </summary>
	protected void onLeft()
	{
		m_currentPage--;
		if(m_currentPage < 0)
			m_currentPage = 3;

		showPage(m_currentPage);
	}

	protected void onRight()
	{
		// Wraps from page 3 back to page 0.
		m_currentPage++;
		if(m_currentPage > 3)
			m_currentPage = 0;

		showPage(m_currentPage);
	}

	/// <summary>
	/// Enables exactly one of page1..page4; page must be 0..3, or m_typeTitle[page] throws.
	/// </summary>
	protected void showPage(int page)
	{
		m_ui.GetWidget("page1").SetEnable(page == 0);
		m_ui.GetWidget("page2").SetEnable(page == 1);
		m_ui.GetWidget("page3").SetEnable(page == 2);
		m_ui.GetWidget("page4").SetEnable(page == 3);
		
		m_ui.GetWidget("txtCurrentType").SetValue(Localization.Get(m_typeTitle[page]));

		m_ui.GetWidget<Loader>("Container").ITEM_LIST.ForEach((obj) =>{
			obj.GetComponent<SickroomCardItem>().ShowPage(page);
		});
	}

	/// <summary>
	/// Cost text is the value rounded to two decimals plus the coin name when unit is 0, else the
	/// gem name; for example, 1234.567 with unit 0 gives "1234.57" plus COIN_NAME. Confirming sends
	/// "06-08" and then "02-04" with the id as Type; cancel does nothing. The click sound plays at
	/// once, whatever the choice.
	/// </summary>
	public void onClickUpgrade(int index)
	{
		string sickroomID = m_pxSickroom.SICKROOM_LIST[index].m_id;

		Price levelUpCost = m_pxSickroom.GetLevelUpCost(sickroomID);
		string cost = Math.Round((float)levelUpCost._value, 2).ToString() + (levelUpCost._unit == 0 ? GameDefines.COIN_NAME : GameDefines.GEM_NAME);

		string msg = string.Format(Localization.Get("leo_033"), cost, m_pxSickroom.GetSickroomById(sickroomID).m_displayName);

		SendNotification(	"11-17",
							new MsgBoxInfo(Localization.Get("text_225"),
											msg,
											()=>{
												SendNotification("06-08", null, sickroomID);
												SendNotification("02-04", null, sickroomID);
											},
											()=>{
											}));

		AudioMgr.SharedInstance.PlayButtonClickSE();
	}

	/// <summary>
	/// All ranges are recomputed, but only the first card whose ITEM_INDEX maps to sickroomId is
	/// rebuilt; if no loaded card matches, no card changes.
	/// </summary>
	protected void refreshUpgradeSickroomInfo(string sickroomId)
	{
		RefreshSickroomCureData();

		foreach(GameObject go in m_ui.GetWidget<Loader>("Container").ITEM_LIST)
		{
			SickroomCardItem card = go.GetComponent<SickroomCardItem>();

			string id = m_pxSickroom.SICKROOM_LIST[card.ITEM_INDEX].m_id;
			if(id == sickroomId)
			{
				card.SetSickroom(	card.ITEM_INDEX,
									m_pxSickroom.GetSickroomStatusById(id),
									m_pxSickroom.GetSickroomById(id),
									m_cureData);
				return;
			}
		}
	}

	public void onClickSickroomIcon(int index)
	{
		string sickroomID = m_pxSickroom.SICKROOM_LIST[index].m_id;

		// Status 0 icons do nothing. Otherwise the list closes through onBack, and "01-08" is sent
		// later through a DelayActionInfo with a 0.02 delay.
		if(m_pxSickroom.GetSickroomStatusById(sickroomID).m_status != 0)
		{
			SendNotification("02-04", null, sickroomID);
			onBack();
			SendNotification("01-07",	new DelayActionInfo(()=>{
															SendNotification("01-08");
														},0.02f));
		}
	}

	/// <summary>
	/// Sickrooms with status 0 or no doctor are skipped. For the rest: avg = (minTime + maxTime) /
	/// 2, patients = workingTime / avg, and mis = round(patients × misdiagnosisRate). Max cure =
	/// round(workingTime / minTime) − mis, and min cure = round(workingTime / maxTime) − mis. For
	/// example, min 10, max 30, working 600 and rate 0.1 give avg 20, patients 30, mis 3, max cure
	/// 57 and min cure 17.
	/// </summary>
	private void RefreshSickroomCureData()
	{
		m_cureData.m_maxMaxCureCountValue = 0;
		m_cureData.m_maxMinCureCountValue = 0;
		m_cureData.m_maxMissCountValue = 0;
		m_cureData.m_maxWorkTime = 0;
		m_cureData.m_maxCoinIncome = 0;
		m_cureData.m_maxRpIncome = 0;
		
		m_cureData.m_minMaxCureCountValue = 99999;
		m_cureData.m_minMinCureCountValue = 99999;
		m_cureData.m_minMissCountValue = 99999;
		m_cureData.m_minWorkTime = 99999;
		m_cureData.m_minCoinIncome = 99999;
		m_cureData.m_minRpIncome = 99999;
		m_cureData.m_sickroomCount = 0;

		foreach(SickroomVO sickroom in m_pxSickroom.SICKROOM_LIST)
		{
			SickroomStatusVO statusVO = m_pxSickroom.GetSickroomStatusById(sickroom.m_id);
			if(statusVO.m_status == 0 || string.IsNullOrEmpty(statusVO.m_doctor))
				continue;
			
			m_cureData.m_sickroomCount++;

			float averagePerPatientTime = (m_pxSickroom.GetPerPatientMinTherapyTime(sickroom.m_id) + m_pxSickroom.GetPerPatientMaxTherapyTime(sickroom.m_id)) * 0.5f;
			float workingTime = m_pxSickroom.GetTheoryWorkingTime(sickroom.m_id);
			
			int misCount = Mathf.RoundToInt(workingTime / averagePerPatientTime * statusVO.m_misdiagnosisRate);
			int maxCureCount = Mathf.RoundToInt(workingTime / m_pxSickroom.GetPerPatientMinTherapyTime(sickroom.m_id)) - misCount;
			int minCureCount = Mathf.RoundToInt(workingTime / m_pxSickroom.GetPerPatientMaxTherapyTime(sickroom.m_id)) - misCount;

			float timeCount = workingTime / averagePerPatientTime;
			// Income and maintenance are rounded separately before subtracting, so the net can
			// differ by one from rounding the difference.
			int totalCoinIncome = Mathf.RoundToInt(m_pxSickroom.GetPerPatientIncome(sickroom.m_id) * timeCount) - Mathf.RoundToInt(statusVO.m_perPatientMaintenanceCost * timeCount);
			int totaRpIncome = Mathf.RoundToInt(m_pxSickroom.GetPerPatientButter(sickroom.m_id) * timeCount);
				
			// Zero results are left out of each range, so they cannot pull a minimum down to 0.
			if(maxCureCount != 0)
			{	
				m_cureData.m_maxMaxCureCountValue = Math.Max(m_cureData.m_maxMaxCureCountValue, maxCureCount);
				m_cureData.m_minMaxCureCountValue = Math.Min(m_cureData.m_minMaxCureCountValue, maxCureCount);
			}
			
			if(minCureCount != 0)
			{	
				m_cureData.m_maxMinCureCountValue = Math.Max(m_cureData.m_maxMinCureCountValue, minCureCount);
				m_cureData.m_minMinCureCountValue = Math.Min(m_cureData.m_minMinCureCountValue, minCureCount);
			}
					
			if(misCount != 0)
			{
				m_cureData.m_maxMissCountValue = Math.Max(m_cureData.m_maxMissCountValue, misCount);
				m_cureData.m_minMissCountValue = Math.Min(m_cureData.m_minMissCountValue, misCount);
			}
					
			if(workingTime != 0)
			{
				m_cureData.m_maxWorkTime = Math.Max(m_cureData.m_maxWorkTime, workingTime);
				m_cureData.m_minWorkTime = Math.Min(m_cureData.m_minWorkTime, workingTime);
			}
			
			if(totalCoinIncome != 0)
			{
				m_cureData.m_maxCoinIncome = Math.Max(m_cureData.m_maxCoinIncome, totalCoinIncome);
				m_cureData.m_minCoinIncome = Math.Min(m_cureData.m_minCoinIncome, totalCoinIncome);
			}
			
			if(totaRpIncome != 0)
			{
				m_cureData.m_maxRpIncome = Math.Max(m_cureData.m_maxRpIncome, totaRpIncome);
				m_cureData.m_minRpIncome = Math.Min(m_cureData.m_minRpIncome, totaRpIncome);
			}
		}
	}
}
