/*
 * Declares the QQ social SDK's Android and iOS bindings and build config, and makes it available
 * in both editors, iOS and Android. Its AppID carries the Android and iOS SDK data attributes.
 */
using System;
using RuntimePlatform = PELTARO.SDKRuntimePlatform; // the SDK's platform bits, not UnityEngine's enum

namespace PELTARO
{
    [Serializable]
    [PELTAROAndroidSDK("com.peltaro.qq.CISQQ", true)]
    [CISiOSSDK("CISQQ")]
    [SDKBuildConfig("qq_sdk")]
    public class QQSocialSDKInfo : SocialSDKInfo
    {
        [PELTAROAndroidSDKData]
        [CISiOSSDKData]
        public string AppID;

        public QQSocialSDKInfo() : base(SocialSDKEnum.QQSocialSDKInfo, false)
        {
            AvailablePlatform = RuntimePlatform.WindowsEditor | RuntimePlatform.OSXEditor | RuntimePlatform.IPhonePlayer | RuntimePlatform.Android;
            AvailableType = ModuleType.Social;
        }
    }
}
