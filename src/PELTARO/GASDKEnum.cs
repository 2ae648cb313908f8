/*
 * Declares a serializable enum of sixteen SDK info kinds with explicit values 0 to 15.
 */
namespace PELTARO
{
    [System.Serializable]
    public enum GASDKEnum
    {
        /// <summary>
        /// Zero is the value an unset field of this type takes, so such a field reads as the dummy
        /// entry.
        /// </summary>
        DummyGASDKInfo   = 0,
        GoogleGASDKInfo  = 1,
        UMengGASDKInfo   = 2,
        FirebaseGASDKInfo= 3,
        AdjustGASDKInfo  = 4,
        GameGASDKInfo    = 5,
        CoconutGASDKInfo = 6,
        FacebookGASDKInfo= 7,
        TDMGASDKInfo   = 8,
        ToutiaoGASDKInfo   = 9,
        RangersAppLogGASDKInfo   = 10,
        TapDBGASDKInfo   = 11,
        CMTrackGASDKInfo   = 12,
        TrackingIOGASDKInfo = 13,
        BuglyGASDKInfo = 14,
        AppsFlyerGASDKInfo   = 15,
    }
}
