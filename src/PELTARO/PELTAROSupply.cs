/*
 * Exposes static entry points to native supplementary services: rating, location, image pick and
 * save, screenshot events, local notifications, a forum page, a web view, anti-addiction checks
 * and QR scanning. Each nested class sends requests through the Send_ helpers imported by the
 * using static directive, tagged with its own protocol string, and parses synchronous replies with
 * the matching Parse_ helper. Asynchronous replies come back into PELTAROSupplyImpl, which Init
 * registers with APIDispatcher. Its Receive_ methods hand each reply to the callback a request
 * stored on the shared singleton or in a static field. Most request kinds keep one callback slot,
 * so each new request of that kind replaces the previous callback.
 */
using System;
using System.Threading.Tasks;
using PELTARO.API;
using UnityEngine;
using UnityEngine.Networking;
using System.IO;

namespace PELTARO
{
    using static PELTAROSupplementaryManagerProtocol<PELTAROSupply.PELTAROSupplyImpl>;

    public static class PELTAROSupply
    {
        /// <summary>
        /// Called for an SDK init result only when the native SDK id maps to a known
        /// SupplementarySDKEnum value; extra is passed through from the native reply unchanged.
        /// </summary>
        public delegate void PELTAROSupplySDKInitCallback(SupplementarySDKEnum sdk, bool success, System.Collections.Hashtable extra);
        /// <summary>
        /// Receives the file path reported by the native side for a screenshot event.
        /// </summary>
        public delegate void PELTAROSupplyScreenShotCallback(String filepath);

        /// <summary>
        /// Every facade method works on the same PELTAROSupplyImpl instance, so the callback fields
        /// set by a request are the ones the receiver fires later.
        /// </summary>
        private static PELTAROSupplyImpl singleton
        {
            get { return SingletonClass<PELTAROSupplyImpl>.instance; }
        }
        
        /// <summary>
        /// Forwards to PELTAROSupplyImpl.Init, which ignores every call after the first, so only
        /// the first initCallback is kept.
        /// </summary>
        public static void Init(PELTAROSupplySDKInitCallback initCallback = null)
        {
            PELTAROSupplyImpl.Init(initCallback);
        }

        public static void Log(object info)
        {
            BaseManagerLogger<SupplementaryManager>.Log(info, 3);
        }
        
        public static class Rating
        {
            public const string RATING_PROTOCOL = "com.peltaro.rating";
            
            /// <summary>
            /// 将应用提交至平台评分
            /// @param appId AppStore应用Id，当前仅对ios平台有效、对appstore发布应用有效
            /// @param  platform 平台，iosAppStore/androidTapTap
            /// </summary>
            public static void LaunchPlatformRating(Action<RatingQueryStatus> callback)
            {
                // Only one platform-rating callback is held, so a second launch before the reply
                // replaces the first; a null callback is wrapped, so the reply is still consumed
                // with no effect.
                singleton.onLaunchPlatformRatingRet = (status) =>
                {
                    if (callback != null)
                    {
                        callback(status);
                    }
                };
                // appId and platform come from the configured rating SDK entry in
                // SupplementaryManager rather than from the caller.
                RatingSupplementarySDKInfo info = SingletonMonoBehaviourClass<SupplementaryManager>.instance.GetSDKInfo(SupplementarySDKEnum.RatingSupplementarySDKInfo) as RatingSupplementarySDKInfo;

                TODO.Message("move appId to native init");
                Send_Rating_LaunchPlatformRating(RATING_PROTOCOL, info.appId, info.platform);
            }
            
            /// <summary>
            /// Works like the overload above, but the caller supplies appId and platform directly
            /// instead of using the configured SDK info.
            /// </summary>
            public static void LaunchPlatformRating(string appId, RatingPlatform platform, Action<RatingQueryStatus> callback)
            {
                singleton.onLaunchPlatformRatingRet = (status) =>
                {
                    if (callback != null)
                    {
                        callback(status);
                    }
                };
                Send_Rating_LaunchPlatformRating(RATING_PROTOCOL, appId, platform);
            }
            
