/*
 * Builds a developer-tool page that exposes native platform calls through PELTARONative, one card
 * per feature. Init subscribes to URL-query and Android configuration events and caches the build
 * UUID; OnGUI then draws every block in a fixed order on each pass. Each block pairs inputs and
 * buttons whose handlers call a native API and store the answer in a field, which the block reads
 * back as text on later draws. Several blocks appear only on a matching runtime platform or when
 * native Android or iOS support is reported. Handlers that change a displayed value usually set
 * IsDirty.
 */
using System.Collections.Generic;
using PELTARO.DevTool;
using UnityEngine;

namespace PELTARO.Samples
{
    [PELTARO.DevTool.DevTooUI("原生功能API", "nativeapi")]
    public class DevSampleNative : DevToolUIPage
    {
        private string m_toastTitle = "Title";
        private string m_toastMessage = "Message";
        private string isSandboxEnv;
        private string appReceipt;
        private string isPreorder;
        private string m_buildUUid;

        /// <summary>
        /// These start as "none" so the button labels show a placeholder until the first query
        /// replaces it with the native result's text.
        /// </summary>
        private string m_allowBackgroudnIntent = "none";
        private string m_isRooted = "none";

        private string m_localeInfo;
        private string m_getBundleInstalledResult = "";

        private string bundleId;

        private bool m_isVPNConnected = false;
        private string toastStringToShow = "Make Toast!";

        private APIResult<PELTARONative.PreorderVerifyResponse> preOrderStatus = null;
        private ResultEnum m_result;
        private string[] urlsRecords = null;
        private string queryResult = null;
        private string urlToOpen = null;
        /// <summary>
        /// Null means no check has run yet; BlockQuery uses this to hide the result line and to
        /// pick the Open Url button theme.
        /// </summary>
        private bool? checkURLResult = null;

        private APIResult<bool> m_androidRotaionLockResult = null;
        private string m_appID = null;
        private string m_VCresult = null;
        private string m_pasteBoardString = null;
        private string m_isSimulatorResult = "unknown";
        private APIResult<PELTARONative.UmengDeviceCheckData> m_umengDeviceDataResault = null;
        private APIResult<bool> m_cisnativeJailbrokentCheck = null;

        /// <summary>
        /// Starts at -1, so the anti-check label shows -1 until IOS_AntiCheck has returned a value.
        /// </summary>
        private int m_code = -1;

        private string versionCode;
        private string UDID;
        private string accountID;

        private string ts;

        private string m_curarencyData;

        private string systemTimeChangeType;
        /// <summary>
        /// Subscribes the page's handlers to native events and reads the build UUID once, so
        /// BlockUUID shows a cached value instead of calling native code on every draw.
        /// </summary>
        protected override void Init()
        {
            PELTARONative.OnURLQuery += OnURLQuery;
            PELTARONative.EventOnAndroidConfigurationChange += PELTARONative_EventOnAndroidConfigurationChange;
            m_buildUUid = PELTARONative.GetBuildUUID();
        }



        private void PELTARONative_EventOnAndroidConfigurationChange()
        {
            Debug.Log("receive configuration change");
            ActionToast("Android Configuration Change", " configuration change");
        }


        /// <summary>
        /// Draws the blocks in this order on every GUI pass; each block opens and closes its own
        /// card, so the line order here is the card order on screen.
        /// </summary>
        public override void OnGUI()
        {
            BlockSandBox();
            BlockPreorder();
            BlockToast();
            BlockAndoridToast();
            BlockQuery();
            BlockAndroidRotationLock();
            BlockAndroidUtility();
            BlockLocale();
            BlockIOSStoreViewController();
            BlockGetPasteBoardString();
            BlockUUID();
            BlockCheckRoot();
            BlockCheckAllowBackgroundIntent();
            BlockTestCrash();
            BlockSimulator();
            BlockJailBroken();
            BlockGetVersionCode();
            BlockUDIDAndAccountID();
            BlockSystemTimeChange();
            BlockGetServerTime();
            BlockCurrencyTool();
        }
        private void BlockCheckAllowBackgroundIntent()
        {
            CardBegin("允许应用在后台弹出界面");
            this.Button("BackgroundIntent:" + m_allowBackgroudnIntent, () =>
            {
                this.m_allowBackgroudnIntent = PELTARONative.Android_GetAllowBackgroundIntent().ToString();
                IsDirty = true;
            });
            CardEnd();
        }

