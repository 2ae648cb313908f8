/*
 * Declares the constants and enums the SDK layer shares. These are platform bits and the masks
 * built from them, the numeric id of each kind of SDK info, result and category codes, and the
 * enums of the dev tool UI and the webview and account events. Every platform constant is taken
 * from SDKPlatformMask, so all the mask classes agree on which bit stands for which platform.
 * Enums with explicit numbers keep them whatever the member order, while the others count up from
 * 0 in declaration order.
 */
using System;

namespace PELTARO
{
    /// <summary>
    /// The bits of the AvailablePlatform mask every SDK info carries (3 = iOS and Android, as the infos note).
    /// A platform outside these bits (the Linux player) runs only the Dummy infos.
    /// </summary>
    internal static class SDKPlatformMask
    {
        /// <summary>
        /// Each constant is its own bit, so masks combine platforms with | and test one with &amp;,
        /// e.g. (mask &amp; Android) != 0.
        /// </summary>
        public const int iOS = 0x1;
        public const int Android = 0x2;
        public const int Windows = 0x4;
        public const int UWP = 0x8;
        public const int WindowsEditor = 0x10;
        public const int OSXEditor = 0x20;
    }

    #region availability constants (assigned to the int AvailablePlatform / AvailableType)

    public static class EAvailablePlatform
    {
        public const int iOS = SDKPlatformMask.iOS;
        public const int Android = SDKPlatformMask.Android;
        /// <summary>
        /// Built with | from the mask bits rather than written as a number, so it follows those
        /// bits.
        /// </summary>
        public const int Android_iOS = SDKPlatformMask.iOS | SDKPlatformMask.Android;
        public const int PC_Windows = SDKPlatformMask.Windows;
    }

    public static class EAvailableType
    {
        /// <summary>
        /// LaunchOnce is 1, the only value given for AvailableType.
        /// </summary>
        public const int LaunchOnce = 1;
    }

    public static class PlatformEnum
    {
        public const int Windows = SDKPlatformMask.Windows;
    }

    /// <summary>
    /// With [Flags], a combined value prints every set name: (PlatformOption)3 gives "iOS,
    /// Android".
    /// </summary>
    [Flags]
    public enum PlatformOption
    {
        iOS = SDKPlatformMask.iOS,
        Android = SDKPlatformMask.Android,
    }

    public static class SDKAvailablePlatform
    {
        public const int Android = SDKPlatformMask.Android;
        public const int UWP = SDKPlatformMask.UWP;
    }

    public enum SDKAvailadeType
    {
        THIRDPARTY = 1,
    }

    public enum SDKSysVersionOption
    {
        Normal = 1,
    }

    public static class SDKType
    {
        public const int INSTALL_TO_OTHER = 1;
    }

    public static class PELTAROAvailableSDKType
    {
        public const int Size = 1;
    }

    public static class EnumRuntimePlatform
    {
        /// <summary>
        /// Covers both editor bits, 0x10 | 0x20 = 0x30, so (value &amp; Editor) != 0 is true for a
        /// value holding either one.
        /// </summary>
        public const int Editor = SDKPlatformMask.WindowsEditor | SDKPlatformMask.OSXEditor;
    }

    public static class EnumBuildType
    {
        public const int Debug = 1;
    }

    public static class ModuleType
    {
        public const int Social = 1;
    }

    /// <summary>
    /// The SDK's own platform bits, OR-ed into AvailablePlatform (files that use it alias it as RuntimePlatform,
    /// since UnityEngine.RuntimePlatform is a plain enum).
    /// </summary>
    public static class SDKRuntimePlatform
    {
        /// <summary>
        /// IPhonePlayer is the same bit as EAvailablePlatform.iOS, so values from both classes mix:
        /// Android_iOS | WindowsEditor = 0x13.
        /// </summary>
        public const int IPhonePlayer = SDKPlatformMask.iOS;
        public const int Android = SDKPlatformMask.Android;
        public const int WindowsEditor = SDKPlatformMask.WindowsEditor;
        public const int OSXEditor = SDKPlatformMask.OSXEditor;
    }
    #endregion

    #region SDK ids (each value is the name of its SDK info class)

    /// <summary>
    /// Every member has an explicit number, so reordering the list keeps each id's stored integer.
    /// </summary>
    [Serializable]
    public enum LoginSDKEnum
    {
        DummyLoginSDKInfo = 0,
        DeviceLoginSDKInfo = 1,
        FacebookLoginSDKInfo = 2,
        WeChatLoginSDKInfo = 3,
        QQLoginSDKInfo = 4,
        SMSLoginSDKInfo = 5,
        MsdkLoginSDKInfo = 6,
        YsdkLoginSDKInfo = 7,
        HuaWeiLoginSDKInfo = 8,
        XiaoMiLoginSDKInfo = 9,
        M4399OLLoginSDKInfo = 10,
        UCOLLoginSDKInfo = 11,
        UsernameLoginSDKInfo = 12,
        TapTapLoginSDKInfo = 13,
        AppleLoginSDKInfo = 14,
        SteamLoginSDKInfo = 15,
        WeGameLoginSDKInfo = 16,
        YiJieLoginSDKInfo = 17,
    }