            /// <summary>
            /// 应用内评分ios(自动唤起apple自带的应用内评分弹窗)
            /// 
            /// IOS10.3以上可用
            /// 
            /// 规则（参考Apple官方开发文档提供的限制发送逻辑）：
            /// 规则1：每次唤醒应用内评论接口，应用内部需要自行做发送限制
            /// 规则2：SDK里面添加了 “365天内只能显示3次” 限制（用于兼容性）
            /// 规则3：3次的逻辑包含，自动唤起的弹窗和手动唤起的弹窗
            /// 规则4：自动弹充值含免费唤起的都算在3次内
            /// </summary>
            /// <param name="callback"></param>
            public static void IOS_LaunchInGameRating(Action<RatingQueryStatus> callback)
            {
                // Stored on the singleton and fired by Receive_Rating_LaunchInGameRatingRet; a
                // later call to this method replaces it.
                singleton.onLaunchInGameRatingRet = (status) =>
                {
                    if (callback != null)
                    {
                        callback(status);
                    }
                };
                Send_Rating_LaunchInGameRating(RATING_PROTOCOL);
            }
            
            /// <summary>
            /// 应用内评论ios（用户必须主动唤起，会进入AppStore具体应用下的评论界面）
            /// </summary>
            /// <param name="activeUserAppId">根据appStoreId打开评论页面，具体可以查看文档：https://taptap.cn/doc/#ios-et-showreview</param>
            public static void IOS_LaunchInGameReview(Action<RatingQueryStatus> callback)
            {
                singleton.onLaunchInGameReviewRet = (status) =>
                {
                    if (callback != null)
                    {
                        callback(status);
                    }
                };
                RatingSupplementarySDKInfo info = SingletonMonoBehaviourClass<SupplementaryManager>.instance.GetSDKInfo(SupplementarySDKEnum.RatingSupplementarySDKInfo) as RatingSupplementarySDKInfo;

                TODO.Message("move appId to native init");
                // Only the configured appId is sent here; the platform field is not used for the
                // review request.
                Send_Rating_LaunchInGameReview(RATING_PROTOCOL, info.appId);
            }

            public static bool IsSupportInGameRating()
            {
                var message = Send_Rating_IsSupportInGameRating(RATING_PROTOCOL);
                bool result = false;
                // This is a synchronous query: result stays false unless the parse sets it.
                Parse_Rating_IsSupportInGameRating(message, ref result);
                return result;
            }
        }

        public static class Location
        {
            public const string LOCATION_PROTOCOL = "com.peltaro.location";
            /// <summary>
            /// Holds only the latest RequestLocation callback; after InitLocation, every location
            /// reply flows through LocationOnReceiveLocation to whatever is stored here.
            /// </summary>
            private static Action<LocationQueryStatus, PELTAROLocationInfo> m_requestLocationCallback = null;
            
            /// <summary>
            /// 初始化定位服务
            /// </summary>
            public static void InitLocation()
            {
                // Binding the reply handler here means RequestLocation replies reach the caller
                // only once InitLocation has run.
                singleton.onRequestLocationRet = LocationOnReceiveLocation;
                Send_Location_InitLocation(LOCATION_PROTOCOL);
            }

            private static void LocationOnReceiveLocation(LocationQueryStatus status, PELTAROLocationInfo location)
            {
                // Null until the first RequestLocation, so a reply that arrives earlier is
                // dropped.
                m_requestLocationCallback?.Invoke(status, location);
            }

            /// <summary>
            /// 使用定位服务 请求定位
            /// @return 定位结果，
            /// @param location 定位信息（国家码，经纬度)
            /// </summary>
            /// <param name="callback"></param>
            public static void RequestLocation(Action<LocationQueryStatus, PELTAROLocationInfo> callback)
            {
                // A null callback sends no request and leaves any earlier callback in place.
                if (callback == null)
                {
                    return;
                }
                // Overwrites the earlier callback, so if two requests overlap, both replies go to
                // the second caller.
                m_requestLocationCallback = callback;
                
                Send_Location_RequestLocation(LOCATION_PROTOCOL);
            }

