/*
 * Drives a phone-number SMS verification dialog that answers a login SDK's request. The
 * constructor hands SMSLoginProcessDel to the login manager, which stores the SDK callback in
 * onBind. The dialog later reports through that callback: Ok with login data after a code is
 * entered, Cancel when it is closed, or Failed when sending a code fails. Showing the dialog
 * resets its inputs and fills the zone-code list. The get-code button starts a 60-step cooldown
 * that a recurring notification counts down, and send failures appear as a fading message chosen
 * by error code.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PELTARO;
using Newtonsoft.Json;
using PureMVC.Interfaces;
using UnityEngine;

public class SMSVerifyMediator : BaseMediator
{
	public const float HINT_FADE_OUT_TIME = 3f;
	protected string m_zoneCode;
	protected string m_phoneNumber;
	/// <summary>
	/// Steps left before another code can be requested; 0 means the get-code button is enabled.
	/// onGetCode sets it to 60, and each "01-05" notification lowers it by one while the dialog is
	/// shown.
	/// </summary>
	protected int m_getCodeCooldown;
	
	protected bool m_waittingUploading;
	/// <summary>
	/// Data returned by a successful code request. Verify writes the typed code into it as the
	/// token and turns it into login data, so it must be set before Verify runs; the Verify button
	/// stays disabled until then.
	/// </summary>
	protected CISSMSVerificationResult m_verificationResultData;

	public SMSVerifyMediator(GameObject viewComponent) : base("mediator_sms_verify", viewComponent)
	{
		m_viewObject = viewComponent;
		// Whenever the login flow calls this delegate, the callback it passes replaces onBind.
		LoginManager.LoginImplV1.SMSLoginProcessDel = SMSLoginProcessDel;
	}

	public override IList<string> ListNotificationInterests()
	{
		return new List<string>
		{
			"11-118", "01-08", "01-05", "30-08", "30-09", "04-01"
		};
	}

	public override void HandleNotification(INotification notification)
	{
		switch (notification.Name)
		{
			case "04-01":
				this.m_pxSaverSync.InitLogin();
				break;
			case "11-118":
				SendNotification("11-99", null, "SettingsUI");
				showUI(true, true);
				refreshUI();
				break;
			case "01-08":
				// While a cooldown is running the back action is ignored, so the dialog cannot be
				// closed this way until the count reaches 0.
				if (m_getCodeCooldown != 0)
					break;
				returnUI("11-119");
				// Close reports Cancel to the SDK before the dialog is returned.
				Close();
				SendNotification("11-98", null, "SettingsUI");
				m_ui.GetWidget<UIScrollablePopupList>("CountryCodeList").Close();
				break;
			case "01-05":
				// Each such notification lowers the cooldown by one and redraws the button, so
				// starting from 60 it takes 60 notifications to re-enable it.
				if (m_isShow && m_getCodeCooldown > 0)
				{
					m_getCodeCooldown--;
					refreshCooldown();
				}
				break;
			case "30-09":
				if (m_isShow)
				{
					GetCountryCode((codes) => {

						refreshSuportedZones(codes);
					});
				}
				break;
			case "30-08":
				if (m_isShow)
				{
					// Type carries success as the string "true", and Body is the JSON error text
					// that onSMSCodeSendFeedback parses.
					onSMSCodeSendFeedback(notification.Type == "true", notification.Body as string);
				}
				break;
		}
	}

	public override void OnRegister()
	{
		initUI(false, true);
		initProxy("proxy_saver_sync");

		CISSMS.Init ();
	}

	//------------------------------------------------------------------
	protected void refreshUI()
	{
		m_ui.GetWidget("btnGetCode").SetButtonCallback(onGetCode);
		m_ui.GetWidget("btnVerify").SetButtonCallback(onVerify);
		m_ui.GetWidget("btnCancel").SetButtonCallback(onCancel);
		m_ui.GetWidget("InputPhoneNumber").SetTriggerCallback(()=>{ 
		
			SendNotification ("11-86", m_ui.GetWidget<UIInput> ("txtPhoneNumber"));
		});
		m_ui.GetWidget ("InputVerifyNumber").SetTriggerCallback (() => { 
		
			SendNotification ("11-86", m_ui.GetWidget<UIInput> ("txtVerifyNumber"));
		});
		// Verify stays disabled until a code request succeeds, because Verify needs
		// m_verificationResultData.
		m_ui.GetWidget("btnVerify").SetButtonEnable(false);

		m_ui.GetWidget<UIInput>("txtPhoneNumber").value = "";
		m_ui.GetWidget<UIInput>("txtVerifyNumber").value = "";
		m_ui.GetWidget("txtCodeSendFeedback").SetValue("");
		
		// Showing the dialog clears any earlier cooldown, so a code can be requested at once.
		m_getCodeCooldown = 0;
		refreshCooldown();

		GetCountryCode((codes) => {

			refreshSuportedZones(codes);
		});
	}

	/// <summary>
	/// 刷新所支持的地区码
	/// </summary>
	protected void refreshSuportedZones(List<string> codeList)
	{
		UIScrollablePopupList codeListUI = m_ui.GetWidget<UIScrollablePopupList>("CountryCodeList");
		// Items are cleared first so that repeated calls, such as one on each "30-09"
		// notification, do not add duplicates.
		codeListUI.items.Clear();
		
		// Sorts the given list in place as text, so 1, 33, 7, 86 come in that order rather than
		// numerically; the chosen default is then moved to the front.
		codeList.Sort();
		// Stays "86" when no branch below matches or when the matching code is missing from the
		// list.
		string defaultCode = "86";
		if (Localization.language == "PRC" && codeList.Contains("86"))
		{
			codeList.Remove("86");
			codeList.Insert(0, "86");
			defaultCode = "86";
		}
		else if (Localization.language == "ROC" && codeList.Contains("886"))
		{
			codeList.Remove("886");
			codeList.Insert(0, "886");
			defaultCode = "886";
		}
		else if (Localization.language == "English")
		{
			// For English, the local UTC offset rounded to whole hours picks the region. For
			// example, UTC+10 gives 10 and promotes 61, while UTC-5 falls through to the last
			// branch and promotes 1.
			int hours = Mathf.RoundToInt((float)(DateTime.Now - DateTime.UtcNow).TotalHours);
			//英国
			if (hours == 0)
			{
				if (codeList.Contains("44"))
				{
					codeList.Remove("44");
					codeList.Insert(0, "44");
					defaultCode = "44";
				}
			}
			//澳大利亚
			else if (hours == 8 || hours == 9 || hours == 10)
			{
				if (codeList.Contains("61"))
				{
					codeList.Remove("61");
					codeList.Insert(0, "61");
					defaultCode = "61";
				}
			}
			//新西兰
			else if (hours == 12)
			{
				if (codeList.Contains("64"))
				{
					codeList.Remove("64");
					codeList.Insert(0, "64");
					defaultCode = "64";
				}
			}
			//美国，加拿大
			else
			{
				if (codeList.Contains("1"))
				{
					codeList.Remove("1");
					codeList.Insert(0, "1");
					defaultCode = "1";
				}
			}
		}
		else if (Localization.language == "JP" && codeList.Contains("81"))
		{
			codeList.Remove("81");
			codeList.Insert(0, "81");
			defaultCode = "81";
		}
		else if (Localization.language == "KR" && codeList.Contains("82"))
		{
			codeList.Remove("82");
			codeList.Insert(0, "82");
			defaultCode = "82";
		}
		else if (Localization.language == "RU" && codeList.Contains("7"))
		{
			codeList.Remove("7");
			codeList.Insert(0, "7");
			defaultCode = "7";
		}
		else if (Localization.language == "DE" && codeList.Contains("49"))
		{
			codeList.Remove("49");
			codeList.Insert(0, "49");
			defaultCode = "49";
		}
		else if (Localization.language == "FR" && codeList.Contains("33"))
		{
			codeList.Remove("33");
			codeList.Insert(0, "33");
			defaultCode = "33";
		}
		else if (Localization.language == "PTBR" && codeList.Contains("55"))
		{
			codeList.Remove("55");
			codeList.Insert(0, "55");
			defaultCode = "55";
		}
		else if (Localization.language == "ES" && codeList.Contains("34"))
		{
			codeList.Remove("34");
			codeList.Insert(0, "34");
			defaultCode = "34";
		}

		foreach (string code in codeList)
		{
			codeListUI.items.Add(code);
		}
		// Only the text field receives the default; the list selection itself is not set here.
		m_ui.GetWidget("txtZoneCode").SetValue(defaultCode);
	}

	//------------------------------------------------------------------
	protected void onGetCode()
	{
		m_zoneCode = m_ui.GetWidget("txtZoneCode").GetText();
		m_phoneNumber = m_ui.GetWidget<UIInput>("txtPhoneNumber").value;

		// An empty number only shows a message and leaves the cooldown untouched.
		if (string.IsNullOrEmpty(m_phoneNumber))
		{
			SendNotification("11-17", new MsgBoxInfo(Localization.Get("text_192"), Localization.Get("text_710"), null));
			return;
		}

		// The cooldown starts before the request goes out, so the button cannot be pressed again
		// while the request is pending.
		m_getCodeCooldown = 60;
		refreshCooldown();

		Debug.Log("[SMSVerifyMediator]: onGetCode, " + m_zoneCode + " : " + m_phoneNumber);
		CISSMS.RequestVerification(CISSMSVerifyType.SMS, m_zoneCode, m_phoneNumber, null, (result) =>{

			if (result.success)
			{
				m_verificationResultData = result.data;
				// Verify is enabled once a code has been sent.
				m_ui.GetWidget("btnVerify").SetButtonEnable(true);
			}
			else
			{
				// On failure the SDK is told Failed, but onBind stays set, so a later Verify or
				// Close still reports through it.
				onBind?.Invoke (null, ResultEnum.Failed, null);

				bool success = result.success;
				Hashtable hashData = new Hashtable();
				hashData.Add("code", result.error.code);
				// Builds the same JSON shape that "30-08" delivers, so one handler shows both
				// kinds of failure.
				onSMSCodeSendFeedback(success, JsonHelper.jsonEncode(hashData));
			}
		});
	}

	//------------------------------------------------------------------
	protected void onVerify()
	{
		string verifyCode = m_ui.GetWidget<UIInput>("txtVerifyNumber").value;

		if (!string.IsNullOrEmpty(verifyCode))
		{
			Debug.Log("[SMSVerifyMediator]: onVerify, " + m_zoneCode + " + " + m_phoneNumber);
			
			// Verify must run before returnUI, while onBind still holds the SDK callback.
			Verify(m_zoneCode, m_phoneNumber, verifyCode);
			
			returnUI("11-119");
			SendNotification("11-44");
		}
		else
		{
			// An empty code only asks for the code: the dialog stays open and onBind stays set.
			SendNotification("11-17", new MsgBoxInfo(Localization.Get("text_192"), Localization.Get("text_711"), null));
		}
	}

	//------------------------------------------------------------------
	protected void onCancel()
	{
		if(m_isShow)
		{
			// Reports Cancel first, then returns the UI and closes the zone-code popup, the same
			// as the "01-08" back path except that this path requires the dialog to be shown.
			Close();
			returnUI("11-119");
			SendNotification("11-98", null, "SettingsUI");
			m_ui.GetWidget<UIScrollablePopupList>("CountryCodeList").Close();
		}
	}
	private  void refreshCooldown()
	{
		// At 0 the button shows its normal label and is enabled; otherwise it shows the remaining
		// count as a time string and stays disabled.
		if (m_getCodeCooldown == 0)
		{
			m_ui.GetWidget("txtGetCode").SetValue(Localization.Get("text_707"));
		}
		else
		{
			m_ui.GetWidget("txtGetCode").SetValue(GameUtils.GetTimeString(m_getCodeCooldown));
		}
		m_ui.GetWidget("btnGetCode").SetButtonEnable(m_getCodeCooldown == 0);
	}
	protected void onSMSCodeSendFeedback(bool success, string info)
	{
		if (success)
		{
			// Success changes nothing here, because the request callback has already enabled
			// Verify.
			return;
		}
		// Failure ends the cooldown at once so the user can try again.
		m_getCodeCooldown = 0;
		this.refreshCooldown();
		// Stays 0 when info has no "code" entry, which falls to the default message ending in "
		// CODE:0".
		int key = 0;
		Hashtable hashtable = JsonConvert.DeserializeObject<Hashtable>(info);
		if (hashtable != null && hashtable.ContainsKey("code"))
		{
			key = int.Parse(hashtable["code"].ToString());
		}
		switch (key)
		{
		case 10:
			this.m_ui.GetWidget("txtCodeSendFeedback").SetValue("发送失败，操作太快");
			break;

		case 100:
			this.m_ui.GetWidget("txtCodeSendFeedback").SetValue("发送失败，参数错误");
			break;

		case 101:
			this.m_ui.GetWidget("txtCodeSendFeedback").SetValue("发送失败，参数缺失");
			break;

		case 110:
			this.m_ui.GetWidget("txtCodeSendFeedback").SetValue("发送失败，服务器异常");
			break;

		case 112:
			this.m_ui.GetWidget("txtCodeSendFeedback").SetValue("发送失败，数据异常");
			break;

		case 113:
			this.m_ui.GetWidget("txtCodeSendFeedback").SetValue("发送失败，数据库异常");
			break;

		case 114:
			this.m_ui.GetWidget("txtCodeSendFeedback").SetValue("发送失败，签名错误");
			break;

		case 1013:
			this.m_ui.GetWidget("txtCodeSendFeedback").SetValue("发送失败，远程验证失败");
			break;

		case 1014:
			this.m_ui.GetWidget("txtCodeSendFeedback").SetValue("发送失败，绑定渠道冲突");
			break;

		case 1015:
			this.m_ui.GetWidget("txtCodeSendFeedback").SetValue("发送失败，转移超时");
			break;

		case 1018:
			this.m_ui.GetWidget("txtCodeSendFeedback").SetValue("发送失败，关联码无效");
			break;

		case 8300:
			this.m_ui.GetWidget("txtCodeSendFeedback").SetValue("发送失败，发送失败");
			break;

		case 8303:
			this.m_ui.GetWidget("txtCodeSendFeedback").SetValue("发送失败，无效的手机号");
			break;

		case 8304:
			this.m_ui.GetWidget("txtCodeSendFeedback").SetValue("发送失败，无效参数");
			break;

		case 8301:
			this.m_ui.GetWidget("txtCodeSendFeedback").SetValue("发送失败，当日短信发送超限制");
			break;

		case 8302:
			this.m_ui.GetWidget("txtCodeSendFeedback").SetValue("发送失败，短信发送太频繁");
			break;

		default:
			this.m_ui.GetWidget("txtCodeSendFeedback").SetValue(Localization.Get("text_714") + " CODE:" + key.ToString());
			break;
		}
		// The message fades from full to zero alpha over three seconds.
		TweenAlpha.Begin(this.m_ui.GetWidget<Transform>("txtCodeSendFeedback").gameObject, 3f, 0f).from = 1f;
	}

	public void GetCountryCode(Action<List<string>> countryCodes)
	{
		// The list is fetched synchronously and passed to the callback before this method returns;
		// a null callback skips the fetch.
		if (countryCodes != null)
			countryCodes(PELTARO.CISSMS.GetSMSCountryCodes());

		Debug.Log("CustomUI GetCountryCode");
	}

    private void SMSLoginProcessDel(Hashtable token, Action<LoginSDKInfo, ResultEnum, Hashtable> callback)
    {
		// The token argument is not used; only the callback is kept.
		onBind = null;
		onBind = callback;
		Debug.Log("CustomUI SMSLoginProcessDel");
	}

	// invoke upon code verification
	private void Verify(string zone, string phone, string code)
	{
		// The typed code is stored as the token in the saved request data before that data is
		// turned into login data.
		m_verificationResultData.token = code;
		onBind?.Invoke(null, ResultEnum.Ok, PELTARO.CISSMS.GetLoginData(m_verificationResultData));
		// Cleared after reporting so that a later Close does not also send Cancel.
		onBind = null;
		Debug.Log("CustomUI Verify");
	}

	// invoked when sms login dialogue is closed externally
	// i.e. UI wants to show forms/warning on verification window 
	// closing and you want to notify SDK about it
	private void Close()
	{
		// Does nothing once onBind has been cleared, so closing after a successful Verify sends no
		// Cancel.
		onBind?.Invoke(null, ResultEnum.Cancel, null);
		onBind = null;
		Debug.Log("CustomUI Close");
	}

	public Action<LoginSDKInfo, ResultEnum, Hashtable> onBind;
}
