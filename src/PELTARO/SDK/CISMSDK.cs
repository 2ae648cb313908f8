using System;
using System.Collections;
using System.Collections.Generic;
using PELTARO.API;
#if UNITY_IOS
using UnityEngine.iOS;
#endif

namespace PELTARO.SDK
{
	public class CISMSDKAppInfo
	{
		public string AppIdQQ;

		public string AppIdWX;

		public string AppIdGuest;

		public int ZoneId;

		public string Ip;
	}
	[APIProtocol("com.peltaro.msdk")]
	public class CISMSDK : SingletonClass<CISMSDK>, IAPIReceiver
	{
		public delegate void CISMSDKLoginResult(bool success, string openid, string token, string platform, string errorMsg, bool isCancel);

		public delegate void CISMSDKQueryUserInfoHandler(bool suc, string desc, MSDKUserInfo userInfo);

		public delegate void CISMSDKDiffAccountHandler(CISMSDKDiffAccountEvent diffAccountEvent, System.Collections.Hashtable autoLoginTokens = null);

		public CISMSDKQueryUserInfoHandler QueryMyUserInfoResultHandler;

		public CISMSDKLoginResult DelLoginResult;

		public CISMSDKDiffAccountHandler DiffAccountHandler;

		private Func<bool, System.Collections.Hashtable> m_onGetAutoLoginToken;

		private bool m_receiverRegisted;

		public bool isLoginInit;

		private bool m_sandbox;

		private string m_accountOpenId;

		private CISMSDKPlatform m_accountPlatform;

		private string m_registerChannelId;

		private string m_channelId;

		private CISMSDKPlatform m_lastWakeUpPlatform;

		private CISMSDKWakeStatus m_lastWakeUpStatus;

		private CISMSDKAppInfo m_appInfo;

		public event Action<string> eventDebugLog = delegate (string a)
		{
		};

		public string registerChannelId => m_registerChannelId;

		public string channelId => m_channelId;

		public string openId => m_accountOpenId;

		public CISMSDKPlatform platform => m_accountPlatform;

		protected void registeReceiver()
		{
			if (m_receiverRegisted)
			{
				return;
			}
			SingletonMonoBehaviourClass<APIDispatcher>.instance.registReceiver<CISMSDK>(SingletonClass<CISMSDK>.instance, "com.peltaro.msdk", null);
			m_receiverRegisted = true;
		}

		public CISMSDKAppInfo GetAppInfo()
		{
			if (m_appInfo == null)
			{
				MsdkLoginSDKInfo msdkLoginSDKInfo = SingletonMonoBehaviourClass<LoginManager>.instance.GetSDKInfo(LoginSDKEnum.MsdkLoginSDKInfo) as MsdkLoginSDKInfo;
				m_appInfo = new CISMSDKAppInfo();
				m_appInfo.AppIdQQ = msdkLoginSDKInfo.QQAppId;
				m_appInfo.AppIdWX = msdkLoginSDKInfo.WXAppId;
				m_appInfo.AppIdGuest = "G_YOUR_GUEST_APP_ID";
				m_appInfo.ZoneId = 1;
				LoginManager.Log("MSDKInfo: appidQQ:" + m_appInfo.AppIdQQ + " appidWx:" + m_appInfo.AppIdWX);
			}
			return m_appInfo;
		}

		public void LoginInit(Func<bool, System.Collections.Hashtable> delGetAutoLoginToken, bool isSandBox = false)
		{
			m_onGetAutoLoginToken = delGetAutoLoginToken;
			registeReceiver();
			m_sandbox = isSandBox;
			if (!isLoginInit)
			{
				APIMessage msg = APIMessage.Create("com.peltaro.msdk", "LoginInit", null);
				SingletonMonoBehaviourClass<APIDispatcher>.instance.send(msg);
				isLoginInit = true;
			}
		}

		public void LogToDebug(string msg)
		{
			if (m_sandbox)
			{
				this.eventDebugLog(msg);
			}
		}

		public System.Collections.Hashtable getAutoLoginToken(bool used = true)
		{
			if (m_onGetAutoLoginToken == null)
			{
				return null;
			}
			return m_onGetAutoLoginToken(used);
		}

		public void LoginRequest(CISMSDKPlatform platform)
		{
			APIMessage msg = APIMessage.Create("com.peltaro.msdk", "LoginRequest").property("platform", platform);
			SingletonMonoBehaviourClass<APIDispatcher>.instance.send(msg);
		}

		public void LogoutRequest()
		{
			m_accountOpenId = null;
			m_accountPlatform = CISMSDKPlatform.None;
			m_channelId = null;
			m_registerChannelId = null;
			APIMessage msg = APIMessage.Create("com.peltaro.midas", "Reset");
			SingletonMonoBehaviourClass<APIDispatcher>.instance.onReceive(msg);
			APIMessage msg2 = APIMessage.Create("com.peltaro.msdk", "LogoutRequest");
			SingletonMonoBehaviourClass<APIDispatcher>.instance.send(msg2);
		}