    [Serializable]
    public enum IAPSDKEnum
    {
        DummyIAPSDKInfo = 0,
        GoogleIAPSDKInfo = 1,
        StoreKitIAPSDKInfo = 2,
        UnityIAPSDKInfo = 3,
        HuaWeiIAPSDKInfo = 4,
        YiJieIAPSDKInfo = 5,
        MeiZuIAPSDKInfo = 6,
        ZSYIAPSDKInfo = 7,
        XiaoMiIAPSDKInfo = 8,
        OppoOLIAPSDKInfo = 9,
        SteamIAPSDKInfo = 10,
        WeGameIAPSDKInfo = 11,
    }

    [Serializable]
    public enum SMSSDKEnum
    {
        DummySMSSDKInfo = 0,
        MobSMSSDKInfo = 1,
        LeanSMSSDKInfo = 2,
    }

    [Serializable]
    public enum SocialSDKEnum
    {
        DummySocialSDKInfo = 0,
        FacebookSocialSDKInfo = 1,
        WeChatSocialSDKInfo = 2,
        ShareSocialSDKInfo = 3,
        CoconutForumSocialSDKInfo = 4,
        QQSocialSDKInfo = 5,
        WeiboSocialSDKInfo = 6,
        TwitterSocialSDKInfo = 7,
        LineSocialSDKInfo = 8,
        InstagramSocialSDKInfo = 9,
        MSDKSocialSDKInfo = 10,
    }

    [Serializable]
    public enum SupplementarySDKEnum
    {
        /// <summary>
        /// Numbered implicitly from 0 in declaration order, so the last member is 22 and inserting
        /// one anywhere shifts every id after it.
        /// </summary>
        DummySupplementarySDKInfo = 0,
        QRScanSupplementarySDKInfo,
        QRScanLiteSupplementarySDKInfo,
        QRLaunchSupplementarySDKInfo,
        LocaleInfoSupplementarySDKInfo,
        ImagePickerSupplementarySDKInfo,
        ImageSupplementarySDKInfo,
        SaveImageSupplementarySDKInfo,
        ScreenShotSupplementarySDKInfo,
        LocalNotificationSupplementarySDKInfo,
        LocationSupplementarySDKInfo,
        RatingSupplementarySDKInfo,
        OBBSupplementarySDKInfo,
        PasteboardSupplementarySDKInfo,
        WebViewSupplementarySDKInfo,
        UGUIDialogBoxSupplementarySDKInfo,
        FacebookAdvertisingSupplementarySDKInfo,
        AdjustSupplementarySDKInfo,
        TapjoySupplementarySDKInfo,
        TapTapAntiAddictionSupplementarySDKInfo,
        TapTapForumSupplementarySDKInfo,
        MSDKSupplementarySDKInfo,
        XcrashSupplementarySDKInfo,
    }
    #endregion

    #region results and categories

    public enum ResultEnum
    {
        /// <summary>
        /// Ok and Success are both 0, so one switch can't have case labels for both.
        /// </summary>
        Ok = 0,
        Success = Ok,
        /// <summary>
        /// Failed 1 and Cancel 2 match SocialResponseState's Fail and Cancel by number.
        /// </summary>
        Failed = 1,
        Cancel = 2,
        OpSuccessful = 3,
        OpFailed = 4,
    }

    /// <summary>The protocol categories a manager registers under (sent as their names).</summary>
    public enum ProtocolCategory
    {
        /// <summary>
        /// Implicitly 0 to 4; since the categories are sent as names, renaming a member changes
        /// what is sent.
        /// </summary>
        GA,
        Login,
        SMS,
        Social,
        Supply,
    }

    /// <summary>Same numbers as PELTAROSocialType.</summary>
    public enum SocialType
    {
        /// <summary>
        /// The numbers have gaps, so a cast such as (SocialType)2 yields a value with no name, and
        /// Enum.IsDefined returns false for it.
        /// </summary>
        SinaWeibo = 1,
        QZone = 6,
        Twitter = 11,
        Line = 13,
        WeChat = 22,
        WeChatMoments = 23,
        QQ = 24,
        Instagram = 30,
        CoconutForum = 1000,
    }

    public enum SocialResponseState
    {
        Success,
        Fail,
        Cancel,
    }

    public enum LoginDataVerifyResult
    {
        Success,
        ReAuth,
    }

    public enum LoginSDKOrientation
    {
        Landscape,
        Portrait,
    }

