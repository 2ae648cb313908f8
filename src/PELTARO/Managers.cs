using System;
using System.Collections;
using PELTARO.API;
using PELTARO.SDK;

namespace PELTARO
{
    /// <summary>The analytics SDK infos active on this platform (PELTAROAnalytics makes their providers).</summary>
    public class AnalyticsManager : BaseManager<AnalyticsManager, GASDKInfo, GASDKEnum>
    {
        public static void Log(object info)
        {
            BaseManagerLogger<AnalyticsManager>.Log(info);
        }

        /// <summary>The event name the analytics servers take: "category_action" (the category alone without an action).</summary>
        public static string FmtEventName(string category, string action)
        {
            return string.IsNullOrEmpty(action) ? category : category + "_" + action;
        }
    }

    /// <summary>
    /// Hot update: only the LeBian SDK queries for updates (through the native side); where it is
    /// not active (the Dummy info runs) a query answers that no SDK supports it.
    /// </summary>
    public class HotUpdateManager : BaseManager<HotUpdateManager, HotUpdateSDKInfo, HotUpdateSDKEnum>
    {
        public void InitSDK(Hashtable args, Action<HotUpdateSDKInfo, ResultEnum, Hashtable> callback)
        {
            Init(args, callback);
        }

        void Init_DummyHotUpdateSDKInfo(Hashtable args, Action<HotUpdateSDKInfo, ResultEnum, Hashtable> callback)
        {
            callback?.Invoke(GetSDKInfo(HotUpdateSDKEnum.DummyHotUpdateSDKInfo), ResultEnum.Ok, null);
        }

        public void QueryUpdate(Action<APIResult<QueryUpdateResult>> callback, string tag)
        {
            var lebian = GetSDKInfo(HotUpdateSDKEnum.LeBianHotUpdateSDKInfo);
            if (lebian == null || !lebian.IsActive)
            {
                callback?.Invoke(APIResult<QueryUpdateResult>.Error(APICommonError.NoSDKSupported, "no hot update SDK"));
                return;
            }
            SingletonMonoBehaviourClass<APIDispatcher>.instance.registReceiver(SingletonClass<LeBian>.instance, LeBian.PROTOCOL);
            SingletonClass<LeBian>.instance.QueryUpdateHandler += callback;
            LeBian.Send_QueryUpdate(LeBian.PROTOCOL, tag);
        }
    }

    [Serializable]
    public class GameCenterSDKInfo : BaseSDKInfo<GameCenterSDKEnum>
    {
        public GameCenterSDKInfo(GameCenterSDKEnum sdkenum, bool active = false) : base(sdkenum, active)
        {
        }
    }

    [Serializable]
    public class DummyGameCenterSDKInfo : GameCenterSDKInfo
    {
        public DummyGameCenterSDKInfo() : base(GameCenterSDKEnum.DummyGameCenterSDKInfo)
        {
            AvailablePlatform = EAvailablePlatform.Android_iOS;
            AvailableType = (int)SDKAvailadeType.THIRDPARTY;
        }
    }

    /// <summary>
    /// Leaderboards and achievements of the platform's game service (Game Center, Google Play Games).
    /// Only the Dummy info exists here: there is no game service, so signing in and reporting fail
    /// and the service screens do not open.
    /// </summary>
    public class GameCenterManager : BaseManager<GameCenterManager, GameCenterSDKInfo, GameCenterSDKEnum>
    {
        public bool IsSignedIn { get; private set; }

        void Init_DummyGameCenterSDKInfo(Hashtable args, Action<GameCenterSDKInfo, ResultEnum, Hashtable> callback)
        {
            callback?.Invoke(GetSDKInfo(GameCenterSDKEnum.DummyGameCenterSDKInfo), ResultEnum.Ok, null);
        }

        /// <summary>Signs the player in to the game service.</summary>
        public void Active(Action<bool> callback)
        {
            BaseManagerLogger<GameCenterManager>.Log("no game service on this platform");
            IsSignedIn = false;
            callback?.Invoke(IsSignedIn);
        }

        public void ShowLeaderBoard(string leaderboardId)
        {
            BaseManagerLogger<GameCenterManager>.Log("ShowLeaderBoard " + leaderboardId + ": not signed in");
        }

        public void ShowArchievementsUI()
        {
            BaseManagerLogger<GameCenterManager>.Log("ShowArchievementsUI: not signed in");
        }

        public void ReportScore(long score, string leaderboardId, Action<bool> callback)
        {
            callback?.Invoke(false);
        }

        public void ReportProgress(string achievementId, double progress, Action<bool> callback)
        {
            callback?.Invoke(false);
        }
    }

    /// <summary>The game's community services (KTPlay, Prime31, WeChat auth); the Dummy info is the one that runs here.</summary>
    public class CatHospitalManager : BaseManager<CatHospitalManager, CatHospitalSDKInfo, CatHospitalSDKEnum>
    {
        public void Init(Action<CatHospitalSDKInfo, ResultEnum, Hashtable> callback)
        {
            Init(null, callback);
        }

        void Init_DummyCatHospitalSDKInfo(Hashtable args, Action<CatHospitalSDKInfo, ResultEnum, Hashtable> callback)
        {
            callback?.Invoke(GetSDKInfo(CatHospitalSDKEnum.DummyCatHospitalSDKInfo), ResultEnum.Ok, null);
        }
    }

    /// <summary>WeChat authorisation (the WeChatAuth community SDK).</summary>
    public class WeChatAuth
    {
        public enum AuthResult
        {
            Success,
            Failed,
            Cancel,
        }
    }
}

namespace PELTARO.SDK
{
    /// <summary>Facebook analytics on the native side.</summary>
    [APIProtocol("com.peltaro.facebook")]
    public class PELTAROFacebookAPI : SingletonClass<PELTAROFacebookAPI>, IAPIReceiver
    {
        public const string PROTOCOL = "com.peltaro.facebook";

        public void InitAnalytics()
        {
            PELTAROAnalyticsManagerProtocol.Send_SDKInit(PROTOCOL, null);
        }

        public void AnalyticsLogEvent(string name, System.Collections.Generic.Dictionary<string, object> data)
        {
            PELTAROAnalyticsManagerProtocol.Send_LogEvent(PROTOCOL, name, data == null ? null : new Hashtable(data));
        }

        public void AnalyticsLogSpecialEvent(AnalyticsSpecialEvent eventType, Hashtable data)
        {
            PELTAROAnalyticsManagerProtocol.Send_LogSpecialEvent(PROTOCOL, eventType, data);
        }
    }
}
