/*
 * Defines enumerations shared by the framework modules, covering analytics events, API, SDK,
 * purchase and SMS result codes, anti-addiction results, module and configuration selectors, and
 * social, network and permission states. It also holds payment, login and channel kinds, three
 * callback-style service interfaces and a UI widget interface. Many members carry explicit
 * numbers, including negative error ranges and aliases that give one value two names, so the
 * integer, not the position, identifies them. Members without numbers count up from zero in
 * declaration order, so inserting or reordering them shifts every value after the change.
 */
using System;
using System.Collections.Generic;

namespace PELTARO
{
    /// <summary>
    /// Analytics keys.
    /// </summary>
    public enum AnalyticsKeys
    {
        UMengDplus

    }

    /// <summary>
    /// Analytics special event.
    /// </summary>
    public enum AnalyticsSpecialEvent
    {
        /// <summary>
        /// The numbers do not follow declaration order: AdClick is 2 while UnlockedAchievement is
        /// 5, so only the value identifies an event.
        /// </summary>
        None = 0,
        UnlockedAchievement = 5,
        AchieveLevel = 1,
        CompletedTutorial = 4,
        AdClick = 2,
        AdImpression = 3
    }


    public enum APICommonError 
    {
        /// <summary>
        /// Success is 0 and Unknown is -1, and the specific errors count down one step each from
        /// -10001 to -10014, so every value below zero is a failure.
        /// </summary>
        Success = 0,
        Unknown = -1,
        RequestError = -10001,
        ParseFailed = -10002,
        NotFound = -10003,
        NetworkError = -10004,
        NotInited = -10005,
        OperationFailed = -10006,
        ParamMissing = -10007,
        ParamInvalid = -10008,
        DataEmpty = -10009,
        DevError = -10010,
        AccessForbidden = -10011,
        NoSDKSupported = -10012,
        NeedLogin = -10013,
        SigInvalid = -10014,
    }

    public enum AntiAddictionResultCode
    {
        /// <summary>
        /// Check results sit between 1020 and 1050 and payment-submission results at 3000 and 3500;
        /// no member is 0, so the type's default is an unnamed value.
        /// </summary>
        PAY_NO_LIMIT = 1020,
        PAY_LIMIT = 1025,
        TIME_LIMIT = 1030,
        CHECK_SUCCESS = 1040,
        NIGHT_STRICT = 1050,

        SUBMIT_PAY_SUCCESS = 3000,
        SUBMIT_PAY_FAIL = 3500,
    }




    public enum CommonConfigType
    {
        /// <summary>
        /// The editor config.
        /// </summary>
        EditorConfig,

        /// <summary>
        /// The runtime config.
        /// </summary>
        RuntimeConfig
    }

    public enum ConfigureEnum
    {
        GameConfig,
        FrameworkConfig,
        AdMediationConfig
    }

    /// <summary>
    /// GA性别枚举.
    /// </summary>
    public enum GAGenderEnum
    {
        Female,
        Male,
        Unknow
    }

    [Serializable]
    public enum GATypeEnum
    {
        /// <summary>
        /// Starting at 1 means the type's default, 0, names no member, so a field never assigned
        /// holds an unnamed value.
        /// </summary>
        Default = 1

    }

    public enum PELTARO_IOS_UIStatusBarStyle
    {
        UIStatusBarStyleDefault,
        UIStatusBarStyleLightContent,
        /// <summary>
        /// Default and LightContent alias the first two members, 0 and 1, so the type has four
        /// names but only two distinct values.
        /// </summary>
        Default = UIStatusBarStyleDefault,
        LightContent = UIStatusBarStyleLightContent
    }


    /// <summary>
    /// The values are implicit, running from 0 for AdManager to 12 for AnticrackManager in
    /// declaration order.
    /// </summary>
    public enum PELTAROModules {
        AdManager,
        AnalyticsManager,
        LoginManager,
        IAPManager,
        SocialManager,
        SupplementaryManager,
        FriendsManager,
        SMSManager,
        GameCenterManager,
        PromotionManager,
        NotificationManager,
        HotUpdateManager,
        AnticrackManager,
    }

    public enum PELTAROSocialType {
        SinaWeibo = 1,
        QZone = 6,
        Facebook = 10,
        Twitter = 11,
        LineChat = 13,
        LineTimeLine = 14,
        WeChat = 22,
        WeChatMoments = 23,
        QQ = 24,
        Instagram = 30,
        CoconutForum = 1000,
        WeChatGames = 1100,
        /// <summary>
        /// Unknown is declared last but holds 0, the type's default; the other values are sparse
        /// and fixed, from 1 up to 1100.
        /// </summary>
        Unknown = 0
    }

    public enum PELTAROShareType{
        Text,
        Image,
        Structure,
        Link,
        Video
    }

    public enum CISSMSVerifyType {
        SMS,
        PhoneNumber,
        Combined
    }

