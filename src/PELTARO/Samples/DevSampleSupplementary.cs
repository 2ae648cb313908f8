/*
 * Builds a debug page for the supplementary services: OnGUI redraws every block on each GUI pass
 * in a fixed order, from initialization through crash tests, notices, TapTap, rating, location,
 * images, screenshots, local notifications, web view and QR scan. Each block reads and writes
 * fields of the page, which outlive a single pass, so typed input and the last result of each call
 * stay visible. Asynchronous callbacks only store their result in a field and set IsDirty so the
 * page is drawn again. PELTAROSupply.Init is reached only through the Init block's button, and the
 * other blocks call their services without checking whether it ran.
 */
using PELTARO;
using PELTARO.API;
using PELTARO.DevTool;
using PELTARO.SDK;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

namespace PELTARO.Samples
{
    [DevTooUI("辅助功能", "supplementary")]
    public class DevSampleSupplementary : PELTARO.DevTool.DevToolUIPage
    {
        /// <summary>
        /// Collects one line per SDK init callback for the InitResult area; it only grows, and
        /// nothing on this page clears it.
        /// </summary>
        StringBuilder m_sb = new StringBuilder();

        protected override void Init()
        {
        }

        /// <summary>
        /// Set before PELTAROSupply.Init is called, so a second press returns early even while the
        /// first init is still pending; nothing resets it.
        /// </summary>
        bool m_supplementaryInited;

        public override void OnGUI()
        {
            // Cards are drawn top to bottom in this call order on each pass, so moving a call
            // moves its card on the page.
            BlockInit();

            BlockXCrash();

            BlockMSDK();

            BlockTapTap();

            BlockRating();

            BlockLocation();

            BlockImage();

            BlockScreenshot();

            BlockLocalNotification();

            BlockWebView();

            BlockQRScan();
        }

        //初始化补充服务
        private void BlockInit()
        {
            CardBegin("Init");

            Button("Init", () => {
                if (m_supplementaryInited) return;
                m_supplementaryInited = true;
                // Each SDK that finishes init reports through this callback, so one press can
                // append several lines, one per sdk; extra is not used.
                PELTAROSupply.Init((sdk, ret, extra) => {
                    m_sb.AppendLine(string.Format("{0} result:{1}", sdk, ret));
                    IsDirty = true;
                });
            });
            FormTextArea("InitResult", m_sb.ToString(), 3);

            CardEnd();
        }

        private void BlockXCrash()
        {
            CardBegin("XCrash");

            Button("TestNativeCrash", ()=> {
                // Messages name a module and a method and go through the shared dispatcher without
                // waiting for a reply; the three buttons differ only in the method name.
                var msg = APIMessage.Create("com.peltaro.xcrash", "testNativeCrash");
                APIDispatcher.instance.send(msg);
            });

            Button("TestJavaCrash", () => {
                var msg = APIMessage.Create("com.peltaro.xcrash", "testJavaCrash");
                APIDispatcher.instance.send(msg);
            });

            Button("TestAnr", () => {
                var msg = APIMessage.Create("com.peltaro.xcrash", "testAnr");
                APIDispatcher.instance.send(msg);
            });

            CardEnd();
        }

        string m_msdkScene;
        string m_msdkNoticeData;

        private void BlockMSDK()
        {
            CardBegin("MSDK");

            // The same scene string goes to the show, hide and data calls, so all three act on
            // whichever scene is typed; it starts as null.
            Input("Scene", m_msdkScene, val=> m_msdkScene = val);

            Button("ShowNotice", () => {
                MSDKSupplementary.instance.NoticeShow(m_msdkScene);
            });

            Button("HideNotice", () => {
                MSDKSupplementary.instance.NoticeHide(m_msdkScene);
            });

            Button("GetNoticeData", () => {
                var data = MSDKSupplementary.instance.NoticeGetData(m_msdkScene);
                // A null answer shows as None; anything else is serialized to JSON for the text
                // area.
                m_msdkNoticeData = data == null ? "None" : JsonHelper.jsonEncode(data);
            });

            FormTextArea("NoticeData", m_msdkNoticeData);

            CardEnd();
        }

        private string amount;

        /// <summary>
        /// Holds the latest callback of CheckState, CheckPayLimit and PaySuccess alike, so only the
        /// most recent of the three is drawn.
        /// </summary>
        private APIResult<string> m_cbResult;

        private string resultCallBackString;
        private string userTypeCode;

        private bool isVertical;

