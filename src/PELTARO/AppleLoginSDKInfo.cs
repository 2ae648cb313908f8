/*
 * Provides Apple sign-in on iOS by relaying requests to a native auth receiver on the
 * "com.peltaro.apple.auth" channel. Init must run first. It registers that receiver, routes its
 * sign-in answers to OnSigninResult and the validator's results to ValidateAuth, and decides from
 * the OS major version whether sign-in is supported. Login stores the caller's callback and sends
 * a start request. OnSigninResult caches the user id and token for GetToken and hands that
 * callback its result once. VerifyLoginData compares a saved login with a decoded token, while
 * ValidateAuth asks the native side for the current credential state.
 */
using System;
using System.Collections;
using PELTARO.API;
using PELTARO.SDK;
namespace PELTARO
{
    [SDKBuildConfig("appleauth_sdk")]
    [CISiOSSDK("PELTAROAppleAuth")]
    /// <summary>
    /// 目前直接使用CISAppleAuth.sdk
    /// </summary>
    public class AppleLoginSDKInfo : LoginSDKInfo
    {
        public AppleLoginSDKInfo()
            : base(LoginSDKEnum.AppleLoginSDKInfo) 
        {
            AvailablePlatform = (int)PlatformOption.iOS;
            AvailableType = (int)SDKSysVersionOption.Normal;
        }

        public override string PTYPE { get { return "apple"; } }
        public override string PNAME { get { return "Apple Account"; } }
        public override bool ForceVerify { get { return false; } } //无須强制检测
        public override bool AlterSave { get { return false; } }

        /// <summary>
        /// Set once, so repeated Init calls return at once without invoking their callback.
        /// </summary>
        bool m_inited = false;

        /// <summary>
        /// Stays false unless Init reads an OS major version of 13 or more; while it is false,
        /// Login fails immediately.
        /// </summary>
        bool supported=false;

        string m_user;
        string m_token;
        private Action<LoginSDKInfo,ResultEnum, System.Collections.Hashtable> m_loginCallback;

        internal override void Init(Hashtable data,Action<LoginSDKInfo,ResultEnum, Hashtable> cb)
        {
            if(m_inited)
            {
                return;
            }
            APIDispatcher.instance.registReceiver<PELTARO.SDK.PELTAROAppleAuth>(PELTARO.SDK.PELTAROAppleAuth.instance,"com.peltaro.apple.auth");
            m_inited = true;
            PELTAROAppleAuth.instance.onSigninResult = OnSigninResult;  
            PELTAROAppleAuth.instance.Init(this);
            PELTAROAppleAuthValidator.instance.onResult = this.ValidateAuth;

            // Index 0 is read as the major version: {12, 4} leaves supported false, while {13, 0}
            // sets it true. A null result also leaves it false.
            int[] os = PELTARONative.IOS_GetOperationSystemVer();

            if(os!=null)
            {
                supported = os[0]>=13;
            }

            if(!supported)
            {
                UnityEngine.Debug.Log("PELTAROAppleAuth only support iOS 13 or later");
            }
            cb(this,supported?ResultEnum.Ok:ResultEnum.Failed,null);
        }



        /// <summary>
        /// On success the cached user id and token are replaced, and a non-empty email is passed on
        /// as "displayname". The callback is cleared before it runs, so an answer with no pending
        /// Login is dropped.
        /// </summary>
        public void OnSigninResult(bool success,string userid,string token,int code, string email)
        {
            Hashtable extra = null;
            if(success)
            {
                this.m_user = userid;
                this.m_token = token;

                if(!string.IsNullOrEmpty(email))
                {
                    extra = new Hashtable();
                    extra.Add("displayname",email);
                }
            }

            var cb = m_loginCallback;
            m_loginCallback = null;

            if(cb==null)
                return;
            cb(this,success?ResultEnum.Ok:ResultEnum.Failed,extra);
        }

        internal override void OnSigninFailed(int code)
        {

            if(code==8700)
            {       //凭证/授权失效，清除相关的定制参数，让其下次重新鉴权
                ClearSession();
            }
        }

        public override void LoginVerifyFinish(bool succeed)
        {
            base.LoginVerifyFinish(succeed);

        

        }

        public override void Login(Hashtable data, Action<LoginSDKInfo,ResultEnum,System.Collections.Hashtable> cb)
        {
            if(!supported)
            {
                cb(this,ResultEnum.Failed,null);
                return;
            }
            LoginManager.Log("AppleAuth start login");
            // Stored before sending because the answer arrives later through OnSigninResult; a
            // second Login before then replaces the first callback.
            m_loginCallback = cb;
            PELTAROAppleAuthProtocol<PELTAROAppleAuth>.Send_StartAppleSignin("com.peltaro.apple.auth");
        }

        /// <summary>
        /// Both values are null until a sign-in succeeds.
        /// </summary>
        public override string GetToken(Hashtable data = null)
        {
            Hashtable auth = new Hashtable();
            auth.Add("userid",m_user);
            auth.Add("token",m_token);
            return JsonHelper.jsonEncode(auth);
        }

        /// <summary>
        /// Missing auths, an undecodable token or an empty "userid" all mean ReAuth. Only the first
        /// "apple" auth entry is compared: userid "A" with entries [apple "B", apple "A"] gives
        /// ReAuth.
        /// </summary>
        public override LoginDataVerifyResult VerifyLoginData(ILoginData data, Hashtable tokens = null)
        {
            if(data==null || data.auths==null || data.auths.Count==0)
            {
                return LoginDataVerifyResult.ReAuth;
            }
            tokens = LoginManager.DecodeLoginToken(tokens);
            if(tokens==null)
            {
                return LoginDataVerifyResult.ReAuth;
            }

            string uid = tokens.GetValue("userid") as string;


            if(string.IsNullOrEmpty(uid) )
            {
                return LoginDataVerifyResult.ReAuth;
            }

            foreach(AuthData att in data.auths)
            {
                if(att.type == PTYPE)
                {
                    if(att.id==uid)
                    {
                        return LoginDataVerifyResult.Success;
                    }
                    else
                    {
                        return LoginDataVerifyResult.ReAuth;
                    }
                }
            }
           
            return LoginDataVerifyResult.ReAuth;
        }

        public override void ClearSession()
        {
            m_user = null;
            m_token = null;
            PELTAROAppleAuthProtocol<PELTAROAppleAuth>.Send_Logout("com.peltaro.apple.auth");
        }


        public override void Logout()
        {
            m_user = null;
            m_token = null;
            PELTAROAppleAuthProtocol<PELTAROAppleAuth>.Send_Logout("com.peltaro.apple.auth");
        }

        /// <summary>
        /// Only a logged-in Apple session with an auth id triggers a credential-state query; any
        /// other state returns quietly.
        /// </summary>
        public void ValidateAuth()
        {
            if(!LoginManager.instance.IsLogined())
            {
                return;
            }

            ILoginData data = LoginManager.instance.GetLoginData();

            if(data==null)
            {
                return;
            }

            var session = data.session;
            if (session == null)
            {
                return;
            }
            if (session.authType == PTYPE && !string.IsNullOrEmpty(session.authId) )
            {
                PELTAROAppleAuthProtocol<PELTAROAppleAuth>.Send_GetCredentialState("com.peltaro.apple.auth", session.authId);

            }
        }

    }
}