    public enum PELTAROSocialRetCode{
        Success,
        NotSupported,
        Failed,
        Cancel,
        AppNotInstalled,
        Unknown
    }

    public enum CISIAPRetCode
    {
        Success = 0,
        ProductNotFound = 9001,
        SDKNotSupported = 9002, //SDK不支持IAP
        PurchaseFailed = 9003, //购买失败
        PurchaseCancel = 9004, //购买被取消
        PurchasePending = 9005, //购买中
        CreateOrderFailed = 9006, //创建订单失败
        RequirePermissionGP = 9007,//需要申请权限
        /// <summary>
        /// CISIAP_OK aliases Success, so both equal 0; the errors occupy 9001 to 9007.
        /// </summary>
        CISIAP_OK = Success,
    }

    public enum CISIAPRetCodetest
    {
        /// <summary>
        /// Repeats the CISIAPRetCode numbers without the alias, so a cast through int maps each
        /// member onto its namesake there.
        /// </summary>
        Success = 0,
        ProductNotFound = 9001,
        SDKNotSupported = 9002, //SDK不支持IAP
        PurchaseFailed = 9003, //购买失败
        PurchaseCancel = 9004, //购买被取消
        PurchasePending = 9005, //购买中
        CreateOrderFailed = 9006, //创建订单失败
        RequirePermissionGP = 9007,//需要申请权限
    }

    public enum CISIAPProductOrigin
    {
        Client,
        Remote,
        SDK,
    }

    public enum PELTAROImagePickerSource
    {
        Unknown,
        Photo,
        Camera,
        SaveedPhotosAlbum,
    }

    public enum CISSMSRetCode
    {
        SUCCESS = 0,
        ER_SMS_SEND_FAIL=8300,     //发送失败
        ER_SMS_SEND_LIMIT=8301,    //发送频次不够
        ER_SMS_FREQUENCY_LIMIT =8302,//每日发送次数超过限制
        ER_SMS_INVALID_PHONE_NUMBER =8303,//无效的手机号，一般指的是太短
        ER_SMS_INVALID_PARAMS=8304, //无效的发送参数，上报 err code,err mesg
        ER_CODE_INVALID =8305, //验证码不正确
        ER_SMS_CANCEL=8306, //手机号码验证取消
        /// <summary>
        /// OK aliases SUCCESS; the errors run from 8300 to 8306, one number per failure reason.
        /// </summary>
        OK = SUCCESS,
    }

    public enum PELTARONetworkStatus {
        NotReachable = 0,
        CarrierNetwork = 1,
        LocalAreaNetwork = 2,
        /// <summary>
        /// Unknown takes -1, which leaves 0 to NotReachable, so NotReachable is the type's default.
        /// </summary>
        Unknown = -1
    }

    public enum PELTAROUnitTestStatus {
        /// <summary>
        /// Touched is 0 and therefore the default; the native status enum below repeats these
        /// numbers member for member.
        /// </summary>
        Touched = 0,
        UnTouched = 1,
        Pending = 2,
        Inited = 3
    }

    public enum PELTARONativeUnitTestStatus
    {
        Touched = 0,
        UnTouched = 1,
        Pending = 2,
        Inited = 3
    }


    /// <summary>
    /// 广告类型
    /// </summary>
    [Serializable]
    public enum AdTypeEnum
    {
        /// <summary>
        /// As with GATypeEnum, 0 is unnamed here.
        /// </summary>
        Default = 1

    }

    [Serializable]
    public enum GameCenterSDKEnum
    {
        DummyGameCenterSDKInfo = 0,
        AppleStoreGameCenterSDKInfo = 1,
        GooglePlayGameCenterSDKInfo = 2

    }

    [Serializable]
    public enum GameCenterTypeEnum
    {
        Default = 1

    }

    [Serializable]
    public enum HotUpdateSDKEnum
    {
        DummyHotUpdateSDKInfo = 0,
        LeBianHotUpdateSDKInfo = 1

    }

    [Serializable]
    public enum HotUpdateTypeEnum
    {
        Default = 1

    }

    public enum AndroidPermissionStatus {
        /// <summary>
        /// Denied is -1, Cancel and Unknown use -1805 and -1806, and Granted is 0, so an unassigned
        /// field of this type reads as Granted.
        /// </summary>
        Denied=-1,
        Unknown = -1806,
        Cancel = -1805,
        Granted = 0,
    }
}

/// <summary>
/// There are no explicit values: Apple is 0 and Samsung is 21, so member order fixes every stored
/// number.
/// </summary>
public enum PaymentType
{
    Apple,
    GooglePlay,
    smsPayment,
    YiJie,
    Douyu,
    UC,
    Huawei,
    Midas,
    OppoAndSmsPayment,
    Oppo,
    vivo,
    Meizu,
    Lenovo,
    iQiYi,
    JinLi,
	P4399,
    XiaoMi,
    WanDouJia,
    ChuiZi,
    KuPai,
    YinYongBao,
    Samsung
}