            /// <summary>
            /// 获取Android移动运营商的ISO Country Code
            /// 
            /// https://developer.android.google.cn/reference/android/telephony/TelephonyManager#public-constructors_1
            /// @param 返回运营商的ISO码
            /// </summary>
            /// <returns>Android运营商ISO码</returns>
            public static LocationQueryStatus LocationGetTelephonyCountryCode(out String isoCountryCode)
            {
                // An out parameter must be set on every return path; it stays null on the
                // not-implemented path.
                isoCountryCode = null;
                PELTARO.API.APIMessage message = Send_Location_GetTelephonyCountryCode(LOCATION_PROTOCOL);
                // A null reply means the native side has no handler for this call, which is
                // reported as Failed rather than thrown.
                if (message == null)
                {
                    Log("PELTAROLocation GetTelephonyCountryCode not implemented");
                    return LocationQueryStatus.Failed;
                }

                LocationQueryStatus retStatus = LocationQueryStatus.Failed;
                // retStatus stays Failed unless the parse sets it; if the parse reports a bad
                // message, the result is Failed whatever was parsed.
                if (!Parse_Location_GetTelephonyCountryCode(message, ref retStatus, ref isoCountryCode))
                {
                    Log("PELTAROLocation GetTelephonyCountryCode message error");
                    return LocationQueryStatus.Failed;
                }
                return retStatus;
            }
        }

        public static class Image
        {
            public static String IMAGE_PROTOCOL = "com.peltaro.image";

            /// <summary>
            /// 调起系统选择图片
            /// </summary>
            /// <param name="callback">APIResult.data 图片路径等信息</param>
            public static void PickImage(Action<APIResult<PELTAROImageInfo>> callback)
            {
                // Registered with the pick-image resolver, which Receive_Image_PickImageRet
                // invokes when the native reply arrives.
                singleton.m_cbResolverPickImage.ResisterCallback(callback);
                Send_Image_PickImage(IMAGE_PROTOCOL);
            }

            /// <summary>
            /// 
            /// 调起系统选择图片并转换为Texture2D
            /// </summary>
            /// <param name="callback">APIResult.data Pick图片转换出来的Texture2D</param>
            public static void PickImageTexture(Action<APIResult<Texture2D>> callback)
            {
                // Builds on the callback form of PickImage and reads the picked file from disk
                // inside the reply callback.
                PickImage((result) =>
                {
                    // On success with an empty or missing path, the callback gets an error result.
                    if (result.success)
                    {
                        string imgPath = result.data.filePath;
                        try
                        {
                            if (!string.IsNullOrEmpty(imgPath) && File.Exists(imgPath))
                            {
                                byte[] imgData = File.ReadAllBytes(imgPath);
                                // The 4x4 size is only a starting point: LoadImage replaces the
                                // size and pixels with the decoded file and returns false if the
                                // bytes are not a supported image.
                                Texture2D tex = new Texture2D(4, 4);
                                if (tex.LoadImage(imgData))
                                {
                                    // Applies the pixel data to the texture before it is handed to
                                    // the caller.
                                    tex.Apply();
                                    callback.Invoke(APIResult<Texture2D>.Success(tex));
                                }
                                else
                                {
                                    callback.Invoke(APIResult<Texture2D>.Error(APICommonError.OperationFailed, "load image failed", -5));    
                                }
                            }
                            else
                            {
                                callback.Invoke(APIResult<Texture2D>.Error(APICommonError.DataEmpty, "image path invalid", 0));
                            }
                        }
                        catch (Exception e)
                        {
                            // File read errors, such as a file removed after the Exists check, end
                            // up here and are reported with the exception message.
                            callback.Invoke(APIResult<Texture2D>.Error(APICommonError.OperationFailed, e.Message, -6));    
                        }

                    }
                    else
                    {
                        // A failed pick is forwarded through ContinueWith with null texture data,
                        // so the pick's own failure is what the caller sees.
                        callback.Invoke(result.ContinueWith<Texture2D>((Texture2D)null));
                    }
                });
            }

            /// <summary>
            /// 
            /// 调起系统选择图片, 异步实现
            /// </summary>
            /// <returns>APIResult.data 图片路径等信息</returns>
            public static async Task<APIResult<PELTAROImageInfo>> PickImage()
            {
                // Wraps the callback API in a Task; TrySetResult ignores any repeated reply after
                // the first instead of throwing.
                TaskCompletionSource<APIResult<PELTAROImageInfo>> taskSource = new TaskCompletionSource<APIResult<PELTAROImageInfo>>();
                PickImage((result) =>
                {
                    taskSource.TrySetResult(result);
                });
                return await taskSource.Task;
            }

