using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PELTARO
{
    public delegate void LoginEventDelegate(int code, string info, Hashtable data = null);
    public delegate void LoginSDKEventDelegate(LoginSDKInfo sdkinfo, int retcode = 0, Hashtable data = null);
    public delegate void LoginSDKMessageDelegate(LoginSDKEnum sdk, string msg, Hashtable data, Action<Hashtable> callback);

    /// <summary>
    /// Platform login: the login SDK infos active on this platform (on the stand-in engine the Dummy
    /// and Device ones) log the player in, then the account server signs the player in.
    /// </summary>
    public class LoginManager : BaseManager<LoginManager, LoginSDKInfo, LoginSDKEnum>
    {
        public LoginImplV1 APIV1 { get; private set; }

        public event LoginEventDelegate OnLogin;
        public event LoginEventDelegate OnSignin;
        public event LoginEventDelegate OnBind;
        public event LoginEventDelegate OnUnBind;
        public event LoginEventDelegate OnTransfer;
        public event LoginEventDelegate OnSwitch;
        public event LoginEventDelegate OnSessionInvalid;
        public LoginSDKEventDelegate OnSDKLogout;
        public LoginSDKEventDelegate OnSDKAccountChange;

        string m_deviceId;
        PELTARO.Login.LoginData m_loginData;

        public string AccountID { get { return APIV1 == null ? null : APIV1.AccountID; } }

        public List<LoginSDKEnum> AllSDKEnum
        {
            get { return GetCurrentSDKInfos().Where(t => t.IsActive).Select(t => t.SdkEnum).ToList(); }
        }

        public static void Log(object info)
        {
            BaseManagerLogger<LoginManager>.Log(info);
        }

        public void SetLoginAPI(LoginImplV1 api)
        {
            APIV1 = api;
        }

        public void SetDeviceID(string deviceId)
        {
            m_deviceId = deviceId;
        }

        public string DeviceId { get { return m_deviceId ?? DeviceID.GetDeviceID(); } }

        public ILoginData GetLoginData()
        {
            if (m_loginData == null) m_loginData = PELTARO.Login.LoginData.Load();
            return m_loginData;
        }

        public bool IsLogined()
        {
            return APIV1 != null && APIV1.IsLogin();
        }

        public static Hashtable DecodeLoginToken(Hashtable tokens)
        {
            throw new NotImplementedException();
        }

        public void InitWithSDK(Hashtable data = null, Action<LoginSDKInfo, ResultEnum, Hashtable> callback = null)
        {
            throw new NotImplementedException();
        }

        public void Login(LoginSDKEnum sdk, Hashtable data = null)
        {
            throw new NotImplementedException();
        }

        public void Logout(LoginSDKEnum sdk)
        {
            GetSDKInfo(sdk)?.Logout();
        }

        public void Logout()
        {
            APIV1?.Logout(true);
        }

        /// <summary>Logs the account out, and the given SDK's login too when one is named.</summary>
        public void Logout(LoginSDKEnum? sdk, Hashtable data)
        {
            if (sdk.HasValue) Logout(sdk.Value);
            Logout();
        }

        /// <summary>Creates a link code on the account server (another device applies it to get a transfer token).</summary>
        public void LinkCreate(Action<int, string, string> callback, Hashtable data)
        {
            ClientProtocol.Instance.API_Link(callback);
        }

        /// <summary>Exchanges a link code for a transfer token.</summary>
        public void LinkApply(string linkcode, Action<int, string, string> callback, Hashtable data)
        {
            ClientProtocol.Instance.API_LinkApply(linkcode, callback);
        }

        public void CheckSession(Action<string, string> callback)
        {
            throw new NotImplementedException();
        }

        public void checkAgeBlockInfo(LoginSDKEnum sdk, Action<Hashtable> callback)
        {
            throw new NotImplementedException();
        }

        /// <summary>Real-name verification of the signed-in account (name and ID card number).</summary>
        public void VerifyUserIdentity(string name, string id, Action<APIResult<int>> callback)
        {
            ClientProtocol.Instance.API_IdCard(name, id, callback);
        }

        /// <summary>Creates a username/password account; the reply's session data on success.</summary>
        public void Signup(string username, string password, Action<APIResult<Hashtable>> callback)
        {
            ClientProtocol.Instance.API_SignUp(DeviceId, username, password, (code, dict) =>
            {
                callback?.Invoke(code == 0 ? APIResult<Hashtable>.Success(new Hashtable(dict)) : APIResult<Hashtable>.Error((long)code));
            });
        }

        public void SignIn(LoginSDKEnum sdk, Hashtable data)
        {
            throw new NotImplementedException();
        }

        public void SignIn(string transtoken, Hashtable data)
        {
            throw new NotImplementedException();
        }

        public void Bind(LoginSDKEnum sdk, Hashtable tokens, bool force)
        {
            throw new NotImplementedException();
        }

        public void UnBind(LoginSDKEnum sdk, Hashtable data)
        {
            throw new NotImplementedException();
        }

        public void Transfer(LoginSDKEnum sdk, string transtoken, Hashtable data)
        {
            throw new NotImplementedException();
        }

        public void Switch(LoginSDKEnum sdk, Hashtable tokens)
        {
            throw new NotImplementedException();
        }

        public void ClearThirdPartyToBind()
        {
            throw new NotImplementedException();
        }

        public void SDKClearSession(LoginSDKEnum sdk)
        {
            GetSDKInfo(sdk)?.ClearSession();
        }

        public void SDKSetOrientation(LoginSDKOrientation orientation)
        {
            throw new NotImplementedException();
        }

        public Hashtable SDKgetExtraData(LoginSDKEnum sdk, Hashtable data = null)
        {
            throw new NotImplementedException();
        }

        public void ReportUserInfo(LoginSDKEnum sdk, Hashtable data)
        {
            throw new NotImplementedException();
        }

    /// <summary>
    /// The login API the game uses: SDK login, then sign-in on the account server with the SDK's
    /// token; the result goes to EvtOnLogin as "success" or "failed".
    /// </summary>
    public class LoginImplV1
    {
        public static Action<Hashtable, Action<LoginSDKInfo, ResultEnum, Hashtable>> SMSLoginProcessDel;

        public event Action<string, Hashtable> EvtOnLogin;

        Func<bool> m_checkInGame;
        Action<string> m_androidToast;
        HashSet<LoginSDKEnum> m_sdks = new HashSet<LoginSDKEnum>();
        LoginDataV1 m_loginData;
        const string KEY_ACCOUNT_ID = "PELTARO_LOGIN_ACCOUNTID";

        public LoginImplV1()
        {
            m_loginData = LoginDataV1.LoadAccountData();
        }

        public string AccountID
        {
            get { return PrefHelper.GetString(KEY_ACCOUNT_ID); }
            private set { PrefHelper.SetString(KEY_ACCOUNT_ID, value); }
        }

        public bool IsLogin()
        {
            return !string.IsNullOrEmpty(AccountID);
        }

        /// <summary>The login SDKs active on this platform.</summary>
        public List<LoginSDKEnum> PreFetchSDKInfoEnum
        {
            get { return LoginManager.instance.GetCurrentSDKInfos().Where(t => t.IsActive).Select(t => t.SdkEnum).ToList(); }
        }

        public static string ConvertPTYPE(LoginSDKInfo sdkinfo, Hashtable data)
        {
            return sdkinfo.PTYPE;
        }

        public void ClearAllDeleagate()
        {
            EvtOnLogin = null;
            m_checkInGame = null;
            m_androidToast = null;
        }

        public void SetCheckInGameAction(Func<bool> action)
        {
            m_checkInGame = action;
        }

        public void SetAndroidToaseAcion(Action<string> action)
        {
            m_androidToast = action;
        }

        public bool IsUseSDKexit()
        {
            return false;
        }

        /// <summary>A force-login SDK is one that must be used when present (it verifies its login).</summary>
        public bool IsSDKForceLogin(LoginSDKEnum sdk)
        {
            var info = LoginManager.instance.GetSDKInfo(sdk);
            return info != null && info.ForceVerify;
        }

        public ILoginData GetLoginData()
        {
            return m_loginData;
        }

        public void InitWithSDK(LoginSDKMessageDelegate sdkMessage, HashSet<LoginSDKEnum> sdks,
            Action<LoginSDKInfo, ResultEnum, Hashtable> callback, Dictionary<LoginSDKEnum, Hashtable> extraData)
        {
            m_sdks = sdks ?? new HashSet<LoginSDKEnum>();
            foreach (var sdk in m_sdks)
            {
                var info = LoginManager.instance.GetSDKInfo(sdk);
                if (info == null) continue;
                Hashtable data = null;
                if (extraData != null) extraData.TryGetValue(sdk, out data);
                info.Init(data, callback);
            }
        }

        public void Login(LoginSDKEnum sdk, Hashtable data)
        {
            var info = LoginManager.instance.GetSDKInfo(sdk);
            if (info == null)
            {
                EvtOnLogin?.Invoke("failed", null);
                return;
            }
            info.Login(data, (sdkinfo, result, ret) =>
            {
                if (result != ResultEnum.Ok && result != ResultEnum.Success)
                {
                    EvtOnLogin?.Invoke(result == ResultEnum.Cancel ? "cancel" : "failed", ret);
                    return;
                }
                SignIn(sdkinfo, ret);
            });
        }

        public void AutoLogin(LoginSDKEnum sdk, Hashtable data)
        {
            Login(sdk, data);
        }

        void SignIn(LoginSDKInfo sdkinfo, Hashtable ret)
        {
            string token = sdkinfo.GetToken(ret);
            string id = ret != null && ret.ContainsKey("id") ? ret["id"] as string : null;
            ClientProtocol.Instance.API_Signin(ConvertPTYPE(sdkinfo, ret), LoginManager.instance.DeviceId, id, token, (code, dict) =>
            {
                if (code != 0)
                {
                    EvtOnLogin?.Invoke("failed", new Hashtable { { "code", code } });
                    return;
                }
                string session;
                dict.TryGetValue("sessionKey", out session);
                ClientAPI.SESSION = session;
                string accountId;
                if (!dict.TryGetValue("accountId", out accountId)) dict.TryGetValue("userId", out accountId);
                AccountID = accountId;
                PELTAROApp.PELTAROAccountSignin(accountId);
                sdkinfo.LoginVerifyFinish(true);
                EvtOnLogin?.Invoke("success", new Hashtable(dict));
            });
        }

        public void Logout(bool clearSDK)
        {
            string accountId = AccountID;
            if (IsLogin()) ClientProtocol.Instance.API_Logout();
            if (clearSDK)
                foreach (var sdk in m_sdks) LoginManager.instance.GetSDKInfo(sdk)?.Logout();
            AccountID = null;
            ClientAPI.SESSION = null;
            m_loginData.ClearAccountData();
            PELTAROApp.PELTAROAccountSignoff(accountId);
        }
    }
    }
}
