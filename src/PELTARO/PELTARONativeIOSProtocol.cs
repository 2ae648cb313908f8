/*
 * Builds named request messages for a native iOS bridge and hands them to the shared
 * APIDispatcher, and declares overridable handlers for events the bridge reports back. Each Send_
 * method creates an APIMessage for the caller's protocol with a fixed command name and attaches
 * its arguments as named properties. Commands with no direct answer go through send, which returns
 * a long; queries go through call, which returns an APIMessage reply. A query's reply is then
 * passed to the Parse_ method of the same name, which copies named fields into ref parameters. The
 * Receive_ handlers are empty virtual methods tagged with event names, so behaviour on incoming
 * events comes only from overrides.
 */
using System.Collections.Generic;
using System.IO;

using System.Runtime.CompilerServices;

using UnityEngine;

using PELTARO.API;

namespace PELTARO
{
    /// <summary>
    /// Send_ and Parse_ members are static and need no instance, so only the virtual Receive_
    /// handlers depend on an object of a derived type; the new() constraint on T is what
    /// SingletonClass&lt;T&gt; requires.
    /// </summary>
    public class PELTARONativeIOSProtocol<T> : SingletonClass<T> where T : new()
    {
        /// <summary>
        /// Every method here takes the channel as its _protocol argument instead of reading this
        /// constant, so a caller has to pass it (or another channel name) explicitly.
        /// </summary>
        public const string PROTOCOL = "com.peltaro.native.ios";

        // SharedPrefSet [func]
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public static long Send_SharedPrefSet (string _protocol, string key, string value)
        {
            // The command name is a literal that has to match the name the native side handles;
            // every builder in this class passes null as the third argument to Create.
            APIMessage __msg = APIMessage.Create (_protocol, "SharedPrefSet", null ) ;
            // Property names such as key and value are the wire names the native handler reads, so
            // renaming a C# parameter is harmless but changing these strings is not.
            __msg.property ("key", key);
            __msg.property ("value", value);
            // send returns a long instead of a reply message, so nothing the native side stores or
            // reports comes back through this method.
            return APIDispatcher.instance.send (__msg);
        }
		
		// ShowToast [func]
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public static long Send_ShowToast (string _protocol, string title, string message)
        {
            // ShowToast carries two text properties and, like the other send-based commands,
            // returns only the dispatcher's long.
            APIMessage __msg = APIMessage.Create (_protocol, "ShowToast", null ) ;
            __msg.property ("title", title);
            __msg.property ("message", message);
            return APIDispatcher.instance.send (__msg);
        }
		
		// ShowSimpleAlert [func]
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public static long Send_ShowSimpleAlert (string _protocol, string title, string msg, string confirm)
        {
            APIMessage __msg = APIMessage.Create (_protocol, "ShowSimpleAlert", null ) ;
            __msg.property ("title", title);
            // The body goes under msg here, while ShowToast uses message; each string must match
            // what its own native handler reads.
            __msg.property ("msg", msg);
            // confirm is a third text property that travels alongside title and msg.
            __msg.property ("confirm", confirm);
            return APIDispatcher.instance.send (__msg);
        }
		
		// OpenURL [func]
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public static long Send_OpenURL (string _protocol, string url, Dictionary<string, string> options)
        {
            APIMessage __msg = APIMessage.Create (_protocol, "OpenURL", null ) ;
            __msg.property ("url", url);
            // The whole dictionary is attached under one key, so how its entries are encoded, and
            // what happens to a null dictionary, is decided inside APIMessage.
            __msg.property ("options", options);
            return APIDispatcher.instance.send (__msg);
        }
		
		// native runtime apis
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public static long Send_SetStatusBarStyle (string _protocol, PELTARO_IOS_UIStatusBarStyle style)
        {
            APIMessage __msg = APIMessage.Create (_protocol, "SetStatusBarStyle", null ) ;
            // The enum is attached directly, so the native side has to understand the same values
            // in the same order. Reordering PELTARO_IOS_UIStatusBarStyle changes what gets sent.
            __msg.property ("style", style);
            return APIDispatcher.instance.send (__msg);
        }
		
