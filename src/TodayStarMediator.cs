/*
 * Shows the daily star screen: it picks a prize image by language, labels both date fields with
 * yesterday's date, and loads five rows, each filled by TodayStarItem.Set1. On login while shown,
 * the screen returns and the ad proxy is asked for a full-screen ad.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Interfaces;

public class TodayStarMediator : BaseMediator {

	public TodayStarMediator(GameObject viewComponent) : base (GameConst.NAME_UI_TODAY_STAR, viewComponent) {
		m_viewObject = viewComponent;
	}
	public override IList<string> ListNotificationInterests()
	{
		return new List<string>()
		{
			NotifyConst.NOTICE_TODAY_STAR_SHOW,
			GameConst.NOTICE_LOGIN
		};
	}
	
	public override void HandleNotification(INotification notification)
	{
		
		string name = notification.Name;
		switch (name)
		{
		case NotifyConst.NOTICE_TODAY_STAR_SHOW:
		{
			SendNotification(NotifyConst.UNI_NOTICE_NG_ANALY, "dailystar");
			
			showUI();
			// "02-12" is sent after showUI and before the widgets are filled.
			SendNotification("02-12");
			SetUI();
			m_ui.ShowTab("Bg");
			break;
		}
		case GameConst.NOTICE_LOGIN:
		{
			if (m_isShow)
				onReturn();
			break;
		}
		}
	}
	
	public override void OnRegister ()
	{
		initUI();
		initProxy(ProxyConst.PROXY_DOCTOR, "proxy_ad");
	}
	
	protected void onReturn()
	{
		returnUI(NotifyConst.NOTICE_TODAY_STAR_RETURN);
		m_pxAd.ShowFullScreenAd();
	}
	private void SetUI()
	{
		// The Chinese check comes first, then a language of "JP", and every other language gets
		// the third image.
		if (LocalizeMgr.SharedInstance.IsChinese)
		{
			m_ui.GetWidget<UITexture>("SpritePrize").mainTexture = ResourceCache.Load<Texture2D>("Images/DailyStar_prize1");
		}
		else if(Localization.language == "JP")
		{
			m_ui.GetWidget<UITexture>("SpritePrize").mainTexture = ResourceCache.Load<Texture2D>("Images/DailyStar_prize2");
		}
		else  
		{
			m_ui.GetWidget<UITexture>("SpritePrize").mainTexture = ResourceCache.Load<Texture2D>("Images/DailyStar_prize3");
		}
		// Uses the local clock, formatted yyyy/M/d, so month and day have no leading zeros.
		DateTime yesterDay = DateTime.Now.AddDays(-1);
		m_ui.GetWidget<UILabel>("txtTime").text = string.Format("{0:yyyy/M/d}", yesterDay);
		m_ui.GetWidget<UILabel>("txtTime2").text = string.Format("{0:yyyy/M/d}", yesterDay);
		// The row count is fixed at five.
		m_ui.GetWidget<Loader>("Container").Load(
			5, onSetToday);
		UIButton btnReturn = m_ui.GetWidget<UIButton>("btnReturn");
		// Clearing first stops repeated shows from stacking handlers. The button switches back to
		// the "Bg" tab rather than closing the screen.
		btnReturn.onClick.Clear();
		btnReturn.onClick.Add(new EventDelegate(()=>{
			AudioMgr.SharedInstance.PlayButtonCancelSE();
			m_ui.ShowTab("Bg");
		}));
	}
	protected void onSetToday(GameObject go, int index)
	{
		go.GetComponent<TodayStarItem>().Set1(index, m_ui);
	}
}
