/*
 * Drives a developer page for trying SMS verification login by hand. The init button sets up the
 * login manager and the SMS SDK. Form inputs collect the verify type, zone, phone and code, and
 * buttons send pre-verification and verification requests whose callbacks store the result and
 * append JSON to a shared output buffer. Submitting the code turns the stored verification result
 * into login data and calls Login. The login callback keeps the returned data, which the SMS login
 * button then passes to SignIn, so the expected order is init, request, submit code, then SMS
 * login.
 */
using System.Collections;
using System.Text;

namespace PELTARO.Samples
{
    /// <summary>
    /// 短信验证码 SDK 管理
    /// </summary>
    [DevTool.DevTooUI("【SMS】短信", "SMS")]
    public class DevSampleSMS : DevTool.DevToolUIPage
    {


        CISSMSVerifyType m_verifyType = CISSMSVerifyType.PhoneNumber;
        string m_zone;
        string m_phone;
        string m_template = "phone_veriy";
        /// <summary>
        /// Extra parameters sent with every verification request; Init adds the app_name entry.
        /// </summary>
        Hashtable m_extra = new Hashtable();
        SMSSDKEnum selectedSDK;

        /// <summary>
        /// Static, so the typed code is shared by every instance of this page and outlives any one
        /// of them.
        /// </summary>
        static string m_smscode;
        StringBuilder m_outputStrs = new StringBuilder();
        APIResult<CISSMS_PreVerificationResult> m_preverify_result;
        APIResult<CISSMSVerificationResult> m_result;

        /// <summary>
        /// Set only by the first page whose Init runs; later instances leave it pointing at the
        /// first.
        /// </summary>
        public static DevSampleSMS instance;
        private Hashtable m_login_token;
        /// <summary>
        /// Holds whatever data the Login callback delivered, success or failure; the SMS login
        /// button hands it to SignIn.
        /// </summary>
        private Hashtable m_sigin_token;

        /// <summary>
        /// Removes itself first, so each subscription made in Login handles a single result.
        /// </summary>
        private void Instance_OnLogin(int code, string info, Hashtable data = null)
        {
            LoginManager.instance.OnLogin -= Instance_OnLogin;
            m_sigin_token = data;

            if (code == 0)
            {
                // The as cast gives null rather than throwing when the token entry is not a
                // string.
                string token = data["token"] as string;
                m_outputStrs.Append("SDKToken:  " + token + "\n");
            }
            else
            {
                string res = string.Format("[Login]{0} {1} - {2}", code, info,
                    Newtonsoft.Json.JsonConvert.SerializeObject(data));
                m_outputStrs.Append(res + "\n");
            }
        }

        private void Instance_OnSignin(int code, string info, Hashtable data = null)
        {
            LoginManager.instance.OnSignin -= Instance_OnSignin;

            // Built for both outcomes but only written out on failure.
            string msg = string.Format("{0} {1} - {2}", code, info, JsonHelper.jsonEncode(data));

            if (code == 0)
            {
                // On success the service layer is initialised with the signed-in account and the
                // current client session.
                ServiceHelper.Init(LoginManager.instance.AccountID, ClientAPI.SESSION, null, null, "", null, true);
                m_outputStrs.Append("AccountID:  " + LoginManager.instance.AccountID + "\n");
            }
            else
            {
                m_outputStrs.Append(msg + "\n");
            }
            IsDirty = true;
        }

        /// <summary>
        /// Registers the singleton only once, so a second page never replaces it.
        /// </summary>
        protected override void Init()
        {
            if (instance == null)
                instance = this;
            m_extra.Add("app_name", "CIS框架测试");

        }




        /// <summary>
        /// The device ID is set after SDK initialisation on the login manager.
        /// </summary>
        void LoginManagerInit() {
            LoginManager.instance.InitWithSDK();
            LoginManager.instance.SetDeviceID(DeviceID.GetDeviceID());
        }

        void SMSManagerInit() {

            // Saved zone, phone and template are only restored once the SMS SDK reports back; a
            // never-saved template key keeps the current template.
            CISSMS.Init((sdkenum, success, extra) =>
            {
                m_zone = UnityEngine.PlayerPrefs.GetString("com.peltaro.smssample.zone");
                m_phone = UnityEngine.PlayerPrefs.GetString("com.peltaro.smssample.phone");
                m_template = UnityEngine.PlayerPrefs.GetString("com.peltaro.smssample.template", m_template);
                m_outputStrs.Append(sdkenum.ToString() + "\n");
                IsDirty = true;
            });

        }

