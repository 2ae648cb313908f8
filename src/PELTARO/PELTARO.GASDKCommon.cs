/*
 * Declares the serializable configuration classes for the analytics SDKs. All of them derive from
 * GASDKInfo, which passes a GASDKEnum value and an active flag to BaseSDKInfo. Each subclass
 * constructor fixes its own enum value and sets AvailablePlatform and AvailableType. Class
 * attributes tag a class with an Android class name, an iOS name or a build config key, and field
 * attributes mark single fields for the Android or iOS side. Several constructors fill Channel
 * from ServiceHelper.GetChannelName when the object is built.
 */
using System;
using System.Runtime.CompilerServices;
using Beebyte.Obfuscator;

namespace PELTARO
{
    #region GASDKInfo

    [Serializable, Skip]
    public class GASDKInfo : BaseSDKInfo<GASDKEnum>
    {
        /// <summary>
        /// The subclasses here pass only the enum, so active is false when BaseSDKInfo is
        /// constructed.
        /// </summary>
        public GASDKInfo(GASDKEnum sdkenum, bool active = false)
            : base(sdkenum, active)
        {}
    }

    #endregion

    #region adjust
    [Serializable]
    [SDKBuildConfigAttribute("adjust_sdk")]
    [PELTAROAndroidSDKAttribute("com.peltaro.adjust.PELTAROAdjust", true)]
    [CISiOSSDKAttribute("PELTAROAdjust")]
    public class AdjustGASDKInfo : GASDKInfo {
        /// <summary>
        /// Adjust -> Dashboard -> Your app -> SDK Signature -> app_token
        /// </summary>
        [PELTAROAndroidSDKData]
        [CISiOSSDKData]
        public string appToken;

        // 交易事件Token
        public string transEventToken;
        // 以下各个Token均来自Adjust后台
        public string EvtTokenAdImpression;
        /// <summary>
        /// These event tokens, like transEventToken, carry no data attribute, so in this class only
        /// appToken is marked for Android and iOS.
        /// </summary>
        public string EvtTokenCompletedTutorial;
        public string EvtTokenAchieveLevel;

        public AdjustGASDKInfo() : base(GASDKEnum.AdjustGASDKInfo) {
            // Every class here sets AvailablePlatform to 3, except RangersAppLogGASDKInfo, which
            // sets 1. AvailableType is 1 in all of them.
            AvailablePlatform = 3;
            AvailableType = 1;
        }
    }
    #endregion adjust

    #region dummy
    [Serializable]
    public class DummyGASDKInfo : GASDKInfo {
        /// <summary>
        /// Holds no settings of its own, only the enum value and the availability numbers.
        /// </summary>
        public DummyGASDKInfo() : base(GASDKEnum.DummyGASDKInfo) {
            AvailablePlatform = 3;
            AvailableType = 1;
        }
    }
    #endregion dummy

    #region tdm
    [Serializable]
    [PELTAROAndroidSDKAttribute("com.peltaro.tdmsdk.CISTDMSdk", true)]
    [CISiOSSDKAttribute("CISTDM")]
    public class TDMGASDKInfo : GASDKInfo {
        /// <summary>
        /// None of the TDM fields carry a data attribute, although the class has both platform
        /// attributes.
        /// </summary>
        public string AppId;
        public int ReportSrcId;
        public bool TestEnvLogLevel;

        public TDMGASDKInfo() : base(GASDKEnum.TDMGASDKInfo) {
            AvailablePlatform = 3;
            AvailableType = 1;
        }
    }
    #endregion tdm

    #region toutiao
    [Serializable]
    [PELTAROAndroidSDKAttribute("com.peltaro.toutiaogasdk.PELTAROToutiaoGASDK", true)]
    public class ToutiaoGASDKInfo : GASDKInfo {
        /// <summary>
        /// The fields here carry only the Android marker, matching the class's single Android
        /// attribute.
        /// </summary>
        [PELTAROAndroidSDKData]
        public string AppId;
        [PELTAROAndroidSDKData]
        public string AppName;
        [PELTAROAndroidSDKData]
        public string Channel;

        public ToutiaoGASDKInfo() : base(GASDKEnum.ToutiaoGASDKInfo) {
            AvailablePlatform = 3;
            AvailableType = 1;
        }
    }
    #endregion toutiao

