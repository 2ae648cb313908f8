/*
 * Declares the MSDK social SDK's Android and iOS bindings and build config, and makes it available
 * in both editors, Android and iOS. It reports one fixed group of four social types as enabled.
 */
using System;
using RuntimePlatform = PELTARO.SDKRuntimePlatform; // the SDK's platform bits, not UnityEngine's enum
using System.Collections.Generic;

namespace PELTARO
{
    [Serializable]
    [PELTAROAndroidSDK("com.peltaro.msdk.CISMSdk", true)]
    [CISiOSSDK("CISMSDK")]
    [SDKBuildConfig("msdk_sdk")]
    public class MSDKSocialSDKInfo : SocialSDKInfo
    {
        public MSDKSocialSDKInfo() : base(SocialSDKEnum.MSDKSocialSDKInfo,false)
        {
            AvailablePlatform = RuntimePlatform.WindowsEditor | RuntimePlatform.OSXEditor | RuntimePlatform.Android | RuntimePlatform.IPhonePlayer;
            AvailableType = ModuleType.Social;
        }

        public override bool IsSocialTypeEnabled(SocialType socialtype)
        {
            // True for exactly QQ, QZone, WeChat and WeChatMoments; any other type, such as Line,
            // gives false. No IsActive test is made here, and a new list is built on each call.
            if (!new List<SocialType>()
                {
                    SocialType.QQ, SocialType.QZone, SocialType.WeChat, SocialType.WeChatMoments
                }.Contains(socialtype))
            {
                return false;
            }
            return true;
        }

    }
}