        private void BlockCheckRoot()
        {
            CardBegin("AndroidRoot");
            this.Button("GetRootStatus:" + m_isRooted, () =>
            {
                this.m_isRooted = PELTARONative.Android_GetIsDeviceRooted().ToString();
                IsDirty = true;
            });
            CardEnd();
        }


        private void BlockUUID()
        {
            CardBegin("Build UUID");
            Text(m_buildUUid, "p");
            CardEnd();
        }
        private void BlockLocale()
        {
            CardBegin("Get Locale");
            this.Button("Get Locale", () =>
            {
                // Cleared before the native call; a null locale is shown as the text "null",
                // otherwise the locale data is shown as JSON.
                m_localeInfo = "";
                var data = PELTARONative.GetLocale();
                if (data == null)
                {
                    m_localeInfo = "null";
                    return;
                }
                this.m_localeInfo = JsonHelper.jsonEncode(data);
            });
            Text("Result:" + m_localeInfo, "p");
            CardEnd();
        }

        private void BlockAndroidUtility()
        {
            CardBegin("AndroidUtility");
            this.Input("BundleId", bundleId, (val) =>
            {
                bundleId = val;
            });
            this.Button("GetIs BundleInstalled:" + bundleId, () =>
            {
                // Reset before the empty-id check, so pressing the button with no bundle id leaves
                // the result line reading only "Result:".
                this.m_getBundleInstalledResult = null;
                if(string.IsNullOrEmpty(bundleId))
                {
                    return;
                }
                this.m_getBundleInstalledResult = PELTARONative.Android_IsPackageInstalled(bundleId).ToString() ?? "";
            });

            Text("Result:" + m_getBundleInstalledResult, "p");
            Divider();
            this.Button("Get IsVPN connected:"+ m_isVPNConnected.ToString(),()=>
            {
                this.m_isVPNConnected = PELTARONative.Android_IsVPNConnected();
            });
            Divider();

            this.Button("Print Signature", () =>
            {
                PELTARONative.Anndroid_GetSignature();
            });

            CardEnd();
        }

        private void BlockSandBox()
        {
            CardBegin("SandBox");
            // The bool becomes the literal text True or False; before the first press the line
            // ends after the colon because the field is still null.
            this.Button("IOS isSandboxEnv", () => { this.isSandboxEnv = PELTARONative.IOS_GetIsSandbox() ? "True" : "False"; this.IsDirty = true; });
            Text("Is Sandbox/TestFlight: " + isSandboxEnv, "p");
            CardEnd();
        }

        private void BlockPreorder()
        {
            // The whole receipt card is drawn only on iPhone players; on other platforms this
            // block draws nothing.
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                CardBegin("AppReceipt");
                Button("IOS AppReceipt", () =>
                {
                    PELTARONative.GetPreorderStatus((result) =>
                    {
                        // The callback serializes either the returned data or the error with
                        // Newtonsoft.Json, so the text area holds JSON in both cases.
                        if (result.success)
                        {
                            appReceipt = Newtonsoft.Json.JsonConvert.SerializeObject(result.data);
                        }
                        else
                        {
                            appReceipt = Newtonsoft.Json.JsonConvert.SerializeObject(result.error);
                        }
                        IsDirty = true;
                    });
                });
                FormTextArea("Receipt:", appReceipt, 5);
                this.DrawUIResult(preOrderStatus, "PreOrder Status:");
                CardEnd();
            }
        }

        private void BlockToast()
        {
            CardBegin("Toast");
            Input("Toast Title", m_toastTitle, (string val) =>
            {
                m_toastTitle = val;
            });
            Input("Toast Message", m_toastMessage, (string val) =>
            {
                m_toastMessage = val;
            });
            Button("Show Toast",() =>
            {
                PELTARONative.ShowToast(m_toastTitle, m_toastMessage);
            });
            CardEnd();
        }

