/*
 * Describes a set of optional native SDKs and the messages the Unity side exchanges with them.
 * Each SupplementarySDKInfo subclass passes its own SupplementarySDKEnum member and false to the
 * base constructor, then sets the AvailablePlatform and AvailableType masks. Attributes on each
 * class name its Android class, its iOS class and its build-config key, or mark it obsolete. The
 * two protocol classes turn calls into APIMessage objects: a Send_ method names a method, attaches
 * its arguments as named properties and hands the message to APIDispatcher.instance, through send
 * when it returns a long and through call when a matching Parse_ method must read the returned
 * message. Replies and events come back through empty virtual Receive_ methods tagged with
 * APIMethod names, which a subclass overrides, and the TapTap classes at the end keep only
 * obsolete entry points that fail to compile when used.
 */
using System;
using System.Collections;
using System.IO;
using System.Runtime.CompilerServices;
using PELTARO.API;
using UnityEngine;
using PELTARO.Util;

namespace PELTARO
{
    #region SupplementaryNativeObjects
    #region QRCodeNative
    //-- IOS SDK types  --//
    [Serializable]
    [CISiOSSDK("VuforiaNativeRendererController")]
    [PELTAROObsoleteSDK]
    public class QRScanSupplementarySDKInfo : SupplementarySDKInfo
    {

        /// <summary>
        /// Public field on a [Serializable] class, so Unity's serializer stores it with the rest of
        /// the settings object.
        /// </summary>
        public string licenseKey;
        /// <summary>
        /// Every settings class here passes its own SupplementarySDKEnum member and the literal
        /// false to the base constructor; a new SDK class should follow the same pattern with a new
        /// enum member.
        /// </summary>
        public QRScanSupplementarySDKInfo() : base(SupplementarySDKEnum.QRScanSupplementarySDKInfo, false)
        {
            // A bit mask of platforms. By the comments in this file, 0x2 alone means Android, so
            // iOS is 0x1 and 0x3 = 0x1 | 0x2 means both; an Android-only SDK sets 0x2.
            AvailablePlatform = 0x3;// IOS|Android
            // Every class in this file sets AvailableType to 0x1.
            AvailableType = 0x1;//Global support
        }
    }
    #endregion
    #region LocaleInfoNative
    //-- IOS SDK types  --//
    [Serializable]
    [PELTAROObsoleteSDK]
    public class LocaleInfoSupplementarySDKInfo : SupplementarySDKInfo
    {

        public LocaleInfoSupplementarySDKInfo() : base(SupplementarySDKEnum.LocaleInfoSupplementarySDKInfo, false)
        {
            AvailablePlatform = 0x3;// IOS|Android
            AvailableType = 0x1;//Global support
        }
    }
    #endregion
    #region ImagePickerNative
    //-- IOS SDK types  --//
    [Serializable]
    [PELTAROObsoleteSDK]
    public class ImagePickerSupplementarySDKInfo : SupplementarySDKInfo
    {
        public ImagePickerSupplementarySDKInfo() : base(SupplementarySDKEnum.ImagePickerSupplementarySDKInfo, false)
        {
            AvailablePlatform = 0x3;// IOS|Android
            AvailableType = 0x1;//Global support
        }
    }
    #endregion
    #region LocalNotificationSDK
    /// <summary>
    /// Unlike the obsolete entries above, this one carries an Android class name, an iOS class name
    /// and a build-config key, which link the settings object to its native sides.
    /// </summary>
    [Serializable]
    [PELTAROAndroidSDK(sdkName: "com.peltaro.localnotification.PELTAROLocalNotification", singleton: true)]
    [CISiOSSDK("PELTAROLocalNotification")]
    [SDKBuildConfig("local_notification_sdk")]
    public class LocalNotificationSupplementarySDKInfo : SupplementarySDKInfo
    {
        public LocalNotificationSupplementarySDKInfo() : base(SupplementarySDKEnum.LocalNotificationSupplementarySDKInfo, false)
        {
            AvailablePlatform = 0x3;// IOS|Android
            AvailableType = 0x1;//Global support
        }
    }
    #endregion
    #region FacebookAdvertisingSDK
    [Serializable]
    [PELTAROAndroidSDK(sdkName: "com.peltaro.facebooksdk.PELTAROFacebookSDK", singleton: true)]
    [CISiOSSDK("PELTAROFacebookSDK")]
    [SDKBuildConfig("facebook_advertising_sdk")]
    public class FacebookAdvertisingSupplementarySDKInfo : SupplementarySDKInfo
    {
        /// <summary>
        /// Public serialized string, kept with the settings object; no code in this file reads it.
        /// </summary>
        public string ApplicationId;

