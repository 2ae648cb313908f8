/*
 * Connects Unity script code to native iOS and Android code. Most public calls check
 * Application.platform, send a request on the channel for that platform through its protocol
 * class, and parse the returned message into a ref value that already holds a fallback. Two
 * private receiver classes are registered with the API dispatcher in the static constructor. They
 * take messages pushed back from native code and pass them to static events, or to callbacks
 * stored by request code. The static constructor also caches whether each native side answered
 * NativeIsSupport, and many methods check that flag first. Preorder checking pairs a receipt
 * request with a later receiver call, then posts the receipt to a server and parses its reply.
 */
using System;
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using PELTARO.API;
using System.Threading.Tasks;
using System.Collections;

namespace PELTARO
{
    /// <summary>
    /// All members are static. Using any member for the first time runs the static constructor, so
    /// the receivers are registered before any request goes out.
    /// </summary>
    public static class PELTARONative
    {
        public delegate void DelOnAndroidConfigurationChange();
        /// <summary>
        /// The first array is the permissions as native code returned them. The second holds
        /// statuses converted one by one from the native int array, in the same order.
        /// </summary>
        public delegate void DelOnAndroidRequestPermission(string[] permissions, AndroidPermissionStatus[] result);
        public delegate void DelOnAndroidRequestPermissionRational(string permissions, AndroidPermissionStatus result);
        public delegate void DelOnNetworkStatusChange(PELTARONetworkStatus status);
        [Obsolete("use PELTAROSupply.Screenshot instead", true)]
        public delegate void DelOnScreenshot();
        /// <summary>
        /// Both receivers pass the bool through unchanged, so its meaning is whatever the native
        /// side sends.
        /// </summary>
        public delegate void DelOnSystemTimeChange(bool type);

        /// <summary>
        /// Each event starts with an empty handler that no caller can remove, so it always has a
        /// subscriber.
        /// </summary>
        public static event DelOnSystemTimeChange EventOnSystemTimeChange = (a) => { };
        /// <summary>
        /// Raised with no arguments. The Android receiver drops the JSON text it gets with the
        /// change.
        /// </summary>
        public static event DelOnAndroidConfigurationChange EventOnAndroidConfigurationChange = () => { };
        public static event DelOnNetworkStatusChange EventOnNetworkStatusChange = (PELTARONetworkStatus a) => { };
#pragma warning disable CS0618 // Type or member is obsolete
        [Obsolete("use PELTAROSupply.Screenshot instead", true)]
        public static event DelOnScreenshot EventOnScreenshot = () => { };
#pragma warning restore CS0618 // Type or member is obsolete

        /// <summary>
        /// Receives messages pushed from the iOS native side on channel com.peltaro.native.ios.
        /// Each override forwards its payload to a static event, to a stored callback or to the
        /// unit-test records.
        /// </summary>
        private class PELTARONativeIOS : PELTARONativeIOSProtocol<PELTARONativeIOS>, PELTARO.API.IAPIReceiver
        {
            /// <summary>
            /// Holds only the callback from the most recent IOS_PresentInAppStoreView call, because
            /// each call overwrites it.
            /// </summary>
            public static Action<bool> s_callbackResolverPresentInAppStoreView = null;
            public override void Receive_OnURLQuery(string url)
            {
                PELTARONative.OnURLQuery?.Invoke(url);
            }

            public override void Receive_PresentInAppStoreViewRet(bool res)
            {
                s_callbackResolverPresentInAppStoreView?.Invoke(res);
            }

            /// <summary>
            /// Casts the native unit-test status to PELTAROUnitTestStatus by numeric value, so the
            /// two enums must keep matching numbers.
            /// </summary>
            public override void Receive_UnitTestEmitAction(string action, APIResult<PELTARONativeUnitTestStatus> status)
            {
                PELTAROUnitTestRecords.EmitAction(action, (PELTAROUnitTestStatus)status.data);
            }

            /// <summary>
            /// Raises onGetPreorderReceipt. In this file only OnGetPreorderReceipt subscribes, and
            /// it removes itself on its first run.
            /// </summary>
            public override void Receive_GetAppReceiptRet(APIResult<string> appReceipt)
            {
                onGetPreorderReceipt?.Invoke(appReceipt);
            }

            public event Action<APIResult<string>> onGetPreorderReceipt;

            public override void Receive_SystemTimeChange(bool type)
            {
                PELTARONative.EventOnSystemTimeChange?.Invoke(type);
            }
        }

        /// <summary>
        /// Receives messages pushed from the Android native side on channel
        /// com.peltaro.native.android. Permission replies are matched to waiting callbacks by
        /// request code, and other events go to the static events.
        /// </summary>
        private class PELTARONativeAndroid : PELTARONativeAndroidProtocol<PELTARONativeAndroid>, PELTARO.API.IAPIReceiver
        {
            /// <summary>
            /// Map one-time request codes to waiting callbacks. A request registers its code before
            /// sending, and the receiver resolves the code that native code sends back with the
            /// reply.
            /// </summary>
            public static APICallbackResolver<DelOnAndroidRequestPermission> s_callbackResolverRequestPermission = new APICallbackResolver<DelOnAndroidRequestPermission>();
            public static APICallbackResolver<DelOnAndroidRequestPermissionRational> s_callbackResolverRequestPermissionRational = new APICallbackResolver<DelOnAndroidRequestPermissionRational>();
            public static void RegisterRequestPermissionCallback(int code, DelOnAndroidRequestPermission callback)
            {
                // A null callback registers nothing, but the caller still sends the request, so
                // that code's reply has no callback to reach.
                if (callback == null)
                {
                    return;
                }
                s_callbackResolverRequestPermission.RegisterCallback(code, callback);
            }

            public static void RegisterRequestPermissionRationalCallback(int code, DelOnAndroidRequestPermissionRational callback)
            {
                if (callback == null)
                {
                    return;
                }
                s_callbackResolverRequestPermissionRational.RegisterCallback(code, callback);
            }

