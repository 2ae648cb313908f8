/*
 * Declares the Instagram social SDK's Android and iOS bindings and build config, and makes it
 * available in both editors, iOS and Android. It reports only the Instagram social type as
 * enabled, and only while the SDK is active.
 */
using System;
using RuntimePlatform = PELTARO.SDKRuntimePlatform; // the SDK's platform bits, not UnityEngine's enum

namespace PELTARO
{
    [Serializable]
    [PELTAROAndroidSDK("com.peltaro.instagram.PELTAROInstagramSocialSDK", true)]
    [CISiOSSDK("PELTAROInstagramSocialSDK")]
    [SDKBuildConfig("instagram_sdk")]
    public class InstagramSocialSDKInfo : SocialSDKInfo
    {

        public InstagramSocialSDKInfo() : base(SocialSDKEnum.InstagramSocialSDKInfo,false)
        {
            AvailablePlatform = RuntimePlatform.WindowsEditor | RuntimePlatform.OSXEditor | RuntimePlatform.IPhonePlayer | RuntimePlatform.Android;
            AvailableType = ModuleType.Social;
        }
        public override bool IsSocialTypeEnabled(SocialType socialType)
        {
            return (socialType == SocialType.Instagram) && IsActive;
        }
    }
}
