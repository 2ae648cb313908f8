using System;
using System.Collections;
using System.Linq;
using System.Reflection;

namespace PELTARO
{
    #region login

    /// <summary>
    /// A sign-in method. The base has no SDK behind it: Init succeeds at once and Login fails; each method
    /// overrides what its SDK does.
    /// </summary>
    [Serializable]
    public abstract class LoginSDKInfo : BaseSDKInfo<LoginSDKEnum>
    {
        protected LoginSDKInfo(LoginSDKEnum sdkenum, bool active = true) : base(sdkenum, active)
        {
        }

        /// <summary>Provider type sent to the account server, e.g. "wechat" for WeChatLoginSDKInfo.</summary>
        public virtual string PTYPE
        {
            get { return Name.Replace("LoginSDKInfo", "").ToLower(); }
        }

        /// <summary>Name shown to the player.</summary>
        public virtual string PNAME
        {
            get { return PTYPE; }
        }

        /// <summary>Whether a saved login must be checked again with the SDK before use.</summary>
        public virtual bool ForceVerify
        {
            get { return true; }
        }

        /// <summary>Whether the account may switch to another save after this login.</summary>
        public virtual bool AlterSave
        {
            get { return true; }
        }

        internal virtual void Init(Hashtable data, Action<LoginSDKInfo, ResultEnum, Hashtable> cb)
        {
            if (cb != null) cb(this, ResultEnum.Ok, null);
        }

        public virtual void Login(Hashtable data, Action<LoginSDKInfo, ResultEnum, Hashtable> cb)
        {
            if (cb != null) cb(this, ResultEnum.Failed, null);
        }

        public virtual void Logout()
        {
        }

        public virtual string GetToken(Hashtable data = null)
        {
            return null;
        }

        public virtual void ClearSession()
        {
        }

        public virtual LoginDataVerifyResult VerifyLoginData(ILoginData data, Hashtable tokens = null)
        {
            return LoginDataVerifyResult.Success;
        }

        public virtual void LoginVerifyFinish(bool succeed)
        {
        }

        internal virtual void OnSigninFailed(int code)
        {
        }
    }

    /// <summary>Anonymous sign-in where no login SDK runs: Login answers at once with this device as id and token.</summary>
    [Serializable]
    public class DummyLoginSDKInfo : LoginSDKInfo
    {
        public DummyLoginSDKInfo() : base(LoginSDKEnum.DummyLoginSDKInfo, false)
        {
        }

        public override void Login(Hashtable data, Action<LoginSDKInfo, ResultEnum, Hashtable> cb)
        {
            string id = LoginManager.instance.DeviceId;
            if (cb != null) cb(this, ResultEnum.Ok, new Hashtable { { "id", id }, { "token", id } });
        }

        public override string GetToken(Hashtable data = null)
        {
            return data == null ? null : data["token"] as string;
        }

        /// <summary>The account is this device's: its save stays the one played here.</summary>
        public override bool AlterSave { get { return false; } }
    }

    /// <summary>
    /// Sign-in by phone number: the game's SMS dialog (LoginImplV1.SMSLoginProcessDel) asks the number and
    /// code through the active SMS SDK and hands back its login data (id: the phone, token: zone, code, phone).
    /// </summary>
    [Serializable]
    public class SMSLoginSDKInfo : LoginSDKInfo
    {
        public SMSLoginSDKInfo() : base(LoginSDKEnum.SMSLoginSDKInfo, false)
        {
        }

        /// <summary>Login data already verified (CISSMS.GetLoginData) is the login; without it the SMS dialog asks.</summary>
        public override void Login(Hashtable data, Action<LoginSDKInfo, ResultEnum, Hashtable> cb)
        {
            if (data != null && data["token"] != null) cb?.Invoke(this, ResultEnum.Ok, data);
            else if (LoginManager.LoginImplV1.SMSLoginProcessDel == null) base.Login(data, cb);
            else LoginManager.LoginImplV1.SMSLoginProcessDel(data, (info, result, ret) => cb?.Invoke(this, result, ret));
        }

        public override string GetToken(Hashtable data = null)
        {
            return data == null ? null : data["token"] as string;
        }

        /// <summary>No SDK session to check again: the code was checked when it was typed.</summary>
        public override bool ForceVerify { get { return false; } }
    }

    /// <summary>Tencent MSDK (QQ and WeChat) sign-in; the app ids go to CISMSDK.</summary>
    [Serializable]
    public class MsdkLoginSDKInfo : LoginSDKInfo
    {
        public string QQAppId;
        public string WXAppId;

        public MsdkLoginSDKInfo() : base(LoginSDKEnum.MsdkLoginSDKInfo, false)
        {
            AvailablePlatform = EAvailablePlatform.Android_iOS;
            AvailableType = 1;
        }
    }