        private void BlockTapTap()
        {
            CardBegin("TapTap");
            Input("amount", amount, val => amount = val);
            Button("CheckStatus", () => {
                PELTAROSupply.TapTapAntiAddiction.CheckState((result) => {
                    m_cbResult = result;
                    IsDirty = true;
                });
            });
            Button("GetUserType", () => {
                // GetUserType answers synchronously, so its value is stored as text right away.
                userTypeCode = PELTAROSupply.TapTapAntiAddiction.GetUserType().ToString();
                IsDirty = true;
            });
            Button("checkPayLimit", () => {           
                // amount is parsed when the button is pressed: an untouched field (null) makes
                // int.Parse throw ArgumentNullException, text such as "abc" throws
                // FormatException, and "30" sends 30.
                PELTAROSupply.TapTapAntiAddiction.CheckPayLimit(int.Parse(amount), (result) => {
                    m_cbResult = result;
                    IsDirty = true;
                });
            });
            Button("PaySuccess", () => {
                PELTAROSupply.TapTapAntiAddiction.PaySuccess(int.Parse(amount), (result) => {
                    m_cbResult = result;
                    IsDirty = true;
                });
            });
            DrawUIResult(m_cbResult, "CallBack Res: ");
            Text("User type code is: " + userTypeCode);
            Divider();

            // This only flips the flag shown in the label; the flag takes effect the next time the
            // forum is opened, where it is passed as the orientation argument.
            Button("isVeritcal: "+(isVertical?"竖屏":"横屏"),UIButtonTheme.danger, () =>
            {
                isVertical = !isVertical;
            });
            Button("Open TapTapForum", () =>
            {
                PELTAROSupply.TapTapForum.OpenTapTapForum(isVertical);
            });
            CardEnd();
        }

        /// <summary>
        /// Shown in the button label; it stays false until the button has queried the service.
        /// </summary>
        bool m_ratingSupport;

        string m_LaunchPlatformRatingRet;
        string m_IOS_LaunchInGameRatingRet;

        RatingPlatform m_selPlat;
        string m_appId;
        string m_LaunchPlatformRatingCustomRet;

        private void BlockRating()
        {
            CardBegin("Rating");

            Button(string.Format("IsSupportInGameRating: {0}", m_ratingSupport), () => {
                m_ratingSupport = PELTAROSupply.Rating.IsSupportInGameRating();
                IsDirty = true;
            });

            Divider();
            Button("LaunchPlatformRating", () => {
                // Cleared before each call so the text below shows no stale result while the
                // callback is pending; the custom and iOS calls follow the same pattern.
                m_LaunchPlatformRatingRet = null;
                PELTAROSupply.Rating.LaunchPlatformRating(ret => {
                    m_LaunchPlatformRatingRet = ret.ToString();
                    IsDirty = true;
                });
            });
            Text("Result:" + m_LaunchPlatformRatingRet);

            Divider();
            // The selector lists the RatingPlatform values; the chosen value and the typed app id
            // feed the two-argument LaunchPlatformRating below.
            FormSelect("Platform:" + m_selPlat, (RatingPlatform val) => {
                m_selPlat = val;
                IsDirty = true;
            });

            FormInput("Appid",m_appId, UIInputType.text, (string val) => {
                m_appId = val;
            });

            // The label echoes the current app id and platform, so the arguments can be checked
            // before pressing.
            Button(string.Format("OpenPlatformRating AppId:{0} Plat:{1}", m_appId, m_selPlat), () => {
                m_LaunchPlatformRatingCustomRet = null;
                PELTAROSupply.Rating.LaunchPlatformRating(m_appId, m_selPlat, ret =>{
                    m_LaunchPlatformRatingCustomRet = ret.ToString();
                    IsDirty = true;
                });
            });
            Text("Result:" + m_LaunchPlatformRatingCustomRet);

            Divider();
            Button("IOS_LaunchInGameRating", () => {
                m_IOS_LaunchInGameRatingRet = null;
                PELTAROSupply.Rating.IOS_LaunchInGameRating(ret => {
                    m_IOS_LaunchInGameRatingRet = ret.ToString();
                    IsDirty = true;
                });
            });
            Text("Result:" + m_IOS_LaunchInGameRatingRet);

            CardEnd();
        }

        /// <summary>
        /// Placeholder texts shown until a query returns; the GPS and SIM paths keep separate
        /// pairs, so each keeps its own last result.
        /// </summary>
        string location_query_status = "LocationQueryStatus:";
        string location_query_result = "Country/Locality/SubLocality:\n(Longitude, latitude):";
        string location_query_status_sim = "LocationQueryStatus:";
        string location_query_result_sim = "Country/Locality/SubLocality:\n(Longitude, latitude):";