		public void refreshAnalysisData(string openId, CISMSDKPlatform platform)
		{
			m_registerChannelId = GetRegisterChannelId();
			m_channelId = GetChannelId();
			m_accountOpenId = openId;
			m_accountPlatform = platform;
			LoginManager.Log("MSDK channeldData reg:" + m_registerChannelId + " channelId:" + m_channelId);
		}

		[APIMethod("OnLoginResult")]
		public void OnLoginResult(
			[APIParam("sucmsg")] bool success, 
			[APIParam("openid")] string openid, 
			[APIParam("platform")] int platform, 
			[APIParam("token")] string token, 
			[APIParam("msg")] string msg,
			[APIParam("isCancel")] bool isCancel)
		{
			LoginManager.Log("[CISMSDK] login result: " + success);
			if (DelLoginResult != null)
			{
				DelLoginResult(success, openid, token, ParsePlatformToString(platform), msg, isCancel);
			}
			if (success && !isCancel)
			{
				APIMessage msg2 = APIMessage.Create("com.peltaro.midas", "InitWithUser");
				SingletonMonoBehaviourClass<APIDispatcher>.instance.onReceive(msg2);
			}
		}

		public CISMSDKPlatform GetLastWakeUpPlatform()
		{
			return m_lastWakeUpPlatform;
		}

		public CISMSDKWakeStatus GetLastWakeUpStatus()
		{
			return m_lastWakeUpStatus;
		}

		public System.Collections.Hashtable GetLoginRecord()
		{
			APIMessage msg = APIMessage.Create("com.peltaro.msdk", "GetLoginRecord");
			APIMessage aPIMessage = SingletonMonoBehaviourClass<APIDispatcher>.instance.call(msg);
			if (aPIMessage == null)
			{
				return null;
			}
			int property = aPIMessage.getProperty<int>("platform");
			string property2 = aPIMessage.getProperty<string>("token");
			string property3 = aPIMessage.getProperty<string>("openid");
			System.Collections.Hashtable hashtable = new System.Collections.Hashtable();
			hashtable.Add("platform", (CISMSDKPlatform)property);
			hashtable.Add("token", property2);
			hashtable.Add("openid", property3);
			return hashtable;
		}

		public bool GetLoginRecord(out string openid, out CISMSDKPlatform platform)
		{
			System.Collections.Hashtable loginRecord = GetLoginRecord();
			openid = null;
			platform = CISMSDKPlatform.None;
			if (loginRecord == null)
			{
				return false;
			}
			openid = loginRecord["openid"] as string;
			platform = (CISMSDKPlatform)loginRecord["platform"];
			return true;
		}

		[APIMethod("OnLoginWakeup")]
		public void OnLoginWakeUpResult(int status, string openid, int platform)
		{
			CISMSDKWakeStatus status2 = (CISMSDKWakeStatus)status;
			m_lastWakeUpStatus = status2;
			m_lastWakeUpPlatform = (CISMSDKPlatform)platform;
			LoginManager.Log("[CISMSDK] OnLoginWakeup: " + status2.ToString() + ", openid: " + openid + ", platform: " + m_lastWakeUpPlatform.ToString());
			switch (status2)
			{
			case CISMSDKWakeStatus.Success:
				UnityEngine.Debug.Log("[CISMSDK] wakeup Success");
				break;
			case CISMSDKWakeStatus.AccountRefreshed:
				UnityEngine.Debug.Log("[CISMSDK] wakeup AccountRefreshed");
				DiffAccountHandler?.Invoke(CISMSDKDiffAccountEvent.SignInToGame);
				break;
			case CISMSDKWakeStatus.UrlLogin:
				UnityEngine.Debug.Log("[CISMSDK] wakeup UrlLogin");
				DiffAccountHandler?.Invoke(CISMSDKDiffAccountEvent.SignInToGame);
				break;
			case CISMSDKWakeStatus.NeedLogin:
				UnityEngine.Debug.Log("[CISMSDK] wakeup NeedLogin");
				SingletonMonoBehaviourClass<LoginManager>.instance.Logout(LoginSDKEnum.MsdkLoginSDKInfo);
				DiffAccountHandler?.Invoke(CISMSDKDiffAccountEvent.BackToLoginView);
				break;
			case CISMSDKWakeStatus.NeedSelectAccount:
				UnityEngine.Debug.Log("[CISMSDK] wakeup NeedSelectAccount");
				DiffAccountHandler?.Invoke(CISMSDKDiffAccountEvent.ShowAccountSelector);
				break;
			}
		}

		public void SwitchUser(bool useNewUser)
		{
			APIMessage msg = APIMessage.Create("com.peltaro.msdk", "SwitchUser").property("useNewUser", useNewUser);
			bool property = SingletonMonoBehaviourClass<APIDispatcher>.instance.call(msg)?.getProperty<bool>("result") ?? false;
			LoginManager.Log("[CISMSDK] SwitchUser result: " + property);
			if (property)
			{
				DiffAccountHandler?.Invoke(CISMSDKDiffAccountEvent.SwitchAccountSuccess);
			}
			else
			{
				DiffAccountHandler?.Invoke(CISMSDKDiffAccountEvent.SwitchAccountFailed);
			}
		}

