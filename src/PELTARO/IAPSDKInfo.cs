/*
 * Describes each in-app purchase SDK the game can be built with as a serializable settings class.
 * IAPSDKInfo only fixes the enum type and forwards an IAPSDKEnum member and an active flag to
 * BaseSDKInfo. Each subclass's parameterless constructor passes its own member with active set to
 * false, then sets AvailablePlatform and AvailableType; all of them use LaunchOnce. Class
 * attributes carry build config names, Android class names, an iOS SDK name or the obsolete
 * marker. Public fields hold per-SDK settings such as keys and URLs.
 */
using System;
using Beebyte.Obfuscator;

namespace PELTARO
{
    /// <summary>
    /// Adds no members of its own. active defaults to false, and every subclass below passes false
    /// explicitly anyway.
    /// </summary>
    [Serializable]
    [Skip]
    public class IAPSDKInfo : BaseSDKInfo<IAPSDKEnum>
    {
        public IAPSDKInfo(IAPSDKEnum sdkenum, bool active = false) : base(sdkenum, active)
        {
        }
    }

    [Serializable]
    public class DummyIAPSDKInfo : IAPSDKInfo
    {
        /// <summary>
        /// Because this SKU is const, it is not a serialized field and is compiled into the code
        /// that reads it. TEST_URL, by contrast, holds a per-instance value.
        /// </summary>
        public const string TEST_SKU = "PELTARO.TEST.OK.ITEM.SKU";
        public string TEST_URL;

        public DummyIAPSDKInfo() : base(IAPSDKEnum.DummyIAPSDKInfo, false)
        {
            // Android_iOS here, as for UnityIAPSDKInfo and ZSYIAPSDKInfo; the store-specific
            // entries below narrow this to Android, iOS or PC_Windows.
            AvailablePlatform = EAvailablePlatform.Android_iOS;

            AvailableType = EAvailableType.LaunchOnce;
        }
    }


    [Serializable]
    [PELTAROAndroidSDK("com.peltaro.huaweisdk.PELTAROHuaweiSDK", true)]
    [SDKBuildConfig("huawei_sdk")]
    public class HuaWeiIAPSDKInfo : IAPSDKInfo
    {
        /// <summary>
        /// Fields marked PELTAROAndroidSDKData are handed over to the Android side; unmarked fields
        /// stay in Unity only.
        /// </summary>
        [PELTAROAndroidSDKData]
        public string IAP_RSA_KEY;

        public HuaWeiIAPSDKInfo() : base(IAPSDKEnum.HuaWeiIAPSDKInfo, false)
        {
            AvailablePlatform = EAvailablePlatform.Android;

            AvailableType = EAvailableType.LaunchOnce;
        }
    }

    [Serializable]
    [PELTAROAndroidSDK("com.peltaro.YiJieApplication", false)]
    [PELTAROObsoleteSDK]
    public class YiJieIAPSDKInfo : IAPSDKInfo
    {
        /// <summary>
        /// None of these four fields carry PELTAROAndroidSDKData, so under the rule stated on
        /// HuaWeiIAPSDKInfo they stay on the Unity side, even though the class names an Android
        /// class.
        /// </summary>
        public string checkURL;
        public string syncURL;
        public string APP_ID;
        public string CHANNEL_ID;

        public YiJieIAPSDKInfo() : base(IAPSDKEnum.YiJieIAPSDKInfo, false)
        {
            AvailablePlatform = EAvailablePlatform.Android;

            AvailableType = EAvailableType.LaunchOnce;
        }
    }

    [Serializable]
    [PELTAROObsoleteSDK]
    public class UnityIAPSDKInfo : IAPSDKInfo
    {
        public UnityIAPSDKInfo() : base(IAPSDKEnum.UnityIAPSDKInfo, false)
        {
            AvailablePlatform = EAvailablePlatform.Android_iOS;

            AvailableType = EAvailableType.LaunchOnce;
        }
    }