        private void BlockLocation()
        {
            CardBegin("Location");
            Button("Location Init", () =>
            {
                PELTAROSupply.Location.InitLocation();
            });

            Divider();
            Button("RequestLocation[GPS]", () =>
            {
                // The GPS query answers asynchronously with a status and a location whose country
                // code, locality, sub-locality and coordinates are formatted into the text.
                PELTAROSupply.Location.RequestLocation((locationQueryStatus, locationInfo) =>
                {
                    location_query_status = string.Format("LocationQueryStatus: {0}", locationQueryStatus);
                    location_query_result = string.Format("Country/Locality/SubLocality: {0}/{1}/{2}\n (Longitude, latitude): ({3}, {4})", locationInfo.countryCode, locationInfo.locality, locationInfo.subLocality, locationInfo.longitude, locationInfo.latitude);
                    IsDirty = true;
                });
            });
            Text(location_query_status);
            Text(location_query_result);

            Divider();
            Button("RequestLocation[SIM Card]", () => {
                 // The SIM path is synchronous: it returns the status and writes out only a
                 // country code, so locality and coordinates are shown as blanks and nil.
                 LocationQueryStatus locationStatus = PELTAROSupply.Location.LocationGetTelephonyCountryCode(out string country);
                location_query_status_sim = string.Format("LocationQueryStatus: {0}", locationStatus);
                location_query_result_sim = "Country/Locality/SubLocality: " + country + "/ / " + "\n (Longitude, latitude): (nil , nil)";
                IsDirty = true;
            });
            Text(location_query_status_sim);
            Text(location_query_result_sim);

            CardEnd();
        }

        /// <summary>
        /// Text on the WebView button: None until IsSupported has been queried, then True or False.
        /// </summary>
        string m_isSupported = "None";
        APIResult<PELTAROImageInfo> m_pickImageResult;
        APIResult<string> m_saveImageResult;
        string m_tempSaveImagePath;
        Texture2D m_tex;

        APIResult<string> m_saveImageTexResult;

        private void BlockImage()
        {
            CardBegin("Image");

            Button("PickImage", () => {
                // Reset to null first so the result drawn below does not show the previous pick
                // while the picker is open.
                m_pickImageResult = null;
                PELTAROSupply.Image.PickImage((result)=> {
                    m_pickImageResult = result;

                    IsDirty = true;
                });
            });
            DrawUIResult(m_pickImageResult, "pick image result");

            Divider();

            // Path of an image file to save, passed exactly as typed; it is null if nothing has
            // been entered.
            FormInput("ImagePath", m_tempSaveImagePath, UIInputType.text, (string val) => {
                m_tempSaveImagePath = val;
            });
            Button("SaveImage", () => {
                m_saveImageResult = null;
                PELTAROSupply.Image.SaveImage(m_tempSaveImagePath, (result) => {
                    m_saveImageResult = result;
                    IsDirty = true;
                });
            });

            DrawUIResult(m_saveImageResult, "save image result");

            Button("Create Tex", () =>
            {
                var tex = new Texture2D(128,128);
                for (int y = 0; y < tex.height; ++y)
                {
                    for (int x = 0; x < tex.width; ++x)
                    {
                        // A pixel is white when x and y share a set bit, e.g. (3,1): 3&1=1 gives
                        // white, while (1,2): 1&2=0 gives gray.
                        Color color = ((x & y) != 0 ? Color.white : Color.gray);
                        tex.SetPixel(x, y, color);
                    }
                }
                // Apply uploads the pixels set above before the texture is kept for saving.
                tex.Apply();
                m_tex = tex;
            });
            Button("Save Tex", () =>
            {
                // m_tex is null until Create Tex has been pressed at least once; the texture is
                // saved under the name testTex.
                PELTAROSupply.Image.SaveImageTexture(m_tex, "testTex", (result) => {
                    m_saveImageTexResult = result;
                    IsDirty = true;
                });
            });

            DrawUIResult(m_saveImageTexResult, "save image Tex result");

            CardEnd();
        }

        bool m_screenshotRegistered;

        /// <summary>
        /// Grows by one line per screenshot event until the clear button empties it; every line is
        /// drawn on each pass.
        /// </summary>
        List<string> m_screenshot_msg = new List<string>();

        /// <summary>
        /// Called by the screenshot service with the file path; it adds a timestamped line and
        /// requests a redraw.
        /// </summary>
        private void OnScreenShotEvent(string fpath)
        {
            m_screenshot_msg.Add("Screenshot: "+ DateTime.Now.ToString() +  " filepath:" + fpath);
            IsDirty = true;
        }