    [Serializable]
    public class WeChatLoginSDKInfo : LoginSDKInfo
    {
        public WeChatLoginSDKInfo() : base(LoginSDKEnum.WeChatLoginSDKInfo, false)
        {
            AvailablePlatform = EAvailablePlatform.Android_iOS;
            AvailableType = 1;
        }

        public static bool IsWeChatInstalled()
        {
            return SingletonClass<PELTARO.SDK.PELTAROWeChat>.instance.IsWeChatInstalled();
        }

        public static bool OpenWeChatApp()
        {
            return SingletonClass<PELTARO.SDK.PELTAROWeChat>.instance.JumpToWeChatApp();
        }
    }

    [Serializable]
    public class XiaoMiLoginSDKInfo : LoginSDKInfo
    {
        public XiaoMiLoginSDKInfo() : base(LoginSDKEnum.XiaoMiLoginSDKInfo, false)
        {
            AvailablePlatform = EAvailablePlatform.Android;
            AvailableType = 1;
        }

        /// <summary>Asks the XiaoMi SDK for the player's real-name verification.</summary>
        public static void RealNameVerify(Action<bool> callback)
        {
            XiaoMiSDKMgr.instance.realNameVerifyCallBack = callback;
            XiaoMiSDKMgr.instance.XiaoMiRealNameVerify();
        }
    }

    [Serializable]
    public class YiJieLoginSDKInfo : LoginSDKInfo
    {
        public YiJieLoginSDKInfo() : base(LoginSDKEnum.YiJieLoginSDKInfo, false)
        {
            AvailablePlatform = EAvailablePlatform.Android;
            AvailableType = 1;
        }

        /// <summary>The YiJie channel the game was installed from (the provider type of its logins).</summary>
        public string GetChannelName()
        {
            return ServiceHelper.GetChannelName();
        }
    }

    [Serializable]
    public class YsdkLoginSDKInfo : LoginSDKInfo
    {
        public YsdkLoginSDKInfo() : base(LoginSDKEnum.YsdkLoginSDKInfo, false)
        {
            AvailablePlatform = EAvailablePlatform.Android;
            AvailableType = 1;
        }

        public static bool IsWechatInstalled()
        {
            return PELTARONative.Android_IsPackageInstalled("com.tencent.mm");
        }

        public static bool IsQQInstalled()
        {
            return PELTARONative.Android_IsPackageInstalled("com.tencent.mobileqq");
        }

        /// <summary>The "ysdk_platform" (qq, wechat, guest) of the YSDK login LoginManager keeps; null when none is kept.</summary>
        public static string GetCurrentLoginedPlatform()
        {
            var kept = LoginManager.instance.SDKgetExtraData(LoginSDKEnum.YsdkLoginSDKInfo);
            return kept == null ? null : kept["ysdk_platform"] as string;
        }
    }
    #endregion

    #region ads

    /// <summary>
    /// An ad network's settings. Its provider is the class PELTARO.&lt;MapEnum(Name)&gt;Provider (its static Inst).
    /// </summary>
    [Serializable]
    public class AdSDKInfo : BaseSDKInfo<AdSDKEnum>
    {
        public AdSDKInfo(AdSDKEnum sdkenum, bool active = false) : base(sdkenum, active)
        {
        }

        public virtual AdProvider GetProvider()
        {
            var type = typeof(AdSDKInfo).Assembly.GetType(string.Format("PELTARO.{0}Provider", MapEnum(Name)));
            if (type == null || !typeof(AdProvider).IsAssignableFrom(type))
                return null;
            var inst = type.GetProperty("Inst", BindingFlags.Public | BindingFlags.Static);
            return inst == null ? null : inst.GetValue(null) as AdProvider;
        }

        /// <summary>
        /// The provider class prefix for an SDK or mediation name: "MeiZuAdSDKInfo" gives "MeizuAd",
        /// "IronSourceAdSDKInfo" gives "IronSource", "YoMob" stays "YoMob".
        /// </summary>
        public static string MapEnum(string name)
        {
            var baseName = name.EndsWith("SDKInfo") ? name.Substring(0, name.Length - "SDKInfo".Length) : name;
            var candidates = baseName.EndsWith("Ad") ? new[] { baseName, baseName.Substring(0, baseName.Length - 2) } : new[] { baseName };
            var types = typeof(AdSDKInfo).Assembly.GetTypes().Where(t => t.Namespace == "PELTARO").ToList();
            foreach (var candidate in candidates)
            {
                var type = types.FirstOrDefault(t => string.Equals(t.Name, candidate + "Provider", StringComparison.OrdinalIgnoreCase));
                if (type != null)
                    return type.Name.Substring(0, type.Name.Length - "Provider".Length);
            }
            return baseName;
        }
    }

    /// <summary>The stand-in network: DummyAdProvider shows a blank screen and rewards.</summary>
    [Serializable]
    public class DummyAdSDKInfo : AdSDKInfo
    {
        public DummyAdSDKInfo() : base(AdSDKEnum.DummyAdSDKInfo, false)
        {
            AvailablePlatform = 3;
            AvailableType = 1;
        }
    }

