/*
 * Declares the Twitter social SDK's Android and iOS bindings and build config, and makes it
 * available in both editors, iOS and Android. Its consumer key and secret carry the Android and
 * iOS SDK data attributes.
 */
using System;
using RuntimePlatform = PELTARO.SDKRuntimePlatform; // the SDK's platform bits, not UnityEngine's enum

namespace PELTARO
{
    [Serializable]
    [PELTAROAndroidSDK("com.peltaro.twitter.PELTAROTwitter", true)]
    [CISiOSSDK("PELTAROTwitter")]
    [SDKBuildConfig("twitter_sdk")]
    public class TwitterSocialSDKInfo : SocialSDKInfo
    {
        [PELTAROAndroidSDKData]
        [CISiOSSDKData]
        public string CONSUMER_KEY;
        [PELTAROAndroidSDKData]
        [CISiOSSDKData]
        public string CONSUMER_SECRET;

        public TwitterSocialSDKInfo() : base(SocialSDKEnum.TwitterSocialSDKInfo,false)
        {
            AvailablePlatform = RuntimePlatform.WindowsEditor | RuntimePlatform.OSXEditor | RuntimePlatform.IPhonePlayer | RuntimePlatform.Android;
            AvailableType = ModuleType.Social;
        }

        public override bool IsSocialTypeEnabled(SocialType socialtype)
        {
            // Only Twitter is reported, and only while IsActive is true; an inactive SDK reports
            // false even for Twitter.
            return (socialtype == SocialType.Twitter) && IsActive;
        }

    }
}
