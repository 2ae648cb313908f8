using System;
using RuntimePlatform = PELTARO.SDKRuntimePlatform; // the SDK's platform bits, not UnityEngine's enum

namespace PELTARO
{
    /// <summary>
    /// Has no attributes naming an Android or iOS class or a build config, unlike the other social
    /// SDK records.
    /// </summary>
    [Serializable]
    public class DummySocialSDKInfo : SocialSDKInfo
    {
        public string dummystring;

        public DummySocialSDKInfo() : base(SocialSDKEnum.DummySocialSDKInfo, false)
        {
            // Flags are combined with bitwise OR, so RuntimePlatform must be treated here as a
            // flags set.
            AvailablePlatform = RuntimePlatform.WindowsEditor | RuntimePlatform.OSXEditor | RuntimePlatform.Android | RuntimePlatform.IPhonePlayer;
            AvailableType = ModuleType.Social;
        }
    }
}