        public FacebookAdvertisingSupplementarySDKInfo() : base(SupplementarySDKEnum.FacebookAdvertisingSupplementarySDKInfo, false)
        {
            AvailablePlatform = 0x3;// IOS|Android
            AvailableType = 0x1;//Global support
        }
    }
    #endregion
    #region QRScanLiteNative
    /// <summary>
    /// Carries only a build-config key, with no Android or iOS class attribute, yet sets the mask
    /// for both platforms.
    /// </summary>
    [Serializable]
    [SDKBuildConfig("qrlite_sdk")]
    public class QRScanLiteSupplementarySDKInfo : SupplementarySDKInfo
    {
        public QRScanLiteSupplementarySDKInfo() : base(SupplementarySDKEnum.QRScanLiteSupplementarySDKInfo, false)
        {
            AvailablePlatform = 0x3;// IOS|Android
            AvailableType = 0x1;//Global support
        }
    }
    #endregion
    #region UGUIDialogBox
    //-- IOS SDK types  --//
    [Serializable]
    [PELTAROObsoleteSDK]
    public class UGUIDialogBoxSupplementarySDKInfo : SupplementarySDKInfo
    {
        public UGUIDialogBoxSupplementarySDKInfo() : base(SupplementarySDKEnum.UGUIDialogBoxSupplementarySDKInfo, false)
        {
            AvailablePlatform = 0x3;// IOS|Android
            AvailableType = 0x1;//Global support
        }
    }
    #endregion
    #region SaveImage
    //-- IOS SDK types  --//
    [Serializable]
    [PELTAROObsoleteSDK]
    [SDKBuildConfig("supplementary_save_image_setting")]
    public class SaveImageSupplementarySDKInfo : SupplementarySDKInfo
    {
        public SaveImageSupplementarySDKInfo() : base(SupplementarySDKEnum.SaveImageSupplementarySDKInfo, false)
        {
            AvailablePlatform = 0x3;// IOS|Android
            AvailableType = 0x1;//Global support
        }
    }
    #endregion
    #region Tapjoy
    //-- IOS SDK types  --//
    [Serializable]
    [PELTAROObsoleteSDK]
    public class TapjoySupplementarySDKInfo : SupplementarySDKInfo
    {
        /// <summary>
        /// Separate keys are stored per platform, so each build target can carry its own value.
        /// </summary>
        public string iOSSDKKey;
        public string AndroidSDKKey;
        /// <summary>
        /// Defaults to false on a newly created settings object.
        /// </summary>
        public bool DebugMode = false;
        public TapjoySupplementarySDKInfo() : base(SupplementarySDKEnum.TapjoySupplementarySDKInfo, false)
        {
            AvailablePlatform = 0x3;// IOS|Android
            AvailableType = 0x1;//Global support
        }
    }
    #endregion
    #region Pasteboard
    //-- IOS SDK types  --//
    [Serializable]
    [PELTAROObsoleteSDK]
    public class PasteboardSupplementarySDKInfo : SupplementarySDKInfo
    {
        public PasteboardSupplementarySDKInfo() : base(SupplementarySDKEnum.PasteboardSupplementarySDKInfo, false)
        {
            AvailablePlatform = 0x3;// IOS|Android
            AvailableType = 0x1;//Global support
        }
    }
    #endregion
    #region WebViewSDK
    [PELTAROAndroidSDK(sdkName: "com.peltaro.webview.PELTAROWebView", singleton: true)]
    [CISiOSSDK("PELTAROWebView")]
    [SDKBuildConfig("webview_sdk")]
    public class WebViewSupplementarySDKInfo : SupplementarySDKInfo
    {
        /// <summary>
        /// Marked for both platforms and tied to a native class on each side by the attributes
        /// above.
        /// </summary>
        public WebViewSupplementarySDKInfo() : base(SupplementarySDKEnum.WebViewSupplementarySDKInfo, false)
        {
            AvailablePlatform = 0x3;// IOS|Android
            AvailableType = 0x1;//Global support
        }
    }
    #endregion
    #region TapTapAntiAddictionSDK
    /// <summary>
    /// Has an Android class and a build-config key but no iOS class, which matches the Android-only
    /// mask it sets.
    /// </summary>
    [Serializable]
    [SDKBuildConfig("taptapantiaddiction_sdk")]
    [PELTAROAndroidSDK(sdkName: "com.peltaro.taptapantiaddic.PELTAROTaptapAntiAddiction", singleton: true)]


    public class TapTapAntiAddictionSupplementarySDKInfo : SupplementarySDKInfo
    {
        public TapTapAntiAddictionSupplementarySDKInfo() : base(SupplementarySDKEnum.TapTapAntiAddictionSupplementarySDKInfo, false)
        {
            // 0x2 enables Android alone; see the bit layout on the QR scan class.
            AvailablePlatform = 0x2;// Android
            AvailableType = 0x1;//Global support
        }
    }
    #endregion
    #region MSDK
    [Serializable]
    [PELTAROAndroidSDK(sdkName: "com.peltaro.msdk.CISMSdk", singleton: true)]
    public class MSDKSupplementarySDKInfo : SupplementarySDKInfo
    {
        // Extra fields
        public bool WebViewTitlebarHideable = true;
        /// <summary>
        /// These hide flags are plain serialized fields without [PELTAROAndroidSDKData], so they
        /// are not tagged for export to the Android side like the OBB and crash fields are.
        /// </summary>
        public bool WebViewToolbarPortraitHideable = true;
        public bool WebViewToolbarLandscapeHideable = true;