public enum LoginType
{
    MSDK,
    Huawei,
    Douyu,
    Lenovo,
    YiJie,
    None,
    Guest,
}

/// <summary>
/// 服务器返回值
/// </summary>
public enum eServerReturn
{
    ServerRet_Success = 0,   //!< 成功的返回码
    /// <summary>
    /// The members after Success keep counting from 0, so RepeatCall is 1 and TimeErr is 5.
    /// </summary>
    ServerRet_RepeatCall,    //!< 重复调用
    ServerRet_InternalErr,   //!< 服务器内部错误
    ServerRet_NeedRelogin,   //!< 需要重新登录/账号同步
    ServerRet_Maintanance,   //!< 服务器维护中
    ServerRet_TimeErr,       //!< 请求包发送时间戳不对
}

public enum eAntiAddictionNoPlayReason
{
    /// <summary>
    /// none is 0 in both anti-addiction reason enums, so an unassigned value reads as none.
    /// </summary>
    none,
    outOfTimeRange,
    noGameTime,
}

public enum eAntiAddictionNoIAPReason
{
    none,
    guestNoIap,
    babyNoIap,
    kidLimitIap,
    teenLimitIap,
}

public enum M_AdLoadState
{
    Undefined,
    Loaded,
    Failed,
    InProgress,
}

public enum CHANNELS
{
    /// <summary>
    /// The trailing comments record each implicit ordinal, 0 through 7.
    /// </summary>
    iOS, // 0
    GooglePlay, // 1
    Tencent, // 2
    ChineseSMS_Payment, // 3
    ChineseSpecialPayment, // 4
    GameWorks, // 5
    ChineseOfficial, // 国内官方渠道 6
    NewChinaAndroid, // 7
}

public enum FullScreenAdType
{
    AdMob = 0,
    Chance = 1,
    Chartboost = 2,
    Yomob = 3,
    WanZhuanHuLian = 4,
    Oppo = 5,
    Meizu = 6,
    Lenovo = 7,
}

public enum AuthProviderTypes
{
    None,
    Facebook,
    Wechat,
    Weibo,
    Twitter,
    QQ,
    SMS,
}

/// <summary>
/// Every method delivers its result through an Action callback rather than a return value, and
/// passes an object instance alongside that callback.
/// </summary>
public interface IGameLogic
{
    void SignupWithSocial(string providerType, string providerData, Action<string, _accountDBTable_> cb, object instance);

    void SignupWithSocialAndProfile(string providerType, string providerData, string serial, string profileData,
        Action<string, _accountDBTable_, string> cb, object instance);

    void GetAccount(string accountId, Action<string, _accountDBTable_> cb, object instance);

    void BindSocial(string accountId, string providerType, string providerData, Action<string, _accountDBTable_> cb,
        object instance);

    void UnbindSocial(string accountId, string providerType, Action<string> cb, object instance);


    void GetProfile(string accountId, Action<string, _profileDBTable_> cb, object instance);

    void GetProfileLock(string accountId, Action<string, string> cb, object instance);

    void RequestSaveProfileUrl(string accountId, string profileToken,
        Action<string, string, Dictionary<string, string>> cb, object instance);
}

public interface ICommonBaseProtocol 
{
    void
    AutoCreateAccount(string playername, string email, string timezone, Action<string, _accountDBTable_> callback,
        object callbackInstance);

    void CouchbaseTest(string accountId, _accountDBTable_ table, Action<string, List<float>> callback,
        object callbackInstance);
}

public interface IAutoWidget
{
    bool IsFakeWidget();
    void SetEnable(bool enable);
    void SetValue(string str);

    /// <summary>
    /// Get UILbaleWidget`s text value 
    /// </summary>
    /// <returns>return empty string if current widget not UILabel type</returns>
    string GetText();

    /// <summary>
    /// SetValue is overloaded for string, DoctorVO and bool, and the argument's compile-time type
    /// picks which overload runs.
    /// </summary>
    void SetValue(DoctorVO doctorVO);

    void SetValue(bool enable);

    /// <summary>
    /// Get UIToggleWidget`s toggle value
    /// </summary>
    /// <returns>return false if current widget not UIToggle type</returns>
    bool GetToggleValue();

    void SetSpriteColor(UnityEngine.Color color);

    void SetTextColor(UnityEngine.Color color);

    void SetButtonEnable(bool enable);

    void SetButtonCallback(EventDelegate.Callback callback);

    void SetTriggerCallback(EventDelegate.Callback callback);

    void PlayAnimation(string animation);

    void SetProgress(float val);

    void RepositionTable();


    void TweenText(string text, float duration);

    void SetAlpha(float alpha);
}
