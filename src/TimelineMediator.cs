/*
 * Drives the timeline screen: a scrolling list of story timelines, each row showing a gem reward
 * and up to four linked story nodes, plus a button that opens either a QR scanner or a typed-code
 * input. Scanning takes two steps: onScanStoryNodeFromQRCode sets m_inPreScan and requests the
 * network time, and the "01-23" reply stores m_netTime and opens the scanner or input only while
 * that flag is set. Scanner results arrive through "11-43" and typed codes through "11-87". Both
 * end in processQrCode, which routes story-node, doctor and other codes. setStoryNode fills
 * storyNodeCodeDic so that typed codes can be matched back to encrypted node ids.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using PureMVC.Interfaces;
using DG.Tweening;

public class TimelineMediator : BaseMediator
{
	/// <summary>
	/// Set only by the scan button and cleared by the "01-23" handler. A network-time reply that
	/// arrives with no scan pending updates m_netTime but opens nothing.
	/// </summary>
	protected bool m_inPreScan;
	/// <summary>
	/// Time carried by the last "01-23" reply. It is sent along with story-node and doctor codes,
	/// and stays default(DateTime) until the first reply arrives.
	/// </summary>
	protected DateTime m_netTime;
	/// <summary>
	/// True from opening the code input until its "11-87" completion, so only an input opened by
	/// this screen runs onInputCodeDone.
	/// </summary>
	private bool m_inInputCode;
	/// <summary>
	/// Maps the 8-hex-digit code from GetStoryNodeCode to the encrypted node id. It is filled
	/// lazily as setStoryNode renders nodes, so a typed code matches only nodes already drawn in
	/// the list. Entries are never removed.
	/// </summary>
	private Dictionary<string, string> storyNodeCodeDic = new Dictionary<string,string> ();
	public TimelineMediator(GameObject viewComponent)
		: base(GameConst.NAME_UI_TIMELINE, viewComponent)
	{
		m_viewObject = viewComponent;
	}
	
	public override IList<string> ListNotificationInterests()
	{
		return new List<string>()
		{
			NotifyConst.NOTICE_UI_TIMELINE_INIT,
			"11-75",
			"10-09",
			"10-14",
			"11-43",
			"18-12",
			"11-87",
			"01-23",
			GameConst.NOTICE_LOGIN,
		};
	}
	
	public override void HandleNotification(INotification notification)
	{
		string name = notification.Name;
		switch (name)
		{
		case NotifyConst.NOTICE_UI_TIMELINE_INIT:
		{
			SendNotification(NotifyConst.UNI_NOTICE_NG_ANALY, "timeline");
			showUI();
			// The scan button runs the pre-scan step. The Loader is given one slot per
			// STORY_TIME_LINES entry and calls setItem to fill each row it creates.
			m_ui.GetWidget("btnScanQR").SetButtonCallback(new EventDelegate.Callback (onScanStoryNodeFromQRCode));
			m_ui.GetWidget<Loader>("Container").Load(
			m_pxTimeline.STORY_TIME_LINES.Count,
			setItem,
			null,false,true);
			// With QR available the prefab label stays as is. Otherwise the button is relabelled
			// for typed input, and both the UILocalize key and the text are set so that later
			// relocalization keeps the new label.
			if(GameDefines.CAN_USE_QRCODE)
				break;
			m_ui.GetWidget<Transform>("btnScanQR").Find("Label").GetComponent<UILocalize>().key = "hxf_001";
			m_ui.GetWidget<Transform>("btnScanQR").Find("Label").GetComponent<UILabel>().text = Localization.Get("hxf_001", "输入碎片码");
			break;
		}
		case "11-75":
		{		    
			if(m_isHide)
			    resumeUI();
			break;
		}
		case "10-14":
		{
			if(!m_isShow)
				break;
			refreshTimelineItems();
			break;
		}

		case "11-43":
		{
			// Acts only when the screen is shown but hidden, which is the state the scanner leaves
			// it in. The result is read from m_pxBridge.LAST_QR_TEXT, not from the notification
			// body.
			if (m_isShow && m_isHide)
			{
				resumeUI();
				processQrCode(m_pxBridge.LAST_QR_TEXT);
			}
			break;
		}
		case "10-09":
		{
			if(!m_isShow)
				break;
			refreshTimelineItems();
			break;
		}
		case GameConst.NOTICE_LOGIN:
		{
			// On login, new-node flags are cleared and the screen returns, but only when it is
			// visible and not hidden.
			if (!m_isShow || m_isHide)
				break;
			m_pxTimeline.CleanAllNewStoryNodeFlag ();
			returnUI("11-24");
			break;
		}
		case "18-12":
		{
				if (m_isShow)
				{
					// A Type of "true" only refreshes the rows. Any other Type opens the scanner
					// when QR is enabled and does nothing otherwise.
					if(notification.Type == "true")
					{						
						refreshTimelineItems();
						break;
					}

					if( GameDefines.CAN_USE_QRCODE == false)
					{
						break;
					}
					hideUI();
					SendNotification(NotifyConst.NOTICE_UI_SCAN_QR_SHOW);
				}
				break;
		}
		case "01-23":
		{
			if (!m_isShow)
				break;
			// "11-45" is sent on every reply while shown, even without a pending scan. The body
			// must hold a boxed DateTime, or the cast throws.
			SendNotification("11-45");
			bool isNetTimeOk = notification.Type == "true";
			m_netTime = (DateTime)notification.Body;
			if (!m_inPreScan)
				break;
			// The flag is cleared before branching so that a second time reply cannot open the
			// scanner or input again.
			m_inPreScan = false;
			if (isNetTimeOk)
			{
				if (GameDefines.CAN_USE_QRCODE)
				{
					hideUI();
					SendNotification(NotifyConst.NOTICE_UI_SCAN_QR_SHOW);
					break;
				}
				// Without QR, the screen is frozen and the input widget is passed out with
				// "11-86". m_inInputCode marks the input as this screen's own for the later
				// "11-87".
				freezeUI();
				m_inInputCode = true;
				UIInput codeInput = m_ui.GetWidget<UIInput>("txtCodeInput");
				SendNotification("11-86", codeInput);
				break;
			}
			// When the reported time is not valid, only an error box appears and neither scanner
			// nor input opens.
			SendNotification(NotifyConst.NOTICE_MSGBOX_SHOW, new MsgBoxInfo(Localization.Get("text_225")
			                                                                ,Localization.Get("text_644")));
			break;
		}
		case "11-87":
		{
			// The screen unfreezes on every "11-87", even one this screen did not start.
			unfreezeUI();
			if (!m_inInputCode)
				break;
			m_inInputCode = false;
			onInputCodeDone();
			break;
		}
		}
	}
	
	public override void OnRegister()
	{
		initUI();
		initProxy(
			ProxyConst.PROXY_TIMELINE,
			ProxyConst.PROXY_PROFILE,
			ProxyConst.PROXY_DOCTOR,
			"proxy_sickroom"
			);
		// Both flow flags are reset, so a fresh registration starts with no scan or input pending.
		m_inPreScan = false;
		m_inInputCode = false;
	}
	
	#region Timeline Items
	/// <summary>
	/// Fills one row from STORY_TIME_LINES[index]. Colours depend on m_type: 2 and 3 have their own
	/// pairs and any other value gets the default pair. Rows are refilled in place by
	/// refreshTimelineItems, so every widget state is set on both branches.
	/// </summary>
	protected void setItem(GameObject go, int index)
	{
		List<StoryTimeLineVO> list = m_pxTimeline.STORY_TIME_LINES;
		BaseAutoPanel wCtrl = go.GetComponent<BaseAutoPanel>();
		StoryTimeLineVO stl = list[index];
		switch (stl.m_type)
		{
		case 2:
			wCtrl.GetWidget<UISprite>("background").color = NGUIText.ParseColor ("261144");
			wCtrl.GetWidget<UILabel>("txtTime").color = NGUIText.ParseColor ("01BF92");
			break;
			case 3:
			wCtrl.GetWidget<UISprite>("background").color = NGUIText.ParseColor ("421144");
			wCtrl.GetWidget<UILabel>("txtTime").color = NGUIText.ParseColor ("FF9339");
			break;
		default:
			wCtrl.GetWidget<UISprite>("background").color = NGUIText.ParseColor ("111144");
			wCtrl.GetWidget<UILabel>("txtTime").color = NGUIText.ParseColor ("01BF92");
			break;
		}
		// A fetched reward hides RewardInfo entirely. Otherwise the gem count shows, and the
		// button is enabled only while IsTimelineCanBeFetch holds.
		if (m_pxTimeline.HasTimelineFetched (stl.m_id))
		{
			wCtrl.GetWidget ("RewardInfo").SetEnable (false);
		}
		else
		{
			wCtrl.GetWidget("txtBonusGems").SetValue ("+"+stl.m_gemReward.ToString());
			wCtrl.GetWidget ("RewardInfo").SetEnable (true);
			if (m_pxTimeline.IsTimelineCanBeFetch (stl.m_id))
			{
				wCtrl.GetWidget("txtAlreadyGot").SetEnable(false);
				wCtrl.GetWidget("txtget").SetEnable(true);
				wCtrl.GetWidget("btnGetReward").SetButtonEnable(true);
			}
			else
			{
				wCtrl.GetWidget("txtAlreadyGot").SetEnable(true);
				wCtrl.GetWidget("txtget").SetEnable(false);
				wCtrl.GetWidget("btnGetReward").SetButtonEnable(false);
			}
		}
		// Timelines not yet visible show the "text_112" string in place of their name.
		if (m_pxTimeline.IsTimelineVisiable (stl.m_id))
		{
			wCtrl.GetWidget("txtTime").SetValue((string)stl.m_displayName);
		}
		else
		{
			wCtrl.GetWidget("txtTime").SetValue(Localization.Get("text_112"));
		}
		// There are four fixed slots. With 2 linked nodes, slots 0 and 1 are filled and slots 2
		// and 3 are hidden; linked nodes past the fourth are not shown.
		for (int i = 0; i < 4; i++)
		{
			if (i < stl.m_linkedNodes.Length)
			{
				wCtrl.GetWidget("nodeStory" + i).SetEnable(true);
				setStoryNode(wCtrl,i,stl.m_linkedNodes[i]);				
				if (m_pxTimeline.IsNewStoryNode (stl.m_linkedNodes[i]))
				{
					wCtrl.GetWidget("NEW" + i).SetEnable(true);
				}
				else
				{
					wCtrl.GetWidget("NEW" + i).SetEnable(false);
				}
			}
			else
			{
				wCtrl.GetWidget("nodeStory" + i).SetEnable(false);
				wCtrl.GetWidget("NEW" + i).SetEnable(false);
			}
		}
		// The reward callback is attached only when fetchable, and it captures this row's stl.
		if (m_pxTimeline.IsTimelineCanBeFetch (stl.m_id))
		{
			wCtrl.GetWidget("btnGetReward").SetButtonCallback(()=>{
				m_pxTimeline.FetchTimelineReward(stl.m_id);
			});
		}
	}
	
	/// <summary>
	/// Records the node's typed code, then shows either the unlocked node or the unknown
	/// placeholder. Clicking an unlocked node hides this screen and opens the node screen with its
	/// id.
	/// </summary>
	protected void setStoryNode(BaseAutoPanel widget, int index, string storyNodeId)
	{
		StoryNodeVO snv = m_pxTimeline.GetStoryNodeById (storyNodeId);
		string code = GetStoryNodeCode (storyNodeId);

		if(!storyNodeCodeDic.ContainsKey(code))
		{
			storyNodeCodeDic.Add(code,EncryptTool.Encryptor(storyNodeId));
		}

		if (m_pxTimeline.HasStoryUnlocked (snv.m_id))
		{
			widget.GetWidget("imgUnknowNode" + index).SetEnable(false);
			widget.GetWidget("imgStoryNode" + index).SetEnable(true);
			widget.GetWidget("txtStoryNode" + index).SetEnable(true);
			widget.GetWidget<UI2DSprite>("imgStoryNode" + index).sprite2D = ImageList.Instance.GetImage(snv.GetIconName());
			widget.GetWidget("txtStoryNode" + index).SetValue((string)snv.m_displayName);
			widget.GetWidget("nodeStory" + index).SetButtonCallback(()=>{
				hideUI();
				SendNotification(NotifyConst.NOTICE_UI_STORY_NODE_OPEN,null,snv.m_id);
			});
		}
		else
		{
			// Handlers are cleared because rows are reused. A callback left from an earlier
			// unlocked render would otherwise stay on a locked node.
			widget.GetWidget<UIButton>("nodeStory" + index).onClick.Clear();
			widget.GetWidget("imgUnknowNode" + index).SetEnable(true);
			widget.GetWidget("imgStoryNode" + index).SetEnable(false);
			widget.GetWidget("txtStoryNode" + index).SetEnable(false);
		}
	}
	#endregion

	protected void onScanStoryNodeFromQRCode()
	{
		// Only marks the scan as pending and asks for network time. The actual opening happens in
		// the "01-23" handler.
		m_inPreScan = true;
		SendNotification ("11-44");
		SendNotification ("01-22");
	}
	
	/// <summary>
	/// Refills only the instantiated rows. Row i shows entry i + INDEX_FROM, so with INDEX_FROM 10,
	/// row 0 shows entry 10.
	/// </summary>
	protected void refreshTimelineItems()
	{
		Loader container = m_ui.GetWidget<Loader>("Container");
		List<GameObject> itemList = container.ITEM_LIST;
		for (int i = 0; i < itemList.Count; i++)
		{
			int aimIndex = i + container.INDEX_FROM;
			setItem(itemList[i], aimIndex);
		}
	}
		
	/// <summary>
	/// Null or empty input is ignored and "ERR" shows an error box. Other input depends on
	/// IS_TIMELINE_AVAILABLE. Story-node codes are accepted only while timelines are available and
	/// only once per day, judged by m_lastScanStoryNodeTime. Doctor codes are handled the same way
	/// in both branches, and anything else goes to the welcome screen.
	/// </summary>
	protected void processQrCode(string code)
	{		
		if (string.IsNullOrEmpty(code))
			return;
		if (code == "ERR")
		{
			SendNotification(NotifyConst.NOTICE_MSGBOX_SHOW, new MsgBoxInfo(Localization.Get("text_225")
			                                                                ,Localization.Get("text_342")));
			return;
		}
		if (m_pxTimeline.IS_TIMELINE_AVAILABLE)
		{
			if (GameUtils.IsStoryNodeCode(code))
			{
				if (GameUtils.IsToday(m_pxProfile.PROFILE_VO.m_lastScanStoryNodeTime))
				{
					SendNotification(NotifyConst.NOTICE_MSGBOX_SHOW, new MsgBoxInfo(Localization.Get("text_225")
					                                                                ,Localization.Get("text_338")));
					return;
				}
				SendNotification(NotifyConst.NOTICE_PROCESS_STORY_NODE_CODE, m_netTime, code);
			}
			else if (GameUtils.IsDoctorCode(code))
			{
				processDoctorQrCode();
			}
			else
			{
				SendNotification(NotifyConst.NOTICE_UI_WELCOME_UNI_SHOW, null, code);
			}
		}
		else
		{
			if (GameUtils.IsStoryNodeCode(code))
			{
				SendNotification(NotifyConst.NOTICE_MSGBOX_SHOW, new MsgBoxInfo(Localization.Get("text_225")
				                                                                ,Localization.Get("text_622")));
				return;
			}
			else if (GameUtils.IsDoctorCode(code))
			{
				processDoctorQrCode();
			}
			else
			{
				SendNotification(NotifyConst.NOTICE_UI_WELCOME_UNI_SHOW, null, code);
			}
		}
	}
	
	/// <summary>
	/// CheckIfCanScanFriendsDoctor results 1 to 3 each show a message box. Result 1 includes
	/// ceil(unlocked sickrooms / 4), so 5 sickrooms give 2. Any other result forwards
	/// m_pxBridge.LAST_QR_TEXT, not the processed code, with m_netTime.
	/// </summary>
	protected void processDoctorQrCode()
	{
		int msg = m_pxDoctor.CheckIfCanScanFriendsDoctor();
		if (msg == 1)
		{
			int line = Mathf.CeilToInt(m_pxSickroom.UNLOCKED_SICKROOMS.Count / 4f);
			SendNotification(NotifyConst.NOTICE_MSGBOX_SHOW, new MsgBoxInfo(Localization.Get("text_225"), string.Format(Localization.Get("text_629"), line)));
		}
		else if (msg == 2)
		{
			SendNotification(NotifyConst.NOTICE_MSGBOX_SHOW, new MsgBoxInfo(Localization.Get("text_225"),Localization.Get("text_327")));
		}
		else if (msg == 3)
		{
			SendNotification(NotifyConst.NOTICE_MSGBOX_SHOW, new MsgBoxInfo(Localization.Get("text_225"),Localization.Get("text_328")));
		}
		else
		{
			SendNotification(NotifyConst.NOTICE_PROCESS_DOCTOR_QR_CODE, m_netTime, m_pxBridge.LAST_QR_TEXT);
		}
	}		

	/// <summary>
	/// Looks up the typed label text in storyNodeCodeDic. A match passes the encrypted node id to
	/// processQrCode, and an unknown code is reported as "ERR".
	/// </summary>
	protected void onInputCodeDone()
	{
		string inputCode = m_ui.GetWidget<UIInput>("txtCodeInput").label.text;
		string qrText = "ERR";
		if (storyNodeCodeDic.TryGetValue(inputCode, out qrText))
		{
			processQrCode(qrText);
			return;
		}
		processQrCode("ERR");
	}

	/// <summary>
	/// Hashes the UTF-8 bytes of the encrypted id with MD5. BitConverter then reads the first four
	/// hash bytes as an Int32 in machine byte order, which is printed as 8 uppercase hex digits.
	/// </summary>
	public static string GetStoryNodeCode (string storyNodeId)
	{
		return string.Format("{0:X8}",BitConverter.ToInt32(System.Security.Cryptography.MD5.HashData(System.Text.Encoding.UTF8.GetBytes(EncryptTool.Encryptor(storyNodeId))), 0));
	}
}