        public MSDKSupplementarySDKInfo() : base(SupplementarySDKEnum.MSDKSupplementarySDKInfo, false)
        {
            AvailablePlatform = 0x3;// IOS|Android
            AvailableType = 0x1;//Global support
        }
    }
    #endregion
    #region LocationSDK
    /// <summary>
    /// Has a build-config key plus classes on both platforms; its calls are the Location_ messages
    /// in the generic protocol class.
    /// </summary>
    [Serializable]
    [CISiOSSDK("PELTAROLocation")]
    [SDKBuildConfig("location_sdk")]
    [PELTAROAndroidSDK(sdkName: "com.peltaro.location.PELTAROLocation", singleton: true)]
    public class LocationSupplementarySDKInfo : SupplementarySDKInfo
    {
        public LocationSupplementarySDKInfo() : base(SupplementarySDKEnum.LocationSupplementarySDKInfo, false)
        {
            AvailablePlatform = 0x3;// IOS|Android
            AvailableType = 0x1;//Global support
        }
    }
    #endregion
    #region RatingSDK
    /// <summary>
    /// Settings for the rating SDK, which is reached through the Rating_ messages in the generic
    /// protocol class.
    /// </summary>
    [Serializable]
    [SDKBuildConfig("rating_sdk")]
    [CISiOSSDK("PELTARORating")]
    [PELTAROAndroidSDK(sdkName: "com.peltaro.rating.PELTARORating", singleton: true)]
    public class RatingSupplementarySDKInfo : SupplementarySDKInfo
    {
        #region SupplementaryNativeObjects_FieldDeclaration
        /// <summary>
        /// Indicates which platform the game will launch to.
        /// </summary>
        public RatingPlatform platform = RatingPlatform.GooglePlay;
        /// <summary>
        /// The AppId of the launching platform
        /// </summary>
        public string appId;
        #endregion


        public RatingSupplementarySDKInfo() : base(SupplementarySDKEnum.RatingSupplementarySDKInfo, false)
        {
            AvailablePlatform = 0x3;// IOS|Android
            AvailableType = 0x1;//Global support
        }
    }
    #endregion
    #region OBBDownloaderSDK
    /// <summary>
    /// Android-only settings; its two string fields carry the [PELTAROAndroidSDKData] tag.
    /// </summary>
    [Serializable]
    [PELTAROAndroidSDK(sdkName: "com.peltaro.obb.downloader.CISOBBDownloader", singleton: true)]
    [SDKBuildConfig("obbdownloader")]
    public class OBBSupplementarySDKInfo : SupplementarySDKInfo
    {

        /// <summary>
        /// The fields tagged [PELTAROAndroidSDKData] are the values exported to the Android native
        /// side.
        /// </summary>
        [PELTAROAndroidSDKData]
        public string publicKey;

        /// <summary>
        /// Held as a string and tagged for Android export like publicKey.
        /// </summary>
        [PELTAROAndroidSDKData]
        public string mainFileVersion;

        public OBBSupplementarySDKInfo() : base(SupplementarySDKEnum.OBBSupplementarySDKInfo, false)
        {
            AvailablePlatform = 0x2;// Android
            AvailableType = 0x1;//Global support
        }
    }
    #endregion
    #region ScreenshotSDK
    /// <summary>
    /// Carries an iOS class attribute, but its mask is 0x2, which marks Android only.
    /// </summary>
    [Serializable]
    [PELTAROAndroidSDK(sdkName: "com.peltaro.screenshot.PELTAROScreenshot", singleton: true)]
    [CISiOSSDK("PELTAROScreenshot")]
    [SDKBuildConfig("screenshot_sdk")]
    public class ScreenShotSupplementarySDKInfo : SupplementarySDKInfo
    {
        public ScreenShotSupplementarySDKInfo() : base(SupplementarySDKEnum.ScreenShotSupplementarySDKInfo, false)
        {
            AvailablePlatform = 0x2;// Android
            AvailableType = 0x1;//Global support
        }
    }
    #endregion
    #region ImageSDK
    [Serializable]
    [PELTAROAndroidSDK(sdkName: "com.peltaro.image.PELTAROImage", singleton: true)]
    [CISiOSSDK("PELTAROImage")]
    [SDKBuildConfig("image_sdk")]
    public class ImageSupplementarySDKInfo : SupplementarySDKInfo
    {
        public ImageSupplementarySDKInfo() : base(SupplementarySDKEnum.ImageSupplementarySDKInfo, false)
        {
            AvailablePlatform = 0x3;// IOS|Android
            AvailableType = 0x1;//Global support
        }
    }
    #endregion
    #region XcrashSDK
    /// <summary>
    /// The only Android SDK attribute in this file with singleton set to false; every other one
    /// passes true.
    /// </summary>
    [Serializable]
    [PELTAROAndroidSDK(sdkName: "com.peltaro.xcrash.PELTAROXcrash", singleton: false)]
    [SDKBuildConfig("xcrash")]
    public class XcrashSupplementarySDKInfo : SupplementarySDKInfo
    {

