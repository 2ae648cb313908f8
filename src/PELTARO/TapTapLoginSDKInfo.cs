/*
 * Provides TapTap login on iOS and Android through the shared native login layer under the
 * "com.peltaro.taptaplogin" protocol. A successful Login reads kid, access_token and mac_key from
 * the reply's extra table. GetToken packs kid, ClientID and mac_key into JSON and wraps that
 * string as the "token" field of an outer JSON object. VerifyLoginData fetches the user id from
 * the native layer and matches it against the saved auth entries.
 */
using System;
using System.Collections;
using PELTARO.API;

namespace PELTARO
{

    /// <summary>
    /// 此类依赖 taptaplogin_sdk.cs
    /// </summary>
    [SDKBuildConfig("taptaplogin_sdk")]
    [CISiOSSDK("PELTAROTapTapLogin")]
    [PELTAROAndroidSDK("com.peltaro.taptaplogin.PELTAROTapTapLogin", true)]
    public class TapTapLoginSDKInfo : LoginSDKInfo
    {
        public TapTapLoginSDKInfo()
            : base(LoginSDKEnum.TapTapLoginSDKInfo)
        {
            AvailablePlatform = (int)(PlatformOption.iOS | PlatformOption.Android);
            AvailableType = (int)SDKSysVersionOption.Normal;
        }

        private const string PROTOCOL = "com.peltaro.taptaplogin";

        public override string PTYPE { get { return "tap"; } }
        public override string PNAME { get { return "TAP"; } }
        public override bool ForceVerify { get { return false; } }

        [PELTAROAndroidSDKData]
        [CISiOSSDKData]
        public string ClientID;

        /// <summary>
        /// Login fills the first three and VerifyLoginData fills unionId; each keeps its last value
        /// until overwritten.
        /// </summary>
        string kid, access_token, mac_key, unionId;

        internal override void Init(Hashtable data, Action<LoginSDKInfo, ResultEnum, Hashtable> cb)
        {
            PELTAROLoginImpl.instance.SendSDKInit(data, PROTOCOL, (sdkid, success, extra) =>
            {
                cb?.Invoke(this, success ? ResultEnum.Ok : ResultEnum.Failed, extra);
            });
        }

        public override void Login(Hashtable data, Action<LoginSDKInfo, ResultEnum, Hashtable> cb)
        {
            PELTAROLoginImpl.instance.SendLoginRequest(data, PROTOCOL, (result) => 
            {
                UnityEngine.Debug.Log("PELTAROTapTap login:" + result.success);
                if (result.success)
                {
                    JsonHelper.jsonEncode(result.data);
                    var extra = result.data.extra;
                    // A success reply without extra counts as a failure, since the credentials are
                    // read from it.
                    if (extra == null)
                    {
                        cb?.Invoke(this, ResultEnum.Failed,null);
                        return;
                    }
                    kid = (string)extra["kid"];
                    access_token = (string)extra["access_token"];
                    mac_key = (string)extra["mac_key"];
                    cb?.Invoke(this, ResultEnum.Ok, null);
                }
                else 
                {
                    cb?.Invoke(this, ResultEnum.Failed, null);
                }
            });
        }

        public override string GetToken(Hashtable data = null)
        {
            Hashtable tapdata = new Hashtable();
            tapdata.Add("kid", kid);
            tapdata.Add("client_id", ClientID);
            tapdata.Add("mac_key", mac_key);
            // The result is encoded twice, e.g. {"token":"{\"kid\":...}"}, so readers must decode
            // the inner string again.
            var raw_str = JsonHelper.jsonEncode(tapdata);
            Hashtable ret = new Hashtable();
            ret.Add("token", raw_str);
            return JsonHelper.jsonEncode(ret);
        }

        public override void ClearSession()
        {

        }

        public override void Logout()
        {
            // Unlike ClearSession, which does nothing, this asks the native layer to end its
            // login.
            PELTAROLoginImpl.instance.SendLogoutRquest(PROTOCOL);
        }

        /// <summary>
        /// unionId is refreshed from native data first; if that read fails, any earlier value is
        /// kept. Without auths or a union id the result is ReAuth. Only when no token is passed
        /// does it look for a "tap" auth whose id matches, so any non-null token leads to ReAuth.
        /// </summary>
        public override LoginDataVerifyResult VerifyLoginData(ILoginData data, Hashtable token = null)
        {
            var rst = PELTAROLoginImpl.instance.GetUserLoginData(PROTOCOL);
            if (rst.success)
            {
                unionId = rst.data.userid;
            }
            else 
            {
                UnityEngine.Debug.Log("TapTap GetUserData Parse Failed");
            }

            if (data == null || data.auths == null || data.auths.Count == 0 || unionId == null)
            {
                LoginManager.Log("TapTap verify logindata: FALSE. Auth data not exists");
                return LoginDataVerifyResult.ReAuth;
            }

            if (token == null)
            {

                foreach (AuthData att in data.auths)
                {
                    if (att.type == PTYPE && unionId == att.id)
                    {
                        LoginManager.Log("TapTap verify logindata: true  token: null");
                        return LoginDataVerifyResult.Success;
                    }
                }
            }


            LoginManager.Log("TapTap verify logindata: false");
            return LoginDataVerifyResult.ReAuth;
        }
    }
}