        private void BlockAndoridToast()
        {
            // Drawn only when the runtime platform is Android.
            if (Application.platform == RuntimePlatform.Android)
            {
                CardBegin("Android Toast");
                Input("Toast Value", toastStringToShow, (string val) =>
                {
                    toastStringToShow = val;
                });
                Button("Show Android Toast", () =>
                {
                    PELTARONative.Android_ShowAndroidToast(toastStringToShow, true);
                });
                CardEnd();
            }
        }
        private void BlockQuery()
        {
            CardBegin("URLQuery");
            this.Divider();
            Button("Get URLs", () =>
            {
                this.urlsRecords = PELTARONative.GetURLQueryRecords();
            });
            // A null record array and an empty one are both reported as No Results.
            if (urlsRecords == null || urlsRecords.Length == 0)
            {
                Text("No Results");
            }
            else
            {

                // Joins the records with newlines: for {"a","b","c"} the loop starts at index 1
                // and yields "a\nb\nc", with no trailing newline.
                string queryStringForDisplay = urlsRecords[0];
                for (int i = 1; i < urlsRecords.Length; i++)
                {
                    queryStringForDisplay += "\n" + urlsRecords[i];
                }
                Text("URL Records:\n" + queryStringForDisplay, "p");
            }
            Text("On URL Query Result: " + queryResult,"p");
            Divider();
            Input("Url to open", urlToOpen, (string val) => { urlToOpen = val; IsDirty = true; });
            // The answer is kept as a nullable bool so the result line and the button theme can
            // tell "not checked yet" apart from "cannot open".
            Button("Check Url", () => { checkURLResult = PELTARONative.CanOpenURL(urlToOpen); IsDirty = true; });

            if (checkURLResult != null)
            {
                Text((bool)checkURLResult ? "Can Open" : "Can not open" , "p");
            }
            // The theme is primary only after a check returned true; null or false both give the
            // warning theme. The button opens the URL either way.
            Button("Open Url", (checkURLResult == true) ? UIButtonTheme.primary : UIButtonTheme.warning, () => 
            {
                // A fixed one-entry dictionary (TestKey to value) is passed along with the URL.
                Dictionary<string, string> test = new Dictionary<string, string>();
                test.Add("TestKey", "value");
                PELTARONative.OpenURL(urlToOpen, test); 

            });

            CardEnd();
        }

        /// <summary>
        /// Handler for PELTARONative.OnURLQuery; keeps only the latest URL and asks for a redraw.
        /// </summary>
        private void OnURLQuery(string url)
        {
            this.queryResult = url;
            IsDirty = true;
        }

        private void BlockAndroidRotationLock()
        {
            CardBegin("AndroidRotationLock");
            Button("GetRotationLock", () =>
            {
                // Nulled first: if the native call throws, the field stays null instead of keeping
                // the previous status.
                m_androidRotaionLockResult = null;
                m_androidRotaionLockResult = PELTARONative.Android_GetRotationLockStatus();
            });

            DrawUIResult(m_androidRotaionLockResult, "Android Rotation Lock");

            Button("Apply", () =>
            {
                // Apply acts only on a stored, successful status: data true locks the screen to
                // portrait and false allows auto-rotation; a missing or failed status leaves the
                // orientation unchanged.
                if(m_androidRotaionLockResult == null)
                {
                    return;
                }
                if(m_androidRotaionLockResult.success)
                {
                    if(m_androidRotaionLockResult.data)
                    {
                        Screen.orientation = ScreenOrientation.Portrait;
                        return;
                    }
                    Screen.orientation = ScreenOrientation.AutoRotation;
                }
            });

            CardEnd();
        }

        private void BlockIOSStoreViewController()
        {
            CardBegin("iOS Store Product View Controller");
            Input("AppID", m_appID, (string appID) =>
            {
                m_appID = appID;
            });
            this.Button("Present App Store View Controller",UIButtonTheme.primary, () =>
            {
                PELTARONative.IOS_PresentInAppStoreView(m_appID, (result) =>
                {
                    // The callback's result is stored as text, and the label below reads it on
                    // later draws.
                    m_VCresult = result.ToString();
                });
            });
            Text("The result of presenting AppStore view controller: " + m_VCresult);
            CardEnd();
        }

        private void BlockGetPasteBoardString()
        {
            CardBegin("获取剪贴板内字符串");
            Button("Get String in Paste Board", UIButtonTheme.primary, () =>
            {
                m_pasteBoardString = PELTARONative.GetPasteBoardString();
            });
            Text("String content in Paste Board: " + m_pasteBoardString);
            CardEnd();
        }

        private void BlockTestCrash()
        {
            CardBegin("Crash Test");
            Button("Crash", () =>
            {
                PELTARONative.StartToCrash();
            });
            CardEnd();
        }

        private void BlockSimulator()
        {
            // The card is drawn only when PELTARONative reports native Android support.
            if(PELTARONative.NativeSupportedAndroid)
            {
                CardBegin("Simulator");
                Button("Check simulator:" + m_isSimulatorResult, () =>
                {
                    m_isSimulatorResult = PELTARONative.Android_GetIsSimulator().ToString();
                    IsDirty = true;
                });
                CardEnd();
            }
            
        }