            /// <summary>
            /// 
            /// 把某个图片保存到系统图片
            /// </summary>
            /// <param name="filePath">图片文件路径(jpg/png等)</param>
            /// <param name="callback"></param>
            public static void SaveImage(string filePath, Action<APIResult<string>> callback)
            {
                // Rejected locally, so no resolver entry is registered and the native side is
                // never called with an empty path.
                if (String.IsNullOrEmpty(filePath))
                {
                    callback?.Invoke(APIResult<string>.Error(APICommonError.ParamInvalid, "file path invalid", 0));
                    return;
                }
                
                // Registered before the request is sent, so the resolver already holds the
                // callback when Receive_Image_SaveImageRet fires.
                singleton.m_cbResolverSaveImage.ResisterCallback(callback);
                
                Send_Image_SaveImage(IMAGE_PROTOCOL, filePath);
            }

            /// <summary>
            /// 
            /// 把Texture2D保存成Png图片后，导出到系统相册中
            /// </summary>
            /// <param name="tex">待保存的图片</param>
            /// <param name="texName">图片名字</param>
            /// <param name="callback"></param>
            public static void SaveImageTexture(Texture2D tex, string texName, Action<APIResult<string>> callback)
            {
                if (tex == null)
                {
                    callback?.Invoke(APIResult<string>.Error(APICommonError.DataEmpty, "texture is null", -2));
                    return;
                }

                // EncodeToPNG needs CPU-readable pixel data, so a non-readable texture is refused
                // before any file is written.
                if (!tex.isReadable)
                {
                    callback?.Invoke(APIResult<string>.Error(APICommonError.ParamInvalid, "texture invalid", -3));    
                    return;
                }

                texName = texName ?? "gameimg.png";
                
                // For example, null becomes "gameimg.png", "Shot" becomes "Shot.png", and "A.PNG"
                // is kept as is, because lowercasing is used only for the comparison.
                texName = texName.ToLower().EndsWith(".png") ? texName : $"{texName}.png";
                
                // The PNG is written to Unity's temporary cache folder, and that path is then
                // passed to SaveImage; an existing file with the same name is overwritten.
                string path = System.IO.Path.Combine(Application.temporaryCachePath, texName);
                
                try
                {
                    var imgData = tex.EncodeToPNG();
                    System.IO.File.WriteAllBytes(path, imgData);
                }
                catch (Exception e)
                {
                    // Encoding and write failures stop here, so SaveImage is reached only after
                    // the file has been written.
                    callback?.Invoke(APIResult<string>.Error(APICommonError.OperationFailed, e.Message, -3));
                    return;
                }
                
                SaveImage(path, callback);
            }
            
            /// <summary>
            /// 把某个图片保存到系统图片 - 异步实现
            /// </summary>
            /// <param name="filePath">图片文件路径(jpg/png等)</param>
            public static async Task<APIResult<string>> SaveImage(string filePath)
            {
                // Checked here as well, so an empty path returns at once without creating a
                // TaskCompletionSource.
                if (string.IsNullOrEmpty(filePath))
                {
                    return APIResult<string>.Error(APICommonError.ParamInvalid, "file path invalid", 0);
                }
                
                TaskCompletionSource<APIResult<string>> taskSource = new TaskCompletionSource<APIResult<string>>();
                SaveImage(filePath, (result) =>
                {
                    taskSource.TrySetResult(result);
                });
                return await taskSource.Task;
            }
            
        }

        public static class Screenshot
        {
            private static String SCREENSHOT_PROTOCOL = "com.peltaro.screenshot";
            
            /// <summary>
            /// Records whether the native screenshot registration was sent. It is set once and
            /// never cleared, so the register request goes out only with the first non-null
            /// callback.
            /// </summary>
            static bool s_register = false;