            /// <summary>
            /// A plain numeric cast, so an int with no matching AndroidPermissionStatus member
            /// still converts without error.
            /// </summary>
            AndroidPermissionStatus convertPermissionStatus(int status)
            {
                return (AndroidPermissionStatus)status;
            }
            public override void Receive_OnRequestPermission(int code, string[] permission, int[] result)
            {
                s_callbackResolverRequestPermission.Resolve(code, (resp) =>
                {
                    // Copies the int results into a list and casts each one, keeping their order,
                    // before calling the callback stored for this code.
                    resp(permission, new List<int>(result).Select(item => convertPermissionStatus(item)).ToArray());
                });
            }

            public override void Receive_OnRequestPermissionRational(int code, string permission, int result)
            {
                s_callbackResolverRequestPermissionRational.Resolve(code, (resp) =>
                {
                    resp(permission, convertPermissionStatus(result));
                });
            }

            public override void Receive_UnitTestEmitAction(string action, APIResult<PELTARONativeUnitTestStatus> status)
            {
                PELTAROUnitTestRecords.EmitAction(action, (PELTAROUnitTestStatus)status.data);
            }

            /// <summary>
            /// The JSON payload is ignored, and subscribers only learn that a change happened.
            /// </summary>
            public override void Receive_ActivityOnConfigurationChange(string json)
            {
                PELTARONative.Android_EmitConfigurationChange();
            }

            public override void Receive_SystemTimeChange(bool type)
            {
                PELTARONative.EventOnSystemTimeChange?.Invoke(type);
            }

            public override void Receive_NetworkStatusChange(PELTARONetworkStatus status)
            {
                PELTARONative.EventOnNetworkStatusChange?.Invoke(status);
            }
        }

