/*
 * Supplementary-SDK manager built on BaseManager that also reports fixed protocol names through
 * IProtocolManager. Its working init path is ProcessBaseManagerInit, which calls InitManager and
 * then hands the "Init_" prefix, the arguments and an adapted callback to DispatchCall.
 * Init_DummySupplementarySDKInfo, whose name begins with that prefix, reports success straight
 * away. Nearly every other member is marked Obsolete with error set to true, so calling it fails
 * to compile. Their bodies are empty or return fixed null or failure values.
 */
using System;

using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace PELTARO {
    [Serializable]
    public class SupplementaryManager : BaseManager<SupplementaryManager, SupplementarySDKInfo, SupplementarySDKEnum>,
    IProtocolManager, PELTARO.API.IAPIReceiver
    {
        #region IProtocolManager interface
        /// <summary>
        /// These members return fixed string literals, and the category ties this manager to
        /// ProtocolCategory.Supply; none of them reads any state.
        /// </summary>
        public string Protocol_Method_GetSDKId { get { return "GetSDKId"; } }
        public string Protocol_Method_SDKInit { get { return "SDKInit_Supply"; } }
        public ProtocolCategory Protocol_Category { get { return ProtocolCategory.Supply; } }
        #endregion

        #region  Override/Obsoleted Init (Use PELTARO.PELTAROSupply.Init instead)

        /// <summary>
        /// The new modifier hides BaseManager.Init only for references typed as
        /// SupplementaryManager, and the error flag turns such calls into compile errors. A
        /// reference typed as the base class still reaches base.Init.
        /// </summary>
        [Obsolete("use PELTAROSupply.init instead", true)]
        public new void Init(Hashtable args, Action<SupplementarySDKInfo, ResultEnum, Hashtable> callback) {
            base.Init(args, callback);
        }

        /// <summary>
        /// Processes the base manager initialization. called by PELTARO.PELTAROSupply.Init
        /// </summary>
        /// <param name="args">Arguments.</param>
        /// <param name="callback">Callback.</param>
        public void ProcessBaseManagerInit(Hashtable args, PELTARO.PELTAROSupply.PELTAROSupplySDKInitCallback callback) {
            InitManager();
            // Adapts the base callback to the PELTAROSupply one. Only the SDK enum is passed on,
            // and the result becomes a bool that is true only for ResultEnum.Ok.
            Action<SupplementarySDKInfo, ResultEnum, Hashtable> supcallback =
                (SupplementarySDKInfo sdkinfo, ResultEnum result, Hashtable data) => {
                    // As an example, a handler that reports (dummy info, ResultEnum.Ok, null)
                    // reaches the caller as (DummySupplementarySDKInfo, true, null). Any other
                    // ResultEnum gives false, and a null callback drops the result silently.
                    if (callback != null) callback(sdkinfo.SdkEnum, result == ResultEnum.Ok, data);
                };
            // DispatchCall receives only the prefix string, not a method reference. The handler
            // names in this class that start with "Init_" are Init_DummySupplementarySDKInfo.
            DispatchCall("Init_", args, supcallback);
        }

        #endregion

        #region Local functions

        /// <summary>
        /// Log the specified info to debug console w/ class name (use preprocess to avoid stack trace overhead).
        /// </summary>
        /// <param name="info">Information.</param>
        public static void Log(System.Object info)
        {
            // Forwards to the logger generic over this class, so messages are tied to
            // SupplementaryManager.
            BaseManagerLogger<SupplementaryManager>.Log(info, 3);
        }
        #endregion

        /// <summary>
        /// JPG has the value 0 and PNG the value 1, matching the mapping given in the
        /// SaveImageToGallery documentation.
        /// </summary>
        public enum PELTAROImageType {
            JPG,
            PNG,
        }

        /// <summary>
        /// OK is the only member, and it serves as the default for ShowMessageBox below.
        /// </summary>
        [Obsolete("UGUIDiaglog Supplementary is now deprecated", true)]
        public enum MessageBoxButtons {
            OK,
        }

        /// <summary>
        /// Obsolete, Use  PELTAROSupply.Image.SaveImage instead
        /// </summary>
        /// <param name="tex2D">Tex2D</param>
        /// <param name="filename">Filename</param>
        /// <param name="imgType">Image type(jpg : 0, png : 1)</param>
        /// <param name="surfix">Surfix</param>
        /// <param name="successcallback">Successcallback</param>
        /// <param name="failedcallback">Failedcallback</param>
        [Obsolete("Obsolete, Use  PELTAROSupply.Image.SaveImage instead", true)]
        public static void SaveImageToGallery(Texture2D tex2D, string filename, PELTAROImageType imgType, bool surfix = true,
                                              Action<string> successcallback = null,
                                              Action<string> failedcallback = null) {
        }

        /// <summary>
        /// Obsolete, Use  PELTAROSupply.Image.PickImage instead
        /// </summary>
        /// <param name="callback">Callback.</param>
        [Obsolete("Obsolete, Use  PELTAROSupply.Image.PickImage instead", true)]
        public static void BrowseImage(Action<string, string, Texture2D, string> callback) {
        }

        /// <summary>
        /// The body is empty, so the callback is never invoked.
        /// </summary>
        [Obsolete("use PELTAROSupply.Location.RequestLocation instead", true)] 
        public void RequestLocation(Action<LocationQueryStatus, PELTAROLocationInfo> callback) {
        }


        /// <summary>
        /// The out parameter must still be assigned, so the method reports Failed with a null
        /// country code without querying anything.
        /// </summary>
        [Obsolete("use PELTAROSupply.Location.LocationGetTelephonyCountryCode instead", true)]
        public LocationQueryStatus LocationGetTelephonyCountryCode(out string isoCountryCode) {
            isoCountryCode = null;
            return LocationQueryStatus.Failed;
        }

        /// <summary>
        /// The method always returns null and never reads the pasteboard.
        /// </summary>
        [Obsolete("Use PELTARONative.GetPasteBoardString() instead", true)]
        public string GetPasteboardString() {
            return null;
        }

        /// <summary>
        /// UGUIDiaglog Supplementary is now deprecated
        /// </summary>
        /// <param name="message">Message</param>
        /// <param name="title">Title</param>
        /// <param name="onFinished">OnFinished</param>
        /// <param name="buttons">Buttons</param>
        [Obsolete("UGUIDiaglog Supplementary is now deprecated", true)]
        public static void ShowMessageBox(string message, string title = null, Action<System.Object> onFinished = null,
                                          MessageBoxButtons buttons = MessageBoxButtons.OK) {
        }

        /// <summary>
        /// The options and actions are ignored, and no menu is built.
        /// </summary>
        [Obsolete("UGUIDiaglog Supplementary is now deprecated", true)]
        public static void ShowMenuBox(IEnumerable<string> options,IEnumerable<UnityEngine.Events.UnityAction> actions, string title="") {
        }

        /// <summary>
        /// use PELTAROSupply.WebView instead
        /// </summary>
        [Obsolete("use PELTAROSupply.WebView instead", true)]
        public static bool IsSupportWebView { get { return false; }  }

        /// <summary>
        /// The three web view methods below have empty bodies, and the callbacks passed in are
        /// never called.
        /// </summary>
        [Obsolete("use PELTAROSupply.WebView instead", true)]
        public void OpenWebViewUrl(string url, System.Action onPageFinished, System.Action onPageStarted = null) {
        }

        [Obsolete("use PELTAROSupply.WebView instead", true)]
        public void HideWebView() {
        }

        [Obsolete("use PELTAROSupply.WebView instead", true)]
        public void ShowWebView() {
        }

        /// <summary>
        /// Invokes the callback synchronously with the dummy SDK's info, ResultEnum.Ok and no data.
        /// When the callback is null, nothing happens.
        /// </summary>
        private void Init_DummySupplementarySDKInfo(Hashtable args,
                                                    Action<SupplementarySDKInfo, ResultEnum, Hashtable> callback) {
            if(callback != null) callback(GetSDKInfo(SupplementarySDKEnum.DummySupplementarySDKInfo), ResultEnum.Ok, null);
        }

        #region QRCode
        #region [V0.9.0] Obsoleted QRCodeLite methods;

        /// <summary>
        /// The 512 by 512 defaults have no effect, because the body is empty.
        /// </summary>
        [Obsolete("Obsolete, Use  PELTAROSupply.QRScan.StartQRScan instead", true)]
        public void StartQRLiteScan(Action<string, string> callback, int w = 512, int h = 512) {}

        [Obsolete("Obsolete, Use  PELTAROSupply.QRScan.StopQRScan instead", true)]
        public void StopQRLiteScan(bool destroy = false) {}

        /// <summary>
        /// The method always returns null without reading the texture.
        /// </summary>
        [Obsolete("Obsolete, Use  PELTAROSupply.QRScan.DecodeQR instead", true)]
        public string DecodeQR(Texture2D texture) {
            return null;
        }

        #endregion

        #region [Before V0.9.0] Deprecated QRCode methods;
        /// <summary>
        /// These are pre-0.9.0 stubs, and the members without an access modifier are private but
        /// still carry the error flag. The two methods typed as IEnumerator return null rather than
        /// an iterator.
        /// </summary>
        [Obsolete("Deprecate SDK, User QRScanLite instead", true)]public void StartQRScan (Action<string, string> callback, RenderTexture rtexture = null){}
        [Obsolete("Deprecate SDK, User QRScanLite instead", true)]IEnumerator _StartQRScan() {return null; }
        [Obsolete("Deprecate SDK, User QRScanLite instead", true)]public void FlashLightEnable (bool enable){ }
        [Obsolete("Deprecate SDK, User QRScanLite instead", true)]public void StopQRScan (bool destroy = false){}
        [Obsolete("Deprecate SDK, User QRScanLite instead", true)]IEnumerator DeleteARCamera (){ return null; }
        [Obsolete("Deprecate SDK, User QRScanLite instead", true)]void OnVuforiaStarted (){ }
        [Obsolete("Deprecate SDK, User QRScanLite instead", true)]void QRScanData (object obj){}
        [Obsolete("Deprecate SDK, User QRScanLite instead", true)]void OnPaused (bool paused){}
        #endregion
        #endregion
    }

}
