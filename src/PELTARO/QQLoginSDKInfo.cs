/*
 * Provides QQ login on iOS and Android by forwarding init and login to the shared native login
 * layer under the "com.peltaro.qq" protocol. Login caches the open id and token from a successful
 * reply, and GetToken later serialises them. ClearSession and Logout do nothing, so the cached
 * values stay until the next successful login.
 */
using System.Collections;
using PELTARO.API;
namespace PELTARO
{
    /// <summary>
    /// 此类依赖 qq_sdk.cs
    /// </summary>
    [SDKBuildConfig("qq_sdk")]
    [CISiOSSDK("CISQQ")]
    [PELTAROAndroidSDK("com.peltaro.qq.CISQQ", true)]
    public class QQLoginSDKInfo : LoginSDKInfo
    {
        public QQLoginSDKInfo()
            : base(LoginSDKEnum.QQLoginSDKInfo)
        {
            AvailablePlatform = (int)(PlatformOption.iOS | PlatformOption.Android);
            AvailableType = (int)SDKSysVersionOption.Normal;
        }

        private const string PROTOCOL = "com.peltaro.qq";

        public override string PTYPE { get { return "qq"; } }
        public override string PNAME { get { return "QQ"; } }
        public override bool ForceVerify { get { return false; } }

        /// <summary>
        /// Marked for both native SDK configurations; this class never reads it itself.
        /// </summary>
        [PELTAROAndroidSDKData]
        [CISiOSSDKData]
        public string AppID;

        string m_openId;
        string m_token;

        internal override void Init(Hashtable data, System.Action<LoginSDKInfo, ResultEnum, Hashtable> cb)
        {
            // The native init result maps to Ok or Failed, and its extra data passes through
            // unchanged.
            PELTAROLoginImpl.instance.SendSDKInit(data, PROTOCOL, (sdkid, success, extra) => 
            {
                cb?.Invoke(this, success ? ResultEnum.Ok : ResultEnum.Failed, extra);
            });
        }

        public override void Login(Hashtable data, System.Action<LoginSDKInfo, ResultEnum, Hashtable> cb)
        {
            // The reply's user id is kept as the open id. On failure the previously cached values
            // are left as they were.
            PELTAROLoginImpl.instance.SendLoginRequest(data, PROTOCOL, (result) =>
            {
                             UnityEngine.Debug.Log("CISQQ loing:" + result.success);

                if (result.success)
                {
                    var userdata = result.data;
                    m_openId = userdata.userid;
                    m_token = userdata.token;
                    cb?.Invoke(this, ResultEnum.Ok, null);
                }
                else 
                {
                    cb?.Invoke(this, ResultEnum.Failed, null);
                }
            });
        }

        /// <summary>
        /// Produces JSON with "id" and "token"; both are null until a login succeeds.
        /// </summary>
        public override string GetToken(Hashtable data = null)
        {
            Hashtable tokenData = new Hashtable();
            tokenData.Add("id", m_openId);
            tokenData.Add("token", m_token);
            return JsonHelper.jsonEncode(tokenData);
        }

        public override void ClearSession()
        {

        }

        public override void Logout()
        {

        }

        /// <summary>
        /// Succeeds if any auth entry has type "qq"; the token argument is ignored and ids are not
        /// compared.
        /// </summary>
        public override LoginDataVerifyResult VerifyLoginData(ILoginData data, Hashtable token = null)
        {
            foreach (AuthData att in data.auths)
            {
                if (att.type == PTYPE)
                {
                    return LoginDataVerifyResult.Success;
                }
            }
            return LoginDataVerifyResult.ReAuth;
        }
    }
}