        /// <summary>
        /// check support for native interface
        /// </summary>
        public static bool NativeSupportedIOS { get; private set; } = false;
        public static bool NativeSupportedAndroid { get; private set; } = false;
        /// <summary>
        /// Runs once, before any member is first used. On iOS or Android it first registers that
        /// platform's receiver singleton under its channel name so replies can be routed, then
        /// sends NativeIsSupport. A null reply leaves support false. On any other platform both
        /// flags stay false.
        /// </summary>
        static PELTARONative()
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                SingletonMonoBehaviourClass<PELTARO.API.APIDispatcher>.instance.registReceiver<PELTARONativeIOS>(SingletonClass<PELTARONativeIOS>.instance, "com.peltaro.native.ios");
                PELTARO.API.APIMessage msg = PELTARONativeIOSProtocol<PELTARONativeIOS>.Send_NativeIsSupport("com.peltaro.native.ios");
                bool support = false;
                if (msg != null)
                {
                    PELTARONativeIOSProtocol<PELTARONativeIOS>.Parse_NativeIsSupport(msg, ref support);
                }
                NativeSupportedIOS = support;
            }
            if(Application.platform == RuntimePlatform.Android)
            {
                SingletonMonoBehaviourClass<PELTARO.API.APIDispatcher>.instance.registReceiver<PELTARONativeAndroid>(SingletonClass<PELTARONativeAndroid>.instance, "com.peltaro.native.android");
                PELTARO.API.APIMessage msg = PELTARONativeAndroidProtocol<PELTARONativeAndroid>.Send_NativeIsSupport("com.peltaro.native.android");
                bool support = false;
                if (msg != null)
                {
                    PELTARONativeAndroidProtocol<PELTARONativeAndroid>.Parse_NativeIsSupport(msg, ref support);
                }
                NativeSupportedAndroid = support;
            }
        }

        /// <summary>
        /// Returns false on platforms other than iOS and Android. It does not check the support
        /// flags, and canOpen stays false unless the parse sets it.
        /// </summary>
        public static bool CanOpenURL(string url)
        {
            bool canOpen = false;
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                var msg = PELTARONativeIOSProtocol<PELTARONativeIOS>.Send_CanOpenURL("com.peltaro.native.ios", url);
                PELTARONativeIOSProtocol<PELTARONativeIOS>.Parse_CanOpenURL(msg, ref canOpen);
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                var msg = PELTARONativeAndroidProtocol<PELTARONativeAndroid>.Send_CanOpenURL("com.peltaro.native.android", url);
                PELTARONativeAndroidProtocol<PELTARONativeAndroid>.Parse_CanOpenURL(msg, ref canOpen);
            }
            return canOpen;
        }

        public static void OpenURL(string url, Dictionary<string, string> options)
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                PELTARONativeIOSProtocol<PELTARONativeIOS>.Send_OpenURL("com.peltaro.native.ios", url, options);
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                PELTARONativeAndroidProtocol<PELTARONativeAndroid>.Send_OpenURL("com.peltaro.native.android", url, options);
            }
        }

        /// <summary>
        /// On Android this always reports true without asking native code. On iOS it defers to
        /// IOS_GetiOSCameraPermisionStatus, and everywhere else it returns false.
        /// </summary>
        public static bool GetCameraPermisionStatus()
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                return IOS_GetiOSCameraPermisionStatus();
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns null on other platforms, and also on iOS or Android if parsing leaves retObj
        /// unset.
        /// </summary>
        public static PELTARONativeLocaleInfo GetLocale()
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                var locale = PELTARONativeIOSProtocol<PELTARONativeIOS>.Send_GetLocaleInfo("com.peltaro.native.ios");
                PELTARONativeLocaleInfo retObj = null;
                PELTARONativeIOSProtocol<PELTARONativeIOS>.Parse_GetLocaleInfo(locale, ref retObj);
                return retObj;
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                var locale = PELTARONativeAndroidProtocol<PELTARONativeAndroid>.Send_GetLocaleInfo("com.peltaro.native.android");
                PELTARONativeLocaleInfo retObj = null;
                PELTARONativeAndroidProtocol<PELTARONativeAndroid>.Parse_GetLocaleInfo(locale, ref retObj);
                return retObj;
            }
            return null;
        }

        /// <summary>
        /// The value stays null on other platforms or when the reply does not parse into it.
        /// </summary>
        public static string GetBuildUUID()
        {
            string retObj = null;
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                var clientId = PELTARONativeIOSProtocol<PELTARONativeIOS>.Send_GetBuildUUID("com.peltaro.native.ios");
                PELTARONativeIOSProtocol<PELTARONativeIOS>.Parse_GetBuildUUID(clientId, ref retObj);
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                var clientId = PELTARONativeAndroidProtocol<PELTARONativeAndroid>.Send_GetBuildUUID("com.peltaro.native.android");
                PELTARONativeAndroidProtocol<PELTARONativeAndroid>.Parse_GetBuildUUID(clientId, ref retObj);
            }
            return retObj;
        }

        /// <summary>
        /// Returns 1 when the iOS native side is unsupported. Otherwise it tries to write an empty
        /// file named 0 in two directories and records each outcome: 0 if the write went through, 1
        /// on DirectoryNotFoundException, 2 on UnauthorizedAccessException. Any other exception
        /// leaves the method. The pair decides the result: (2,2) gives 2, (1,1) gives 3, (1,2)
        /// gives 1 and every other pair gives 0.
        /// </summary>
        public static int IOS_AntiCheck()
        {
            if (!NativeSupportedIOS)
            {
                return 1;
            }
            {
                var r0 = 0;
                try
                {
                    // Writing rather than testing for existence lets the exception type tell a
                    // missing directory from one that exists but refuses the write.
                    File.WriteAllText("/Applications/Cydia.app/0", "");
                }
                catch (DirectoryNotFoundException ex1)
                {
                    r0 = 1;
                }
                catch (UnauthorizedAccessException ex2)
                {
                    r0 = 2;
                }

                var r1 = 0;
                try
                {
                    File.WriteAllText("/Applications/0", "");
                }
                catch (DirectoryNotFoundException ex3)
                {
                    r1 = 1;
                }
                catch (UnauthorizedAccessException ex4)
                {
                    r1 = 2;
                }

                // Example: a missing first directory (r0 = 1) and a refused second one (r1 = 2)
                // return 1. The pair r0 = 2, r1 = 1 falls through to 0, and so does a successful
                // write.
                if (r0 == 2 && r1 == 2)
                {
                    return 2;
                }
                else if (r0 == 1)
                {
                    if (r1 == 1)
                    {
                        return 3;
                    }
                    else if (r1 == 2)
                    {
                        return 1;
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// Returns false without asking when the iOS native side is unsupported, and also when
        /// parsing leaves retValue unset.
        /// </summary>
        public static bool IOS_GetiOSCameraPermisionStatus()
        {
            if (!NativeSupportedIOS)
            {
                return false;
            }
            bool retValue = false;
            var msg = PELTARONativeIOSProtocol<PELTARONativeIOS>.Send_GetiOSCameraPermisionStatus("com.peltaro.native.ios");
            PELTARONativeIOSProtocol<PELTARONativeIOS>.Parse_GetiOSCameraPermisionStatus(msg, ref retValue);
            return retValue;
        }

        /// <summary>
        /// Does nothing when the iOS native side is unsupported. No reply is parsed.
        /// </summary>
        public static void IOS_SetStatusBarStyle(PELTARO_IOS_UIStatusBarStyle style)
        {
            if (!NativeSupportedIOS)
            {
                return;
            }
            PELTARONativeIOSProtocol<PELTARONativeIOS>.Send_SetStatusBarStyle("com.peltaro.native.ios", style);
        }

        /// <summary>
        /// Does nothing when unsupported. The send method is spelled Send_SetsStatusBarHidden.
        /// </summary>
        public static void IOS_SetStatusBarHidden(bool hide)
        {
            if (!NativeSupportedIOS)
            {
                return;
            }
            PELTARONativeIOSProtocol<PELTARONativeIOS>.Send_SetsStatusBarHidden("com.peltaro.native.ios", hide);
        }


        /// <summary>
        /// Starts from all-zero insets and returns them unchanged when unsupported, when the reply
        /// is null or when parsing fails.
        /// </summary>
        public static RectOffset IOS_GetWindowSafeArea()
        {
            RectOffset r = new RectOffset(0, 0, 0, 0);

            if (!NativeSupportedIOS)
            {
                return r;
            }
            APIMessage ret = PELTARONativeIOSProtocol<PELTARONativeIOS>.Send_WindowGetSafeAreaInsert("com.peltaro.native.ios");
            if (ret != null)
            {
                float fleft = 0;
                float fright = 0;
                float ftop = 0;
                float fbottom = 0;
                // The parse method takes top, bottom, left, right in that order, unlike
                // RectOffset's left, right, top, bottom. Each inset is floored, so 47.6 becomes 47
                // and 0.9 becomes 0.
                if (PELTARONativeIOSProtocol<PELTARONativeIOS>.Parse_WindowGetSafeAreaInsert(ret, ref ftop, ref fbottom, ref fleft, ref fright))
                {
                    r.left = Mathf.FloorToInt(fleft);
                    r.right = Mathf.FloorToInt(fright);
                    r.bottom = Mathf.FloorToInt(fbottom);
                    r.top = Mathf.FloorToInt(ftop);
                }
            }
            return r;
        }


        /// <summary>
        /// Sends without checking NativeSupportedIOS. The array stays null if parsing does not fill
        /// it.
        /// </summary>
        public static int[] IOS_GetOperationSystemVer()
        {
            APIMessage ret = PELTARONativeIOSProtocol<PELTARONativeIOS>.Send_GetOperationSystemVersion("com.peltaro.native.ios");
            int[] version = null;
            PELTARONativeIOSProtocol<PELTARONativeIOS>.Parse_GetOperationSystemVersion(ret, ref version);
            return version;
        }


        /// <summary>
        /// Sends without checking NativeSupportedIOS. The result stays false unless the parse sets
        /// it.
        /// </summary>
        public static bool IOS_GetIsSandbox()
        {
            APIMessage ret = PELTARONativeIOSProtocol<PELTARONativeIOS>.Send_GetIsSandboxReceipt("com.peltaro.native.ios");
            bool b = false;
            PELTARONativeIOSProtocol<PELTARONativeIOS>.Parse_GetIsSandboxReceipt(ret, ref b);
            return b;
        }

        /// <summary>
        /// Checks the six paths in order with File.Exists and returns Success(true) at the first
        /// one found. If none are found it returns Success(false). Any exception becomes an
        /// OperationFailed error that carries the exception message, so callers must check success
        /// before reading the bool.
        /// </summary>
        public static APIResult<bool> IOS_IsDeviceJailbroken()
        {
            List<string> jailbreakPathList = new List<string>()
            {
                "/Applications/Cydia.app",
                "/Library/MobileSubstrate/MobileSubstrate.dylib",
                "/bin/bash",
                "/usr/sbin/sshd",
                "/etc/apt",
                "/private/var/lib/apt/"
            };
            try {
                for (int i = 0; i < jailbreakPathList.Count; i++)
                {
                    if (File.Exists(jailbreakPathList[i]))
                    {
                        return APIResult<bool>.Success(true);
                    }
                }
                return APIResult<bool>.Success(false);
            }
            catch (Exception e)
            {
                return APIResult<bool>.Error(APICommonError.OperationFailed, e.Message);
            }
        }

        /// <summary>
        /// The two flags read from the umengDeviceCheck reply.
        /// </summary>
        public struct UmengDeviceCheckData
        {
            public bool isJailbroken;
            public bool isPirated;
        }

        /// <summary>
        /// Builds a message directly on channel com.peltaro.umeng with action umengDeviceCheck and
        /// sends it through the dispatcher, skipping the protocol classes. A null reply becomes a
        /// DevError with the message no return.
        /// </summary>
        public static APIResult<UmengDeviceCheckData> IOS_GetUmengDeviceCheck()
        {
            var msg = PELTARO.API.APIMessage.Create("com.peltaro.umeng", "umengDeviceCheck");
            var ret = SingletonMonoBehaviourClass<PELTARO.API.APIDispatcher>.instance.call(msg);
            if (ret == null)
            {
                return APIResult<UmengDeviceCheckData>.Error(APICommonError.DevError, "no return");
            }
            else
            {
                var data = new UmengDeviceCheckData();
                data.isJailbroken = ret.getProperty<bool>("isJailbroken");
                data.isPirated = ret.getProperty<bool>("isPirated");
                return APIResult<UmengDeviceCheckData>.Success(data);
            }
        }

        /// <summary>
        /// Impact: The data stack will be destroyed
        /// 调用此接口，<b>会导致艾登堡的数据栈被摧毁，除非极为必要的情况下，否则不要调用</b>
        /// </summary>
        /// <param name="appID"></param>
        /// <param name="callback"></param>
        public static void IOS_PresentInAppStoreView(string appID, Action<bool> callback)
        {
            // The callback is stored before sending, so the reply finds it even if it arrives at
            // once. A later call overwrites it.
            PELTARONativeIOS.s_callbackResolverPresentInAppStoreView = callback;
            PELTARONativeIOSProtocol<PELTARONativeIOS>.Send_PresentInAppStoreView("com.peltaro.native.ios", appID);
        }

        [Obsolete("use PELTAROSupply.Screenshot instead", true)]
#pragma warning disable CS0618 // Type or member is obsolete
        public static void IOS_AddScreenshotListener(DelOnScreenshot callback)
#pragma warning restore CS0618 // Type or member is obsolete
        {
        }

        /// <summary>
        /// The data shape expected inside the APIResult that the preorder server returns.
        /// ProcessPreoerderServerVerifyData fills it through ParseData.
        /// </summary>
        public class PreorderVerifyResponse
        {
            public bool validated { get; set; }
            public bool preorder { get; set; }
            public long preorder_ms { get; set; }
            public string clientid { get; set; }
        }

        /// <summary>
        /// A single slot for the caller waiting on GetPreorderStatus. A new request overwrites it,
        /// and it is set to null after each delivery.
        /// </summary>
        static Action<APIResult<PreorderVerifyResponse>> PandingOnPreorderResultCallback = null;

        /// <summary>
        /// Only ios available now
        /// </summary>
        /// <param name="onPreorderResult"></param>
        public static void GetPreorderStatus(Action<APIResult<PreorderVerifyResponse>> onPreorderResult)
        {
            // A null callback returns at once, so no receipt is requested.
            if (onPreorderResult == null)
            {
                return;
            }
            PandingOnPreorderResultCallback = onPreorderResult;
            // Removing the handler before adding it leaves exactly one subscription, even if
            // GetPreorderStatus is called again before the receipt arrives.
            SingletonClass<PELTARONativeIOS>.instance.onGetPreorderReceipt -= OnGetPreorderReceipt;
            SingletonClass<PELTARONativeIOS>.instance.onGetPreorderReceipt += OnGetPreorderReceipt;
            PELTARONativeIOSProtocol<PELTARONativeIOS>.Send_GetAppReceipt("com.peltaro.native.ios");
        }

        /// <summary>
        /// Runs when the iOS receiver delivers the app receipt. It unsubscribes first, reports a
        /// failed or missing receipt at once, and otherwise posts the receipt to the server. It
        /// then delivers the processed reply to the pending callback and clears the slot.
        /// </summary>
        static async void OnGetPreorderReceipt(APIResult<string> receipt)
        {
            SingletonClass<PELTARONativeIOS>.instance.onGetPreorderReceipt -= OnGetPreorderReceipt;
            Debug.Log($"receipt: {receipt.data}");
            // A failed or null receipt never reaches the server. success is forced to false and
            // the result is re-typed through ContinueWith with null data.
            if (!receipt.success || receipt.data == null)
            {
                receipt.success = false;
                PandingOnPreorderResultCallback?.Invoke(receipt.ContinueWith<PreorderVerifyResponse>((PreorderVerifyResponse)null));
                PandingOnPreorderResultCallback = null;
                return;
            }
            // The pending slot is read only after the await, so it holds whichever callback is
            // stored when the server reply comes back.
            var httpResp = await API_Preorder_Verify(receipt.data);
            var ret = ProcessPreoerderServerVerifyData(httpResp);
            PandingOnPreorderResultCallback?.Invoke(ret);
            PandingOnPreorderResultCallback = null;
        }

        /// <summary>
        /// Sends a JSON body with devicetype, clientid (the header user id), idfa, idfv and the
        /// receipt as verifycode, and returns the response from sendAsync.
        /// </summary>
        static async Task<PELTAROWebResponse> API_Preorder_Verify(string receipt)
        {
            Hashtable hs = new Hashtable();

            string userId = ServiceHelper.GetHeaderInfo().userid;
            hs.Add("devicetype", SystemInfo.deviceType);
            hs.Add("clientid", userId);
            hs.Add("idfa", Helper.GetiOS_IDFA());
            hs.Add("idfv", Helper.GetiOS_IDFV());
            hs.Add("verifycode", receipt);

            // The last DNS location reported by NetworkManager chooses the base: China selects
            // IAP_SERVER_CHINA, and any other result selects IAP_SERVER_GLOBAL. The path
            // /iOS_Preorder_Verify is then appended.
            string url = $"{(SingletonMonoBehaviourClass<NetworkManager>.instance.LastDNSLocation == DnsLocationDetector.ResultEnum.China ? PELTAROServerConfig.currentConfig.IAP_SERVER_CHINA : PELTAROServerConfig.currentConfig.IAP_SERVER_GLOBAL)}/iOS_Preorder_Verify";
            string body = JsonHelper.jsonEncode(hs);
            Debug.Log($"bodyJson: {body}");
            // POST request named iOS_Preorder_Verify, with 30 as its last argument.
            var req = PELTAROWebRequest.CreatePELTARORequest("iOS_Preorder_Verify", "POST", url, body, null, 30);
            var resp = await req.sendAsync();
            return resp;
        }

        /// <summary>
        /// Turns the HTTP response into a result in three steps. A null response gives
        /// NetworkError, and a body that fails to parse gives ParseFailed. Otherwise the server's
        /// own result decides.
        /// </summary>
        static APIResult<PreorderVerifyResponse> ProcessPreoerderServerVerifyData(PELTAROWebResponse resp)
        {
            if (resp == null)
            {
                return APIResult<PreorderVerifyResponse>.Error(APICommonError.NetworkError, "Network error");
            }
            APIResult<PreorderVerifyResponse> parseRes = null;
            bool parseOK = resp.ParseData<APIResult<PreorderVerifyResponse>>(ref parseRes);
            if (!parseOK)
            {
                Debug.Log($"[C#] Preorder ParseFaile");
                return APIResult<PreorderVerifyResponse>.Error(APICommonError.ParseFailed, "Parse PreOrderResp Failed");
            }
            Debug.Log($"pre order JsonEncode: {JsonHelper.jsonEncode(parseRes)}");
            // On server success its data is passed through. Otherwise its error object is wrapped
            // in a new error result.
            if (parseRes.success)
            {
                return APIResult<PreorderVerifyResponse>.Success(parseRes.data);
            }
            else
            {
                return APIResult<PreorderVerifyResponse>.Error(parseRes.error);
            }
        }

        /// <summary>
        /// Sends without checking NativeSupportedAndroid, and no reply is read.
        /// </summary>
        public static void Android_ShowAndroidToast(string message, bool isShort = true)
        {
            PELTARONativeAndroidProtocol<PELTARONativeAndroid>.Send_ShowAndroidToast("com.peltaro.native.android", message, isShort);
        }

        /// <summary>
        /// Gives 0 if parsing leaves r unset.
        /// </summary>
        public static int Android_GetAppTargetSDKVersion()
        {
            int r = 0;
            PELTARONativeAndroidProtocol<PELTARONativeAndroid>.Parse_GetAppTargetSDKVersion(PELTARONativeAndroidProtocol<PELTARONativeAndroid>.Send_GetAppTargetSDKVersion("com.peltaro.native.android"), ref r);
            return r;
        }

        /// <summary>
        /// Gives null if parsing leaves r unset.
        /// </summary>
        public static string Android_GetOSVersionRelease()
        {
            string r = null;
            PELTARONativeAndroidProtocol<PELTARONativeAndroid>.Parse_GetOSVersionRelease(PELTARONativeAndroidProtocol<PELTARONativeAndroid>.Send_GetOSVersionRelease("com.peltaro.native.android"), ref r);
            return r;
        }

        public static bool Android_GetIsDeviceRooted()
        {
            bool r = false;
            PELTARONativeAndroidProtocol<PELTARONativeAndroid>.Parse_GetIsDeviceRooted(PELTARONativeAndroidProtocol<PELTARONativeAndroid>.Send_GetIsDeviceRooted("com.peltaro.native.android"), ref r);
            return r;
        }

        public static bool Android_GetAllowBackgroundIntent()
        {
            bool r = false;
            PELTARONativeAndroidProtocol<PELTARONativeAndroid>.Parse_GetAllowBackgroundIntent(PELTARONativeAndroidProtocol<PELTARONativeAndroid>.Send_GetAllowBackgroundIntent("com.peltaro.native.android"), ref r);
            return r;
        }

        /// <summary>
        /// Starts at -1, so a reply that does not parse into retObj reports -1.
        /// </summary>
        public static int Android_GetOSVersionSDK()
        {
            int retObj = -1;
            PELTARONativeAndroidProtocol<PELTARONativeAndroid>.Parse_GetOSVersionSDK(PELTARONativeAndroidProtocol<PELTARONativeAndroid>.Send_GetOSVersionSDK("com.peltaro.native.android"), ref retObj);
            return retObj;
        }

        public static string Android_GetExternalStorageDirectory()
        {
            string retObj = null;
            PELTARONativeAndroidProtocol<PELTARONativeAndroid>.Parse_GetExternalStorageDirectory(PELTARONativeAndroidProtocol<PELTARONativeAndroid>.Send_GetExternalStorageDirectory("com.peltaro.native.android"), ref retObj);
            return retObj;
        }

        public static bool Android_IsPackageInstalled(string bundleId)
        {
            bool installed = false;
            PELTARONativeAndroidProtocol<PELTARONativeAndroid>.Parse_GetIsPackageInstalled(PELTARONativeAndroidProtocol<PELTARONativeAndroid>.Send_GetIsPackageInstalled("com.peltaro.native.android", bundleId), ref installed);
            return installed;
        }

        public static bool Android_IsVPNConnected()
        {
            bool connected = false;
            PELTARONativeAndroidProtocol<PELTARONativeAndroid>.Parse_GetIsVPNConnected(PELTARONativeAndroidProtocol<PELTARONativeAndroid>.Send_GetIsVPNConnected("com.peltaro.native.android"), ref connected);
            return connected;
        }


        /// <summary>
        /// Only sends the request. Nothing is parsed or returned here.
        /// </summary>
        public static void Anndroid_GetSignature()
        {
            PELTARONativeAndroidProtocol<PELTARONativeAndroid>.Send_GetPackageSignature("com.peltaro.native.android");
        }

        public static string Android_GetPrimaryStorageVolumePath()
        {
            string retObj = null;
            PELTARONativeAndroidProtocol<PELTARONativeAndroid>.Parse_GetPrimaryStorageVolumePath(PELTARONativeAndroidProtocol<PELTARONativeAndroid>.Send_GetPrimaryStorageVolumePath("com.peltaro.native.android"), ref retObj);
            // A null or empty reply falls back to a fixed primary storage path.
            if (string.IsNullOrEmpty(retObj))
            {
                retObj = "/storage/emulated/0";
            }
            return retObj;
        }

        /// <summary>
        /// Fails with DevError when the Android native side is unsupported, and with ParamMissing
        /// for a null or empty permission. Otherwise a successful parse is cast to
        /// AndroidPermissionStatus.
        /// </summary>
        public static APIResult<AndroidPermissionStatus> Android_CheckPermission(string permission)
        {
            if (!NativeSupportedAndroid)
            {
                return APIResult<AndroidPermissionStatus>.Error(APICommonError.DevError, "not supported");
            }
            if (string.IsNullOrEmpty(permission))
            {
                return APIResult<AndroidPermissionStatus>.Error(APICommonError.ParamMissing);
            }
            var check = PELTARONativeAndroidProtocol<PELTARONativeAndroid>.Send_CheckPermission("com.peltaro.native.android", permission);
            // The starting value is cast only if the parse succeeds. A failed parse returns
            // DevError, so the starting value never reaches the caller.
            int result = -1806;
            if (PELTARONativeAndroidProtocol<PELTARONativeAndroid>.Parse_CheckPermission(check, ref result))
            {
                return APIResult<AndroidPermissionStatus>.Success((AndroidPermissionStatus)result);
            }
            return APIResult<AndroidPermissionStatus>.Error(APICommonError.DevError);
        }

        /// <summary>
        /// Fails when unsupported or when the array is null or empty. Otherwise it returns Success
        /// as soon as the request is sent, and the outcome comes later through the callback via
        /// Receive_OnRequestPermission.
        /// </summary>
        public static APIResult Android_RequestPermission(string[] permissions, DelOnAndroidRequestPermission callback)
        {
            if (!NativeSupportedAndroid)
            {
                return APIResult.Error(APICommonError.DevError, "not supported");
            }
            if (permissions == null || permissions.Length == 0)
            {
                return APIResult.Error(APICommonError.ParamInvalid);
            }
            // NewOnceToken gives the code that links this request to its reply. The callback is
            // registered under that code before sending, so even an immediate reply finds it.
            int code = PELTARO.BasisHelper.NewOnceToken();
            PELTARONativeAndroid.RegisterRequestPermissionCallback(code, callback);
            PELTARONativeAndroidProtocol<PELTARONativeAndroid>.Send_RequestPermission("com.peltaro.native.android", permissions, code);
            return APIResult.Success();
        }

        public static APIResult Android_RequestPermissionRational(
            string permission, 
            string title, 
            string message,
            DelOnAndroidRequestPermissionRational callback)
        {
            // Shorter overload: message is used for both messages, both confirm buttons read OK
            // and the cancel button reads Cancel.
            return Android_RequestPermissionRational(permission, title, message, message, "OK", "OK", "Cancel", callback);
        }

        /// <summary>
        /// Same pattern as Android_RequestPermission, but for one permission with dialog texts. The
        /// result arrives later through Receive_OnRequestPermissionRational under the same code.
        /// </summary>
        public static APIResult Android_RequestPermissionRational(
            string permission, 
            string title, 
            string message1,
            string message2,
            string confirmBtnTxt1,
            string confirmBtnTxt2,
            string cancelBtnTxt,
            DelOnAndroidRequestPermissionRational callback)
        {
            if (!NativeSupportedAndroid)
            {
                return APIResult.Error(APICommonError.DevError, "not supported");
            }
            if (string.IsNullOrEmpty(permission))
            {
                return APIResult.Error(APICommonError.ParamInvalid);
            }
            int code = PELTARO.BasisHelper.NewOnceToken();
            PELTARONativeAndroid.RegisterRequestPermissionRationalCallback(code, callback);
            PELTARONativeAndroidProtocol<PELTARONativeAndroid>.Send_RequestPermissionRational("com.peltaro.native.android", permission, title, message1, message2, confirmBtnTxt1, confirmBtnTxt2, cancelBtnTxt, code);
            return APIResult.Success();
        }

        /// <summary>
        /// After a successful parse, -1 becomes OperationFailed, 0 becomes Success(true) and any
        /// other value, such as 1, becomes Success(false). A failed parse gives DevError.
        /// </summary>
        public static APIResult<bool> Android_GetRotationLockStatus()
        {
            var call = PELTARONativeAndroidProtocol<PELTARONativeAndroid>.Send_GetRotationLockStatus("com.peltaro.native.android");
            int result = -2;
            if (PELTARONativeAndroidProtocol<PELTARONativeAndroid>.Parse_GetRotationLockStatus(call, ref result))
            {
                if (result == -1)
                {
                    return APIResult<bool>.Error(APICommonError.OperationFailed);
                }
                return APIResult<bool>.Success(result == 0);
            }
            return APIResult<bool>.Error(APICommonError.DevError);
        }

        /// <summary>
        /// Called only by the Android receiver when the activity reports a configuration change.
        /// </summary>
        static void Android_EmitConfigurationChange()
        {
            PELTARONative.EventOnAndroidConfigurationChange?.Invoke();
        }

        /// <summary>
        /// Returns false when parsing fails as well as when the native side answers false.
        /// </summary>
        public static bool Android_GetIsSimulator()
        {
            bool result = false;
            var msg = PELTARONativeAndroidProtocol<PELTARONativeAndroid>.Send_IsSimulator("com.peltaro.native.android");
            if (PELTARONativeAndroidProtocol<PELTARONativeAndroid>.Parse_IsSimulator(msg, ref result))
            {
                return result;
            }
            return false;
        }

        /// <summary>
        /// Android only. It builds a bit pattern (eigen) and a score (netWeight) from the VPN
        /// state, the locale and which listed packages are installed. Each check is a separate
        /// native call, so this sends up to 23 requests. Other platforms get (-1, 0).
        /// </summary>
        public static (int, int) GetDeviceEigenValue()
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                int netWeight = 0;
                int eigen = 0;
                bool vpnConnected = PELTARONative.Android_IsVPNConnected();
                // Each flag is ORed into bit 0 and then shifted left one place. The flags
                // therefore end up ordered from high bits to low: VPN, country CN, language zh,
                // the apkChina packages, then the apkGlobal packages.
                eigen = (eigen | (vpnConnected ? 1 : 0)) << 1;
                netWeight += vpnConnected ? 1 * 10 : 0;
                var locale = PELTARONative.GetLocale();
                if (locale != null)
                {
                    var country = locale.Country;
                    var language = locale.Language;
                    // Both comparisons use ==, so matching is exact and case-sensitive.
                    var isCN = !string.IsNullOrEmpty(country) && country == PELTARONative.LocaleCountry.CN;
                    var isZH = !string.IsNullOrEmpty(language) && language == PELTARONative.LocaleLanguage.zh;
                    eigen = (eigen | (isCN ? 1 : 0)) << 1;
                    eigen = (eigen | (isZH ? 1 : 0)) << 1;
                    netWeight += isCN ? 1 * 10 : 0;
                    netWeight += isZH ? 1 * 10 : 0;
                }
                else
                {
                    // Without locale info both locale bits stay 0, but the two shifts still
                    // happen, so the package bits keep the same positions.
                    eigen = eigen << 2;
                }
                foreach (var item in apkChina)
                {
                    var isInstalled = PELTARONative.Android_IsPackageInstalled(item);
                    // Each installed apkChina package adds 5, while VPN, CN and zh add 10 each.
                    // The score therefore runs from -50 to 80.
                    netWeight += isInstalled ? 1 * 5 : 0;
                    eigen = (eigen | (isInstalled ? 1 : 0)) << 1;
                }
                foreach (var item in apkGlobal)
                {
                    var isInstalled = PELTARONative.Android_IsPackageInstalled(item);
                    netWeight -= isInstalled ? 1 * 5 : 0;
                    eigen = (eigen | (isInstalled ? 1 : 0)) << 1;
                }
                // After 31 shifts in all, VPN sits at bit 31, CN at 30 and zh at 29. apkChina
                // fills bits 28 to 19, apkGlobal fills 18 to 9, and bits 8 to 0 are zero. Example:
                // VPN off, CN and zh set, two apkChina and one apkGlobal installed gives netWeight
                // 10+10+5+5-5 = 25.
                eigen = eigen << 8;
                return (eigen, netWeight);
            }
            else
            {
                return (-1, 0);
            }
        }

        /// <summary>
        /// Array order fixes bit order, and each array holds ten names. Adding entries moves every
        /// earlier bit higher.
        /// </summary>
        static readonly string[] apkChina = {
                "com.xunmeng.pinduoduo",
                "com.ss.android.ugc.aweme",
                "com.alibaba.android.rimet",
                "com.taobao.taobao",
                "com.smile.gifmaker",
                "com.eg.android.AlipayGphone",
                "com.tencent.mm",
                "com.jingdong.app.mall",
                "com.ss.android.article.news",
                "com.sankuai.meituan"
        };

        /// <summary>
        /// Each installed package here subtracts 5 from netWeight.
        /// </summary>
        static readonly string[] apkGlobal = {
                "com.google.android.youtube",
                "com.instagram.android",
                "com.snapchat.android",
                "com.facebook.orca",
                "com.netflix.mediaclient",
                "com.amazon.mShop.android.shopping",
                "com.paypal.android.p2pmobile",
                "com.whatsapp",
                "com.reddit.frontpage",
                "com.google.android.gm"
        };

        /// <summary>
        /// Checks the support flag for the current platform and does nothing when it is false or on
        /// other platforms.
        /// </summary>
        public static void ShowToast(string title, string message)
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                if (!NativeSupportedIOS)
                {
                    return;
                }
                PELTARONativeIOSProtocol<PELTARONativeIOS>.Send_ShowToast("com.peltaro.native.ios", title, message);
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                if (!NativeSupportedAndroid)
                {
                    return;
                }
                PELTARONativeAndroidProtocol<PELTARONativeAndroid>.Send_ShowToast("com.peltaro.native.android", title, message);
            }
        }

        /// <summary>
        /// Web接口，rollcall等使用，当返回null时，走默认实现
        /// </summary>
        /// <returns></returns>
        public static string GetPasteBoardString()
        {
            // Only iOS and Android ask native code, and elsewhere this returns null. On the
            // phones, str also stays null if the reply does not parse.
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                var msg = PELTARONativeIOSProtocol<PELTARONativeIOS>.Send_GetPasteBoardString("com.peltaro.native.ios");
                string str = null;
                PELTARONativeIOSProtocol<PELTARONativeIOS>.Parse_GetPasteBoardString(msg, ref str);
                return str;
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                var msg = PELTARONativeAndroidProtocol<PELTARONativeAndroid>.Send_GetPasteBoardString("com.peltaro.native.android");
                string str = null;
                PELTARONativeAndroidProtocol<PELTARONativeAndroid>.Parse_GetPasteBoardString(msg, ref str);
                return str;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// A failed parse reports false; on any platform other than iOS or Android the stand-in's setting answers.
        /// </summary>
        public static bool GetDevToolStatus()
        {
            // devToolStatus is returned only when the parse reports success. The environment check
            // needs the exact string 1, so an unset or different value gives false.
            bool devToolStatus = false;
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                var msg = PELTARONativeIOSProtocol<PELTARONativeIOS>.Send_GetDevToolStatus("com.peltaro.native.ios");
                if (PELTARONativeIOSProtocol<PELTARONativeIOS>.Parse_GetDevToolStatus(msg, ref devToolStatus))
                {
                    return devToolStatus;
                }
                return false;
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                var msg = PELTARONativeAndroidProtocol<PELTARONativeAndroid>.Send_GetDevToolStatus("com.peltaro.native.android");
                if (PELTARONativeAndroidProtocol<PELTARONativeAndroid>.Parse_GetDevToolStatus(msg, ref devToolStatus))
                {
                    return devToolStatus;
                }
                return false;
            }
            // Off the phones the native side is a stand-in: its dev-tool switch is the setting PELTARO_DEVTOOL=1 (off by default).
            return System.Environment.GetEnvironmentVariable("PELTARO_DEVTOOL") == "1";
        }

        /// <summary>
        /// Only sends the request to the current platform's native side. Nothing else happens here,
        /// and nothing happens on other platforms.
        /// </summary>
        public static void StartToCrash()
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                PELTARONativeIOSProtocol<PELTARONativeIOS>.Send_StartToCrash("com.peltaro.native.ios");
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                PELTARONativeAndroidProtocol<PELTARONativeAndroid>.Send_StartToCrash("com.peltaro.native.android");
            }
        }

        /// <summary>
        /// Gives null on other platforms or when parsing leaves retObj unset.
        /// </summary>
        public static string GetVersionCode()
        {
            string retObj = null;
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                var msg = PELTARONativeIOSProtocol<PELTARONativeIOS>.Send_GetVersionCode("com.peltaro.native.ios");
                PELTARONativeIOSProtocol<PELTARONativeIOS>.Parse_GetVersionCode(msg, ref retObj);
                return retObj;
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                var msg = PELTARONativeAndroidProtocol<PELTARONativeAndroid>.Send_GetVersionCode("com.peltaro.native.android");
                PELTARONativeAndroidProtocol<PELTARONativeAndroid>.Parse_GetVersionCode(msg, ref retObj);
                return retObj;
            }
            return retObj;
        }

        /// <summary>
        /// Does nothing on platforms other than iOS and Android, so values set in the editor are
        /// not stored.
        /// </summary>
        public static void SetSharedPref(string key, string value)
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                PELTARONativeIOSProtocol<PELTARONativeIOS>.Send_SharedPrefSet("com.peltaro.native.ios", key, value);
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                PELTARONativeAndroidProtocol<PELTARONativeAndroid>.Send_SharedPrefSet("com.peltaro.native.android", key, value);
            }
        }

        /// <summary>
        /// Gives null on other platforms or when parsing leaves retObj unset.
        /// </summary>
        public static string GetSharedPref(string key)
        {
            string retObj = null;
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                var msg = PELTARONativeIOSProtocol<PELTARONativeIOS>.Send_SharedPrefGet("com.peltaro.native.ios", key);
                PELTARONativeIOSProtocol<PELTARONativeIOS>.Parse_SharedPrefGet(msg, ref retObj);
                return retObj;
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                var msg = PELTARONativeAndroidProtocol<PELTARONativeAndroid>.Send_SharedPrefGet("com.peltaro.native.android", key);
                PELTARONativeAndroidProtocol<PELTARONativeAndroid>.Parse_SharedPrefGet(msg, ref retObj);
                return retObj;
            }
            return retObj;
        }

        /// <summary>
        /// Defaults to Unknown. Other platforms and null replies return it silently.
        /// </summary>
        public static PELTARONetworkStatus GetNetworkStatus()
        {
            var status = PELTARONetworkStatus.Unknown;
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                var msg = PELTARONativeIOSProtocol<PELTARONativeIOS>.Send_GetNetworkStatus("com.peltaro.native.ios");
                // Only a non-null reply that fails to parse logs an error, and it still returns
                // whatever status holds.
                if (msg != null && !PELTARONativeIOSProtocol<PELTARONativeIOS>.Parse_GetNetworkStatus(msg, ref status))
                {
                    Debug.LogError("GetNetworkStatus parse failed");
                }
                return status;
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                var msg = PELTARONativeAndroidProtocol<PELTARONativeAndroid>.Send_GetNetworkStatus("com.peltaro.native.android");
                if (msg != null && !PELTARONativeAndroidProtocol<PELTARONativeAndroid>.Parse_GetNetworkStatus(msg, ref status))
                {
                    Debug.LogError("GetNetworkStatus parse failed");
                }
                return status;
            }
            return status;
        }

        /// <summary>
        /// Returns false on other platforms and whenever parsing fails.
        /// </summary>
        public static bool GetSDKDebugValue()
        {
            bool isDebugged = false;
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                var msg = PELTARONativeIOSProtocol<PELTARONativeIOS>.Send_GetSDKDebugValue("com.peltaro.native.ios");
                if (PELTARONativeIOSProtocol<PELTARONativeIOS>.Parse_GetSDKDebugValue(msg, ref isDebugged))
                {
                    return isDebugged;
                }
                return false;
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                var msg = PELTARONativeAndroidProtocol<PELTARONativeAndroid>.Send_GetSDKDebugValue("com.peltaro.native.android");
                if (PELTARONativeAndroidProtocol<PELTARONativeAndroid>.Parse_GetSDKDebugValue(msg, ref isDebugged))
                {
                    return isDebugged;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// Matched with == against GetLocale values, so comparison is exact and case-sensitive.
        /// GetDeviceEigenValue uses CN.
        /// </summary>
        public class LocaleCountry
        {
            public const string CN = "CN";
            public const string TW = "TW";
            public const string US = "US";
            public const string HK = "HK";
            public const string MO = "MO";
        }

        /// <summary>
        /// GetDeviceEigenValue compares against zh.
        /// </summary>
        public class LocaleLanguage
        {
            public const string zh = "zh";
            public const string en = "en";
        }

        /// <summary>
        /// Raised by the iOS receiver with each URL passed to Receive_OnURLQuery. Like the other
        /// events, it starts with an empty handler.
        /// </summary>
        public static event Action<string> OnURLQuery = (string a) => { };

        /// <summary>
        /// Gives null on other platforms or when parsing leaves retObj unset.
        /// </summary>
        public static string[] GetURLQueryRecords()
        {
            string[] retObj = null;
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                var msg = PELTARONativeIOSProtocol<PELTARONativeIOS>.Send_GetURLQueryRecords("com.peltaro.native.ios");
                PELTARONativeIOSProtocol<PELTARONativeIOS>.Parse_GetURLQueryRecords(msg, ref retObj);
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                var msg = PELTARONativeAndroidProtocol<PELTARONativeAndroid>.Send_GetURLQueryRecords("com.peltaro.native.android");
                PELTARONativeAndroidProtocol<PELTARONativeAndroid>.Parse_GetURLQueryRecords(msg, ref retObj);
            }
            return retObj;
        }
    }
}
