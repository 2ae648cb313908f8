/*
 * Declares the Line social SDK's Android and iOS bindings and build config, and makes it available
 * in both editors, Android and iOS. It reports only the Line social type as enabled, and only
 * while active.
 */
using System;
using RuntimePlatform = PELTARO.SDKRuntimePlatform; // the SDK's platform bits, not UnityEngine's enum

namespace PELTARO
{
    [Serializable]
    [PELTAROAndroidSDK("com.peltaro.line.PELTAROLine", true)]
    [CISiOSSDK("PELTAROLine")]
    [SDKBuildConfig("line_sdk")]
    public class LineSocialSDKInfo : SocialSDKInfo
    {
        public LineSocialSDKInfo() : base(SocialSDKEnum.LineSocialSDKInfo,false)
        {
            AvailablePlatform = RuntimePlatform.WindowsEditor | RuntimePlatform.OSXEditor | RuntimePlatform.Android | RuntimePlatform.IPhonePlayer;
            AvailableType = ModuleType.Social;
        }

        public override bool IsSocialTypeEnabled(SocialType socialtype)
        {
            return (socialtype == SocialType.Line) && IsActive;
        }

    }
}