		// native runtime apis
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public static long Send_SetsStatusBarHidden (string _protocol, bool hide)
        {
            // The command string is spelled SetsStatusBarHidden, and matching on the native side
            // uses that exact text, not the method name.
            APIMessage __msg = APIMessage.Create (_protocol, "SetsStatusBarHidden", null ) ;
            // The flag goes out as a bool property named hide, with no conversion on this side.
            __msg.property ("hide", hide);
            return APIDispatcher.instance.send (__msg);
        }
		
		// PresentInAppStoreView [func]
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public static long Send_PresentInAppStoreView (string _protocol, string appID)
        {
            APIMessage __msg = APIMessage.Create (_protocol, "PresentInAppStoreView", null ) ;
            // Only the app identifier is sent; no reply is read here, though the class declares a
            // PresentInAppStoreViewRet handler that takes a bool.
            __msg.property ("appID", appID);
            return APIDispatcher.instance.send (__msg);
        }
		
		// GetAppReceipt [func]
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public static long Send_GetAppReceipt (string _protocol)
        {
            // No properties are attached, and the receipt is not returned by this method; the
            // class declares a GetAppReceiptRet handler that receives an APIResult<string>.
            APIMessage __msg = APIMessage.Create (_protocol, "GetAppReceipt", null ) ;
            return APIDispatcher.instance.send (__msg);
        }
		
		//
		//对外接口。
		//
		
		
		//【ASYNC】
		// StartToCrash [func]
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public static long Send_StartToCrash (string _protocol)
        {
            // Marked ASYNC and sent with send, so the caller gets only the dispatcher's long back
            // and no reply to parse.
            APIMessage __msg = APIMessage.Create (_protocol, "StartToCrash", null ) ;
            return APIDispatcher.instance.send (__msg);
        }
		
		//【SYNC】
		// NativeIsSupport [func]
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public static APIMessage Send_NativeIsSupport (string _protocol)
        {
            // From here on the queries use call, and the APIMessage it returns is what the
            // matching Parse_ method expects.
            APIMessage __msg = APIMessage.Create (_protocol, "NativeIsSupport", null ) ;
            // Pass this return value straight to Parse_NativeIsSupport; keeping the two as a pair
            // is the only way the answer is read in this class.
            return APIDispatcher.instance.call (__msg);
        }
		
		// NativeIsSupport [func]
        public static bool Parse_NativeIsSupport (APIMessage __retmsg, ref bool supported)
        {
            // A null reply makes the method return false without touching the ref parameter, so
            // supported keeps whatever the caller set, for example false stays false.
            if (__retmsg == null)
            {
                return false;
            }
            // The caller's current value is passed to getProperty along with the key, and the
            // result is written back into the same ref variable.
            supported = __retmsg.getProperty<bool> ("supported", supported) ;

            // true here means only that a reply object existed; it is returned whether or not the
            // reply actually contained a supported field.
            return true;
        }
		
		//【SYNC】
		// SharedPrefGet [func]
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public static APIMessage Send_SharedPrefGet (string _protocol, string key)
        {
            // Reads a value by the same key name that Send_SharedPrefSet writes under, so both
            // ends use the property name key.
            APIMessage __msg = APIMessage.Create (_protocol, "SharedPrefGet", null ) ;
            __msg.property ("key", key);
            return APIDispatcher.instance.call (__msg);
        }
		
		// SharedPrefGet [func]
        public static bool Parse_SharedPrefGet (APIMessage __retmsg, ref string value)
        {
            if (__retmsg == null)
            {
                return false;
            }
            // The result lands in the ref string value; with a null reply the method returns false
            // first and value is left as the caller had it.
            value = __retmsg.getProperty<string> ("value", value) ;

            return true;
        }
		
		//【SYNC】
		// TestTransferClass [func]
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public static APIMessage Send_TestTransferClass (string _protocol, PELTARONativeDeviceInfo info)
        {
            // The object is sent under info and Parse_TestTransferClass reads a
            // PELTARONativeDeviceInfo back from a property of the same name, so one type is used
            // both ways.
            APIMessage __msg = APIMessage.Create (_protocol, "TestTransferClass", null ) ;
            __msg.property ("info", info);
            return APIDispatcher.instance.call (__msg);
        }
		