    /// <summary>The numbers are what the stores' native side sends (0 consumable, 1 non-consumable, else subscription).</summary>
    public enum IAPProductType
    {
        /// <summary>
        /// Each plural member has a singular alias with the same number, so either spelling
        /// compares equal.
        /// </summary>
        Consumables = 0,
        NonConsumables = 1,
        Subscriptions = 2,
        Consumable = Consumables,
        NonConsumable = NonConsumables,
        Subscription = Subscriptions,
    }

    public enum CISIAPErrorCode
    {
        CREATEORDERFAILED = 9006,
    }

    public enum CISIAPServerErrorCode
    {
        ME_ORDERINVALID,
        ME_QUERYFAILED,
    }

    /// <summary>
    /// The false argument means code using this type still builds, with only a warning.
    /// </summary>
    [Obsolete("deprecated", false)]
    public enum SMSRetCode
    {
        SUCCESS = 0,
    }

    public enum LocationQueryStatus
    {
        Success,
        Failed,
    }

    public enum RatingPlatform
    {
        GooglePlay,
    }

    public enum RatingQueryStatus
    {
        Success,
        Failed,
    }

    public enum RuntimeConfigParamType
    {
        /// <summary>
        /// Lower-case names, so ToString gives "country", "time" or "version" exactly as written.
        /// </summary>
        country,
        time,
        version,
    }

    public enum ProtoVerifyEnum
    {
        None,
    }

    public static class LogTag
    {
        public const string SMS = "SMS";
    }
    #endregion

    #region MSDK

    public enum CISMSDKWakeStatus
    {
        /// <summary>
        /// Implicitly 0 to 4 in the order listed.
        /// </summary>
        Success,
        NeedLogin,
        UrlLogin,
        NeedSelectAccount,
        AccountRefreshed,
    }

    #endregion

    #region mediation (old ad interfaces)

    /// <summary>Each name is the prefix of its provider class (PELTARO.&lt;name&gt;Provider).</summary>
    public enum M_VideoProvider
    {
        YoMob,
    }

    public enum M_InterstitialProvider
    {
        WZAd,
    }

    public enum M_WallProvider
    {
        Tapjoy,
    }
    #endregion
}

namespace PELTARO.DevTool
{
    public enum UIActionType
    {
        Query,
        Toast,
    }

    public enum UIDefineType
    {
        Page,
    }

    public enum UIDrawCmdType
    {
        /// <summary>
        /// Numbered implicitly from Alert = 0 to Text = 29, so a member added in the middle
        /// renumbers every later command.
        /// </summary>
        Alert,
        BeginGroup,
        EndGroup,
        Button,
        CardBegin,
        CardEnd,
        CollapseBegin,
        CollapseEnd,
        Divider,
        Element,
        FlexBegin,
        FlexEnd,
        FlexItemBegin,
        FlexItemEnd,
        FormBegin,
        FormEnd,
        FormInput,
        FormSelect,
        FormTextArea,
        HTML,
        Input,
        ListBegin,
        ListEnd,
        ListItemNext,
        SidebarBegin,
        SidebarEnd,
        SidebarItem,
        TabBegin,
        TabEnd,
        Text,
    }

    /// <summary>Bootstrap class suffixes (btn-primary, alert-danger ...); Red and Default are the names the SMS sample uses.</summary>
    public enum UIButtonTheme
    {
        primary,
        success,
        info,
        warning,
        danger,
        light,
        Red,
        Default,
    }

    public enum UIInputType
    {
        text,
    }

    public enum UIMessageType
    {
        /// <summary>
        /// Lower-case like the other DevTool enums, so ToString yields "init", "evt", "frame" and
        /// "action".
        /// </summary>
        init,
        evt,
        frame,
        action,
    }

    public enum UIVerifyStatus
    {
        Success,
        Failed,
        Pending,
    }
}

namespace PELTARO.SDK
{
    public enum CISMSDKPlatform
    {
        /// <summary>
        /// None is 0, so a default or zeroed field of this type reads as None.
        /// </summary>
        None,
        Guest,
        WeiXin,
        QQ,
    }

    public enum CISMSDKWebViewState
    {
        /// <summary>
        /// Opened 0 and Closed 1; the webview delegate below receives one of them together with an
        /// extra string.
        /// </summary>
        Opened,
        Closed,
    }

    public enum CISMSDKDiffAccountEvent
    {
        /// <summary>
        /// Implicitly 0 to 6 in the order listed.
        /// </summary>
        BackToLoginView,
        ReturnLogin,
        ShowAccountSelector,
        SignInToGame,
        SwitchAccountSuccess,
        SwitchAccountFailed,
        ReturnToLoginPage,
    }
    /// <summary>
    /// A delegate type, so several handlers can be combined with += and each is called with the
    /// state and the extra string.
    /// </summary>
    public delegate void MSDKWebviewNotify(CISMSDKWebViewState state, string extra);
}
