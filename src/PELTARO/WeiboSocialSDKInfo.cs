/*
 * Declares the Weibo social SDK's Android and iOS bindings and build config under the wbshare_sdk
 * name, and makes it available in both editors, iOS and Android. Its Appkey carries the Android
 * and iOS SDK data attributes.
 */
using System;
using RuntimePlatform = PELTARO.SDKRuntimePlatform; // the SDK's platform bits, not UnityEngine's enum

namespace PELTARO
{
    [Serializable]
    [PELTAROAndroidSDK("com.peltaro.weibo.PELTAROWeibo", true)]
    [CISiOSSDK("PELTAROWeibo")]
    [SDKBuildConfig("wbshare_sdk")]
    public class WeiboSocialSDKInfo : SocialSDKInfo
    {
        [PELTAROAndroidSDKData]
        [CISiOSSDKData]
        public string Appkey;
        public WeiboSocialSDKInfo():base(SocialSDKEnum.WeiboSocialSDKInfo,false)
        {
            AvailablePlatform = RuntimePlatform.OSXEditor | RuntimePlatform.IPhonePlayer | RuntimePlatform.WindowsEditor |
                RuntimePlatform.Android;
            AvailableType = ModuleType.Social;
        }

        public override bool IsSocialTypeEnabled(SocialType socialType)
        {
            // True only for SinaWeibo, and only while the SDK is active.
            return (socialType == SocialType.SinaWeibo && IsActive);
        }

    }
}