		// TestTransferClass [func]
        public static bool Parse_TestTransferClass (APIMessage __retmsg, ref PELTARONativeDeviceInfo info)
        {
            if (__retmsg == null)
            {
                return false;
            }
            // The whole object is read in one getProperty call, so mapping its fields is left to
            // APIMessage rather than done here.
            info = __retmsg.getProperty<PELTARONativeDeviceInfo> ("info", info) ;

            return true;
        }
		
		//【SYNC】
		// GetIDFA [func]
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public static APIMessage Send_GetIDFA (string _protocol)
        {
            APIMessage __msg = APIMessage.Create (_protocol, "GetIDFA", null ) ;
            // No arguments are attached; the reply is expected to carry a value property read by
            // Parse_GetIDFA.
            return APIDispatcher.instance.call (__msg);
        }
		
		// GetIDFA [func]
        public static bool Parse_GetIDFA (APIMessage __retmsg, ref string value)
        {
            if (__retmsg == null)
            {
                return false;
            }
            // Same pattern as the other string queries: value is overwritten only after a non-null
            // reply.
            value = __retmsg.getProperty<string> ("value", value) ;

            return true;
        }
		
		//【SYNC】
		// GetIDFV [func]
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public static APIMessage Send_GetIDFV (string _protocol)
        {
            // Identical in shape to Send_GetIDFA apart from the command name, and its reply is
            // also read from a value property.
            APIMessage __msg = APIMessage.Create (_protocol, "GetIDFV", null ) ;
            return APIDispatcher.instance.call (__msg);
        }
		
		// GetIDFV [func]
        public static bool Parse_GetIDFV (APIMessage __retmsg, ref string value)
        {
            if (__retmsg == null)
            {
                return false;
            }
            value = __retmsg.getProperty<string> ("value", value) ;

            return true;
        }
		
		//【SYNC】
		// GetiOSCameraPermisionStatus [func]
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public static APIMessage Send_GetiOSCameraPermisionStatus (string _protocol)
        {
            // The command string spells Permision with one s, and that spelling is what the native
            // side has to recognise.
            APIMessage __msg = APIMessage.Create (_protocol, "GetiOSCameraPermisionStatus", null ) ;
            return APIDispatcher.instance.call (__msg);
        }
		
		// GetiOSCameraPermisionStatus [func]
        public static bool Parse_GetiOSCameraPermisionStatus (APIMessage __retmsg, ref bool value)
        {
            if (__retmsg == null)
            {
                return false;
            }
            // Although the name speaks of a permission status, the reply is read as a bool, so
            // only two states reach the caller.
            value = __retmsg.getProperty<bool> ("value", value) ;

            return true;
        }
		
		//【SYNC】
		// CanOpenURL [func]
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public static APIMessage Send_CanOpenURL (string _protocol, string url)
        {
            APIMessage __msg = APIMessage.Create (_protocol, "CanOpenURL", null ) ;
            // The URL is sent as a plain string; the answer comes back in a result field read by
            // Parse_CanOpenURL.
            __msg.property ("url", url);
            return APIDispatcher.instance.call (__msg);
        }
		
		// CanOpenURL [func]
        public static bool Parse_CanOpenURL (APIMessage __retmsg, ref bool result)
        {
            if (__retmsg == null)
            {
                return false;
            }
            // result is set from the reply's result property; a null reply leaves it untouched and
            // returns false.
            result = __retmsg.getProperty<bool> ("result", result) ;

            return true;
        }
		
		//【SYNC】
		// WindowGetSafeAreaInsert [func]
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public static APIMessage Send_WindowGetSafeAreaInsert (string _protocol)
        {
            // Asks for the four window insets in one call, which Parse_WindowGetSafeAreaInsert
            // splits into separate floats.
            APIMessage __msg = APIMessage.Create (_protocol, "WindowGetSafeAreaInsert", null ) ;
            return APIDispatcher.instance.call (__msg);
        }
		
		// WindowGetSafeAreaInsert [func]
        public static bool Parse_WindowGetSafeAreaInsert (APIMessage __retmsg, ref float top, ref float bottom, ref float left, ref float right)
        {
            if (__retmsg == null)
            {
                return false;
            }
            // Each edge is read independently by name, so a reply carrying only top and bottom
            // still sets those two and leaves left and right to getProperty with the caller's
            // values passed in.
            top = __retmsg.getProperty<float> ("top", top) ;
            bottom = __retmsg.getProperty<float> ("bottom", bottom) ;
            left = __retmsg.getProperty<float> ("left", left) ;
            // With a non-null reply all four reads run before true is returned; there is no early
            // exit between them.
            right = __retmsg.getProperty<float> ("right", right) ;

            return true;
        }
		