    [Serializable]
    [PELTAROAndroidSDK("com.unity3d.player.MZGameApplication", false)]
    [SDKBuildConfig("meizuiap_sdk")]
    public class MeiZuIAPSDKInfo : IAPSDKInfo
    {
        /// <summary>
        /// All three MeiZu values are marked, so each one is handed to the Android side.
        /// </summary>
        [PELTAROAndroidSDKData]
        public string APP_ID;

        [PELTAROAndroidSDKData]
        public string APP_KEY;

        [PELTAROAndroidSDKData]
        public string APP_SECRET;

        public MeiZuIAPSDKInfo() : base(IAPSDKEnum.MeiZuIAPSDKInfo, false)
        {
            AvailablePlatform = EAvailablePlatform.Android;

            AvailableType = EAvailableType.LaunchOnce;
        }
    }

    [Serializable]
    [PELTAROObsoleteSDK]
    public class ZSYIAPSDKInfo : IAPSDKInfo
    {
        public ZSYIAPSDKInfo() : base(IAPSDKEnum.ZSYIAPSDKInfo, false)
        {
            AvailablePlatform = EAvailablePlatform.Android_iOS;

            AvailableType = EAvailableType.LaunchOnce;
        }
    }


    [Serializable]
    [SDKBuildConfig("xiaomi_sdk")]
    [PELTAROAndroidSDK("com.peltaro.xiaomi.XiaoMiMainActivity", false)]
    public class XiaoMiIAPSDKInfo : IAPSDKInfo
    {
        public XiaoMiIAPSDKInfo() : base(IAPSDKEnum.XiaoMiIAPSDKInfo, false)
        {
            AvailablePlatform = EAvailablePlatform.Android;

            AvailableType = EAvailableType.LaunchOnce;
        }
    }

    /// <summary>
    /// Has no class attributes at all, unlike the other Android-only entries, which each carry at
    /// least a PELTAROAndroidSDK attribute.
    /// </summary>
    [Serializable]
    public class OppoOLIAPSDKInfo: IAPSDKInfo
    {
        public OppoOLIAPSDKInfo() : base(IAPSDKEnum.OppoOLIAPSDKInfo, false)
        {
            AvailablePlatform = EAvailablePlatform.Android;

            AvailableType = EAvailableType.LaunchOnce;
        }
    }

    /// <summary>
    /// The only iOS-only entry; it names its native side through CISiOSSDK rather than
    /// PELTAROAndroidSDK.
    /// </summary>
    [Serializable]
    [SDKBuildConfig("StoreKit_sdk")]
    [CISiOSSDK("PELTAROStoreKit")]
    public class StoreKitIAPSDKInfo : IAPSDKInfo
    {
        public StoreKitIAPSDKInfo() : base(IAPSDKEnum.StoreKitIAPSDKInfo, false)
        {
            AvailablePlatform = EAvailablePlatform.iOS;

            AvailableType = EAvailableType.LaunchOnce;
        }
    }

    [Serializable]
    public class WeGameIAPSDKInfo : IAPSDKInfo
    {
        public WeGameIAPSDKInfo() : base(IAPSDKEnum.WeGameIAPSDKInfo, false)
        {
            AvailablePlatform = EAvailablePlatform.PC_Windows;

            AvailableType = EAvailableType.LaunchOnce;
        }
    }

    [Serializable]
    public class SteamIAPSDKInfo : IAPSDKInfo
    {
        /// <summary>
        /// A plain bool, so it is false unless it is set on the serialized instance.
        /// </summary>
        public bool sandbox;

        public SteamIAPSDKInfo() : base(IAPSDKEnum.SteamIAPSDKInfo, false)
        {
            AvailablePlatform = EAvailablePlatform.PC_Windows;

            AvailableType = EAvailableType.LaunchOnce;
        }
    }

    [Serializable]
    [SDKBuildConfig("google_iab_sdk")]
    [PELTAROAndroidSDK("com.peltaro.google.iab.PELTAROGoogleIAB", true)]
    public class GoogleIAPSDKInfo : IAPSDKInfo {
        public GoogleIAPSDKInfo() : base(IAPSDKEnum.GoogleIAPSDKInfo, false)
        {
            AvailablePlatform = EAvailablePlatform.Android;

            AvailableType = EAvailableType.LaunchOnce;
        }
    }
}