            public static void RegisterCallback(PELTAROSupplyScreenShotCallback callback)
            {
                if (callback == null)
                {
                    return;
                }

                if(!s_register)
                {
                    Send_Screenshot_Register(SCREENSHOT_PROTOCOL);
                    s_register = true;
                }

                // Several callbacks can be added, and each screenshot path is multicast to all of
                // them.
                singleton.ScreenshotEvent += callback;
            }

            public static void RemoveCallback(PELTAROSupplyScreenShotCallback callback)
            {
                if (callback == null)
                {
                    return;
                }

                // Only detaches the handler; the native registration stays in place even after the
                // last callback is removed.
                singleton.ScreenshotEvent -= callback;
            }
        }

        public static class LocalNotification
        {
            private static String LOCALNOTIFICATION_PROTOCOL = "com.peltaro.localNotification";
            public static bool hasPermission = false;
            /// <summary>
            /// Id counter: each ScheduleNotification sends the current value and then increments
            /// it, so the first call sends 0 and the next sends 1.
            /// </summary>
            private static int m_Id = 0;

            public static void RegisteNotification()
            {
                // Native registration is requested only on iOS; on every other platform this does
                // nothing.
                if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    Send_LocalNotification_RegisterNotification(LOCALNOTIFICATION_PROTOCOL);
                }
            }

            public static bool HasLocalNotificationPermission()
            {
                // Android always counts as permitted, iOS asks the native side synchronously, and
                // any other platform reports false.
                if (Application.platform == RuntimePlatform.Android)
                {
                    return true;
                }
                else if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    var message = Send_LocalNotification_HasLocalNotificationPermission(LOCALNOTIFICATION_PROTOCOL);
                    bool result = false;
                    Parse_LocalNotification_HasLocalNotificationPermission(message, ref result);
                    return result;
                }

                return false;
            }

            public static void ScheduleNotification(int delay, string title, string text, string sound = null)
            {
                // A null or empty sound is normalized to an empty string before it is sent to the
                // native side.
                if (string.IsNullOrEmpty(sound))
                {
                    sound = "";
                }
                Send_LocalNotification_ScheduleNotification(LOCALNOTIFICATION_PROTOCOL, delay, title, text, m_Id++, sound);
                Log("[localnotification] send notification, id: " + m_Id);
            }

