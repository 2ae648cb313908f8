/*
 * Relays watch-proxy events into game messages: "04-01" and "10-04" run the setup and unlock
 * checks, other notifications lock, unlock or back up the watch save, and "31-01" harvest messages
 * add to coin and can totals. Pending unlock and harvest messages are only shown on "01-05", and
 * not between "13-01" and "13-02", which TutorialMediator sends when a tutorial set starts and
 * ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// 手表功能Mediator
/// </summary>
public class WatchMediator : BaseMediator
{
	public WatchMediator():base ( "mediator_watch" )
	{
		
	}

	public override IList<string> ListNotificationInterests ()
	{
		return new List<string>()
		{
			"04-01",
			"10-04",
			"01-21",
			"11-88",
			"01-05",
			"31-01",
			"13-02",
			"13-01",
			"01-16"
		};
	}

	public override void HandleNotification ( INotification notification )
	{
		switch ( notification.Name )
		{
		case "04-01":
			watchPluginInit ();
			WatchUnlockRoom ();
			break;
		case "10-04":
			WatchUnlockRoom ();
			break;
		case "13-01":
			m_intutorial = true;
			break;
		case "13-02":
			m_intutorial = false;
			break;
		case "11-88":
			m_pxWatch.SetLock ( true );
			break;
		case "01-21":
			m_pxWatch.SetLock ( false );
			break;
		case "01-16":
			m_pxWatch.BackupWatchSave ();
			break;
		case "31-01":
			// A message from the watch: the coins and cans harvested there.
			Dictionary<string, object> msgdata = m_pxWatch.GetMsgDataDict ( notification.Body as WatchMsgVO );
			if ( msgdata != null )
				WatchHarvest ( msgdata );
			break;
		case "01-05":
			// Each second, outside the tutorial, the pending messages show.
			if ( m_intutorial )
				break;
			if ( m_isShowUnlockWatchRoom )
				ShowUnlockWatchRoomOnce ();
			if ( m_hasHarvest )
				ShowHarvestMsg ();
			break;
		}
	}

	/// <summary>
	/// Pending flags and totals filled by WatchUnlockRoom and WatchHarvest, cleared once shown.
	/// </summary>
	private bool m_isShowUnlockWatchRoom;
	private bool m_hasHarvest;
	private int m_harvestCoin;
	private int m_harvestCan;
    private bool m_intutorial;

    private bool m_isOnRequest = false;
    private WatchMsgVO m_requsetVO = null;

	public override void OnRegister ()
	{
		initProxy(new string[]{"proxy_watch", "proxy_map_region", "proxy_bridge", "proxy_sickroom"});
	}

	protected void watchPluginInit()
	{
		m_pxWatch.FirstInit();
	}

	protected void WatchUnlockRoom()
	{
		UnityEngine.Debug.Log ( "current region "+m_pxMapRegion.CUR_MAX_REGION );
		// Only raises the flag; the message box waits for the next "01-05" outside a tutorial and
		// then shows once.
		if ( m_pxWatch.UnlockedWatchHospital(m_pxMapRegion.CUR_MAX_REGION) )
		{
			m_isShowUnlockWatchRoom = true;	
		}
	}
	public void DebugWatchUnlockRoom()
	{
		m_isShowUnlockWatchRoom = true;
	}

	private void ShowMsgboxUnlockWatchRoom()
	{
		MsgBoxInfo info = new MsgBoxInfo ( Localization.Get ( "w_001" ), 
			Localization.Get("w_002"),
			null, null, false, false );
		SendNotification( "11-17", info );
	}

	/// <summary>
	/// Values go through ToString and int.Parse, so the dictionary may hold numbers or numeric
	/// text; neither key, or both zero, changes nothing. Totals add up until shown: 30 coins, then
	/// 20 coins and 5 cans before the next "01-05", give one message with 50 coins and 5 cans.
	/// </summary>
	private void WatchHarvest ( Dictionary< string, object > msgdata )
	{
		UnityEngine.Debug.Log ( "watch 请求开始" );
		int _coin = 0;
		int _can = 0;

		if ( msgdata.ContainsKey ( "coin" ) )
 		{
			_coin = int.Parse( msgdata [ "coin" ].ToString() );
		}
			
		if ( msgdata.ContainsKey ( "can" ) )
		{
			_can = int.Parse ( msgdata [ "can" ].ToString() );
		}
		if ( _coin == 0 && _can == 0 )
		{
			return;
		}
		
		if ( m_hasHarvest )
		{
			m_harvestCan += _can;
			m_harvestCoin += _coin;
		}
		else
		{
			m_harvestCan = _can;
			m_harvestCoin = _coin;
			m_hasHarvest = true;
		}
	}

	/// <summary>
	/// The first entry carries the localized title text with amount 0; can and coin lines are added
	/// only when nonzero, and the totals reset after "07-02" goes out.
	/// </summary>
	private void ShowHarvestMsg ()
	{
		List<RewardVO> _list = new List<RewardVO> ();
		string str = Localization.Get ("w_010");
		_list.Add( new RewardVO ( ( int ) REWARD_EFFECT.OTHER, 0, str ) ); 
		if ( m_harvestCan != 0 )
		{
			_list.Add( new RewardVO ( ( int ) REWARD_EFFECT.CAN, m_harvestCan) ); 
		}
		if ( m_harvestCoin != 0 )
		{
			_list.Add( new RewardVO ( ( int ) REWARD_EFFECT.COIN, m_harvestCoin) ); 
		}

		SendNotification ( "07-02", _list.ToArray () );
		m_harvestCan = 0;
		m_harvestCoin = 0;
		m_hasHarvest = false;
	}




	private void ShowUnlockWatchRoomOnce()
	{
		ShowMsgboxUnlockWatchRoom ();
		m_isShowUnlockWatchRoom = false;
	}
}
