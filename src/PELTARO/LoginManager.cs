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
        LoginSDKOrientation? m_orientation;
        KeyValuePair<LoginSDKEnum, Hashtable>? m_thirdPartyToBind;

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

        /// <summary>The SDK's token (tokens["token"], the JSON its GetToken wrote) as a table; null when there is none.</summary>
        public static Hashtable DecodeLoginToken(Hashtable tokens)
        {
            string token = tokens == null ? null : tokens["token"] as string;
            return string.IsNullOrEmpty(token) ? null : JsonHelper.jsonDecode<Hashtable>(token);
        }

        /// <summary>Sets up the login API and inits every active login SDK (with the orientation set before, if any).</summary>
        public void InitWithSDK(Hashtable data = null, Action<LoginSDKInfo, ResultEnum, Hashtable> callback = null)
        {
            InitManager();
            if (APIV1 == null) APIV1 = new LoginImplV1();
            if (m_orientation.HasValue)
            {
                data = data == null ? new Hashtable() : new Hashtable(data);
                data["orientation"] = m_orientation.Value.ToString();
            }
            foreach (var info in GetCurrentSDKInfos().Where(t => t.IsActive).ToList())
                info.Init(data, callback);
        }

        /// <summary>The SDK's own login; OnLogin gets its tokens (code 0, "token" among them), kept as the third party to bind.</summary>
        public void Login(LoginSDKEnum sdk, Hashtable data = null)
        {
            var info = GetSDKInfo(sdk);
            if (info == null)
            {
                OnLogin?.Invoke((int)ResultEnum.Failed, sdk + " not available");
                return;
            }
            info.Login(data, (sdkinfo, result, ret) =>
            {
                if (result != ResultEnum.Ok)
                {
                    OnLogin?.Invoke((int)result, result.ToString(), ret);
                    return;
                }
                var tokens = ret == null ? new Hashtable() : new Hashtable(ret);
                if (!tokens.ContainsKey("token")) tokens["token"] = sdkinfo.GetToken(ret);
                m_thirdPartyToBind = new KeyValuePair<LoginSDKEnum, Hashtable>(sdk, tokens);
                OnLogin?.Invoke(0, "success", tokens);
            });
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

        /// <summary>Asks the account server about the session: callback("valid" or "invalid:code", session); an invalid one raises OnSessionInvalid.</summary>
        public void CheckSession(Action<string, string> callback)
        {
            ClientProtocol.Instance.API_GetAccounts((code, info, data) =>
            {
                callback?.Invoke(code == 0 ? "valid" : "invalid:" + code, ClientAPI.SESSION);
                if (code != 0) OnSessionInvalid?.Invoke(code, info);
            });
        }

        /// <summary>The account's anti-addiction (FCM) state from the last sign-in, or null when there is none.</summary>
        public void checkAgeBlockInfo(LoginSDKEnum sdk, Action<Hashtable> callback)
        {
            var fcm = GetLoginData().fcm;
            callback?.Invoke(fcm == null ? null : JsonHelper.jsonDecode<Hashtable>(JsonHelper.jsonEncode(fcm)));
        }

        /// <summary>Real-name verification of the signed-in account (name and ID card number); on success the login data
        /// is read again (accounts/me), so its fcm tells the account's new state, before the callback.</summary>
        public void VerifyUserIdentity(string name, string id, Action<APIResult<int>> callback)
        {
            ClientProtocol.Instance.API_IdCard(name, id, result =>
            {
                if (!result) callback?.Invoke(result);
                else ReadAccount(null, account => callback?.Invoke(result));
            });
        }

        /// <summary>Reads the account (accounts/me) of the session (null: the current one) and keeps it as the login data
        /// when it answers; done gets it, or null.</summary>
        void ReadAccount(string session, Action<PELTARO.Login.LoginData> done)
        {
            ClientProtocol.Instance.API_GetAccounts((code, info, data) =>
            {
                var account = data as PELTARO.Login.LoginData;
                if (account != null)
                {
                    m_loginData = account;
                    account.SaveAccount();
                }
                done(account);
            }, session);
        }

        /// <summary>Creates a username/password account; the reply's session data on success.</summary>
        public void Signup(string username, string password, Action<APIResult<Hashtable>> callback)
        {
            ClientProtocol.Instance.API_SignUp(DeviceId, username, password, (code, dict) =>
            {
                callback?.Invoke(code == 0 ? APIResult<Hashtable>.Success(new Hashtable(dict)) : APIResult<Hashtable>.Error(code));
            });
        }

        /// <summary>Signs in on the account server with the SDK's tokens (device login: this device); OnSignin gets the result.</summary>
        public void SignIn(LoginSDKEnum sdk, Hashtable data)
        {
            SignIn(sdk, data, (code, info, ret) => OnSignin?.Invoke(code, info, ret));
        }

        void SignIn(LoginSDKEnum sdk, Hashtable data, LoginEventDelegate done)
        {
            var auth = GetAuth(sdk, data);
            ClientProtocol.Instance.API_Signin(auth.type, DeviceId, auth.id, auth.token, (code, dict) =>
            {
                if (code == 0) SetSignedIn(dict, () => done(code, "success", new Hashtable(dict)));
                else done(code, "failed", dict == null ? null : new Hashtable(dict));
            }, provider: auth.provider);
        }

        AuthData GetAuth(LoginSDKEnum sdk, Hashtable data)
        {
            var info = GetSDKInfo(sdk);
            var auth = new AuthData
            {
                type = info != null ? LoginImplV1.ConvertPTYPE(info, data) : sdk.ToString().Replace("LoginSDKInfo", "").ToLower(),
                id = data == null ? null : data["id"] as string,
                token = data == null ? null : (data["token"] as string) ?? info?.GetToken(data),
                provider = data == null ? null : data["provider"] as string,
            };
            if (sdk == LoginSDKEnum.DeviceLoginSDKInfo && string.IsNullOrEmpty(auth.id)) auth.id = DeviceId;
            return auth;
        }

        /// <summary>
        /// Keeps the session and account of a sign-in reply, with the account as accounts/me tells it (its logins,
        /// anti-addiction state, and its id, which a transfer-token reply lacks) as the login data; then done.
        /// </summary>
        internal void SetSignedIn(Dictionary<string, string> dict, Action done)
        {
            string session;
            dict.TryGetValue("sessionKey", out session);
            ReadAccount(session, account =>
            {
                if (account != null && !dict.ContainsKey("accountId") && !dict.ContainsKey("userId")) dict["userId"] = account.userId;
                if (APIV1 == null) APIV1 = new LoginImplV1();
                APIV1.SetSignedIn(dict);
                done();
            });
        }

        /// <summary>Signs in with a transfer token (from a bind or a link code); OnSignin gets the result.</summary>
        public void SignIn(string transtoken, Hashtable data)
        {
            ClientProtocol.Instance.API_SigninTranscode(DeviceId, transtoken, (code, dict) =>
            {
                if (code == 0) SetSignedIn(dict, () => OnSignin?.Invoke(code, "success", new Hashtable(dict)));
                else OnSignin?.Invoke(code, "failed", dict == null ? null : new Hashtable(dict));
            });
        }

        /// <summary>
        /// Binds the SDK's login to the signed-in account (without tokens: the third party of the last Login);
        /// force also asks for a transfer token. OnBind gets the reply ("transtoken" when issued).
        /// </summary>
        public void Bind(LoginSDKEnum sdk, Hashtable tokens, bool force)
        {
            if (tokens == null && m_thirdPartyToBind.HasValue && m_thirdPartyToBind.Value.Key.Equals(sdk)) tokens = m_thirdPartyToBind.Value.Value;
            ClientProtocol.Instance.API_Bindings(GetAuth(sdk, tokens), null, force, (code, dict) =>
            {
                if (code == 0) m_thirdPartyToBind = null;
                OnBind?.Invoke(code, code == 0 ? "success" : "failed", dict == null ? null : new Hashtable(dict));
            });
        }

        /// <summary>Removes the SDK's login (data "id", else the account's binding of that type) from the account; OnUnBind gets the code.</summary>
        public void UnBind(LoginSDKEnum sdk, Hashtable data)
        {
            var auth = BoundAuth(sdk, data);
            ClientProtocol.Instance.API_Unbind(auth.type, auth.id, (code, d, s) => OnUnBind?.Invoke(code, code == 0 ? "success" : "failed"));
        }

        AuthData BoundAuth(LoginSDKEnum sdk, Hashtable data)
        {
            var auth = GetAuth(sdk, data);
            var auths = GetLoginData().auths;
            var bound = auths == null ? null : auths.FirstOrDefault(a => a.type == auth.type);
            if (data == null || !data.ContainsKey("id")) auth.id = bound != null ? bound.id : auth.id;
            return auth;
        }

        /// <summary>Unbinds the SDK's login here and moves it to the account of the transfer token; OnTransfer gets the code.</summary>
        public void Transfer(LoginSDKEnum sdk, string transtoken, Hashtable data)
        {
            var auth = BoundAuth(sdk, data);
            ClientProtocol.Instance.API_Unbind(auth.type, auth.id, (code, d, s) => OnTransfer?.Invoke(code, code == 0 ? "success" : "failed"), transtoken);
        }

        /// <summary>While signed in, signs in with another SDK login (another account); OnSwitch gets the result.</summary>
        public void Switch(LoginSDKEnum sdk, Hashtable tokens)
        {
            SignIn(sdk, tokens, (code, info, ret) => OnSwitch?.Invoke(code, info, ret));
        }

        public void ClearThirdPartyToBind()
        {
            m_thirdPartyToBind = null;
        }

        public void SDKClearSession(LoginSDKEnum sdk)
        {
            GetSDKInfo(sdk)?.ClearSession();
        }

        /// <summary>The orientation the login SDKs show their screens in; set before InitWithSDK, which hands it on.</summary>
        public void SDKSetOrientation(LoginSDKOrientation orientation)
        {
            m_orientation = orientation;
        }

        /// <summary>What the SDK's last Login handed back (its tokens, as kept for Bind); null when none is kept for it.</summary>
        public Hashtable SDKgetExtraData(LoginSDKEnum sdk, Hashtable data = null)
        {
            return m_thirdPartyToBind.HasValue && m_thirdPartyToBind.Value.Key.Equals(sdk) ? m_thirdPartyToBind.Value.Value : null;
        }

        /// <summary>Hands the player's role (id, name, level, zone) to the SDK; the SDKs here keep none.</summary>
        public void ReportUserInfo(LoginSDKEnum sdk, Hashtable data)
        {
            Log("role info for " + sdk + ": " + JsonHelper.jsonEncode(data));
        }

    /// <summary>
    /// The login API the game uses: SDK login, then sign-in on the account server with the SDK's
    /// token; the result goes to EvtOnLogin as "success", "err_cancel" or "failed".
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
                    EvtOnLogin?.Invoke(result == ResultEnum.Cancel ? "err_cancel" : "failed", ret);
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
                LoginManager.instance.SetSignedIn(dict, () =>
                {
                    sdkinfo.LoginVerifyFinish(true);
                    // The account's record (its linked logins, read by LoginDataV1.GetSDKauthUserId) is kept with the login.
                    ClientProtocol.Instance.GetAccount(AccountID, (info, account) =>
                    {
                        m_loginData.SetAccountData(account);
                        m_loginData.SaveAccount();
                        EvtOnLogin?.Invoke("success", new Hashtable(dict));
                    }, this);
                });
            });
        }

        /// <summary>Keeps the session and account id of a sign-in reply.</summary>
        internal void SetSignedIn(Dictionary<string, string> dict)
        {
            string session;
            dict.TryGetValue("sessionKey", out session);
            ClientAPI.SESSION = session;
            string accountId;
            if (!dict.TryGetValue("accountId", out accountId)) dict.TryGetValue("userId", out accountId);
            AccountID = accountId;
            PELTAROApp.PELTAROAccountSignin(accountId);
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