        private void BlockJailBroken()
        {
            // The card is drawn only when native iOS support is reported; it holds three separate
            // checks, each stored in its own field.
            if(PELTARONative.NativeSupportedIOS)
            {
                CardBegin("JailBrokenCheck");
                Button("Check Umeng DeviceData", () =>
                {
                    m_umengDeviceDataResault = PELTARONative.IOS_GetUmengDeviceCheck();
                    IsDirty = true;
                });
                DrawUIResult(m_umengDeviceDataResault, "Umeng device check");
                Button("Check PELTARONative jailbroken",()=>
                {
                    m_cisnativeJailbrokentCheck = PELTARONative.IOS_IsDeviceJailbroken();
                    IsDirty = true;
                });
                DrawUIResult(m_cisnativeJailbrokentCheck, "IOS_IsDeviceJailbroken");

                Button("Check Anti", () => 
                {
                    m_code = PELTARONative.IOS_AntiCheck();
                    IsDirty = true;
                });
                Text("CheckAnti: " + m_code);
                CardEnd();
            }
        }

        private void BlockGetVersionCode()
        {
            CardBegin("VersionCode");
            Button("GetVersionCode", () => 
            {
                versionCode = PELTARONative.GetVersionCode();
                IsDirty = true;
            });

            Text("VersionCode: " + versionCode);


            CardEnd();
        }

        private void BlockUDIDAndAccountID()
        {
            CardBegin("UDID and AccountID");
            Button("Get UDID", () =>
            {

                // The UDID and the account id are read from native shared preferences under the
                // keys native.udid and native.accountid.
                UDID = PELTARONative.GetSharedPref("native.udid");
                IsDirty = true;
            });

            Button("Get AccountID", () =>
            {
          
                accountID = PELTARONative.GetSharedPref("native.accountid");
                IsDirty = true;
            });

            Text("UDID: " + UDID);

            Text("AccountID: " + accountID);

            CardEnd();
        }

        private void BlockGetServerTime()
        {
            // Init is called on every draw of this block, before its card, so the NTP service has
            // been initialised by the time the button can be pressed.
            CISNTPService.instance.Init();


           CardBegin("BlockGetServerTime");
            Button("GetServertime", () => 
            {
                
                // On success the millisecond value is logged and formatted; on failure ts holds a
                // fixed failure message instead.
                if(CISNTPService.instance.GetServerTime_MS(out long time))
                {
                    Debug.Log(time);
                    // The value is read as Unix epoch milliseconds and shown in local time.
                    System.DateTime dateTime = System.DateTimeOffset.FromUnixTimeMilliseconds(time).LocalDateTime;
                    ts = dateTime.ToString();
                    return;
                }
                else
                {
                    ts = "GetServertime Failed";
                }
            });

            // No change handler is passed, so ts changes only through the button.
            Input("Gurrent Time", ts);
     
           CardEnd();
        }

        private void BlockCurrencyTool()
        {
            CardBegin("CurrencyTool");
            Button("初始化", () =>
            {
                // Init runs before CurrencyData is encoded, so the text area shows the data as it
                // stands after initialisation.
                PELTARO.Service.CurrencyTool.Init();
                m_curarencyData = JsonHelper.jsonEncode(PELTARO.Service.CurrencyTool.CurrencyData);
            });
            FormTextArea("Data", m_curarencyData);
            CardEnd();
        }
        private void BlockSystemTimeChange()
        {
            CardBegin("SystemTimeChange CallBack");
            Button("Regist", () =>
            {
                Debug.Log("Regist TimeChangeEvent");
                // Each press adds another subscription; after two presses, one native event runs
                // EventOnSystemTimeChange twice.
                PELTARONative.EventOnSystemTimeChange += EventOnSystemTimeChange;
            });
            Text("系统时间改动回调： " + systemTimeChangeType);
            CardEnd();
        }

        private void EventOnSystemTimeChange(bool type)
        {
            Debug.Log($"EventOnSystemTimeChange Invoked with value: {type}");
            // True maps to TIMEZONE_CHANGED and false maps to TIME_SET.
            systemTimeChangeType = type ? "TIMEZONE_CHANGED" : "TIME_SET";
            IsDirty = true;
        }
    }
}