		//【SYNC】
		// GetURLQueryRecords [func]
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public static APIMessage Send_GetURLQueryRecords (string _protocol)
        {
            // Returns the recorded URL queries as a single reply instead of one message per URL.
            APIMessage __msg = APIMessage.Create (_protocol, "GetURLQueryRecords", null ) ;
            return APIDispatcher.instance.call (__msg);
        }
		
		// GetURLQueryRecords [func]
        public static bool Parse_GetURLQueryRecords (APIMessage __retmsg, ref string[] urls)
        {
            if (__retmsg == null)
            {
                return false;
            }
            // The urls array is replaced as a whole by the reply's value, not merged with what the
            // caller held.
            urls = __retmsg.getProperty<string[]> ("urls", urls) ;

            return true;
        }
		
		//【SYNC】
		// GetOperationSystemVersion [func]
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public static APIMessage Send_GetOperationSystemVersion (string _protocol)
        {
            // The version is asked for with no arguments and returned in a version property.
            APIMessage __msg = APIMessage.Create (_protocol, "GetOperationSystemVersion", null ) ;
            return APIDispatcher.instance.call (__msg);
        }
		
		// GetOperationSystemVersion [func]
        public static bool Parse_GetOperationSystemVersion (APIMessage __retmsg, ref int[] version)
        {
            if (__retmsg == null)
            {
                return false;
            }
            // The version arrives as an int array, unlike GetVersionCode, which reads its version
            // as a string.
            version = __retmsg.getProperty<int[]> ("version", version) ;

            return true;
        }
		
		//【SYNC】
		// GetIsSandboxReceipt [func]
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public static APIMessage Send_GetIsSandboxReceipt (string _protocol)
        {
            // Like the other bool queries, the answer is read from one named property, here
            // isSandbox.
            APIMessage __msg = APIMessage.Create (_protocol, "GetIsSandboxReceipt", null ) ;
            return APIDispatcher.instance.call (__msg);
        }
		
		// GetIsSandboxReceipt [func]
        public static bool Parse_GetIsSandboxReceipt (APIMessage __retmsg, ref bool isSandbox)
        {
            if (__retmsg == null)
            {
                return false;
            }
            // isSandbox is only assigned when a reply exists; callers that need to tell a missing
            // reply apart from a false answer should check the return value.
            isSandbox = __retmsg.getProperty<bool> ("isSandbox", isSandbox) ;

            return true;
        }
		
		//【SYNC】
		// GetLocaleInfo [func]
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public static APIMessage Send_GetLocaleInfo (string _protocol)
        {
            APIMessage __msg = APIMessage.Create (_protocol, "GetLocaleInfo", null ) ;
            // The locale details come back as one PELTARONativeLocaleInfo object under the info
            // property.
            return APIDispatcher.instance.call (__msg);
        }
		
		// GetLocaleInfo [func]
        public static bool Parse_GetLocaleInfo (APIMessage __retmsg, ref PELTARONativeLocaleInfo info)
        {
            if (__retmsg == null)
            {
                return false;
            }
            // As in Parse_TestTransferClass, the whole object is produced by a single getProperty
            // call.
            info = __retmsg.getProperty<PELTARONativeLocaleInfo> ("info", info) ;

            return true;
        }
		
		//【SYNC】
		// GetPasteBoardString [func]
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public static APIMessage Send_GetPasteBoardString (string _protocol)
        {
            APIMessage __msg = APIMessage.Create (_protocol, "GetPasteBoardString", null ) ;
            // The pasteboard text comes back in a property named ret, not value.
            return APIDispatcher.instance.call (__msg);
        }
		
		// GetPasteBoardString [func]
        public static bool Parse_GetPasteBoardString (APIMessage __retmsg, ref string ret)
        {
            if (__retmsg == null)
            {
                return false;
            }
            // ret receives the pasteboard string from the reply; a null reply leaves the caller's
            // previous text in place.
            ret = __retmsg.getProperty<string> ("ret", ret) ;

            return true;
        }
		