    #region rangersapplog
    [Serializable]
    [CISiOSSDKAttribute("PELTARORangersAppLog")]
    [SDKBuildConfigAttribute("rangersApp_sdk")]
    public class RangersAppLogGASDKInfo : GASDKInfo {
        /// <summary>
        /// The fields here carry only the iOS marker, matching the class's iOS attribute and its
        /// lack of an Android one.
        /// </summary>
        [CISiOSSDKData]
        public string AppId;
        [CISiOSSDKData]
        public string AppName;
        [CISiOSSDKData]
        public string Channel;

        public RangersAppLogGASDKInfo() : base(GASDKEnum.RangersAppLogGASDKInfo) {
            AvailablePlatform = 1;
            AvailableType = 1;
        }
    }
    #endregion rangersapplog

    #region cmtrack
    [Serializable]
    [CISiOSSDKAttribute("CISCMTrack")]
    [SDKBuildConfigAttribute("cmtrack_sdk")]
    public class CMTrackGASDKInfo : GASDKInfo {
        [CISiOSSDKData]
        public string AppKey;
        [CISiOSSDKData]
        public string Channel;

        public CMTrackGASDKInfo() : base(GASDKEnum.CMTrackGASDKInfo) {
            AvailablePlatform = 3;
            AvailableType = 1;
            // Channel starts as the channel name current when the object is constructed. TapDB,
            // TrackingIO and Bugly set it the same way.
            Channel = ServiceHelper.GetChannelName();
        }
    }
    #endregion cmtrack

    #region tapdb
    [Serializable]
    [PELTAROAndroidSDKAttribute("com.peltaro.tapdb.PELTAROTapDB", true)]
    [CISiOSSDKAttribute("PELTAROTapDB")]
    [SDKBuildConfigAttribute("tapdb_sdk")]
    public class TapDBGASDKInfo : GASDKInfo {

        [CISiOSSDKData]
        [PELTAROAndroidSDKData]
        public string AppId;
        [CISiOSSDKData]
        [PELTAROAndroidSDKData]
        public string Channel;

        public TapDBGASDKInfo() : base(GASDKEnum.TapDBGASDKInfo) {
            AvailablePlatform = 3;
            AvailableType = 1;
            Channel = ServiceHelper.GetChannelName();
        }
    }
    #endregion tapdb

    #region trackingio
    [Serializable]
    [PELTAROAndroidSDKAttribute("com.peltaro.trackingio.PELTAROTrackingIO", true)]
    [CISiOSSDKAttribute("PELTAROTrackingIO")]
    [SDKBuildConfigAttribute("trackingio_sdk")]
    public class TrackingIOGASDKInfo : GASDKInfo {
        [CISiOSSDKData]
        [PELTAROAndroidSDKData]
        public string AppKey;
        [CISiOSSDKData]
        [PELTAROAndroidSDKData]
        public string Channel;
        [CISiOSSDKData]
        [PELTAROAndroidSDKData]
        public bool setAppDuration;

        public TrackingIOGASDKInfo() : base(GASDKEnum.TrackingIOGASDKInfo) {
            AvailablePlatform = 3;
            AvailableType = 1;
            Channel = ServiceHelper.GetChannelName();
        }
    }
    #endregion trackingio

    #region bugly
    [Serializable]
    [PELTAROAndroidSDKAttribute("com.peltaro.bugly.PELTAROBugly", true)]
    [CISiOSSDKAttribute("PELTAROBugly")]
    [SDKBuildConfigAttribute("bugly_sdk")]
    public class BuglyGASDKInfo : GASDKInfo {
        /// <summary>
        /// Spelled AppID with a capital D, unlike AppId in the other classes; serialized data has
        /// to use this exact name.
        /// </summary>
        [CISiOSSDKData]
        [PELTAROAndroidSDKData]
        public string AppID;
        [CISiOSSDKData]
        [PELTAROAndroidSDKData]
        public string AppKey;
        [CISiOSSDKData]
        [PELTAROAndroidSDKData]
        public string Channel;

        public BuglyGASDKInfo() : base(GASDKEnum.BuglyGASDKInfo) {
            AvailablePlatform = 3;
            AvailableType = 1;
            Channel = ServiceHelper.GetChannelName();
        }
    }
    #endregion bugly
}