    [Serializable]
    public class AdMobAdSDKInfo : AdSDKInfo
    {
        public string AppId;
        public string AdUnitIdVideo;
        public bool isTestAd;

        public AdMobAdSDKInfo() : base(AdSDKEnum.AdMobAdSDKInfo, false)
        {
            AvailablePlatform = 3;
            AvailableType = 1;
        }
    }

    [Serializable]
    public class ApplovinAdSDKInfo : AdSDKInfo
    {
        public string zoneId;

        public ApplovinAdSDKInfo() : base(AdSDKEnum.ApplovinAdSDKInfo, false)
        {
            AvailablePlatform = 3;
            AvailableType = 1;
        }
    }

    [Serializable]
    public class FacebookAdSDKInfo : AdSDKInfo
    {
        public string PlacementId;
        public bool DebugBuild;

        public FacebookAdSDKInfo() : base(AdSDKEnum.FacebookAdSDKInfo, false)
        {
            AvailablePlatform = 3;
            AvailableType = 1;
        }
    }

    [Serializable]
    public class GDTAdSDKInfo : AdSDKInfo
    {
        public string AppId;
        public string PlacementId;

        public GDTAdSDKInfo() : base(AdSDKEnum.GDTAdSDKInfo, false)
        {
            AvailablePlatform = 3;
            AvailableType = 1;
        }
    }

    [Serializable]
    public class IronSourceAdSDKInfo : AdSDKInfo
    {
        public IronSourceAdSDKInfo() : base(AdSDKEnum.IronSourceAdSDKInfo, false)
        {
            AvailablePlatform = 3;
            AvailableType = 1;
        }
    }

    [Serializable]
    public class MobvistaAdSDKInfo : AdSDKInfo
    {
        public string AppId;
        public string ApiKey;
        public string AdUnitIdVideo;

        public MobvistaAdSDKInfo() : base(AdSDKEnum.MobvistaAdSDKInfo, false)
        {
            AvailablePlatform = 3;
            AvailableType = 1;
        }
    }

    [Serializable]
    public class ToutiaoAdSDKInfo : AdSDKInfo
    {
        public string AppId;
        public string PlacementId;
        public string placementId_landsacpe;
        public string placementId_portrait;

        public ToutiaoAdSDKInfo() : base(AdSDKEnum.ToutiaoAdSDKInfo, false)
        {
            AvailablePlatform = 3;
            AvailableType = 1;
        }
    }

    [Serializable]
    public class UnityAdsAdSDKInfo : AdSDKInfo
    {
        public UnityAdsAdSDKInfo() : base(AdSDKEnum.UnityAdsAdSDKInfo, false)
        {
            AvailablePlatform = 3;
            AvailableType = 1;
        }
    }

    [Serializable]
    public class VungleAdSDKInfo : AdSDKInfo
    {
        public string AppId;
        public string PlacementId;

        public VungleAdSDKInfo() : base(AdSDKEnum.VungleAdSDKInfo, false)
        {
            AvailablePlatform = 3;
            AvailableType = 1;
        }
    }

    [Serializable]
    public class YoMobAdSDKInfo : AdSDKInfo
    {
        public string defaultAdSceneIdVideo_android;
        public string defaultAdSceneIdInterstitial_android;

        public YoMobAdSDKInfo() : base(AdSDKEnum.YoMobAdSDKInfo, false)
        {
            AvailablePlatform = 3;
            AvailableType = 1;
        }
    }
    #endregion

    #region analytics

    [Serializable]
    public class CoconutGASDKInfo : GASDKInfo
    {
        public string reportURL;

        public CoconutGASDKInfo() : base(GASDKEnum.CoconutGASDKInfo)
        {
            AvailablePlatform = 3;
            AvailableType = 1;
        }
    }

    [Serializable]
    public class FirebaseGASDKInfo : GASDKInfo
    {
        public FirebaseGASDKInfo() : base(GASDKEnum.FirebaseGASDKInfo)
        {
            AvailablePlatform = 3;
            AvailableType = 1;
        }
    }

    [Serializable]
    public class GameGASDKInfo : GASDKInfo
    {
        public string app_id;
        public string app_secret;

        public GameGASDKInfo() : base(GASDKEnum.GameGASDKInfo)
        {
            AvailablePlatform = 3;
            AvailableType = 1;
        }
    }

    [Serializable]
    public class GoogleGASDKInfo : GASDKInfo
    {
        public GoogleGASDKInfo() : base(GASDKEnum.GoogleGASDKInfo)
        {
            AvailablePlatform = 3;
            AvailableType = 1;
        }
    }

    [Serializable]
    public class UMengGASDKInfo : GASDKInfo
    {
        public string channelid;
        public bool enableDPlus;

        public UMengGASDKInfo() : base(GASDKEnum.UMengGASDKInfo)
        {
            AvailablePlatform = 3;
            AvailableType = 1;
        }
    }
    #endregion
}
