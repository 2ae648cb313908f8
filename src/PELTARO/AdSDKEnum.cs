/*
 * Declares a serializable enum of twenty-two SDK info kinds with explicit values 0 to 21, so the
 * stored numbers do not depend on member order.
 */
namespace PELTARO
{
    /// <summary>
    /// The Serializable attribute marks the enum for serialization, where each member is stored as
    /// its number.
    /// </summary>
    [System.Serializable]
    public enum AdSDKEnum
    {
        /// <summary>
        /// Zero is also the value an unset field of this type holds, so such a field reads as the
        /// dummy entry.
        /// </summary>
        DummyAdSDKInfo           = 0,
        ChartboostAdSDKInfo      = 1,
        UnityAdsAdSDKInfo        = 2,
        VungleAdSDKInfo          = 3,
        AdMobAdSDKInfo           = 4,
        TapjoyAdSDKInfo          = 5,
        ChanceAdSDKInfo          = 6,
        MeiZuAdSDKInfo           = 7,
        WZAdSDKInfo              = 8,
        HeyzapAdSDKInfo          = 9,
        YoMobAdSDKInfo           = 10,
        MobvistaAdSDKInfo        = 11,
        ApplovinAdSDKInfo        = 12,
        ToutiaoAdSDKInfo         = 13,
        IronSourceAdSDKInfo      = 14,
        NGAdSDKInfo              = 15,
        OppoAdSDKInfo            = 16,
        VivoAdSDKInfo            = 17,
        GDTAdSDKInfo             = 18,
        BaiduAdSDKInfo           = 19,
        FacebookAdSDKInfo        = 20,
        TradPlusAdSDKInfo        = 21,
    }

}