            public static void CleanAllNotifications()
            {
                Send_LocalNotification_CleanAllNotifications(LOCALNOTIFICATION_PROTOCOL);
            }

        }

        public static class TapTapForum
        {
            
            private static String TAPTAPFORUM_PROTOCOL = "com.peltaro.taptapforum";
            
            public static void OpenTapTapForum(bool orientVertical)
            {
                // The flag is sent as an int: true becomes 1 and false becomes 0.
                int vert = 0;
                if (orientVertical)
                {
                    vert = 1;
                }

                Send_TapTapForum_OpenTapTapForum(TAPTAPFORUM_PROTOCOL, vert);
            }
        }

        public static class WebView
        {
            private static string WEBVIEW_PROTOCOL = "com.peltaro.webview";

            /// <summary>
            /// 打开WebView
            /// </summary>
            /// <param name="url"></param>
            /// <param name="concurrent">是否支持与游戏并行显示（只在Android端生效）</param>
            public static void OpenURL(string url, bool concurrent = false)
            {
                // url and concurrent are forwarded without any checks.
                Send_WebView_Open(WEBVIEW_PROTOCOL, url, concurrent);
            }

            /// <summary>
            /// 功能是否可用
            /// </summary>
            /// <returns></returns>
            public static bool IsSupported()
            {
                var message = Send_WebView_IsSupported(WEBVIEW_PROTOCOL);
                // A null reply means the feature is not available, which is reported as false.
                if (message == null)
                {
                    return false;
                }
                
                bool result = false;
                Parse_WebView_IsSupported(message, ref result);
                return result;
            }
            
            public static void Show()
            {
                Send_WebView_Show(WEBVIEW_PROTOCOL);
            }

            public static void Hide()
            {
                Send_WebView_Hide(WEBVIEW_PROTOCOL);
            }
        }

        public static class TapTapAntiAddiction
        {
            private static String TAPTAPANTIADDICTION_PROTOCOL = "com.peltaro.taptapantiaddic";

            public static void CheckState(System.Action<APIResult<string>> callBack)
            {
                // The callback is stored in a static slot on PELTAROSupplyImpl that the
                // anti-addiction result switch fires; a later CheckState call replaces it.
                Send_TapTapAntiAddiction_CheckState(TAPTAPANTIADDICTION_PROTOCOL);
                PELTAROSupplyImpl.checkStateCallBack = callBack;
            }

            public static void CheckPayLimit(int amount, System.Action<APIResult<string>> callBack)
            {
                Send_TapTapAntiAddiction_CheckPayLimit(TAPTAPANTIADDICTION_PROTOCOL, amount);
                // Shares the reply path with CheckState, but the result codes for pay limits fire
                // only this slot.
                PELTAROSupplyImpl.checkPayLimitCallBack = callBack;
            }

            public static void PaySuccess(int amount, System.Action<APIResult<string>> callBack)
            {
                Send_TapTapAntiAddiction_PaySuccess(TAPTAPANTIADDICTION_PROTOCOL, amount);
                PELTAROSupplyImpl.PaySuccessCallBack = callBack;
            }

            public static int GetUserType()
            {
                var message = Send_TapTapAntiAddiction_GetUserType(TAPTAPANTIADDICTION_PROTOCOL);
                // Returns 0 when the parse leaves type unset.
                int type = 0;
                Parse_TapTapAntiAddiction_GetUserType(message, ref type);
                return type;
            }
        }

        public static class QRScan
        {
            /// <summary>
            /// 打开相机识别二维码
            /// </summary>
            /// <param name="callBack"></param>
            /// <param name="tex">识别结果，如果未null则不返回</param>
            public static void StartQRScan(Action<String, String> callBack, WebCamTexture tex)
            {
               // All scanning is delegated to the CISQRScanLite instance; callBack and tex are
               // passed through unchanged.
               CISQRScanLite.instance.StartQRLiteScan(callBack, tex);
            }

            public static void StopQRScan(bool destroy)
            {
                CISQRScanLite.instance.StopQRLiteScan(destroy);
            }

            public static String DecodeQR(Texture2D data)
            {
                return CISQRScanLite.instance.DecodeQR(data);
            }

            public static void DecodeQRFromPhotoLib(System.Action<APIResult<String>> callBack)
            {
                 // Chains image pick, texture load and QR decode. Any pick or load failure becomes
                 // one "Pick Image Failed" error, and the original error code and message are
                 // dropped.
                 PELTAROSupply.Image.PickImageTexture((result) =>
                {
                    if (result.success)
                    {
                        string imgUrl = CISQRScanLite.instance.DecodeQR(result.data);
                        // A null or empty decode result is treated as no QR code found.
                        if (!string.IsNullOrEmpty(imgUrl))
                        {
                            callBack?.Invoke(APIResult<String>.Success(imgUrl));
                            return;
                        }
                        else
                        {
                            callBack?.Invoke(APIResult<String>.Error(APICommonError.OperationFailed, "DecodeQR return is null or Empty", 0));
                        }
                    }
                    else
                    {
                        callBack?.Invoke(APIResult<String>.Error(APICommonError.OperationFailed, "Pick Image Failed", 0));
                    }
                });
            }
        }


        /// <summary>
        ///  内部实现用，应用层一般请勿使用
        /// </summary>
        internal class PELTAROSupplyImpl : PELTAROSupplementaryManagerProtocol<PELTAROSupplyImpl>, PELTARO.API.IAPIReceiver
        {
            /// <summary>
            /// Static guard, so a second Init neither registers the receiver again nor restarts SDK
            /// init.
            /// </summary>
            private static bool isInited = false;
            /// <summary>
            /// Kept for Receive_SDKInitResult, which reports each recognized SDK result to it.
            /// </summary>
            private static PELTAROSupplySDKInitCallback m_initeCallback = null;
            
            public static void Init(PELTAROSupplySDKInitCallback initCallback = null)
            {
                if (isInited)
                {
                    return;
                }
                isInited = true;
                m_initeCallback = initCallback;
                
                // Registers the singleton with APIDispatcher under PROTOCOL for the Supply
                // category; this registration is how native replies reach the Receive_ overrides
                // below.
                SingletonMonoBehaviourClass<APIDispatcher>.instance.registReceiver(SingletonClass<PELTAROSupplyImpl>.instance, PROTOCOL,
                    new System.Collections.Generic.List<string>() {ProtocolCategory.Supply.ToString()});

                // Protocol SDK init is requested first, then ProcessBaseManagerInit runs with the
                // same init callback.
                SingletonMonoBehaviourClass<SupplementaryManager>.instance.ProtocolSDKInit(SingletonMonoBehaviourClass<SupplementaryManager>.instance, PROTOCOL);
                SingletonMonoBehaviourClass<SupplementaryManager>.instance.ProcessBaseManagerInit(null, m_initeCallback);
            }

            public delegate void OnLaunchPlatformRatingRet(RatingQueryStatus status);
            public OnLaunchPlatformRatingRet onLaunchPlatformRatingRet = null;
            
            public delegate void OnLaunchInGameRatingRet(RatingQueryStatus status);
            public OnLaunchInGameRatingRet onLaunchInGameRatingRet = null;
            
            public delegate void OnLaunchInGameReviewRet(RatingQueryStatus status);
            public OnLaunchInGameReviewRet onLaunchInGameReviewRet = null;
            
            public delegate void OnRequestLocationRet(LocationQueryStatus status, PELTAROLocationInfo location);
            public OnRequestLocationRet onRequestLocationRet = null;
            
            public override void Receive_SDKInitResult(string sdkId, bool success, System.Collections.Hashtable extra)
            {
                // Converts the native SDK id to the enum; ids the manager does not contain give
                // null, and those results are not reported.
                var ret = BaseManager<SupplementaryManager, SupplementarySDKInfo, SupplementarySDKEnum>.QueryManagerContainsSDK(sdkId);
                if (ret != null)
                {
                    m_initeCallback?.Invoke(ret.Value, success, extra);
                }
            }

            public override void Receive_Rating_LaunchPlatformRatingRet(RatingQueryStatus status)
            {
                onLaunchPlatformRatingRet?.Invoke(status);
            }

            public override void Receive_Rating_LaunchInGameRatingRet(RatingQueryStatus status)
            {
                onLaunchInGameRatingRet?.Invoke(status);
            }

            public override void Receive_Rating_LaunchInGameReviewRet(RatingQueryStatus status)
            {
                onLaunchInGameReviewRet?.Invoke(status);
            }

            public override void Receive_Location_RequestLocationRet(LocationQueryStatus status, string isoCountry, string locality, string subLocality, double longitude, double latitude)
            {
                // The flat native fields are packed into one PELTAROLocationInfo for the caller.
                onRequestLocationRet?.Invoke(status, new PELTAROLocationInfo() { 
                    countryCode=isoCountry , 
                    locality = locality,
                    subLocality = subLocality,
                    longitude = longitude,
                    latitude = latitude
                });
            }
            
            /// <summary>
            /// Starts with an empty handler, so the event is never null, even after every added
            /// callback has been removed.
            /// </summary>
            public event PELTAROSupply.PELTAROSupplyScreenShotCallback ScreenshotEvent = (filepath) => { };
            
            /// <summary>
            /// Callback stores for image requests. Facade methods register into them, and the
            /// matching Receive_ method gives the stored callbacks to a lambda that skips null
            /// entries.
            /// </summary>
            public PELTARO.API.APICallabckQueue<Action<APIResult<PELTAROImageInfo>>> m_cbResolverPickImage
                = new PELTARO.API.APICallabckQueue<Action<APIResult<PELTAROImageInfo>>>();

            public PELTARO.API.APICallabckQueue<Action<APIResult<String>>> m_cbResolverSaveImage
                = new PELTARO.API.APICallabckQueue<Action<APIResult<String>>>();
            public override void Receive_Image_PickImageRet(APIResult<PELTAROImageInfo> image)
            {
                m_cbResolverPickImage.Invoke((cb) =>
                {
                    if (cb != null)
                    {
                        cb(image);
                    }
                });
            }

            public override void Receive_Image_SaveImageRet(APIResult<String> result)
            {
                m_cbResolverSaveImage.Invoke((cb) =>
                {
                    if (cb != null)
                    {
                        cb.Invoke(result);
                    }
                });
            }

            /// <summary>
            /// Multicasts the path to every callback added through Screenshot.RegisterCallback.
            /// </summary>
            public override void Receive_Screenshot_OnScreenshotEvent(string path)
            {
                ScreenshotEvent?.Invoke(path);
            }

            /// <summary>
            /// Each anti-addiction callback is a single static slot: the matching facade method
            /// fills it, and the result-code switch below fires it.
            /// </summary>
            public static Action<APIResult<string>> checkStateCallBack;

            public static Action<APIResult<string>> checkPayLimitCallBack;

            public static Action<APIResult<string>> PaySuccessCallBack;

            public override void Receive_TapTapAntiAddiction_AntiAddicCallBackRet(int resultCode, string msg)
            {
                // Each code goes to the callback of the request it answers: 1030, 1050 and 1040 to
                // CheckState, 1025 and 1020 to CheckPayLimit, and 3000 and 3500 to PaySuccess. Any
                // other code is ignored, and slots are not cleared after firing.
                switch (resultCode)
                {
                    //登录验证时间限制
                    case 1030:
                        checkStateCallBack?.Invoke(APIResult<string>.Error(1030, "TIME_LIMIT"));
                        break;
                    //夜间登录限制
                    case 1050:
                        checkStateCallBack?.Invoke(APIResult<string>.Error(1050, "NIGHT_STRICT"));
                        break;
                    //登录验证成功
                    case 1040:
                        checkStateCallBack?.Invoke(APIResult<string>.Success("CHECK_SUCCESS"));
                        break;
                    //充值限额
                    case 1025:
                        checkPayLimitCallBack?.Invoke(APIResult<string>.Error(1025, "PAY_LIMIT"));
                        break;
                    //充值无限额
                    case 1020:
                        checkPayLimitCallBack?.Invoke(APIResult<string>.Success("PAY_NO_LIMIT"));
                        break;
                    //提交充值记录成功
                    case 3000:
                        PaySuccessCallBack?.Invoke(APIResult<string>.Success("SUBMIT_PAY_SUCCESS"));
                        break;
                    //提交充值记录失败
                    case 3500:
                        PaySuccessCallBack?.Invoke(APIResult<string>.Error(3500, "SUBMIT_PAY_FAIL"));
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Plain data that Receive_Location_RequestLocationRet fills from the native location reply;
    /// countryCode comes from the native isoCountry value.
    /// </summary>
    public class PELTAROLocationInfo
    {
        public String countryCode;
        public String locality;
        public String subLocality;
        public double longitude;
        public double latitude;
    }

    /// <summary>
    /// Base configuration entry for supplementary SDKs; it only forwards the enum value and the
    /// active flag to BaseSDKInfo.
    /// </summary>
    [System.Serializable]
    [Beebyte.Obfuscator.Skip]
    public class SupplementarySDKInfo : PELTARO.BaseSDKInfo<SupplementarySDKEnum>
    {
        public SupplementarySDKInfo(SupplementarySDKEnum sdkenum, bool active = false) : base(sdkenum, active)
        {
        }
    }

    /// <summary>
    /// Entry created inactive, with AvailablePlatform and AvailableType set to fixed values in the
    /// constructor.
    /// </summary>
    [System.Serializable]
    public class DummySupplementarySDKInfo : SupplementarySDKInfo
    {
        public DummySupplementarySDKInfo()
            : base(SupplementarySDKEnum.DummySupplementarySDKInfo, false)
        {
            this.AvailablePlatform = 3;
            this.AvailableType = 1;
        }
    }

    /// <summary>
    /// Inactive entry that carries a launchURL and is marked with PELTAROObsoleteSDK; its
    /// availability fields are set the same way as the entry above.
    /// </summary>
    [System.Serializable]
    [PELTAROObsoleteSDK]
    public class QRLaunchSupplementarySDKInfo : SupplementarySDKInfo
    {
        public string launchURL;

        public QRLaunchSupplementarySDKInfo() : base(SupplementarySDKEnum.QRLaunchSupplementarySDKInfo, false)
        {
            this.AvailablePlatform = 3;
            this.AvailableType = 1;
        }
    }
}
