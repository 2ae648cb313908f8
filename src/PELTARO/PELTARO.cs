/*
 * Defines two serializable supplementary SDK settings classes that differ only in enum value,
 * attribute class names, build key and data field; each constructor passes its enum value and
 * false to the base, then sets the inherited availability fields.
 */
using System;

namespace PELTARO
{
    [CISiOSSDK("PELTAROAdjust")]
    [PELTAROAndroidSDK("com.peltaro.adjust.PELTAROAdjust", true)]
    [SDKBuildConfig("adjust_sdk")]
    [Serializable]
    public class AdjustSupplementarySDKInfo : SupplementarySDKInfo
    {
        /// <summary>
        /// Marked as data for both platforms; it stays null until assigned.
        /// </summary>
        [PELTAROAndroidSDKData]
        [CISiOSSDKData]
        public string appToken;

        public AdjustSupplementarySDKInfo() : base(SupplementarySDKEnum.AdjustSupplementarySDKInfo, false)
        {
            AvailablePlatform = 3;
            AvailableType = 1;
        }
    }

    [CISiOSSDK("PELTAROTapTapForum")]
    [PELTAROAndroidSDK("com.peltaro.taptapforum.PELTAROTapTapForum", true)]
    [SDKBuildConfig("taptapforum_sdk")]
    [Serializable]
    public class TapTapForumSupplementarySDKInfo : SupplementarySDKInfo
    {
        [PELTAROAndroidSDKData]
        [CISiOSSDKData]
        public string AppID;

        public TapTapForumSupplementarySDKInfo() : base(SupplementarySDKEnum.TapTapForumSupplementarySDKInfo, false)
        {
            // These values match the other class's constructor.
            AvailablePlatform = 3;
            AvailableType = 1;
        }
    }
}