        private void BlockScreenshot()
        {
            CardBegin("截屏通知");

            Button(m_screenshotRegistered ? "删除回调" : "注册回调", () =>
            {
                // Register and remove pass the same method group on the same page, so the removed
                // delegate compares equal to the registered one; the flag flips after either call
                // and picks both the next action and the label.
                if (!m_screenshotRegistered)
                {
                    PELTAROSupply.Screenshot.RegisterCallback(OnScreenShotEvent);
                } else
                {
                    PELTAROSupply.Screenshot.RemoveCallback(OnScreenShotEvent);
                }
                m_screenshotRegistered = !m_screenshotRegistered;
            });
            Button("清除记录", ()=> {
                m_screenshot_msg.Clear();
                IsDirty = true;
            });

            m_screenshot_msg.ForEach(msg => {
                Text(msg);
            });

            CardEnd();
        }

        /// <summary>
        /// Holds the value from the last query; the button label and its theme (success when true)
        /// come from it, and it is false until queried.
        /// </summary>
        bool hasLocalNotificationPermission;
        string delay;
        string title;
        string text;
        string sound;

        private void BlockLocalNotification()
        {
            CardBegin("LocalNotification");

            Input("延迟秒数", delay, val => delay = val);
            Input("标题", title, val => title = val);
            Input("内容", text, val => text = val);
            Input("自定义音乐文件名", sound, val => sound = val);

            Button("注册推送", () => {
                PELTAROSupply.LocalNotification.RegisteNotification();
            });
            Button("本地推送权限" + hasLocalNotificationPermission.ToString(),hasLocalNotificationPermission?UIButtonTheme.success:UIButtonTheme.light, () => {
                hasLocalNotificationPermission = PELTAROSupply.LocalNotification.HasLocalNotificationPermission();
            });
            Button("发送本地推送消息", () => {
                // delay is parsed as whole seconds with int.Parse, so empty or non-numeric text
                // throws; title, text and sound are passed as typed and are null if untouched.
                PELTAROSupply.LocalNotification.ScheduleNotification(int.Parse(delay), title, text, sound);
            });
            Button("清除所有推送", () => {
                PELTAROSupply.LocalNotification.CleanAllNotifications();
            });

            CardEnd();
        }

        string webview_url;
        /// <summary>
        /// Passed with the URL on each OpenURL call; its button toggles it and the label shows it.
        /// </summary>
        bool webview_concurrent;
        private void BlockWebView()
        {
            CardBegin("WebView");
            Button("IsSupported: "+ m_isSupported, () =>
            {
                m_isSupported = PELTAROSupply.WebView.IsSupported() ? "True" : "False";
            });
            Input("URL", webview_url, val => webview_url = val);
            Button("Concurrent:" + webview_concurrent.ToString(), () =>
            {
                webview_concurrent = !webview_concurrent;
            });
            Button("Open:" + webview_url, () =>
            {
                PELTAROSupply.WebView.OpenURL(webview_url, webview_concurrent);
            });
            Button("Show", () =>
            {
                PELTAROSupply.WebView.Show();
            });
            Button("Hide", () =>
            {
                PELTAROSupply.WebView.Hide();
            });

            CardEnd();
        }


        string retText = "No Decode Return(Default)";
        APIResult<string> photoLibCallBack;

        private void BlockQRScan()
        {
            CardBegin("QRScan");
            Button("Load QRScane Scene",()=> {
            });

            Button("Start QRScan From PhotoLib", () => {
                // The photo-library decode answers through this callback, and its result is drawn
                // under Decode Result.
                PELTAROSupply.QRScan.DecodeQRFromPhotoLib(result => {
                    photoLibCallBack = result;              
                    IsDirty = true;
                });
            });

            // Shows and toggles the destroy flag declared at the end of the class, which
            // StopQRScan receives.
            Button("Destroy or Pause: " + (destroy ? "true" : "false"), UIButtonTheme.danger, () =>
            {
                destroy = !destroy;
                IsDirty = true;
            });

            Button("Stop QRScan", () => {
                PELTAROSupply.QRScan.StopQRScan(destroy);
            });

            Text("[Camera] DecodeResult: "+retText);
            DrawUIResult(photoLibCallBack, "Decode Result: " );
            CardEnd();
        }

        int w;
        int h;
        /// <summary>
        /// Passed to StopQRScan to choose between destroying and pausing, as the button label puts
        /// it; false at start.
        /// </summary>
        bool destroy;
    }
}