		//【SYNC】
		// GetDevToolStatus [func]
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public static APIMessage Send_GetDevToolStatus (string _protocol)
        {
            APIMessage __msg = APIMessage.Create (_protocol, "GetDevToolStatus", null ) ;
            // No arguments; the reply carries a bool under enable.
            return APIDispatcher.instance.call (__msg);
        }
		
		// GetDevToolStatus [func]
        public static bool Parse_GetDevToolStatus (APIMessage __retmsg, ref bool enable)
        {
            if (__retmsg == null)
            {
                return false;
            }
            // enable is the only field read, and it is read as a bool.
            enable = __retmsg.getProperty<bool> ("enable", enable) ;

            return true;
        }
		
		//【SYNC】
		// GetBuildUUID [func]
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public static APIMessage Send_GetBuildUUID (string _protocol)
        {
            APIMessage __msg = APIMessage.Create (_protocol, "GetBuildUUID", null ) ;
            // Sends no data and expects the build identifier back as a string under uuid.
            return APIDispatcher.instance.call (__msg);
        }
		
		// GetBuildUUID [func]
        public static bool Parse_GetBuildUUID (APIMessage __retmsg, ref string uuid)
        {
            if (__retmsg == null)
            {
                return false;
            }
            // uuid is copied as a string with no format check in this method.
            uuid = __retmsg.getProperty<string> ("uuid", uuid) ;

            return true;
        }
		
		//【SYNC】
		// GetSDKDebugValue [func]
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public static APIMessage Send_GetSDKDebugValue (string _protocol)
        {
            APIMessage __msg = APIMessage.Create (_protocol, "GetSDKDebugValue", null ) ;
            // The reply is read by Parse_GetSDKDebugValue from a bool property named ret.
            return APIDispatcher.instance.call (__msg);
        }
		
		// GetSDKDebugValue [func]
        public static bool Parse_GetSDKDebugValue (APIMessage __retmsg, ref bool ret)
        {
            if (__retmsg == null)
            {
                return false;
            }
            // Same property name as the pasteboard query but read as a bool here, so the name ret
            // alone does not fix its type.
            ret = __retmsg.getProperty<bool> ("ret", ret) ;

            return true;
        }
		
		//【SYNC】
		// GetNetworkStatus [func]
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public static APIMessage Send_GetNetworkStatus (string _protocol)
        {
            APIMessage __msg = APIMessage.Create (_protocol, "GetNetworkStatus", null ) ;
            // Gives the current status once; the reply is read through Parse_GetNetworkStatus.
            return APIDispatcher.instance.call (__msg);
        }
		
		// GetNetworkStatus [func]
        public static bool Parse_GetNetworkStatus (APIMessage __retmsg, ref PELTARONetworkStatus status)
        {
            if (__retmsg == null)
            {
                return false;
            }
            // The status is read as an PELTARONetworkStatus directly. Later changes arrive through
            // Receive_NetworkStatusChange.
            status = __retmsg.getProperty<PELTARONetworkStatus> ("status", status) ;

            return true;
        }
		
		//【SYNC】
		// GetVersionCode [func]
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public static APIMessage Send_GetVersionCode (string _protocol)
        {
            APIMessage __msg = APIMessage.Create (_protocol, "GetVersionCode", null ) ;
            // The version code is requested with no arguments and returned under version.
            return APIDispatcher.instance.call (__msg);
        }
		
		// GetVersionCode [func]
        public static bool Parse_GetVersionCode (APIMessage __retmsg, ref string version)
        {
            if (__retmsg == null)
            {
                return false;
            }
            // Unlike GetOperationSystemVersion, this version is kept as a string, so no numeric
            // parsing happens here.
            version = __retmsg.getProperty<string> ("version", version) ;

            // The Receive_ handlers declared after this point have empty bodies, so incoming
            // events only do something in an override.
            return true;
        }
		
		// NativeIsSupportRet [event]
        [APIMethod ("NativeIsSupportRet")]
        public virtual void Receive_NativeIsSupportRet (bool supported)
        {
            //[Begin : NativeIsSupportRet]
            //[End : NativeIsSupportRet]
        }
		