        /// <summary>
        /// A bool tagged for Android export; it defaults to false, the C# default, because no
        /// initializer is given.
        /// </summary>
        [PELTAROAndroidSDKData]
        public bool autoUpload;

        public XcrashSupplementarySDKInfo() : base(SupplementarySDKEnum.XcrashSupplementarySDKInfo, false)
        {
            AvailablePlatform = 0x2;// Android
            AvailableType = 0x1;//Global support
        }
    }
    #endregion
    #endregion
    #region API_EXPORT
    /// <summary>
    /// Non-generic message builder. It holds the notification calls under their bare names, with no
    /// LocalNotification_ prefix, and the same SDKInit and GetSDKId pair as the generic class
    /// below.
    /// </summary>
    public class SupplementaryManagerProtocol
    {
        /// <summary>
        /// No Send_ method reads this constant. Each one takes the protocol string as its first
        /// parameter, so a caller must pass this value, or another one, itself.
        /// </summary>
        public const string PROTOCOL = "com.peltaro.supplementary";
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static long Send_SDKInit(string _protocol, Hashtable data, ProtocolCategory category)
        {
            // The second argument is the method name that the other side of the dispatcher sees.
            // It must match that side exactly, so renaming the C# method is safe but editing the
            // string is not.
            var __msg = APIMessage.Create(_protocol, "SDKInit");
            // The typed property call stores the Hashtable under the key "data"; the receiving
            // side reads the arguments by these key strings.
            __msg.property<Hashtable>("data", data);
            __msg.property<ProtocolCategory>("category", category);
            // send returns a long to the caller and returns no message, so a reply to SDKInit can
            // only arrive through Receive_SDKInitResult.
            return global::PELTARO.API.APIDispatcher.instance.send(__msg);
        }