		public void QueryMyUserInfo(CISMSDKPlatform platform)
		{
			if (platform != CISMSDKPlatform.QQ && platform != CISMSDKPlatform.WeiXin)
			{
				QueryMyUserInfoResultHandler?.Invoke(suc: false, "QueryMyUserInfo fail! platform '" + platform.ToString() + "' not support!", new MSDKUserInfo());
				return;
			}
			APIMessage msg = APIMessage.Create("com.peltaro.msdk", "QueryMyUserInfo").property("platform", (int)platform);
			SingletonMonoBehaviourClass<APIDispatcher>.instance.send(msg);
		}

		public delegate void DelQueryGameFriendsInfo(APIResult<List<MSDKUserInfo>> result);
		private APICallabckQueue<DelQueryGameFriendsInfo> m_cbQueryGameFriendsInfo = new APICallabckQueue<DelQueryGameFriendsInfo>();
		public void QueryGameFriendsInfo(CISMSDKPlatform platform, DelQueryGameFriendsInfo callback)
		{
			if (platform != CISMSDKPlatform.QQ && platform != CISMSDKPlatform.WeiXin)
			{
				if (callback != null)
				{
					callback(APIResult<List<MSDKUserInfo>>.Error(APICommonError.OperationFailed, "platform not match"));
				}
				return;
			}
			m_cbQueryGameFriendsInfo.ResisterCallback(callback);
			APIMessage msg = APIMessage.Create("com.peltaro.msdk", "QueryGameFriendsInfo").property("platform", (int)platform);
			SingletonMonoBehaviourClass<APIDispatcher>.instance.send(msg);
		}

		[APIMethod("OnQueryGameFriendsInfoResult")]
		void OnQueryGameFriendsInfoResult(bool success, string desc, List<MSDKUserInfo> friends)
		{
			LoginManager.Log("[CISMSDK] query gamefriends:" + success + " data:" + friends?.Count);
			m_cbQueryGameFriendsInfo.Invoke(delegate (DelQueryGameFriendsInfo cb)
			{
				APIResult<List<MSDKUserInfo>> obj = null;
				if (success)
				{
					obj = APIResult<List<MSDKUserInfo>>.Success(friends);
				}
				else
				{
					obj = APIResult<List<MSDKUserInfo>>.Error(APICommonError.OperationFailed, desc);
				}
				if(cb != null)
				{
					cb(obj);
				}
			});
		}

		[APIMethod("OnQueryMyUserInfoResult")]
		public void OnQueryMyUserInfoResult(bool success, string desc, string nickName, string openId, string gender, string pictureSmall, string pictureMiddle, string pictureLarge)
		{
			LoginManager.Log("[CISMSDK] query myinfo:" + nickName + " openid:" + openId);
			MSDKUserInfo mSDKUserInfo = new MSDKUserInfo();
			if (success)
			{
				mSDKUserInfo.nickName = nickName;
				mSDKUserInfo.openId = openId;
				mSDKUserInfo.gender = gender;
				mSDKUserInfo.pictureSmall = pictureSmall;
				mSDKUserInfo.pictureMiddle = pictureMiddle;
				mSDKUserInfo.pictureLarge = pictureLarge;
			}
			QueryMyUserInfoResultHandler?.Invoke(success, desc, mSDKUserInfo);
		}

		public string GetRegisterChannelId()
		{
			APIMessage msg = APIMessage.Create("com.peltaro.msdk", "GetRegisterChannelId");
			APIMessage aPIMessage = SingletonMonoBehaviourClass<APIDispatcher>.instance.call(msg);
			if (aPIMessage == null)
			{
				return "";
			}
			string text = aPIMessage.getProperty<string>("channelId") ?? "";
			LoginManager.Log("[CISMSDK] get register channelId:" + text);
			return text;
		}

		public string GetChannelId()
		{
			APIMessage msg = APIMessage.Create("com.peltaro.msdk", "GetChannelId");
			APIMessage aPIMessage = SingletonMonoBehaviourClass<APIDispatcher>.instance.call(msg);
			if (aPIMessage == null)
			{
				return "";
			}
			string text = aPIMessage.getProperty<string>("channelId") ?? "";
			LoginManager.Log("[CISMSDK] get register channelId:" + text);
			return text;
		}

		public static string ParsePlatformToString(int peltaroMSdkPlatformEnum)
		{
			switch ((CISMSDKPlatform)peltaroMSdkPlatformEnum)
			{
			case CISMSDKPlatform.Guest:
				return "guest";
			case CISMSDKPlatform.QQ:
				return "qq";
			case CISMSDKPlatform.WeiXin:
				return "wx";
			default:
				return "unknown";
			}
		}

		public static CISMSDKPlatform ParsePlatformToCISMSDKPlatform(string platform)
		{
			switch (platform)
			{
			case "guest":
				return CISMSDKPlatform.Guest;
			case "qq":
				return CISMSDKPlatform.QQ;
			case "wx":
				return CISMSDKPlatform.WeiXin;
			default:
				return CISMSDKPlatform.None;
			}
		}
	}
}