        bool selectSDKAndTemplateMode = false;
        /// <summary>
        /// The parameter shadows the field of the same name; OnGUI passes the field in.
        /// </summary>
        void DrawSMS(bool selectSDKAndTemplateMode)
        {

            FormSelect<CISSMSVerifyType>("验证方式", (val) =>
            {
                m_verifyType = val;
                IsDirty = true;
            });

            // Zone and phone are saved on every edit, so the next SMS init restores them.
            Input("区号", m_zone, (val) =>
            {
                m_zone = val;
                UnityEngine.PlayerPrefs.SetString("com.peltaro.smssample.zone", val);
                IsDirty = true;
            });
            Input("手机号码", m_phone, (val) =>
            {
                m_phone = val;
                UnityEngine.PlayerPrefs.SetString("com.peltaro.smssample.phone", val);
                IsDirty = true;
            });

            // Advanced mode lets the tester pick the SDK and template explicitly.
            if (selectSDKAndTemplateMode) {
                FormSelect<SMSSDKEnum>("选择SDK" + selectedSDK.ToString(), (v) =>
                {
                    selectedSDK = v;
                    IsDirty = true;
                });
                Input("模版编号", m_template, (val) =>
                {
                    m_template = val;
                    UnityEngine.PlayerPrefs.SetString("com.peltaro.smssample.template", val);
                    IsDirty = true;
                });
            }
            
            // The code is neither persisted nor triggers a redraw; it is only read when the code
            // is submitted.
            Input("验证码", m_smscode, (v) =>
            {
                m_smscode = v;
            });

            // Prints the cached country codes at once, then the refreshed list when the callback
            // returns; the first append adds no newline.
            Button("拉取国家码",()=> {
                m_outputStrs.Append(JsonHelper.jsonEncode( CISSMS.GetSMSCountryCodes()));
                CISSMS.RefreshSMSCountryCode((result) =>
                {
                    m_outputStrs.Append(JsonHelper.jsonEncode(result));
                    IsDirty = true;
                });
            });

            if (selectSDKAndTemplateMode) {
                // Pre-verification is offered only for the phone-number verify type.
                if (m_verifyType == CISSMSVerifyType.PhoneNumber)
                {
                    Button("指定SDK发送预验证请求" + m_verifyType, () =>
                    {

                        CISSMS.RequestPreVerification((result) =>
                        {
                            m_preverify_result = result;
                            m_outputStrs.Append(JsonHelper.jsonEncode(result) + "\n");
                            IsDirty = true;
                        }, selectedSDK);
                    });
                }
                Button("指定SDK发送模版请求" + m_verifyType, () =>
                {

                    // This overload passes the chosen SDK and template; the default-mode call
                    // below omits both.
                    CISSMS.RequestVerification(m_verifyType, selectedSDK, m_zone, m_phone,
                        m_template, m_extra, (result) =>
                    {
                        m_result = result;
                        m_outputStrs.Append(JsonHelper.jsonEncode(result) + "\n");
                        IsDirty = true;
                    });
                });
            }
            else
            {
                if (m_verifyType == CISSMSVerifyType.PhoneNumber)
                {
                    Button("发送预验证请求" + m_verifyType, () =>
                    {

                        CISSMS.RequestPreVerification((result) =>
                        {
                            m_preverify_result = result;
                            m_outputStrs.Append(JsonHelper.jsonEncode(result) + "\n");
                            IsDirty = true;
                        });
                    });
                }
                Button("发送请求" + m_verifyType, () =>
                {

                    CISSMS.RequestVerification(m_verifyType, m_zone, m_phone,
                        m_extra, (result) =>
                    {
                        m_result = result;
                        m_outputStrs.Append(JsonHelper.jsonEncode(result) + "\n");
                        IsDirty = true;
                    });
                });
            }


        }

        bool is_m_result_success;

        void SetAPIResultSuccess() {
            // Uses APIResult's explicit conversion to bool to decide whether a verification result
            // counts as successful.
            is_m_result_success = (bool)m_result; 
        }

        /// <summary>
        /// For the phone-number type, the typed code is written into the result's token before
        /// GetLoginData reads that data; other types keep the token as returned.
        /// </summary>
        void SubmitSMSCode()
        {   
            if (m_verifyType == CISSMSVerifyType.PhoneNumber)
            {
                m_result.data.token = m_smscode;
            }
        }

        void GetLoginData()
        {
            m_login_token = CISSMS.GetLoginData(m_result.data);
        }

        void Login()
        {
            // Subscribing before the call means a result reported during Login itself is still
            // caught.
            LoginManager.instance.OnLogin += Instance_OnLogin;
            LoginManager.instance.Login(LoginSDKEnum.SMSLoginSDKInfo,m_login_token);
        }

        void Signin()
        {
            LoginManager.instance.OnSignin += Instance_OnSignin;
            LoginManager.instance.SignIn(LoginSDKEnum.SMSLoginSDKInfo, m_sigin_token);
        }

        bool isInited = false;
        public override void OnGUI()
        {

            // The button turns red after the first press but can be pressed again.
            Button("初始化", isInited ? DevTool.UIButtonTheme.Red : DevTool.UIButtonTheme.Default, () =>
            {
                LoginManagerInit();
                SMSManagerInit();
                isInited = IsDirty = true;
            });

            Divider();

            DrawSMS(selectSDKAndTemplateMode);

            Button("提交验证码", () =>
            {
                // Submitting runs success check, code injection, login-data conversion and login
                // in that order, each depending on the previous step's state.
                SetAPIResultSuccess();
                if (is_m_result_success) {
                    SubmitSMSCode();

                    GetLoginData();

                    Login();
                }
                else
                {
                    // Printed when no successful verification result has been stored yet.
                    m_outputStrs.Append("先整一个正确的回调来\n");
                }
                IsDirty = true;
            });

            Button("短信登录", () =>
            {
                Signin();
            });


            Divider();
            // Replaces the buffer rather than clearing it; no redraw is requested, so the text
            // area updates on the next draw.
            Button("Clear", () =>
            {
                m_outputStrs = new StringBuilder();
            });
            DrawUIResult_m_result();


            FormTextArea("输出", m_outputStrs.ToString());

            
            Divider();

            // Toggles advanced mode, which changes which inputs and request buttons DrawSMS shows
            // on the next draw.
            Button("More Settigs", selectSDKAndTemplateMode ? DevTool.UIButtonTheme.Red : DevTool.UIButtonTheme.Default, () =>
            {
                selectSDKAndTemplateMode = !selectSDKAndTemplateMode;
            });

        }

        /// <summary>
        /// Draws both stored results; either may still be unset if its request has not returned.
        /// </summary>
        void DrawUIResult_m_result()
        {
            DrawUIResult(m_preverify_result, "预验证结果");
            DrawUIResult(m_result, "验证结果");
        }
    }
}