		// CanOpenURLRet [event]
        [APIMethod ("CanOpenURLRet")]
        public virtual void Receive_CanOpenURLRet (bool result)
        {
            //[Begin : CanOpenURLRet]
            //[End : CanOpenURLRet]
        }
		
		// WindowGetSafeAreaInsertRet [event]
        [APIMethod ("WindowGetSafeAreaInsertRet")]
        public virtual void Receive_WindowGetSafeAreaInsertRet (float top, float bottom, float left, float right)
        {
            //[Begin : WindowGetSafeAreaInsertRet]
            //[End : WindowGetSafeAreaInsertRet]
        }
		
		// GetIDFARet [event]
        [APIMethod ("GetIDFARet")]
        public virtual void Receive_GetIDFARet (string value)
        {
            //[Begin : GetIDFARet]
            //[End : GetIDFARet]
        }
		
		// GetIDFVRet [event]
        [APIMethod ("GetIDFVRet")]
        public virtual void Receive_GetIDFVRet (string value)
        {
            //[Begin : GetIDFVRet]
            //[End : GetIDFVRet]
        }
		
		// GetiOSCameraPermisionStatusRet [event]
        [APIMethod ("GetiOSCameraPermisionStatusRet")]
        public virtual void Receive_GetiOSCameraPermisionStatusRet (bool value)
        {
            //[Begin : GetiOSCameraPermisionStatusRet]
            //[End : GetiOSCameraPermisionStatusRet]
        }
		
		// OnURLQuery [event]
        [APIMethod ("OnURLQuery")]
        public virtual void Receive_OnURLQuery (string url)
        {
            //[Begin : OnURLQuery]
            //[End : OnURLQuery]
        }
		
		// TestTransferClassRet [event]
        [APIMethod ("TestTransferClassRet")]
        public virtual void Receive_TestTransferClassRet (PELTARONativeDeviceInfo info)
        {
            //[Begin : TestTransferClassRet]
            //[End : TestTransferClassRet]
        }
		
		// GetOperationSystemVersionRet [event]
        [APIMethod ("GetOperationSystemVersionRet")]
        public virtual void Receive_GetOperationSystemVersionRet (int[] version)
        {
            //[Begin : GetOperationSystemVersionRet]
            //[End : GetOperationSystemVersionRet]
        }
		
		// GetIsSandboxReceiptRet [event]
        [APIMethod ("GetIsSandboxReceiptRet")]
        public virtual void Receive_GetIsSandboxReceiptRet (bool isSandbox)
        {
            //[Begin : GetIsSandboxReceiptRet]
            //[End : GetIsSandboxReceiptRet]
        }
		
		// GetAppReceiptRet [event]
        [APIMethod ("GetAppReceiptRet")]
        public virtual void Receive_GetAppReceiptRet (APIResult<string> appReceipt)
        {
            //[Begin : GetAppReceiptRet]
            //[End : GetAppReceiptRet]
        }
		
		// UnitTestEmitAction [event]
        [APIMethod ("UnitTestEmitAction")]
        public virtual void Receive_UnitTestEmitAction (string action, APIResult<PELTARONativeUnitTestStatus> status)
        {
            //[Begin : UnitTestEmitAction]
            //[End : UnitTestEmitAction]
        }
		
		// PresentInAppStoreViewRet [event]
        [APIMethod ("PresentInAppStoreViewRet")]
        public virtual void Receive_PresentInAppStoreViewRet (bool res)
        {
            //[Begin : PresentInAppStoreViewRet]
            //[End : PresentInAppStoreViewRet]
        }
		
		// SystemTimeChange [event]
        [APIMethod ("SystemTimeChange")]
        public virtual void Receive_SystemTimeChange (bool type)
        {
            //[Begin : SystemTimeChange]
            //[End : SystemTimeChange]
        }
		
		// NetworkStatusChange [event]
        [APIMethod ("NetworkStatusChange")]
        public virtual void Receive_NetworkStatusChange (PELTARONetworkStatus status)
        {
            //[Begin : NetworkStatusChange]
            //[End : NetworkStatusChange]
        }
		
		// OnScreenshot [event]
        [APIMethod ("OnScreenshot")]
        public virtual void Receive_OnScreenshot ()
        {
            //[Begin : OnScreenshot]
            //[End : OnScreenshot]
        }
    }
}
