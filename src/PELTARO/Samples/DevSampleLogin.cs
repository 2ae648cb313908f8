/*
 * An in-game developer page for trying out the login module by hand. Until one of two init buttons
 * runs, it draws nothing else. After that, InitSDK fills the SDK selector and attaches the
 * LoginManager event handlers, and each OnGUI pass draws the status, activation-code, SDK-action
 * and output cards. Buttons start Login, SignIn, Bind and Logout calls on LoginManager.instance.
 * The results arrive in the Instance_* handlers, which keep the last token table in m_token and
 * any transtoken in m_transtoken, and append lines to the output box through OutPut. Later SignIn,
 * Bind and activation-code buttons send m_token, so a login callback has to fill it before those
 * buttons have anything to submit.
 */
using PELTARO.DevTool;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PELTARO.Samples
{

    /// <summary>
    /// The attribute gives the page a display title and the key "login". The card, button and input
    /// helpers called below are what draw the page.
    /// </summary>
    [DevTooUI("账号登录", "login")]
    public class DevSampleLogin : DevToolUIPage {

        /// <summary>
        /// Stays false until an init button runs. While it is false, OnGUI draws only the two init
        /// buttons, and the flag keeps InitSDK from being started twice through the UI.
        /// </summary>
        bool m_inited = false;

        /// <summary>
        /// JSON text of LoginManager's login data. It stays null until the Refresh button is
        /// pressed and is not updated on its own after a sign-in.
        /// </summary>
        string m_loginData;

        /// <summary>
        /// Maps each SDK enum to the method that draws its own panel, and CardSDKs looks up the
        /// selected SDK here. The dictionary already exists at this point because its field
        /// initializer runs at construction. Dictionary.Add throws on a repeated key, so this
        /// mapping is built once per instance.
        /// </summary>
        protected override void Init()
        {
            m_sdkUIFunctions.Add(LoginSDKEnum.DeviceLoginSDKInfo, SDKUI_DeviceLogin);
            m_sdkUIFunctions.Add(LoginSDKEnum.WeChatLoginSDKInfo, SDKUI_WeChat);
            m_sdkUIFunctions.Add(LoginSDKEnum.YsdkLoginSDKInfo, SDKUI_YSDK);
            m_sdkUIFunctions.Add(LoginSDKEnum.UCOLLoginSDKInfo, SDKUI_UCOL);
            m_sdkUIFunctions.Add(LoginSDKEnum.FacebookLoginSDKInfo, SDKUI_Facebook);
            m_sdkUIFunctions.Add(LoginSDKEnum.MsdkLoginSDKInfo, SDKUI_MSDK);
            m_sdkUIFunctions.Add(LoginSDKEnum.UsernameLoginSDKInfo, SDKUI_SignUp);
            m_sdkUIFunctions.Add(LoginSDKEnum.XiaoMiLoginSDKInfo, SDKUI_XiaoMi);
            m_sdkUIFunctions.Add(LoginSDKEnum.HuaWeiLoginSDKInfo, SDKUI_HuaWei);
        }



        /// <summary>
        /// Toggled by the user_friends button. When true, the generic Login call sends a
        /// "permission" entry holding a one-element string array.
        /// </summary>
        bool m_permission_user_friends = false;

        /// <summary>
        /// SDKs that can be selected but have no entry here get no SDK-specific card.
        /// </summary>
        Dictionary<LoginSDKEnum, Action> m_sdkUIFunctions = new Dictionary<LoginSDKEnum, Action>();

        /// <summary>
        /// Name and ID number typed into the real-name card. m_isIdVerfied is the text shown on the
        /// check button: "none" before the first check, then a bool string or a reason.
        /// m_fcm_result is null before a submission and while one is pending.
        /// </summary>
        string m_fcm_name;
        string m_fcm_id;
        string m_isIdVerfied = "none";
        APIResult<int> m_fcm_result;

        /// <summary>
        /// Used in two places: the "use" button writes it into m_token, and the transtoken sign-in
        /// sends it as "regcode" when it is non-empty.
        /// </summary>
        string m_regCode;




        /// <summary>
        /// Filled from the sign-up inputs. The username login button reuses the same pair as
        /// "userid" and "token", so an account just registered can be logged in right away.
        /// </summary>
        string m_user;
        string m_pwd;
        APIResult<Hashtable> m_signupResult;



        /// <summary>
        /// Every OutPut call prepends a newline, so the text starts with an empty line and grows
        /// without limit.
        /// </summary>
        string m_outputStrs = "";



        /// <summary>
        /// Only a starting value. InitSDK replaces it with the first active SDK it finds.
        /// </summary>
        LoginSDKEnum m_selectedLoginSDK = LoginSDKEnum.DeviceLoginSDKInfo;
        /// <summary>
        /// m_sdkEnumDict feeds the selector, with the SDK name as both label and value.
        /// m_sdkEnumMap turns the chosen name back into its enum. Both are keyed by SDKInfo.Name,
        /// so Add throws if two active SDKs share a name.
        /// </summary>
        Dictionary<String, String> m_sdkEnumDict = new Dictionary<string, string>();
        Dictionary<String, LoginSDKEnum> m_sdkEnumMap = new Dictionary<string, LoginSDKEnum>();

        public override void OnGUI()
        {
            if(!m_inited)
            {
                // The two init buttons differ only in whether InitSDK sends the "noncisac" flag to
                // InitWithSDK.
                Button("初始化登录模块", UIButtonTheme.primary, () => 
                {
                    InitSDK();
                    IsDirty = true;
                    m_inited = true;
                });
                Button("初始化登录模块[NonCISAC]", UIButtonTheme.primary, () => 
                {
                    InitSDK(true);
                    IsDirty = true;
                    m_inited = true;
                });
                // Returning here means no card reads LoginManager state before InitWithSDK has
                // run.
                return;
            }
            CardBasis();
            CardRegCode();
            CardSDKs();
            CardOutputs();
        }

        void CardBasis()
        {
            CardBegin("登录状态");
            // These inputs have no change callback, so they only show the current account ID,
            // session and device ID; any edits are not kept.
            Input("账号Id", LoginManager.instance.AccountID);
            Input("账号Token", ClientAPI.SESSION);
            Input("DeviceId", DeviceID.GetDeviceID());
            Button("Refresh", () => 
            {
                m_loginData = JsonHelper.jsonEncode(LoginManager.instance.GetLoginData());
            });
            FormTextArea("LoginData", m_loginData);
            Divider();
            // m_tokenStr is the JSON of whatever SetLoginToken last stored. m_transtoken comes
            // only from a failed SignIn or from a Bind callback that carries one.
            FormTextArea("Tokens", m_tokenStr);
            Text($"TransToken: {m_transtoken}");
            CardEnd();
        }

        void CardSDKs()
        {
            // The selector hands back the chosen name, and OnSDKEnumSelect maps it to the enum
            // that every button below uses.
            FormSelect("SDK", m_sdkEnumDict, (sdkenum) =>
            {
                OnSDKEnumSelect(sdkenum);
                IsDirty = true;
            });
            Text($"当前选择的SDK: {m_selectedLoginSDK}");
            CardBegin("SDK通用");

            Text("OAuth Scheme");
            Button("user_friends", m_permission_user_friends ? UIButtonTheme.primary : UIButtonTheme.info, () =>
           {
               m_permission_user_friends = !m_permission_user_friends;
               IsDirty = true;
           });

            Divider();
            // Instance_OnLogin is subscribed just before Login so the reply is caught. The handler
            // removes itself when it runs. data stays null unless the user_friends toggle is on.
            Button($"SDK登录Login {m_selectedLoginSDK}", UIButtonTheme.primary, () =>
            {
                LoginManager.instance.OnLogin += Instance_OnLogin;
                Hashtable data = null;
                if (m_permission_user_friends)
                {
                    data = new Hashtable();
                    data.Add("permission", new string[] { "user_friends" });
                }
                LoginManager.instance.Login(m_selectedLoginSDK, data);
                IsDirty = true;
            });
            Button($"SDK登录Signin {m_selectedLoginSDK}", UIButtonTheme.primary, () =>
            {
                Debug.Log("sign in:" + m_selectedLoginSDK);
                // Sends m_token, which is null until a login or account-change callback has stored
                // a table.
                LoginManager.instance.SignIn(m_selectedLoginSDK, m_token);
                IsDirty = true;
            });
            // Uses the SignIn overload that takes the transtoken string. The extra table is built
            // only when a non-empty activation code exists; otherwise null is sent.
            Button($"Transtoken登录", () =>
            {
                Hashtable addData = null;
                if (!string.IsNullOrEmpty(m_regCode))
                {
                    addData = new Hashtable();
                    addData.Add("regcode", m_regCode);
                }
                LoginManager.instance.SignIn(m_transtoken, addData);
            });
            // The first logout button takes no SDK argument; the second passes the selected SDK.
            Button($"退出", UIButtonTheme.primary, () =>
            {
                LoginManager.instance.Logout();
                IsDirty = true;
            });
            Button($"退出{m_selectedLoginSDK}", UIButtonTheme.primary, () =>
            {
                LoginManager.instance.Logout(m_selectedLoginSDK);
                IsDirty = true;
            });
            Button($"Service Helper Init", UIButtonTheme.primary, () =>
            {
                // Same arguments as the call made in Instance_OnSignin on success, so the service
                // layer can be set up again by hand after a sign-in.
                ServiceHelper.Init(LoginManager.instance.AccountID, ClientAPI.SESSION, null, null, "", null, true);
            });

            CardEnd();

            CardFCM();

            // For example, selecting an SDK that Init did not map shows the generic cards only.
            if(m_sdkUIFunctions.ContainsKey(m_selectedLoginSDK))
            {
                var method = m_sdkUIFunctions[m_selectedLoginSDK];
                CardBegin($"SDK页面 {m_selectedLoginSDK}");
                method();
                CardEnd();
            }
        }

        void CardRegCode()
        {
            CardBegin("激活码");
            // The change callback writes the typed value back, so the code survives between draws.
            Input("激活码", m_regCode, (val) => { m_regCode = val; });
            Text("Code：" + m_regCode);
            Button("使用", () => 
            {
                // Does nothing until a login callback has stored m_token. An empty code removes
                // the "regcode" key; any other code adds it or overwrites it. This changes the
                // same table object the callback gave, and SetLoginToken then re-serializes it so
                // the Tokens area shows the change.
                if (m_token != null)
                {
                    if (string.IsNullOrEmpty(m_regCode))
                    {
                        if (m_token.ContainsKey("regcode"))
                        {
                            m_token.Remove("regcode");
                        }
                    }
                    else
                    {
                        m_token["regcode"] = m_regCode;
                    }
                    SetLoginToken(m_token);
                }
            });
            CardEnd();
        }

        void CardFCM()
        {
            CardBegin("实名认证");
            FormInput("姓名", m_fcm_name, UIInputType.text, (val) =>
            {
                m_fcm_name = val;
            });
            FormInput("身份证", m_fcm_id, UIInputType.text, (val) => {
                m_fcm_id = val;
            });
            Button("检查是否实名:" + m_isIdVerfied, () =>
            {
                // The check gives one of three texts: "not signin" when nobody is signed in, "data
                // null" when the login data or its fcm part is missing, or else the isIDValid
                // value as a string.
                if (LoginManager.instance.IsLogined())
                {
                   var data = LoginManager.instance.GetLoginData();
                   if (data == null || data.fcm == null)
                   {
                        m_isIdVerfied = "data null";
                   }
                   else
                   {
                        m_isIdVerfied = data.fcm.isIDValid.ToString();
                   }
                } else
                {
                   m_isIdVerfied = "not signin";
                }                
            });
            Button("提交验证", () =>
            {
                // Clearing the result first means the result area shows nothing old while the new
                // request is pending.
                m_fcm_result = null;
                LoginManager.instance.VerifyUserIdentity(m_fcm_name, m_fcm_id, (result) =>
                {
                    IsDirty = true;
                    m_fcm_result = result;
                });
            });
            DrawUIResult(m_fcm_result, "实名认证结果");

            CardEnd();
        }

        void CardOutputs()
        {
            FormTextArea("输出", m_outputStrs, 5);
        }






        /// <summary>
        /// 选中 sdk 的回调
        /// </summary>
        /// <param name="sdk"></param>
        void OnSDKEnumSelect(string sdk)
        {
            // The indexer throws KeyNotFoundException for a name not in the map. The selector only
            // offers names that InitSDK added, so this lookup matches.
            var sdkenum = m_sdkEnumMap[sdk];
            m_selectedLoginSDK = sdkenum;
        }

        #region sdk specific pages
        void SDKUI_DeviceLogin()
        {
            // Device login goes straight to SignIn with a fixed META entry and no Login step
            // before it.
            Button("Device登录", UIButtonTheme.primary, () =>
            {
                Hashtable param = new Hashtable() {
                    {"META", "test" }
                };
                LoginManager.instance.SignIn(LoginSDKEnum.DeviceLoginSDKInfo, param);
                IsDirty = true;
            });
        }
        void SDKUI_YSDK()
        {
            // The enum selected at draw time is captured into the button callbacks below.
            var sdkenum = m_selectedLoginSDK;
            Button($"拉起 YSDK QQ{sdkenum}", () =>
            {
                LoginManager.instance.OnLogin += Instance_OnLogin;
                Hashtable data = new Hashtable();

                // "ysdk_platform" chooses which app the Login call brings up: "qq" here and
                // "wechat" in the next button.
                data.Add("ysdk_platform", "qq");

                LoginManager.instance.Login(sdkenum, data);
            });
            Button($"拉起 YSDK WECHAT{sdkenum}", () =>
            {
                LoginManager.instance.OnLogin += Instance_OnLogin;
                Hashtable data = new Hashtable();

                data.Add("ysdk_platform", "wechat");

                LoginManager.instance.Login(sdkenum, data);
            });
            Button("是否安装微信", () =>
            {
                OutPut("Is wechat isntalled: " + YsdkLoginSDKInfo.IsWechatInstalled());
            });
            Button("是否安装QQ", () =>
            {
                OutPut("Is QQ isntalled: " + YsdkLoginSDKInfo.IsQQInstalled());
            });
            Button("当前登录平台", () =>
            {
                OutPut("Current Platform: " + YsdkLoginSDKInfo.GetCurrentLoginedPlatform());
            });
            Button("获取用户信息", () =>
            {
                OutPut("ExtraData: " + JsonHelper.jsonEncode(LoginManager.instance.SDKgetExtraData(LoginSDKEnum.YsdkLoginSDKInfo)));
            });

        }

        void SDKUI_SignUp()
        {
            FormInput("用户名", m_user, UIInputType.text, (val) =>
            {
                m_user = val;
            });
            FormInput("密码", m_pwd, UIInputType.text, (val) => {
                m_pwd = val;
            });
            Button("注册", () =>
            {
                // The result is reset before the request so that a pending sign-up shows no old
                // outcome.
                m_signupResult = null;
                LoginManager.instance.Signup(m_user, m_pwd, (result) =>
                {
                    m_signupResult = result;
                    IsDirty = true;
                });
            });
            DrawUIResult(m_signupResult, "注册结果");

            Divider();

            Button("拉起用户登录", () =>
            {
                LoginManager.instance.OnLogin += Instance_OnLogin;
                Hashtable table = new Hashtable();
                table.Add("userid", m_user);
                table.Add("token", m_pwd);
                LoginManager.instance.Login(LoginSDKEnum.UsernameLoginSDKInfo, table);
            });
        }

        /// <summary>
        /// The intended order is Login first, which fills m_token through Instance_OnLogin, then
        /// SignIn or Bind with that token.
        /// </summary>
        void SDKUI_Facebook()
        {
            Button($"拉起Facebook", () =>
            {
                LoginManager.instance.OnLogin += Instance_OnLogin;
                LoginManager.instance.Login(LoginSDKEnum.FacebookLoginSDKInfo);
            });
            Button($"Facebook账号登录", () =>
            {
                LoginManager.instance.SignIn(LoginSDKEnum.FacebookLoginSDKInfo, m_token);
            });
            Button($"Facebook账号绑定", () =>
            {
                Debug.Log("facebook bind:" + m_token);
                LoginManager.instance.Bind(LoginSDKEnum.FacebookLoginSDKInfo, m_token, false);
            });
        }

        /// <summary>
        /// A cached value shown on the button label. It is false until the button asks the SDK.
        /// </summary>
        bool m_wechatinstalled = false;
        void SDKUI_WeChat()
        {
            Button($"微信是否安装 {m_wechatinstalled}", () =>
            {
                m_wechatinstalled = WeChatLoginSDKInfo.IsWeChatInstalled();
                IsDirty = true;
            });
            Button("启动微信", () =>
            {
                WeChatLoginSDKInfo.OpenWeChatApp();
            });
        }


        #endregion


        //不要修改
        void InitSDK(bool nonCISAC = false)
        {
            // loginInfo is null for the normal init and holds {"noncisac": true} for the second
            // button.
            Hashtable loginInfo = null;
            if (nonCISAC) {
                loginInfo = new Hashtable();
                loginInfo.Add("noncisac", true);
            }
            LoginManager.instance.InitWithSDK(loginInfo);
            List<LoginSDKEnum> sdkEnums = LoginManager.instance.AllSDKEnum;

            bool defaultSelected = false;

            // Only non-null, active SDKs are listed, and the first such SDK becomes the default
            // selection. Example: with [A inactive, B active, C active], the selector shows B and
            // C and B is selected.
            foreach (var sdkEnum in sdkEnums)
            {
                LoginSDKInfo info = LoginManager.instance.GetSDKInfo(sdkEnum);
                if (info != null && info.IsActive)
                {
                    var str = info.Name;
                    m_sdkEnumDict.Add(str, str);
                    m_sdkEnumMap.Add(str, info.SdkEnum);

                    if (!defaultSelected)
                    {
                        m_selectedLoginSDK = info.SdkEnum;
                        defaultSelected = true;
                    }
                }
            }
            LoginManager.instance.SetDeviceID(DeviceID.GetDeviceID());

            // Each handler is removed before it is added, so running InitSDK again leaves one copy
            // of each attached instead of two.
            LoginManager.instance.OnSignin -= Instance_OnSignin;
            LoginManager.instance.OnBind -= Instance_OnBind;
            LoginManager.instance.OnTransfer -= Instance_OnTransfer;
            LoginManager.instance.OnSwitch -= Instance_OnSwitch;
            LoginManager.instance.OnUnBind -= Instance_OnUnBind;
            LoginManager.instance.OnSessionInvalid -= Instance_OnSessionInvalid;

            LoginManager.instance.OnSignin += Instance_OnSignin;
            LoginManager.instance.OnBind += Instance_OnBind;
            LoginManager.instance.OnTransfer += Instance_OnTransfer;
            LoginManager.instance.OnSwitch += Instance_OnSwitch;
            LoginManager.instance.OnUnBind += Instance_OnUnBind;
            LoginManager.instance.OnSessionInvalid += Instance_OnSessionInvalid;
            // These two are assigned with = instead of +=, so they replace any earlier callback
            // rather than adding to it.
            LoginManager.instance.OnSDKAccountChange = Instance_OnSDKAccountChange;
            LoginManager.instance.OnSDKLogout = Instance_OnSDKLogout;
        }




        void OutPut(string msg)
        {
            // Each message is appended after a newline, and IsDirty is set so the output area
            // shows the new text.
            m_outputStrs += "\n" + msg;
            IsDirty = true;
        }

        string m_tokenStr;
        string m_transtoken;
        Hashtable m_token;
        /// <summary>
        /// Keeps the table by reference and stores its JSON for the Tokens area. A null table is
        /// stored as-is.
        /// </summary>
        private void SetLoginToken(Hashtable tokens, string tokenstr = null)
        {
            m_token = tokens;
            m_tokenStr = JsonHelper.jsonEncode(tokens);
            IsDirty = true;
        }

        /// <summary>
        /// Logs every SDK-side logout. On a zero return code it also logs LoginManager out of that
        /// same SDK.
        /// </summary>
        private void Instance_OnSDKLogout(LoginSDKInfo sdkinfo, int retcode, Hashtable data)
        {
            OutPut($"[SDK]logout: {sdkinfo.SdkEnum}  ret:{retcode}");
            if(retcode == 0)
            {
                LoginManager.instance.Logout(sdkinfo.SdkEnum);
            }
        }

        private void Instance_OnSDKAccountChange(LoginSDKInfo sdkinfo, int retcode, Hashtable data)
        {
            OutPut($"[SDK]account change: {sdkinfo.SdkEnum}  ret: {retcode}");
            if (retcode == 0)
            {
                // "as string" gives null when "token" is missing or not a string. The whole data
                // table becomes m_token either way.
                string sdkTokenStr = data["token"] as string;
                SetLoginToken(data, sdkTokenStr);

                OutPut("SDKToken:  " + sdkTokenStr);
            }
        }



        /// <summary>
        /// Unbind and session-invalid events are only written to the Unity log, not to the page
        /// output.
        /// </summary>
        private void Instance_OnUnBind(int code, string info, Hashtable data = null)
        {
            Debug.Log($"[Unbind]{code} {info} {data}");
        }
        private void Instance_OnSessionInvalid(int code, string info, Hashtable data = null)
        {
            Debug.Log($"[Auto SessionStatus]{code} {info} {data}");
        }




        private void Instance_OnLogin(int code, string info, Hashtable data = null)
        {
            // The handler removes itself first, so each Login press gets a single callback.
            // m_token is replaced even on failure, possibly with null, so it always holds the
            // latest login reply.
            LoginManager.instance.OnLogin -= Instance_OnLogin;
            SetLoginToken(data);
            if (code == 0)
            {
                OutPut("LoginResult:  " + (data != null ? JsonHelper.jsonEncode(data) : "null"));
            }
            else
            {
                var msg = $"[Login]{code} {info} - {JsonHelper.jsonEncode(data)}";
                OutPut(msg);
            }
            
            IsDirty = true;
        }

        /// <summary>
        /// On success it logs the account ID, sets up ServiceHelper with that account and the
        /// current session, and shows a toast. On failure it keeps any "transtoken" from the reply
        /// for the Transtoken sign-in button.
        /// </summary>
        private void Instance_OnSignin(int code, string info, Hashtable data = null)
        {
            var msg = $"{code} {info} - {JsonHelper.jsonEncode(data)}";
            if (code == 0)
            {
                OutPut("AccountID:  " + LoginManager.instance.AccountID);
                ServiceHelper.Init(LoginManager.instance.AccountID, ClientAPI.SESSION, null, null, "", null, true);

                ActionToast("Sign成功", "accountId: " + LoginManager.instance.AccountID);
            }
            else
            {
                ActionToast("Sign失败", msg);
                OutPut(msg);

                if(data != null && data.ContainsKey("transtoken"))
                {
                    m_transtoken = data["transtoken"] as string;
                }
            }

            IsDirty = true;
        }

        private void Instance_OnBind(int code, string info, Hashtable data = null)
        {
            Debug.Log($"{code} {info} - {JsonHelper.jsonEncode(data)}");
            // A bind reply that carries a transtoken stores it for the Transtoken sign-in button;
            // other replies are only logged.
            if(data != null && data.ContainsKey("transtoken"))
            {
                m_transtoken = data["transtoken"] as string;
                OutPut("get transtoken: " + m_transtoken);
            }
        }

        private void Instance_OnTransfer(int code, string info, Hashtable data = null)
        {
            Debug.Log($"{code} {info} - {JsonHelper.jsonEncode(data)}");
        }

        private void Instance_OnSwitch(int code, string info, Hashtable data = null)
        {
            Debug.Log($"{code} {info} - {JsonHelper.jsonEncode(data)}");
        }


        #region MSDK specific
        private void SDKUI_MSDK()
        {
            // "msdk_platform" selects the login channel: "qq", "wx" or "guest".
            Button("Login MSDK QQ", () =>
            {
                LoginManager.instance.OnLogin += Instance_OnLogin;
                Hashtable data = new Hashtable();

                data.Add("msdk_platform", "qq");

                LoginManager.instance.Login(m_selectedLoginSDK, data);
            });
            Button("Login MSDK WeChat", () =>
            {
                LoginManager.instance.OnLogin += Instance_OnLogin;
                Hashtable data = new Hashtable();

                data.Add("msdk_platform", "wx");

                LoginManager.instance.Login(m_selectedLoginSDK, data);
            });
            Button("Login MSDK Guest", () =>
            {
                LoginManager.instance.OnLogin += Instance_OnLogin;
                Hashtable data = new Hashtable();

                data.Add("msdk_platform", "guest");

                LoginManager.instance.Login(m_selectedLoginSDK, data);
            });

            Button("SignIn MSDK", () =>
            {
                Debug.Log("SignIn MSDK: " + m_selectedLoginSDK);
                LoginManager.instance.SignIn(m_selectedLoginSDK, m_token);
            });

            Button("QueryMyUserInfo by QQ", () =>
            {
                PELTARO.SDK.CISMSDK.instance.QueryMyUserInfo(PELTARO.SDK.CISMSDKPlatform.QQ);
            });

            Button("QueryMyUserInfo by WeChat", () =>
            {
                PELTARO.SDK.CISMSDK.instance.QueryMyUserInfo(PELTARO.SDK.CISMSDKPlatform.WeiXin);
            });

            Button("查询好友数据 by WeChat", () =>
            {
                PELTARO.SDK.CISMSDK.instance.QueryGameFriendsInfo(PELTARO.SDK.CISMSDKPlatform.WeiXin, (result) =>
                {
                    OutPut("MSDK好友数据WeChat:" + JsonHelper.jsonEncode(result));
                });
            });
            Button("查询好友数据 by QQ", () =>
            {
                PELTARO.SDK.CISMSDK.instance.QueryGameFriendsInfo(PELTARO.SDK.CISMSDKPlatform.QQ, (result) =>
                {
                    OutPut("MSDK好友数据QQ:" + JsonHelper.jsonEncode(result));
                });
            });


            Button("获取自动登录Token", () =>
            {
                var token = PELTARO.SDK.CISMSDK.instance.getAutoLoginToken(true);
                OutPut("自动登录token: " + JsonHelper.jsonEncode(token));
            });






            Button("* 异账号选择：使用新账号", () =>
            {
                // m_token is cleared, and Instance_OnLogin is removed and added again so exactly
                // one copy waits for the login that SwitchUser starts. true and false pick the new
                // account or the original account.
                m_token = null;
                LoginManager.instance.OnLogin -= Instance_OnLogin;
                LoginManager.instance.OnLogin += Instance_OnLogin;

                PELTARO.SDK.CISMSDK.instance.SwitchUser(true);
            });

            Button("* 异账号选择：使用原账号", () =>
            {
                m_token = null;
                LoginManager.instance.OnLogin -= Instance_OnLogin;
                LoginManager.instance.OnLogin += Instance_OnLogin;

                PELTARO.SDK.CISMSDK.instance.SwitchUser(false);
            });

            // These handlers are assigned on every draw of this panel, replacing whatever the SDK
            // held before.
            PELTARO.SDK.CISMSDK.instance.DiffAccountHandler = HandleMSDKDiffAccount;
            PELTARO.SDK.CISMSDK.instance.QueryMyUserInfoResultHandler = HandleMSDKQueryMyUserInfo;
        }

        void HandleMSDKDiffAccount(PELTARO.SDK.CISMSDKDiffAccountEvent diffAccountEvent, Hashtable autoLoginTokens = null)
        {
            // Of the three events handled, only SignInToGame acts: it signs in with the provided
            // tokens when they are non-null. The other two only write a hint to the output.
            if (diffAccountEvent == PELTARO.SDK.CISMSDKDiffAccountEvent.ShowAccountSelector)
            {
                OutPut("异账号事件：请操作右侧按钮 “异账号选择”！");
                return;
            }

            if (diffAccountEvent == PELTARO.SDK.CISMSDKDiffAccountEvent.ReturnToLoginPage)
            {
                OutPut("异账号事件：返回到登录界面，请重新登录！");
                return;
            }

            if (diffAccountEvent == PELTARO.SDK.CISMSDKDiffAccountEvent.SignInToGame)
            {
                OutPut("异账号事件：登录成功，自动SignIn进入游戏！");
                if (autoLoginTokens != null)
                {
                    m_token = autoLoginTokens;
                    LoginManager.instance.SignIn(m_selectedLoginSDK, m_token);
                }
            }
        }

        void HandleMSDKQueryMyUserInfo(bool suc, string desc, MSDKUserInfo userInfo)
        {
            // The outcome line is written first, then the user info's string form on its own line.
            OutPut("查询个人信息：" + (suc ? "成功" : "失败，desc: " + desc));

            OutPut(userInfo.ToString());
        }


        #endregion

        #region UCOL specific
        private void SDKUI_UCOL()
        {
            Button("上传角色信息UCOL", () =>
            {
                // The elapsed time since 1970-01-01 is taken from local time and sent as Ticks,
                // which are 100-nanosecond units; one second equals 10,000,000 ticks.
                TimeSpan span = DateTime.Now - new DateTime(1970, 1, 1);
                Hashtable data = new Hashtable();
                data.Add("USER_LONG_ROLE_CTIME", span.Ticks);
                // The role, zone and level values are fixed test data sent to the report call.
                data.Add("USER_STR_ROLE_ID", "PELTARO_TEST_ID_001");
                data.Add("USER_STR_ROLE_NAME", "PELTAROTestUser");
                data.Add("USER_LONG_ROLE_LEVEL", 11);
                data.Add("USER_STR_ZONE_ID", "PELTAROTest");
                data.Add("USER_STR_ZONE_NAME", "PELTAROTese server");

                LoginManager.instance.ReportUserInfo(LoginSDKEnum.UCOLLoginSDKInfo, data);
            });
        }
        #endregion

        #region Xiaomi
        private void SDKUI_XiaoMi()
        {
            Button("实名认证", () =>
            {
                XiaoMiLoginSDKInfo.RealNameVerify((result) =>
                {
                    // The result is kept as a string. It is null until the first reply, so the
                    // label shows only its prefix until then.
                    xiaoMiRealNameRet = result.ToString();
                    IsDirty = true;
                });
            });
            Text("认证结果" + xiaoMiRealNameRet);
        }

        string xiaoMiRealNameRet;
        #endregion

        #region Huawei
        /// <summary>
        /// Public fields that hold the last reply of each call. The three player calls all write
        /// playerInfo, so the area shows whichever reply came back last.
        /// </summary>
        public APIResult initResult;
        public APIResult<HuaweiPlayExtraInfo> playerInfo;

        private void SDKUI_HuaWei()
        {
            Button("HW ExtraInfo", UIButtonTheme.primary, () => 
            {
                PELTARO.SDK.PELTAROHuaWeiSDKMgr.GetPlayerExtraInfo(ret => 
                {
                    playerInfo = ret;
                    IsDirty = true;
                });
            });
            Button("Init ApiClient", UIButtonTheme.primary, () => 
            {
                PELTARO.SDK.PELTAROHuaWeiSDKMgr.InitHWApiClient(ret => 
                {
                    initResult = ret;
                    IsDirty = true;
                });
            });
            DrawUIResult(initResult, "Api Client Init Result: ");

            Button("GetPlayerCertificationInfo", UIButtonTheme.primary, () =>
            {
                PELTARO.SDK.PELTAROHuaWeiSDKMgr.GetPlayerCertificationInfo(ret =>
                {
                    playerInfo = ret;
                    IsDirty = true;
                });
            });
            Button("GetPlayerCertificationIntentRet", UIButtonTheme.primary, () =>
            {
                PELTARO.SDK.PELTAROHuaWeiSDKMgr.GetPlayerCertificationIntent(ret =>
                {
                    playerInfo = ret;
                    IsDirty = true;
                });
            });
            DrawUIResult(playerInfo, "Player Info: ");
        }
        #endregion

    }
}