        /// <summary>
        /// Adds five properties in a fixed order: delay, title, text, notificationId and sound. The
        /// unit of delay is not set here; it is passed through as an int.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static long Send_ScheduleNotification(string _protocol, int delay, string title, string text, int notificationId, string sound)
        {
            var __msg = APIMessage.Create(_protocol, "ScheduleNotification");
            __msg.property("delay", delay);
            __msg.property("title", title);
            __msg.property("text", text);
            __msg.property("notificationId", notificationId);
            __msg.property("sound", sound);
            return global::PELTARO.API.APIDispatcher.instance.send(__msg);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static long Send_CleanAllNotifications(string _protocol)
        {
            var __msg = APIMessage.Create(_protocol, "CleanAllNotifications");
            return global::PELTARO.API.APIDispatcher.instance.send(__msg);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static long Send_RegisterNotification(string _protocol)
        {
            var __msg = APIMessage.Create(_protocol, "RegisterNotification");
            return global::PELTARO.API.APIDispatcher.instance.send(__msg);
        }

        /// <summary>
        /// Uses call instead of send and returns the resulting APIMessage, which is meant to be
        /// handed to Parse_GetSDKId.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static APIMessage Send_GetSDKId(string _protocol, ProtocolCategory category)
        {
            var __msg = APIMessage.Create(_protocol, "GetSDKId");
            __msg.property<ProtocolCategory>("category", category);
            return global::PELTARO.API.APIDispatcher.instance.call(__msg);
        }

        /// <summary>
        /// Reads the reply of Send_GetSDKId. It returns false on a null message and leaves id
        /// untouched; otherwise it assigns id and returns true.
        /// </summary>
        public static bool Parse_GetSDKId(APIMessage __retmsg, ref string id)
        {
            // A null reply means no data came back; the caller should check the bool before
            // trusting id.
            if (__retmsg == null)
                return false;
            // The ref's current value is passed as the second argument to getProperty, so set id
            // before the call to choose what that argument is.
            id = __retmsg.getProperty<string>("id", id);
            return true;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static APIMessage Send_HasLocalNotificationPermission(string _protocol)
        {
            var __msg = APIMessage.Create(_protocol, "HasLocalNotificationPermission");
            return global::PELTARO.API.APIDispatcher.instance.call(__msg);
        }

        public static bool Parse_HasLocalNotificationPermission(APIMessage __retmsg, ref bool permission)
        {
            if (__retmsg == null)
                return false;
            permission = __retmsg.getProperty<bool>("permission", permission);
            return true;
        }

        #region Callback Functions
        /// <summary>
        /// The APIMethod name maps an incoming message to this override; the base version does
        /// nothing, so a subclass must override it to see results.
        /// </summary>
        [APIMethod("SDKInitResult")]
        public virtual void Receive_SDKInitResult(string sdkId, bool success, Hashtable extra) { }
        #endregion
    }
    /// <summary>
    /// Generic form of the protocol used as a singleton base: T must have a parameterless
    /// constructor, and a subclass passes itself as T to gain an instance and override the Receive_
    /// methods.
    /// </summary>
    public class PELTAROSupplementaryManagerProtocol<T> : global::PELTARO.Util.SingletonClass<T> where T:new()
    {
        /// <summary>
        /// Differs from the non-generic class's constant; as there, the Send_ methods take the
        /// protocol string as a parameter instead of reading this value.
        /// </summary>
        public const string PROTOCOL = "com.peltaro.supply";
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static long Send_SDKInit(string _protocol, Hashtable data, ProtocolCategory category)
        {
            var __msg = APIMessage.Create(_protocol, "SDKInit");
            __msg.property<Hashtable>("data", data);
            __msg.property<ProtocolCategory>("category", category);
            return global::PELTARO.API.APIDispatcher.instance.send(__msg);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static APIMessage Send_GetSDKId(string _protocol, ProtocolCategory category)
        {
            var __msg = APIMessage.Create(_protocol, "GetSDKId");
            __msg.property<ProtocolCategory>("category", category);
            return global::PELTARO.API.APIDispatcher.instance.call(__msg);
        }

        public static bool Parse_GetSDKId(APIMessage __retmsg, ref string id)
        {
            if (__retmsg == null)
                return false;
            id = __retmsg.getProperty<string>("id", id);
            return true;
        }

        #region Callback Functions
        [APIMethod("SDKInitResult")]
        public virtual void Receive_SDKInitResult(string sdkId, bool success, Hashtable extra) { }
        #endregion

        #region API_IMPORT
        #region LocationAPIs
        /// <summary>
        /// Sends with no arguments and returns only a long; the location data comes back later
        /// through Receive_Location_RequestLocationRet.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static long Send_Location_RequestLocation(string _protocol)
        {
            var __msg = APIMessage.Create(_protocol, "Location_RequestLocation");
            return global::PELTARO.API.APIDispatcher.instance.send(__msg);
        }

        /// <summary>
        /// Queried through call, so the result is read at once with Parse_Location_InitLocation; a
        /// Receive_Location_InitLocationRet override also exists for the same name with Ret
        /// appended.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static APIMessage Send_Location_InitLocation(string _protocol)
        {
            var __msg = APIMessage.Create(_protocol, "Location_InitLocation");
            return global::PELTARO.API.APIDispatcher.instance.call(__msg);
        }

        public static bool Parse_Location_InitLocation(APIMessage __retmsg, ref bool success)
        {
            if (__retmsg == null)
                return false;
            // Assigns success from the "success" key, with the ref's current value as the second
            // argument to getProperty.
            success = __retmsg.getProperty<bool>("success", success);
            return true;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static APIMessage Send_Location_GetTelephonyCountryCode(string _protocol)
        {
            var __msg = APIMessage.Create(_protocol, "Location_GetTelephonyCountryCode");
            return global::PELTARO.API.APIDispatcher.instance.call(__msg);
        }

        /// <summary>
        /// Fills two refs from one reply, status first and then isoCountry. On a null message it
        /// returns false and leaves both unchanged.
        /// </summary>
        public static bool Parse_Location_GetTelephonyCountryCode(APIMessage __retmsg, ref LocationQueryStatus status, ref string isoCountry)
        {
            if (__retmsg == null)
                return false;
            status = __retmsg.getProperty<LocationQueryStatus>("status", status);
            isoCountry = __retmsg.getProperty<string>("isoCountry", isoCountry);
            return true;
        }
        #region Location Callback Functions
        /// <summary>
        /// Each callback name here is the name of a Send_ method with Ret appended, for example
        /// Location_InitLocation and Location_InitLocationRet.
        /// </summary>
        [APIMethod("Location_InitLocationRet")]
        public virtual void Receive_Location_InitLocationRet(bool success) { }

        /// <summary>
        /// Carries the status, the ISO country, the locality and sub-locality strings, then
        /// longitude before latitude. An override must keep this parameter order to match the
        /// declared signature.
        /// </summary>
        [APIMethod("Location_RequestLocationRet")]
        public virtual void Receive_Location_RequestLocationRet(LocationQueryStatus status, string isoCountry, string locality, string subLocality, double longitude, double latitude) { }

        [APIMethod("Location_GetTelephonyCountryCodeRet")]
        public virtual void Receive_Location_GetTelephonyCountryCodeRet(LocationQueryStatus status, string isoCountry) { }
        #endregion
        #endregion
        #region RatingAPIs
        /// <summary>
        /// Sends the appId string and the RatingPlatform value under the keys "appId" and
        /// "platform"; the outcome arrives as a RatingQueryStatus in
        /// Receive_Rating_LaunchPlatformRatingRet.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static long Send_Rating_LaunchPlatformRating(string _protocol, string appId, RatingPlatform platform)
        {
            var __msg = APIMessage.Create(_protocol, "Rating_LaunchPlatformRating");
            __msg.property("appId", appId);
            __msg.property<RatingPlatform>("platform", platform);
            return global::PELTARO.API.APIDispatcher.instance.send(__msg);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static long Send_Rating_LaunchInGameRating(string _protocol)
        {
            var __msg = APIMessage.Create(_protocol, "Rating_LaunchInGameRating");
            return global::PELTARO.API.APIDispatcher.instance.send(__msg);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static long Send_Rating_LaunchInGameReview(string _protocol, string appId)
        {
            var __msg = APIMessage.Create(_protocol, "Rating_LaunchInGameReview");
            __msg.property("appId", appId);
            return global::PELTARO.API.APIDispatcher.instance.send(__msg);
        }

        /// <summary>
        /// A synchronous query answered through Parse_Rating_IsSupportInGameRating, which reads the
        /// "res" key into a bool.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static APIMessage Send_Rating_IsSupportInGameRating(string _protocol)
        {
            var __msg = APIMessage.Create(_protocol, "Rating_IsSupportInGameRating");
            return global::PELTARO.API.APIDispatcher.instance.call(__msg);
        }

        public static bool Parse_Rating_IsSupportInGameRating(APIMessage __retmsg, ref bool res)
        {
            if (__retmsg == null)
                return false;
            res = __retmsg.getProperty<bool>("res", res);
            return true;
        }
        #region Rating Callback Functions
        /// <summary>
        /// Each of the three rating launches has its own callback, and all three carry only a
        /// RatingQueryStatus.
        /// </summary>
        [APIMethod("Rating_LaunchPlatformRatingRet")]
        public virtual void Receive_Rating_LaunchPlatformRatingRet(RatingQueryStatus status) { }

        [APIMethod("Rating_LaunchInGameRatingRet")]
        public virtual void Receive_Rating_LaunchInGameRatingRet(RatingQueryStatus status) { }

        [APIMethod("Rating_LaunchInGameReviewRet")]
        public virtual void Receive_Rating_LaunchInGameReviewRet(RatingQueryStatus status) { }
        #endregion
        #endregion
        #region ImageAPIs
        /// <summary>
        /// Takes no arguments. The picked image is reported later as an
        /// APIResult&lt;PELTAROImageInfo&gt; through Receive_Image_PickImageRet.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static long Send_Image_PickImage(string _protocol)
        {
            var __msg = APIMessage.Create(_protocol, "Image_PickImage");
            return global::PELTARO.API.APIDispatcher.instance.send(__msg);
        }

        /// <summary>
        /// Sends only a file path; the result comes back as an APIResult&lt;string&gt; through
        /// Receive_Image_SaveImageRet.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static long Send_Image_SaveImage(string _protocol, string filePath)
        {
            var __msg = APIMessage.Create(_protocol, "Image_SaveImage");
            __msg.property("filePath", filePath);
            return global::PELTARO.API.APIDispatcher.instance.send(__msg);
        }
        #region Image Callback Functions
        [APIMethod("Image_PickImageRet")]
        public virtual void Receive_Image_PickImageRet(APIResult<PELTAROImageInfo> image) { }

        [APIMethod("Image_SaveImageRet")]
        public virtual void Receive_Image_SaveImageRet(APIResult<string> result) { }
        #endregion
        #endregion
        #region ScreenshotAPIs
        /// <summary>
        /// Sends a registration request with no data; afterwards each event arrives as a path
        /// string in Receive_Screenshot_OnScreenshotEvent, whose name has no Ret suffix.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static long Send_Screenshot_Register(string _protocol)
        {
            var __msg = APIMessage.Create(_protocol, "Screenshot_Register");
            return global::PELTARO.API.APIDispatcher.instance.send(__msg);
        }
        #region Screenshot Callback Functions
        [APIMethod("Screenshot_OnScreenshotEvent")]
        public virtual void Receive_Screenshot_OnScreenshotEvent(string path) { }
        #endregion
        #endregion
        #region LocalNotificationAPIs
        /// <summary>
        /// Same five arguments as Send_ScheduleNotification in the non-generic class, but the
        /// method name carries the LocalNotification_ prefix, so the two classes emit different
        /// method names.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static long Send_LocalNotification_ScheduleNotification(string _protocol, int delay, string title, string text, int notificationId, string sound)
        {
            var __msg = APIMessage.Create(_protocol, "LocalNotification_ScheduleNotification");
            __msg.property("delay", delay);
            __msg.property("title", title);
            __msg.property("text", text);
            __msg.property("notificationId", notificationId);
            __msg.property("sound", sound);
            return global::PELTARO.API.APIDispatcher.instance.send(__msg);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static long Send_LocalNotification_CleanAllNotifications(string _protocol)
        {
            var __msg = APIMessage.Create(_protocol, "LocalNotification_CleanAllNotifications");
            return global::PELTARO.API.APIDispatcher.instance.send(__msg);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static long Send_LocalNotification_RegisterNotification(string _protocol)
        {
            var __msg = APIMessage.Create(_protocol, "LocalNotification_RegisterNotification");
            return global::PELTARO.API.APIDispatcher.instance.send(__msg);
        }

        /// <summary>
        /// Queried with call; read the reply with
        /// Parse_LocalNotification_HasLocalNotificationPermission, which returns false on a null
        /// message and leaves permission unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static APIMessage Send_LocalNotification_HasLocalNotificationPermission(string _protocol)
        {
            var __msg = APIMessage.Create(_protocol, "LocalNotification_HasLocalNotificationPermission");
            return global::PELTARO.API.APIDispatcher.instance.call(__msg);
        }

        public static bool Parse_LocalNotification_HasLocalNotificationPermission(APIMessage __retmsg, ref bool permission)
        {
            if (__retmsg == null)
                return false;
            permission = __retmsg.getProperty<bool>("permission", permission);
            return true;
        }
        #endregion
        #region TapTapForumAPIs
        /// <summary>
        /// Sends orientation as an int, whereas the obsolete OpenTapTapForum below takes a bool;
        /// nothing here maps one to the other.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static long Send_TapTapForum_OpenTapTapForum(string _protocol, int orientation)
        {
            var __msg = APIMessage.Create(_protocol, "TapTapForum_OpenTapTapForum");
            __msg.property("orientation", orientation);
            return global::PELTARO.API.APIDispatcher.instance.send(__msg);
        }
        #endregion
        #region TapTapAntiAddictionAPIs
        /// <summary>
        /// Sends with no arguments; results for the TapTap anti-addiction calls come back through
        /// Receive_TapTapAntiAddiction_AntiAddicCallBackRet.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static long Send_TapTapAntiAddiction_CheckState(string _protocol)
        {
            var __msg = APIMessage.Create(_protocol, "TapTapAntiAddiction_CheckState");
            return global::PELTARO.API.APIDispatcher.instance.send(__msg);
        }

        /// <summary>
        /// The amount is passed as an int under the key "amount", the same key that
        /// Send_TapTapAntiAddiction_PaySuccess uses.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static long Send_TapTapAntiAddiction_CheckPayLimit(string _protocol, int amount)
        {
            var __msg = APIMessage.Create(_protocol, "TapTapAntiAddiction_CheckPayLimit");
            __msg.property("amount", amount);
            return global::PELTARO.API.APIDispatcher.instance.send(__msg);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static long Send_TapTapAntiAddiction_PaySuccess(string _protocol, int amount)
        {
            var __msg = APIMessage.Create(_protocol, "TapTapAntiAddiction_PaySuccess");
            __msg.property("amount", amount);
            return global::PELTARO.API.APIDispatcher.instance.send(__msg);
        }

        /// <summary>
        /// A synchronous query whose reply Parse_TapTapAntiAddiction_GetUserType reads into an int
        /// from the "userType" key.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static APIMessage Send_TapTapAntiAddiction_GetUserType(string _protocol)
        {
            var __msg = APIMessage.Create(_protocol, "TapTapAntiAddiction_GetUserType");
            return global::PELTARO.API.APIDispatcher.instance.call(__msg);
        }

        public static bool Parse_TapTapAntiAddiction_GetUserType(APIMessage __retmsg, ref int userType)
        {
            if (__retmsg == null)
                return false;
            userType = __retmsg.getProperty<int>("userType", userType);
            return true;
        }
        #region TapTapAntiAddiction Callback Functions
        /// <summary>
        /// One callback carries an int resultCode and a message string. Its name does not follow
        /// the pattern of a Send_ name with Ret appended.
        /// </summary>
        [APIMethod("TapTapAntiAddiction_AntiAddicCallBackRet")]
        public virtual void Receive_TapTapAntiAddiction_AntiAddicCallBackRet(int resultCode, string msg) { }

        #endregion
        #endregion

        #region WebView
        /// <summary>
        /// Sends url and the concurrent flag under the keys "url" and "concurrent"; this region
        /// declares no callback.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static long Send_WebView_Open(string _protocol, string url, bool concurrent)
        {
            var __msg = APIMessage.Create(_protocol, "WebView_Open");
            __msg.property("url", url);
            __msg.property("concurrent", concurrent);
            return global::PELTARO.API.APIDispatcher.instance.send(__msg);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static long Send_WebView_Hide(string _protocol)
        {
            var __msg = APIMessage.Create(_protocol, "WebView_Hide");
            return global::PELTARO.API.APIDispatcher.instance.send(__msg);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static long Send_WebView_Show(string _protocol)
        {
            var __msg = APIMessage.Create(_protocol, "WebView_Show");
            return global::PELTARO.API.APIDispatcher.instance.send(__msg);
        }

        /// <summary>
        /// Uses call, and Parse_WebView_IsSupported reads the "supported" key into a bool,
        /// returning false on a null reply.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static APIMessage Send_WebView_IsSupported(string _protocol)
        {
            var __msg = APIMessage.Create(_protocol, "WebView_IsSupported");
            return global::PELTARO.API.APIDispatcher.instance.call(__msg);
        }

        public static bool Parse_WebView_IsSupported(APIMessage __retmsg, ref bool supported)
        {
            if (__retmsg == null)
                return false;
            supported = __retmsg.getProperty<bool>("supported", supported);
            return true;
        }
        #endregion
        #endregion
    }
    #endregion
    #region TapTapAntiAddiction Supplementary
    /// <summary>
    /// Holds only obsolete members. Each one carries [Obsolete] with error set to true, so any call
    /// to them fails to compile, and the messages name the replacement entry points.
    /// </summary>
    public class TapTapAntiAddictionSupplementary : global::PELTARO.Util.SingletonClass<TapTapAntiAddictionSupplementary>
    {
        /// <summary>
        /// 检测用户防沉迷状态
        /// </summary>
        /// <param name="callBack"></param>
        [System.Obsolete("Obsolete, Use  PELTAROSupply.TapTapAntiAddiction.CheckState(Action<APIResult<string>>) instead", true)]
        public void CheckState(Action<APIResult<AntiAddictionResultCode>> callBack) { }
        /// <summary>
        /// 获取用户身份
        /// </summary>
        /// <returns></returns>
        [System.Obsolete("Obsolete, Use  PELTAROSupply.TapTapAntiAddiction.GetUserType() instead", true)]
        public int GetUserType()
        {
            // The value only satisfies the int return type; because the method is an obsolete
            // error, no compiled code can call it.
            return 0;
        }
        /// <summary>
        /// 支付前检测消费限额
        /// </summary>
        /// <param name="amount">消费金额</param>
        /// <param name="callBack">限额回调</param>
        [System.Obsolete("Obsolete, Use  PELTAROSupply.TapTapAntiAddiction.CheckPayLimit(int amount, Action<APIResult<string>> callBack) instead", true)]
        public void CheckPayLimit(int amount, Action<APIResult<AntiAddictionPayLimitStatus>> callBack)
        {
        }
        /// <summary>
        /// 消费完成调用
        /// </summary>
        /// <param name="amount">消费金额</param>
        /// <param name="callBack">支付完成回调</param>
        [System.Obsolete("Obsolete, Use  PELTAROSupply.TapTapAntiAddiction.PaySuccess(int amount, Action<APIResult<string>> callBack) instead", true)]
        public void PaySuccess(int amount, Action<APIResult<AntiAddictionSubmitPayStatus>> callBack)
        {
        }
        /// <summary>
        /// Members have explicit values, so each is identified by its number, not by its order, and
        /// PAY_LIMIT's 1025 is declared before PAY_NO_LIMIT's 1020. The obsolete CheckPayLimit is
        /// the only member in this file that uses this enum.
        /// </summary>
        public enum AntiAddictionPayLimitStatus
        {
            /// <summary>
            /// 达到限额
            /// </summary>
            PAY_LIMIT = 1025,

            /// <summary>
            /// 未达到支付限额
            /// </summary>
            PAY_NO_LIMIT = 1020,
        }
        /// <summary>
        /// Explicit values 3000 and 3500; it is used only in the signature of the obsolete
        /// PaySuccess.
        /// </summary>
        public enum AntiAddictionSubmitPayStatus
        {
            /// <summary>
            /// 提交付款请求成功
            /// </summary>
            SUBMIT_PAY_SUCCESS = 3000,
            /// <summary>
            /// 提交付款请求失败
            /// </summary>
            SUBMIT_PAY_FAIL = 3500,
        }
    }
    #endregion
    #region TapTapForum Supplementary
    /// <summary>
    /// Holds only an obsolete forum method, which is a compile error at any call site; the protocol
    /// class sends TapTapForum_OpenTapTapForum.
    /// </summary>
    public class TapTapForumSupplementary : global::PELTARO.Util.SingletonClass<TapTapForumSupplementary>
    {
        /// <summary>
        /// 打开论坛页面
        /// </summary>
        /// <param name="orientVertical">是否竖屏打开</param>
        [System.Obsolete("Obsolete, Use  PELTAROSupply.TapTapForum.OpenTapTapForum(bool) instead", true)]
        public void OpenTapTapForum(bool orientVertical) { }

    }
    #endregion
}
