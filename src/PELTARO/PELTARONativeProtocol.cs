/*
 * Typed wrappers for messages exchanged with a native Android layer, built on API.APIMessage and
 * API.APIDispatcher. Each Send_ helper creates a message named after its operation under the given
 * protocol and attaches its arguments as named properties. It then either sends the message,
 * returning the dispatcher's long, or calls it, returning a reply message. Each call-style Send_
 * has a Parse_ partner that copies one named property from that reply into a ref argument, using
 * the ref's current value as getProperty's second argument. Virtual Receive_ methods tagged with
 * API.APIMethod give subclasses hooks for inbound messages, and the file also holds two plain data
 * classes and a JSON helper.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace PELTARO
{
    /// <summary>
    /// Generic over T so that SingletonClass&lt;T&gt; is parameterised by the derived type, and T
    /// needs a parameterless constructor. Every Send_ and Parse_ member is static and takes the
    /// protocol string as an argument instead of reading PROTOCOL, so a caller can route the same
    /// operation under a different protocol name.
    /// </summary>
    public class PELTARONativeAndroidProtocol<T> : SingletonClass<T> where T : new()
    {
        /// <summary>
        /// Protocol name offered to callers; none of the helpers below read it themselves, so it
        /// only takes effect when a caller passes it as _protocol.
        /// </summary>
        public const string PROTOCOL = "com.peltaro.native.android";

        /// <summary>
        /// Fire-and-forget write of a string under a key. The message carries the properties "key"
        /// and "value" and goes through send rather than call, so no reply is parsed here, and the
        /// long result is passed back to the caller unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static long Send_SharedPrefSet(string _protocol, string key, string value)
        {
            var __msg = API.APIMessage.Create(_protocol, "SharedPrefSet");
            __msg.property("key", key);
            __msg.property("value", value);
            return API.APIDispatcher.instance.send(__msg);
        }

        /// <summary>
        /// There is no null check on url or options, so both are attached as given. The dictionary
        /// goes in as one property named "options" rather than as separate entries, so its encoding
        /// is left to APIMessage.property.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static long Send_OpenURL(string _protocol, string url, Dictionary<string,string> options)
        {
            var __msg = API.APIMessage.Create(_protocol, "OpenURL");
            __msg.property("url", url);
            __msg.property("options", options);
            return API.APIDispatcher.instance.send(__msg);
        }

        /// <summary>
        /// The int code travels with the permission list. Receive_OnRequestPermission also takes an
        /// int code together with parallel permission and result arrays, so a subclass can compare
        /// that code with the one sent here.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static long Send_RequestPermission(string _protocol, string[] permissions, int code)
        {
            var __msg = API.APIMessage.Create(_protocol, "RequestPermission");
            __msg.property("permissions", permissions);
            __msg.property("code", code);
            return API.APIDispatcher.instance.send(__msg);
        }

        /// <summary>
        /// Eight properties, each under a fixed string key. Renaming a C# parameter leaves the
        /// message unchanged, but editing one of the key strings changes what the receiving side
        /// sees.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static long Send_RequestPermissionRational(string _protocol, string permission, string title, string message1, string message2, string confirmBtnTxt1, string confirmBtnTxt2, string cancelBtnTxt, int code)
        {
            var __msg = API.APIMessage.Create(_protocol, "RequestPermissionRational");
            __msg.property("permission", permission);
            __msg.property("title", title);
            __msg.property("message1", message1);
            __msg.property("message2", message2);
            __msg.property("confirmBtnTxt1", confirmBtnTxt1);
            __msg.property("confirmBtnTxt2", confirmBtnTxt2);
            __msg.property("cancelBtnTxt", cancelBtnTxt);
            __msg.property("code", code);
            return API.APIDispatcher.instance.send(__msg);
        }

        /// <summary>
        /// Sends a title and a message; the Android-specific variant below has no title and adds a
        /// length flag instead.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static long Send_ShowToast(string _protocol, string title, string message)
        {
            var __msg = API.APIMessage.Create(_protocol, "ShowToast");
            __msg.property("title", title);
            __msg.property("message", message);
            return API.APIDispatcher.instance.send(__msg);
        }

        /// <summary>
        /// isShort is attached as a bool property named "isShort" next to the message text.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static long Send_ShowAndroidToast(string _protocol, string message, bool isShort)
        {
            var __msg = API.APIMessage.Create(_protocol, "ShowAndroidToast");
            __msg.property("message", message);
            __msg.property("isShort", isShort);
            return API.APIDispatcher.instance.send(__msg);
        }

        /// <summary>
        /// Takes no arguments and is sent rather than called, so this method returns no reply
        /// message and any signature data has to arrive by another route.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static long Send_GetPackageSignature(string _protocol)
        {
            var __msg = API.APIMessage.Create(_protocol, "GetPackageSignature");
            return API.APIDispatcher.instance.send(__msg);
        }

        /// <summary>
        /// Only the operation name goes out, with no properties and nothing parsed afterwards.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static long Send_StartToCrash(string _protocol)
        {
            var __msg = API.APIMessage.Create(_protocol, "StartToCrash");
            return API.APIDispatcher.instance.send(__msg);
        }

        /// <summary>
        /// First of the call-style pairs: call returns a reply APIMessage instead of a long, and
        /// the caller passes that reply to Parse_NativeIsSupport.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static API.APIMessage Send_NativeIsSupport(string _protocol)
        {
            var __msg = API.APIMessage.Create(_protocol, "NativeIsSupport");
            return API.APIDispatcher.instance.call(__msg);
        }
        /// <summary>
        /// A null reply returns false and leaves supported untouched, so a caller that set it to
        /// false keeps false. Otherwise it reads "supported" and returns true whatever the property
        /// held.
        /// </summary>
        public static bool Parse_NativeIsSupport(API.APIMessage __retmsg, ref bool supported)
        {
            if (__retmsg == null)
            {
                return false;
            }
            supported = __retmsg.getProperty<bool>("supported", supported);
            return true;
        }

        /// <summary>
        /// Call-style counterpart to SharedPrefSet with the same "key" property. The stored string
        /// comes back in the reply's "value" property, which Parse_SharedPrefGet reads.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static API.APIMessage Send_SharedPrefGet(string _protocol, string key)
        {
            var __msg = API.APIMessage.Create(_protocol, "SharedPrefGet");
            __msg.property("key", key);
            return API.APIDispatcher.instance.call(__msg);
        }
        public static bool Parse_SharedPrefGet(API.APIMessage __retmsg, ref string value)
        {
            if (__retmsg == null)
            {
                return false;
            }
            value = __retmsg.getProperty<string>("value", value);
            return true;
        }

        /// <summary>
        /// Sends a whole PELTARONativeDeviceInfo as the "info" property and parses one back from
        /// the reply under the same name. Receive_TestTransferClass below covers the same message
        /// name in the inbound direction.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static API.APIMessage Send_TestTransferClass(string _protocol, PELTARONativeDeviceInfo info)
        {
            var __msg = API.APIMessage.Create(_protocol, "TestTransferClass");
            __msg.property("info", info);
            return API.APIDispatcher.instance.call(__msg);
        }
        public static bool Parse_TestTransferClass(API.APIMessage __retmsg, ref PELTARONativeDeviceInfo info)
        {
            if (__retmsg == null)
            {
                return false;
            }
            info = __retmsg.getProperty<PELTARONativeDeviceInfo>("info", info);
            return true;
        }

        /// <summary>
        /// Answer is read as an int named "version" by the parser below.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static API.APIMessage Send_GetAppTargetSDKVersion(string _protocol)
        {
            var __msg = API.APIMessage.Create(_protocol, "GetAppTargetSDKVersion");
            return API.APIDispatcher.instance.call(__msg);
        }
        public static bool Parse_GetAppTargetSDKVersion(API.APIMessage __retmsg, ref int version)
        {
            if (__retmsg == null)
            {
                return false;
            }
            version = __retmsg.getProperty<int>("version", version);
            return true;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static API.APIMessage Send_GetIsDeviceRooted(string _protocol)
        {
            var __msg = API.APIMessage.Create(_protocol, "GetIsDeviceRooted");
            return API.APIDispatcher.instance.call(__msg);
        }
        public static bool Parse_GetIsDeviceRooted(API.APIMessage __retmsg, ref bool result)
        {
            if (__retmsg == null)
            {
                return false;
            }
            result = __retmsg.getProperty<bool>("result", result);
            return true;
        }

        /// <summary>
        /// Unlike the SDK query below it, this release value is read as a string.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static API.APIMessage Send_GetOSVersionRelease(string _protocol)
        {
            var __msg = API.APIMessage.Create(_protocol, "GetOSVersionRelease");
            return API.APIDispatcher.instance.call(__msg);
        }
        public static bool Parse_GetOSVersionRelease(API.APIMessage __retmsg, ref string version)
        {
            if (__retmsg == null)
            {
                return false;
            }
            version = __retmsg.getProperty<string>("version", version);
            return true;
        }

        /// <summary>
        /// The same property name "version" as GetOSVersionRelease, but read as an int here.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static API.APIMessage Send_GetOSVersionSDK(string _protocol)
        {
            var __msg = API.APIMessage.Create(_protocol, "GetOSVersionSDK");
            return API.APIDispatcher.instance.call(__msg);
        }
        public static bool Parse_GetOSVersionSDK(API.APIMessage __retmsg, ref int version)
        {
            if (__retmsg == null)
            {
                return false;
            }
            version = __retmsg.getProperty<int>("version", version);
            return true;
        }

        /// <summary>
        /// The version code is read as a string, not an int, so a caller comparing versions
        /// numerically must parse it first.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static API.APIMessage Send_GetVersionCode(string _protocol)
        {
            var __msg = API.APIMessage.Create(_protocol, "GetVersionCode");
            return API.APIDispatcher.instance.call(__msg);
        }
        public static bool Parse_GetVersionCode(API.APIMessage __retmsg, ref string version)
        {
            if (__retmsg == null)
            {
                return false;
            }
            version = __retmsg.getProperty<string>("version", version);
            return true;
        }

        /// <summary>
        /// Both storage queries below read a string property named "path"; a null reply leaves the
        /// caller's path as it was.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static API.APIMessage Send_GetExternalStorageDirectory(string _protocol)
        {
            var __msg = API.APIMessage.Create(_protocol, "GetExternalStorageDirectory");
            return API.APIDispatcher.instance.call(__msg);
        }
        public static bool Parse_GetExternalStorageDirectory(API.APIMessage __retmsg, ref string path)
        {
            if (__retmsg == null)
            {
                return false;
            }
            path = __retmsg.getProperty<string>("path", path);
            return true;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static API.APIMessage Send_GetPrimaryStorageVolumePath(string _protocol)
        {
            var __msg = API.APIMessage.Create(_protocol, "GetPrimaryStorageVolumePath");
            return API.APIDispatcher.instance.call(__msg);
        }
        public static bool Parse_GetPrimaryStorageVolumePath(API.APIMessage __retmsg, ref string path)
        {
            if (__retmsg == null)
            {
                return false;
            }
            path = __retmsg.getProperty<string>("path", path);
            return true;
        }

        /// <summary>
        /// Call-style check whose bool answer comes back as "result". A separate inbound hook,
        /// Receive_CanOpenURLRet, also carries a bool result.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static API.APIMessage Send_CanOpenURL(string _protocol, string url)
        {
            var __msg = API.APIMessage.Create(_protocol, "CanOpenURL");
            __msg.property("url", url);
            return API.APIDispatcher.instance.call(__msg);
        }
        public static bool Parse_CanOpenURL(API.APIMessage __retmsg, ref bool result)
        {
            if (__retmsg == null)
            {
                return false;
            }
            result = __retmsg.getProperty<bool>("result", result);
            return true;
        }

        /// <summary>
        /// Status comes back as an int under "status"; this code gives no meaning to its values and
        /// passes them through as they are.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static API.APIMessage Send_CheckPermission(string _protocol, string permission)
        {
            var __msg = API.APIMessage.Create(_protocol, "CheckPermission");
            __msg.property("permission", permission);
            return API.APIDispatcher.instance.call(__msg);
        }
        public static bool Parse_CheckPermission(API.APIMessage __retmsg, ref int status)
        {
            if (__retmsg == null)
            {
                return false;
            }
            status = __retmsg.getProperty<int>("status", status);
            return true;
        }

        /// <summary>
        /// The reply's "urls" property is read as a string array, and the caller's existing array
        /// is passed as getProperty's second argument.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static API.APIMessage Send_GetURLQueryRecords(string _protocol)
        {
            var __msg = API.APIMessage.Create(_protocol, "GetURLQueryRecords");
            return API.APIDispatcher.instance.call(__msg);
        }
        public static bool Parse_GetURLQueryRecords(API.APIMessage __retmsg, ref string[] urls)
        {
            if (__retmsg == null)
            {
                return false;
            }
            urls = __retmsg.getProperty<string[]>("urls", urls);
            return true;
        }

        /// <summary>
        /// Answer is an int under "code"; the mapping of its values is not defined in this code.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static API.APIMessage Send_GetRotationLockStatus(string _protocol)
        {
            var __msg = API.APIMessage.Create(_protocol, "GetRotationLockStatus");
            return API.APIDispatcher.instance.call(__msg);
        }
        public static bool Parse_GetRotationLockStatus(API.APIMessage __retmsg, ref int code)
        {
            if (__retmsg == null)
            {
                return false;
            }
            code = __retmsg.getProperty<int>("code", code);
            return true;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static API.APIMessage Send_GetIsVPNConnected(string _protocol)
        {
            var __msg = API.APIMessage.Create(_protocol, "GetIsVPNConnected");
            return API.APIDispatcher.instance.call(__msg);
        }
        public static bool Parse_GetIsVPNConnected(API.APIMessage __retmsg, ref bool connected)
        {
            if (__retmsg == null)
            {
                return false;
            }
            connected = __retmsg.getProperty<bool>("connected", connected);
            return true;
        }

        /// <summary>
        /// The package identifier is attached under the key "bundleId", and the answer is read from
        /// "isInstalled".
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static API.APIMessage Send_GetIsPackageInstalled(string _protocol, string bundleId)
        {
            var __msg = API.APIMessage.Create(_protocol, "GetIsPackageInstalled");
            __msg.property("bundleId", bundleId);
            return API.APIDispatcher.instance.call(__msg);
        }
        public static bool Parse_GetIsPackageInstalled(API.APIMessage __retmsg, ref bool isInstalled)
        {
            if (__retmsg == null)
            {
                return false;
            }
            isInstalled = __retmsg.getProperty<bool>("isInstalled", isInstalled);
            return true;
        }

        /// <summary>
        /// Reply carries a PELTARONativeLocaleInfo object under "info", which is the same property
        /// name that TestTransferClass uses for a different type.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static API.APIMessage Send_GetLocaleInfo(string _protocol)
        {
            var __msg = API.APIMessage.Create(_protocol, "GetLocaleInfo");
            return API.APIDispatcher.instance.call(__msg);
        }
        public static bool Parse_GetLocaleInfo(API.APIMessage __retmsg, ref PELTARONativeLocaleInfo info)
        {
            if (__retmsg == null)
            {
                return false;
            }
            info = __retmsg.getProperty<PELTARONativeLocaleInfo>("info", info);
            return true;
        }

        /// <summary>
        /// Read as a string under "ret". Parse_GetSDKDebugValue reads the same name as a bool, so
        /// the type comes from each parser, not from the name.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static API.APIMessage Send_GetPasteBoardString(string _protocol)
        {
            var __msg = API.APIMessage.Create(_protocol, "GetPasteBoardString");
            return API.APIDispatcher.instance.call(__msg);
        }
        public static bool Parse_GetPasteBoardString(API.APIMessage __retmsg, ref string ret)
        {
            if (__retmsg == null)
            {
                return false;
            }
            ret = __retmsg.getProperty<string>("ret", ret);
            return true;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static API.APIMessage Send_GetDevToolStatus(string _protocol)
        {
            var __msg = API.APIMessage.Create(_protocol, "GetDevToolStatus");
            return API.APIDispatcher.instance.call(__msg);
        }
        public static bool Parse_GetDevToolStatus(API.APIMessage __retmsg, ref bool enable)
        {
            if (__retmsg == null)
            {
                return false;
            }
            enable = __retmsg.getProperty<bool>("enable", enable);
            return true;
        }

        /// <summary>
        /// Build identifier read as a string under "uuid".
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static API.APIMessage Send_GetBuildUUID(string _protocol)
        {
            var __msg = API.APIMessage.Create(_protocol, "GetBuildUUID");
            return API.APIDispatcher.instance.call(__msg);
        }
        public static bool Parse_GetBuildUUID(API.APIMessage __retmsg, ref string uuid)
        {
            if (__retmsg == null)
            {
                return false;
            }
            uuid = __retmsg.getProperty<string>("uuid", uuid);
            return true;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static API.APIMessage Send_GetAllowBackgroundIntent(string _protocol)
        {
            var __msg = API.APIMessage.Create(_protocol, "GetAllowBackgroundIntent");
            return API.APIDispatcher.instance.call(__msg);
        }
        public static bool Parse_GetAllowBackgroundIntent(API.APIMessage __retmsg, ref bool allow)
        {
            if (__retmsg == null)
            {
                return false;
            }
            allow = __retmsg.getProperty<bool>("allow", allow);
            return true;
        }

        /// <summary>
        /// Call-style query with an inbound counterpart: Receive_IsSimulator below handles a
        /// message of the same name.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static API.APIMessage Send_IsSimulator(string _protocol)
        {
            var __msg = API.APIMessage.Create(_protocol, "IsSimulator");
            return API.APIDispatcher.instance.call(__msg);
        }
        public static bool Parse_IsSimulator(API.APIMessage __retmsg, ref bool isSimulator)
        {
            if (__retmsg == null)
            {
                return false;
            }
            isSimulator = __retmsg.getProperty<bool>("isSimulator", isSimulator);
            return true;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static API.APIMessage Send_GetSDKDebugValue(string _protocol)
        {
            var __msg = API.APIMessage.Create(_protocol, "GetSDKDebugValue");
            return API.APIDispatcher.instance.call(__msg);
        }
        public static bool Parse_GetSDKDebugValue(API.APIMessage __retmsg, ref bool ret)
        {
            if (__retmsg == null)
            {
                return false;
            }
            ret = __retmsg.getProperty<bool>("ret", ret);
            return true;
        }

        /// <summary>
        /// Reply holds a PELTARONetworkStatus under "status". The same type arrives unprompted
        /// through Receive_NetworkStatusChange.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static API.APIMessage Send_GetNetworkStatus(string _protocol)
        {
            var __msg = API.APIMessage.Create(_protocol, "GetNetworkStatus");
            return API.APIDispatcher.instance.call(__msg);
        }
        public static bool Parse_GetNetworkStatus(API.APIMessage __retmsg, ref PELTARONetworkStatus status)
        {
            if (__retmsg == null)
            {
                return false;
            }
            status = __retmsg.getProperty<PELTARONetworkStatus>("status", status);
            return true;
        }

        /// <summary>
        /// Inbound hooks: each attribute string equals the method's suffix after Receive_, and
        /// every base body is empty, so nothing happens until a subclass overrides the ones it
        /// needs.
        /// </summary>
        [API.APIMethod("OnRequestPermission")]
        public virtual void Receive_OnRequestPermission(int code, string[] permission, int[] result) { }

        [API.APIMethod("OnRequestPermissionRational")]
        public virtual void Receive_OnRequestPermissionRational(int code, string permission, int result) { }

        [API.APIMethod("OnURLQuery")]
        public virtual void Receive_OnURLQuery(string url) { }

        [API.APIMethod("CanOpenURLRet")]
        public virtual void Receive_CanOpenURLRet(bool result) { }

        [API.APIMethod("GetOSVersionSDKRet")]
        public virtual void Receive_GetOSVersionSDKRet(int version) { }

        /// <summary>
        /// The status is wrapped in APIResult, so an override sees a success flag as well as the
        /// data.
        /// </summary>
        [API.APIMethod("UnitTestEmitAction")]
        public virtual void Receive_UnitTestEmitAction(string action, APIResult<PELTARONativeUnitTestStatus> status) { }

        [API.APIMethod("ActivityOnConfigurationChange")]
        public virtual void Receive_ActivityOnConfigurationChange(string json) { }

        [API.APIMethod("NetworkStatusChange")]
        public virtual void Receive_NetworkStatusChange(PELTARONetworkStatus status) { }

        [API.APIMethod("SystemTimeChange")]
        public virtual void Receive_SystemTimeChange(bool type) { }

        /// <summary>
        /// Unlike the void hooks, this and Receive_IsSimulator return an APIMessage, so an override
        /// can build an answer; the base versions return null.
        /// </summary>
        [API.APIMethod("TestTransferClass")]
        public virtual API.APIMessage Receive_TestTransferClass(PELTARONativeDeviceInfo info)
        {
            return null;
        }

        [API.APIMethod("IsSimulator")]
        public virtual API.APIMessage Receive_IsSimulator()
        {
            return null;
        }
    }

    /// <summary>
    /// Carried by the "info" property of TestTransferClass in both directions. All fields are
    /// strings with no initialiser, so each stays null unless set.
    /// </summary>
    public class PELTARONativeDeviceInfo
    {
        public string IMEI;
        public string AdID;
        public string SSAID;
        public string IDFA;
        public string IDFV;
    }

    /// <summary>
    /// Read from the "info" property of the GetLocaleInfo reply, and every field starts as null.
    /// </summary>
    public class PELTARONativeLocaleInfo
    {
        public string Country;
        public string Language;
        public string DisplayName;
        public string Variant;
        public string Identifier;
    }

    /// <summary>
    /// DeserializeObject passes Newtonsoft.Json a converter specific to T, while SerializeObject
    /// passes none, so only reading goes through that converter. Object here is System.Object.
    /// </summary>
    public static class PELTAROJsonConverter
    {
        public static T DeserializeObject<T>(string jstr)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(jstr, ObfuscationJsonConverter<T>.Converter);
        }
        public static string SerializeObject(Object obj)
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(obj);
        }
    }
}
