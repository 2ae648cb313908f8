/*
 * Provides an IMGUI test panel for driving the login manager. After an explicit init step it lists
 * the active login providers, lets the user cycle through them, and draws buttons for provider
 * login, sign-in, bind, switch, transfer, link-code, logout and reporting calls. Results come back
 * through event handlers wired in InitSDK and through per-call callbacks, and most are appended to
 * a text log drawn on the left of the screen. The token table returned by a provider login is kept
 * in tokens and later passed to sign-in, bind and switch, so a provider login has to finish before
 * those buttons have data to send. Transfer tokens from a bind or a link-code apply are kept in
 * Transtoken the same way.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using PELTARO.SDK;
using DG.Tweening;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace PELTARO.Samples
{
    /// <summary>
    /// Meant to sit on one scene object. Awake publishes it as Instance, and nothing touches the
    /// login manager until the Init button is pressed, because Start is empty.
    /// </summary>
    public class LoginSampleV2 : MonoBehaviour
    {
        public string ZoneId = "86";

        /// <summary>
        /// Providers whose info reports IsActive, filled once by InitSDK. DeviceLoginSDKInfo is
        /// appended if missing, so after init the list always has at least one entry.
        /// </summary>
        private List<LoginSDKEnum> m_availSDKEnum = new List<LoginSDKEnum>();
        /// <summary>
        /// Log buffer drawn by OnGUI. OutPut appends a line to it, and the CleanOutput button
        /// replaces it with a new empty builder.
        /// </summary>
        private StringBuilder m_outputsb = new StringBuilder();
        /// <summary>
        /// Toggled by the + button; when false, OnGUI draws only that button.
        /// </summary>
        private bool m_showOverlay = true;
        
        /// <summary>
        /// Transfer token taken from a bind result or a link-code apply. It is read by the transfer
        /// and transtoken sign-in buttons.
        /// </summary>
        public string Transtoken;
        public string PhoneId;

        /// <summary>
        /// Set in Awake to the last awakened instance; the transfer button reads Transtoken through
        /// it.
        /// </summary>
        public static LoginSampleV2 Instance;

        /// <summary>
        /// Holds the code returned by LinkCreate, which LinkApply sends back.
        /// </summary>
        public string LinkCode;
        public string SMSCode;

        public Vector2 scrollPosition;

        /// <summary>
        /// Cached result of the last WeChat install check, shown in that button's label. It stays
        /// false until the button is pressed.
        /// </summary>
        private bool m_wechatinstalled;
        private bool m_msdkWeChatInstalled;
        private bool m_msdkQQInstalled;

        /// <summary>
        /// Index into m_availSDKEnum, advanced by the switch button, which wraps it with modulo.
        /// </summary>
        public int sdkIndex = 0;
        /// <summary>
        /// Resolves the selected provider. An index past the end, such as 0 on the empty list
        /// before init, falls back to DeviceLoginSDKInfo.
        /// </summary>
        public LoginSDKEnum m_sdkenum 
        {
            get {
                if (sdkIndex >= m_availSDKEnum.Count) return LoginSDKEnum.DeviceLoginSDKInfo;
                return m_availSDKEnum[sdkIndex];
            }
        }

        /// <summary>
        /// Token table from the latest provider login, account change or MSDK auto-login. It is
        /// passed unchanged to SignIn, Bind and Switch, and the MSDK account selector buttons reset
        /// it to null.
        /// </summary>
        public Hashtable tokens = null;

        /// <summary>
        /// Reads the token entry for display; it is null when no table is held or the entry isn't a
        /// string.
        /// </summary>
        public string tokenstr
        {
            get {
                if (tokens == null) return null;
                return tokens["token"] as string;
            }
        }

        private void Awake()
        {
            Instance = this;
        }

        void Start()
        {
        }

        #region 初始化SDK

        private bool m_loginManagerInited = false;
        /// <summary>
        /// Runs once, guarded by m_loginManagerInited: it initializes analytics and the login
        /// manager, sets the device id, wires the result events, then collects the active
        /// providers. The flag is set last, so OnGUI keeps showing the pre-init panel until every
        /// step above has run.
        /// </summary>
        private void InitSDK()
        {
            if (m_loginManagerInited) return;

            PELTAROAnalytics.InitSDKs(null);
            SingletonMonoBehaviourClass<LoginManager>.instance.InitWithSDK(null, null);

	        // The device id is set here, before any sign-in button becomes reachable in the panel.
	        SingletonMonoBehaviourClass<LoginManager>.instance.SetDeviceID(DeviceID.GetDeviceID());

            // Each handler is removed before it is added, so a repeated call leaves one
            // subscription per event instead of doubling every log line.
            SingletonMonoBehaviourClass<LoginManager>.instance.OnSignin -= Instance_OnSignin;
            SingletonMonoBehaviourClass<LoginManager>.instance.OnBind -= Instance_OnBind;
            SingletonMonoBehaviourClass<LoginManager>.instance.OnTransfer -= Instance_OnTransfer;
            SingletonMonoBehaviourClass<LoginManager>.instance.OnSwitch -= Instance_OnSwitch;
            SingletonMonoBehaviourClass<LoginManager>.instance.OnUnBind -= Instance_OnUnBind;
            SingletonMonoBehaviourClass<LoginManager>.instance.OnSessionInvalid -= Instance_OnSessionInvalid;

            SingletonMonoBehaviourClass<LoginManager>.instance.OnSignin += Instance_OnSignin;
            SingletonMonoBehaviourClass<LoginManager>.instance.OnBind += Instance_OnBind;
            SingletonMonoBehaviourClass<LoginManager>.instance.OnTransfer += Instance_OnTransfer;
            SingletonMonoBehaviourClass<LoginManager>.instance.OnSwitch += Instance_OnSwitch;
            SingletonMonoBehaviourClass<LoginManager>.instance.OnUnBind += Instance_OnUnBind;
            SingletonMonoBehaviourClass<LoginManager>.instance.OnSessionInvalid += Instance_OnSessionInvalid;

            // These two are plain assignments, so they replace any handler already set rather than
            // adding to it.
            SingletonMonoBehaviourClass<LoginManager>.instance.OnSDKAccountChange = Instance_OnSDKAccountChange;
            SingletonMonoBehaviourClass<LoginManager>.instance.OnSDKLogout = Instance_OnSDKLogout;

            // Providers with no info are skipped; only those reporting IsActive become selectable.
            foreach (LoginSDKEnum sdkEnum in SingletonMonoBehaviourClass<LoginManager>.instance.AllSDKEnum)
            {
                LoginSDKInfo info = SingletonMonoBehaviourClass<LoginManager>.instance.GetSDKInfo(sdkEnum);
                if (info == null) continue;

                if (info.IsActive)
                {
                    m_availSDKEnum.Add(sdkEnum);
                }
            }
            // Guarantees a non-empty list. That keeps the modulo in the switch button from
            // dividing by zero and keeps device login selectable.
            if (!m_availSDKEnum.Contains(LoginSDKEnum.DeviceLoginSDKInfo)) m_availSDKEnum.Add(LoginSDKEnum.DeviceLoginSDKInfo);

            UnityEngine.Debug.Log("AvailSDK:" + m_availSDKEnum.Count);

            m_loginManagerInited = true;
        }

        /// <summary>
        /// Called when a provider reports its own logout; the provider and result code are logged
        /// whatever the code is.
        /// </summary>
        private void Instance_OnSDKLogout(LoginSDKInfo sdkinfo, int retcode, Hashtable data)
        {
            OutPut("[SDK]logout: " + sdkinfo.SdkEnum + "  ret:" + retcode);
            if (retcode == 0)
            {
                // Logs out the game account and the provider that reported the logout, only when
                // the SDK reports success.
                SingletonMonoBehaviourClass<LoginManager>.instance.Logout(sdkinfo.SdkEnum, null);
            }
        }

        /// <summary>
        /// On success the provider's new token table replaces tokens, so the next SignIn or Bind
        /// uses the changed account. On failure the old tokens stay.
        /// </summary>
        private void Instance_OnSDKAccountChange(LoginSDKInfo sdkinfo, int retcode, Hashtable data)
        {
            OutPut("[SDK]account change: " + sdkinfo.SdkEnum + "  ret: " + retcode);
            if (retcode == 0)
            {
                this.tokens = data;
                string token = data["token"] as string;
                OutPut("SDKToken:  " + token);
            }
        }

        private void Instance_OnUnBind(int code, string info, Hashtable data = null)
        {
            Debug.Log("[Unbind]" + code + " " + info + " " + data);
        }
        private void Instance_OnSessionInvalid(int code, string info, Hashtable data = null)
        {
            Debug.Log("[Auto SessionStatus]" + code + " " + info + " " + data);
        }

        /// <summary>
        /// One-shot handler: each login button subscribes it just before calling Login, and it
        /// unsubscribes itself when it runs. tokens is replaced even when code is non-zero, so a
        /// failed login overwrites the previous table.
        /// </summary>
        private void Instance_OnLogin(int code, string info, Hashtable data = null)
        {
            SingletonMonoBehaviourClass<LoginManager>.instance.OnLogin -= Instance_OnLogin;
            tokens = data;
            string output;
            if (code == 0)
            {
                string token = data["token"] as string;
                output = "SDKToken:  " + token;
            }
            else
            {
                output = string.Format("[Login]{0} {1} - {2}", code, info,
                    JsonConvert.SerializeObject(data));
            }
	        OutPut(output);
        }

        /// <summary>
        /// Registered in InitSDK. On code 0 it logs the account id and starts ServiceHelper with
        /// that account and the current session; other codes go to the on-screen log with the
        /// serialized data.
        /// </summary>
        private void Instance_OnSignin(int code, string info, Hashtable data = null)
        {
            string output = string.Format("{0} {1} - {2}", code, info, JsonConvert.SerializeObject(data));

            Debug.Log(output);
            if (code == 0)
            {
                OutPut("AccountID:  " + SingletonMonoBehaviourClass<LoginManager>.instance.AccountID);
                ServiceHelper.Init(SingletonMonoBehaviourClass<LoginManager>.instance.AccountID, ClientAPI.SESSION, null, null, "", null, true);
            }
            else
            {
				OutPut(output);
            }
        }

        /// <summary>
        /// Any bind result that carries a transtoken entry stores it in Transtoken, whatever the
        /// code, for the transfer and transtoken sign-in buttons.
        /// </summary>
        private void Instance_OnBind(int code, string info, Hashtable data = null)
        {
            Debug.Log(string.Format("{0} {1} - {2}", code, info, JsonConvert.SerializeObject(data)));
            if (data!=null && data.ContainsKey("transtoken"))
            {
                Transtoken = data["transtoken"] as string;
                OutPut("get transtoken: "+Transtoken);
            }
        }

        private void Instance_OnTransfer(int code, string info, Hashtable data = null)
        {
            Debug.Log(string.Format("{0} {1} - {2}", code, info, JsonConvert.SerializeObject(data)));
        }

        private void Instance_OnSwitch(int code, string info, Hashtable data = null)
        {
            Debug.Log(string.Format("{0} {1} - {2}", code, info, JsonConvert.SerializeObject(data)));

        }

        #endregion

        #region GUI
        /// <summary>
        /// Recomputed every frame so the layout follows screen resizes. On a 1000-pixel-wide screen
        /// it is 650, and DrawButton then makes buttons 585 wide.
        /// </summary>
        void Update()
        {
            m_screenHalfWidth = Screen.width*0.65f;
        }


        private float m_screenHalfWidth = 0;
        /// <summary>
        /// Unity may call this several times per frame, so every Begin call must be matched by its
        /// End call on each pass. Before init it draws only the init and orientation buttons and
        /// returns. After init it draws status labels, the provider switcher, the provider panel
        /// and the shared panels in a scroll view on the right, then the log area on the left.
        /// </summary>
        void OnGUI()
        {
            if (GUILayout.Button("+", GUILayout.Height(45), GUILayout.Width(45)))
            {
                m_showOverlay = !m_showOverlay;
            }
            if (!m_showOverlay) return;
            if (!m_loginManagerInited)
            {
                DrawButton("Init LoginManager", () => {
                    this.InitSDK();
                });
            }
            if (!m_loginManagerInited)
            {
                this.RegionPreInited();
            }

            // Everything below reads the login manager's state, so it is skipped until InitSDK has
            // finished.
            if (!m_loginManagerInited) return;

            GUILayout.BeginArea(new Rect(Screen.width * 0.35f, 0, Screen.width * 0.75f, Screen.height));

            GUILayout.Label("UserId:" + SingletonMonoBehaviourClass<LoginManager>.instance.AccountID, GUILayout.Width(m_screenHalfWidth));
            GUILayout.Label("Session:" + ClientAPI.SESSION, GUILayout.Width(m_screenHalfWidth));
            GUILayout.Label("Token:" + tokenstr, GUILayout.Width(m_screenHalfWidth));

            // Cycles through the available providers; with three entries the index runs 0, 1, 2,
            // 0. The list is never empty here, because this code only runs after init.
            DrawButton("切换SDK:" + m_sdkenum.ToString(), () =>
            {
                sdkIndex++;
                sdkIndex %= m_availSDKEnum.Count;
            });

            scrollPosition = GUILayout.BeginScrollView(scrollPosition, true, true, GUILayout.Width(m_screenHalfWidth), GUILayout.Height(Screen.height * 0.8f));
	        GUILayout.BeginVertical();

            // At most one provider panel matches the selected enum. Providers without a panel here
            // show only the shared sections below.
            if (m_sdkenum == LoginSDKEnum.YsdkLoginSDKInfo) RegionYSDK();

            if (m_sdkenum == LoginSDKEnum.FacebookLoginSDKInfo) this.RegionFacebook();
			if (m_sdkenum == LoginSDKEnum.DeviceLoginSDKInfo) this.RegionDevice();
	        if (m_sdkenum == LoginSDKEnum.UCOLLoginSDKInfo) this.RegionUCOL();
	        if (m_sdkenum == LoginSDKEnum.WeChatLoginSDKInfo) this.RegionWeChat();
	        if (m_sdkenum == LoginSDKEnum.MsdkLoginSDKInfo) this.RegionMSDK();
            RegionAllSDK();
            RegionLoginRelated();
            RegionCommon();
			RegionGameSave();
            // These End calls mirror the Begin calls above in reverse order, which IMGUI layout
            // requires.
            GUILayout.EndVertical();
            GUILayout.EndScrollView();
            GUILayout.EndArea();

            GUILayout.BeginArea(new Rect(0, 0, Screen.width * 0.35f, Screen.height));
            if (GUILayout.Button("CleanOutput", GUILayout.Height(45)))
            {
                m_outputsb = new StringBuilder();
            }
            // The height leaves room for the 45-pixel CleanOutput button above it.
            GUILayout.TextArea(m_outputsb.ToString(), GUILayout.Height(Screen.height - 50));
            GUILayout.EndArea();
        }

        /// <summary>
        /// Runs func only on the pass where the button reports a click, so a callback fires once
        /// per press.
        /// </summary>
        private void DrawButton(string tag, Action func)
        {
            if (GUILayout.Button(tag, GUILayout.Width(m_screenHalfWidth * 0.9f), GUILayout.Height(60)))
            {
                func();
            }
        }

        private void OutPut(string msg)
        {
            m_outputsb.AppendLine(msg);
        }

        /// <summary>
        /// Drawn only before init, so orientation can be set on the SDK only before InitSDK runs.
        /// </summary>
        void RegionPreInited()
        {
            GUILayout.Label("==== PreInited ====");
            DrawButton("Set Orientation Portrait", () =>
            {
                SingletonMonoBehaviourClass<LoginManager>.instance.SDKSetOrientation(LoginSDKOrientation.Portrait);
            });
            DrawButton("Set Orientation Landscape", () =>
            {
                SingletonMonoBehaviourClass<LoginManager>.instance.SDKSetOrientation(LoginSDKOrientation.Landscape);
            });
        }

        /// <summary>
        /// Generic flow for the selected provider. Start its login so Instance_OnLogin fills
        /// tokens, then sign in or bind with those tokens. Pressing sign-in or bind first sends
        /// whatever tokens holds, possibly null.
        /// </summary>
        void RegionAllSDK()
        {
            GUILayout.Label("==== AllSDK ====");
            DrawButton("拉起第三方登录 " + m_sdkenum, () =>
            {
                SingletonMonoBehaviourClass<LoginManager>.instance.OnLogin += Instance_OnLogin;
                SingletonMonoBehaviourClass<LoginManager>.instance.Login(m_sdkenum, null);
            });

            DrawButton("使用第三方登录" + m_sdkenum, () => {
                Debug.Log("sign in:" + JsonConvert.SerializeObject(tokens));
                SingletonMonoBehaviourClass<LoginManager>.instance.SignIn(m_sdkenum, tokens);
            });

            DrawButton("使用第三方账号绑定" + m_sdkenum, () => {
                Debug.Log("bind:" + JsonConvert.SerializeObject(tokens));
                SingletonMonoBehaviourClass<LoginManager>.instance.Bind(m_sdkenum, tokens, false);
            });
        }

		/// <summary>
		/// Device sign-in needs no prior provider login; it sends a small fixed table instead of
		/// tokens.
		/// </summary>
		void RegionDevice()
		{
			GUILayout.Label("==== 设备登录 =====");
			DrawButton("Device登录", () => 
            {
                Hashtable data = new Hashtable(){{"META", "test"}};
				SingletonMonoBehaviourClass<LoginManager>.instance.SignIn(LoginSDKEnum.DeviceLoginSDKInfo, data);
			});
		}

	    /// <summary>
	    /// Same login-then-sign-in pattern as RegionAllSDK, with the dummy provider fixed.
	    /// </summary>
	    void RegionDummy()
	    {
		    GUILayout.Label("==== Dummy =====");
		    DrawButton("拉起匿名", () => 
		    {
			    SingletonMonoBehaviourClass<LoginManager>.instance.OnLogin += Instance_OnLogin;
			    SingletonMonoBehaviourClass<LoginManager>.instance.Login(LoginSDKEnum.DummyLoginSDKInfo, null);
		    });
		    DrawButton("匿名登录", ()=>
		    {
			    SingletonMonoBehaviourClass<LoginManager>.instance.SignIn(LoginSDKEnum.DummyLoginSDKInfo, tokens);
		    });
        }

		/// <summary>
		/// The install check updates the cached flag, so the label shows the new value from the
		/// next GUI pass on.
		/// </summary>
		void RegionWeChat()
		{
			GUILayout.Label("==== Wechat =====");
			DrawButton("微信是否安装 " + m_wechatinstalled, () => { m_wechatinstalled = WeChatLoginSDKInfo.IsWeChatInstalled(); });
	    
			DrawButton("启动微信", () => { WeChatLoginSDKInfo.OpenWeChatApp(); });
		}

        /// <summary>
        /// Each login button passes the MSDK platform choice in the params table. The account
        /// selector buttons clear tokens and re-subscribe Instance_OnLogin by removing it and then
        /// adding it, so only one subscription is pending before SwitchUser.
        /// </summary>
        void RegionMSDK()
        {
            GUILayout.Label("==== MSDK =====");
            DrawButton("Login MSDK QQ", () =>
            {
                SingletonMonoBehaviourClass<LoginManager>.instance.OnLogin += Instance_OnLogin;
                var param = new Hashtable {{"msdk_platform", "qq"}};
                SingletonMonoBehaviourClass<LoginManager>.instance.Login(m_sdkenum, param);
            });
            DrawButton("Login MSDK WeChat", () =>
            {
                SingletonMonoBehaviourClass<LoginManager>.instance.OnLogin += Instance_OnLogin;
                var param = new Hashtable {{"msdk_platform", "wx"}};
                SingletonMonoBehaviourClass<LoginManager>.instance.Login(m_sdkenum, param);
            });
            DrawButton("Login MSDK Guest", () =>
            {
                SingletonMonoBehaviourClass<LoginManager>.instance.OnLogin += Instance_OnLogin;
                var param = new Hashtable {{"msdk_platform", "guest"}};
                SingletonMonoBehaviourClass<LoginManager>.instance.Login(m_sdkenum, param);
            });
            DrawButton("SignIn MSDK", () =>
            {
                Debug.Log("SignIn MSDK: " + JsonConvert.SerializeObject(tokens));
                SingletonMonoBehaviourClass<LoginManager>.instance.SignIn(m_sdkenum, tokens);
            });
            DrawButton("QueryMyUserInfo by QQ", () =>
            {
                SingletonClass<CISMSDK>.instance.QueryMyUserInfo(CISMSDKPlatform.QQ);
            });
            DrawButton("QueryMyUserInfo by WeChat", () =>
            {
                SingletonClass<CISMSDK>.instance.QueryMyUserInfo(CISMSDKPlatform.WeiXin);
            });
            DrawButton("* 异账号选择：使用新账号", () =>
            {
                tokens = null;
                SingletonMonoBehaviourClass<LoginManager>.instance.OnLogin -= Instance_OnLogin;
                SingletonMonoBehaviourClass<LoginManager>.instance.OnLogin += Instance_OnLogin;
                SingletonClass<CISMSDK>.instance.SwitchUser(true);
            });
            DrawButton("* 异账号选择：使用原账号", () =>
            {
                tokens = null;
                SingletonMonoBehaviourClass<LoginManager>.instance.OnLogin -= Instance_OnLogin;
                SingletonMonoBehaviourClass<LoginManager>.instance.OnLogin += Instance_OnLogin;
                SingletonClass<CISMSDK>.instance.SwitchUser(false);
            });

            // These handlers are reassigned on every pass while this panel is drawn, so they are
            // set only after the MSDK panel has been shown at least once.
            SingletonClass<CISMSDK>.instance.DiffAccountHandler = HandleMSDKDiffAccount;
            SingletonClass<CISMSDK>.instance.QueryMyUserInfoResultHandler = HandleMSDKQueryMyUserInfo;
        } 

        /// <summary>
        /// Only SignInToGame does more than log. When auto-login tokens arrive, they replace tokens
        /// and sign in at once with the selected provider; a null table does nothing further.
        /// </summary>
        private void HandleMSDKDiffAccount(CISMSDKDiffAccountEvent diffAccountEvent, Hashtable autoLoginTokens = null)
        {
            if (diffAccountEvent == CISMSDKDiffAccountEvent.ShowAccountSelector) {
                OutPut("异账号事件：请操作右侧按钮 “异账号选择”！");
            } else if (diffAccountEvent == CISMSDKDiffAccountEvent.ReturnLogin) {
                OutPut("异账号事件：返回到登录界面，请重新登录！");
            } else if (diffAccountEvent == CISMSDKDiffAccountEvent.SignInToGame) {
                OutPut("异账号事件：登录成功，自动SignIn进入游戏！");
                if (autoLoginTokens!=null) {
                    this.tokens = autoLoginTokens;
                    SingletonMonoBehaviourClass<LoginManager>.instance.SignIn(this.m_sdkenum, this.tokens);
                }
            }
        }

        /// <summary>
        /// Logs success or the failure description, then the string form of the user info.
        /// </summary>
        private void HandleMSDKQueryMyUserInfo(bool suc, string desc, MSDKUserInfo userInfo)
        {
            OutPut("查询个人信息：" + (suc ? "成功" : "失败，desc: " + desc));
            this.OutPut(userInfo.ToString());
        }

        /// <summary>
        /// Reports a fixed test role to the UCOL provider. The creation time is the tick count, in
        /// 100-nanosecond units, elapsed since the Unix epoch taken against local time.
        /// </summary>
        void RegionUCOL()
        {
            GUILayout.Label("==== UCOL =====");
            DrawButton("上传角色信息UCOL", () =>
            {
                TimeSpan ts = DateTime.Now - new DateTime(1970, 1, 1);
                Hashtable param = new Hashtable()
                {
                    {"USER_LONG_ROLE_CTIME", ts.Ticks},
                    {"USER_STR_ROLE_ID","PELTARO_TEST_ID_001"},
                    {"USER_STR_ROLE_NAME", "PELTAROTestUser"},
                    {"USER_LONG_ROLE_LEVEL", 11},
                    {"USER_STR_ZONE_ID", "PELTAROTest"},
                    {"USER_STR_ZONE_NAME", "PELTAROTese server"},
                };

                SingletonMonoBehaviourClass<LoginManager>.instance.ReportUserInfo(LoginSDKEnum.UCOLLoginSDKInfo, param);

            });
        }


        /// <summary>
        /// Account-level actions that act on the signed-in game account rather than on one
        /// provider's login screen.
        /// </summary>
        void RegionLoginRelated()
        {
            GUILayout.Label("==== Login Related =====");
	        DrawButton("清除通行证将要绑定的第三方缓存", () =>
	        {
		        SingletonMonoBehaviourClass<LoginManager>.instance.ClearThirdPartyToBind();
	        });

            // Passes no provider; the later logout button differs only by passing the selected
            // provider.
            DrawButton("退出账号登录", () =>
            {
                SingletonMonoBehaviourClass<LoginManager>.instance.Logout(null, null);
            });

            DrawButton("清除SDKsession " + m_sdkenum, () =>
            {
                SingletonMonoBehaviourClass<LoginManager>.instance.SDKClearSession(m_sdkenum);
            });
            DrawButton("退出账号登录（同时退出SDK的登录）" + m_sdkenum, () =>
            {
                SingletonMonoBehaviourClass<LoginManager>.instance.Logout(m_sdkenum, null);
            });

            // Stops with a log line when no transtoken is held. Otherwise it transfers with the
            // SMS provider enum, whatever provider is selected.
            DrawButton("解绑本地同时迁移", () => {
                if (string.IsNullOrEmpty(LoginSampleV2.Instance.Transtoken)) {
                    Debug.Log("Token is null");
                    return;
                }
                SingletonMonoBehaviourClass<LoginManager>.instance.Transfer(LoginSDKEnum.SMSLoginSDKInfo, Instance.Transtoken, null);
            });

            // Link-code round trip: create stores the returned code in LinkCode, and apply sends
            // it back and stores the returned transtoken, which the next button can sign in with.
            // Pressing apply before create sends a null code.
            DrawButton("生成关联码", () => {
                SingletonMonoBehaviourClass<LoginManager>.instance.LinkCreate((code, info, data) => {
                    Debug.Log(string.Format("{0} {1} - {2}", code, info, JsonConvert.SerializeObject(data)));
                    LinkCode = data;
                }, null);
            });

            DrawButton("使用关联码", () => {
                SingletonMonoBehaviourClass<LoginManager>.instance.LinkApply(LinkCode, (code, info, data) =>
                {
                    Debug.Log(string.Format("{0} {1} - {2}", code, info, JsonConvert.SerializeObject(data)));
                    Debug.Log("获得transtoken:"+data);
                    Transtoken = data;
                }, null);

            });
			
			// Signs in with the transtoken alone, without a provider or token table.
			DrawButton("使用Transtoken直接登录", () => {
				SingletonMonoBehaviourClass<LoginManager>.instance.SignIn(Transtoken, null);
			});

			DrawButton("验证当前Session",() => {
				SingletonMonoBehaviourClass<LoginManager>.instance.CheckSession((info, session) => 
				{
					Debug.Log("[Session Status]  info:" + info + "  session:" + session);
				});
			});

            // Sends the current tokens for the selected provider while a game account is already
            // signed in. The result arrives in Instance_OnSwitch, which only logs it.
            DrawButton("切换 " + m_sdkenum + " -在已经登录的情况下登录", () => {
                SingletonMonoBehaviourClass<LoginManager>.instance.Switch(m_sdkenum, tokens);
            });
            DrawButton("【仅限开发阶段】解绑", () => {
                SingletonMonoBehaviourClass<LoginManager>.instance.UnBind(m_sdkenum, null);
            });

            // Same test role report as the UCOL panel plus an upload-time entry, sent to whichever
            // provider is selected.
            DrawButton("上传角色信息(通用)", () =>
            {
                TimeSpan ts = DateTime.Now - new DateTime(1970, 1, 1);
                Hashtable param = new Hashtable()
                {
                    {"USER_LONG_ROLE_CTIME", ts.Ticks},
                    {"USER_STR_ROLE_ID","PELTARO_TEST_ID_001"},
                    {"USER_STR_ROLE_NAME", "PELTAROTestUser"},
                    {"USER_LONG_ROLE_LEVEL", 11},
                    {"USER_STR_ZONE_ID", "PELTAROTest"},
                    {"USER_STR_ZONE_NAME", "PELTAROTese server"},
                    {"USER_UPLOAD_TIME", "TYPE_ENTER_GAME"}
                };

                SingletonMonoBehaviourClass<LoginManager>.instance.ReportUserInfo(m_sdkenum, param);
            });

            // The callback reads m_sdkenum when the result arrives, so the log shows the provider
            // selected at that moment, not at the press.
            DrawButton("获取用户防沉迷状态", () => {
                SingletonMonoBehaviourClass<LoginManager>.instance.checkAgeBlockInfo(
                    m_sdkenum,result => {
                        Debug.Log("用户防沉迷状态"+m_sdkenum+" "+ result);
                    });
            });
        }

        /// <summary>
        /// Loads other sample scenes by name; each must be in the build's scene list for LoadScene
        /// to find it.
        /// </summary>
        void RegionCommon()
        {
            GUILayout.Label("==== Common =====");
            DrawButton("并发测试", () =>
            {
                SceneManager.LoadScene("LoginSampleConcurrent");
            });
            DrawButton(" 加载IAP测试场景 ", () => { SceneManager.LoadScene("Unified IAP"); });
            DrawButton(" 加载Analytics测试场景 ", () => { SceneManager.LoadScene("AnalyticsSample"); });
            DrawButton(" 加载广告测试场景 ", () => { SceneManager.LoadScene("Unified AdsV2"); });
            DrawButton("加载微信领奖场景", () => { SceneManager.LoadScene("WeChatRedeem"); });
            DrawButton("加载分享场景", () => { SceneManager.LoadScene("Social"); });
            DrawButton("加载Promotion场景 ", () => { SceneManager.LoadScene("Promotion"); });
            DrawButton("加载好友场景", () => { SceneManager.LoadScene("FriendshipTest"); });
            DrawButton("SuppleExtra", () => { SceneManager.LoadScene("SupplementaryExtraSample"); });
            DrawButton("Load validateScene", () => { SceneManager.LoadScene("ValidateSceneEntry"); });
            // Asks the quit component to quit and logs when the SDK confirms.
            DrawButton("退出", () => 
            {
                SingletonMonoBehaviourClass<QuitingGame>.instance.Quit(() =>
                {
                    OutPut("SDK confirm quit");
                });
            });
        }

        /// <summary>
        /// Facebook version of the login, sign-in and bind flow, with the provider fixed instead of
        /// taken from the selection.
        /// </summary>
        void RegionFacebook()
        {
            GUILayout.Label("==== Facebook ====");
            DrawButton("拉起Facebook", () => 
            {
                SingletonMonoBehaviourClass<LoginManager>.instance.OnLogin += Instance_OnLogin;
                SingletonMonoBehaviourClass<LoginManager>.instance.Login(LoginSDKEnum.FacebookLoginSDKInfo, null);
            });

            DrawButton("Facebook账号登录", () => 
            {
                SingletonMonoBehaviourClass<LoginManager>.instance.SignIn(LoginSDKEnum.FacebookLoginSDKInfo, tokens);
            });

            DrawButton("Facebook账号绑定", () =>
            {
                Debug.Log("facebook bind:" + tokens);
                SingletonMonoBehaviourClass<LoginManager>.instance.Bind(LoginSDKEnum.FacebookLoginSDKInfo, tokens, false);
            });
        }

	    /// <summary>
	    /// Both buttons call PersistentService.Init(null) before use and pass the same argument 1.
	    /// Upload sends the current local date and time text as UTF-8; download logs the result and
	    /// decodes main back from UTF-8.
	    /// </summary>
	    void RegionGameSave()
	    {
		    DrawButton("UploadSave", () => {
				PersistentService.Init(null);
				string content = DateTime.Now.ToLongDateString() + "-" + DateTime.Now.ToLongTimeString();

				PersistentService.UploadData(Encoding.UTF8.GetBytes(content), true, 1, (result) => {
					Debug.Log("upload save result:" + result);
				});
			});

			DrawButton("DownloadSave", () => {
				PersistentService.Init(null);
				PersistentService.DownloadData(1, (result, main, patch) => 
				{
					Debug.Log("download save result:" + result);
					Debug.Log(Encoding.UTF8.GetString(main) + " " + patch);
				});
			});
	    }

        /// <summary>
        /// The YSDK login buttons pass the platform in ysdk_platform and subscribe Instance_OnLogin
        /// in the same one-shot way. The remaining buttons write install state, the current
        /// platform and the provider's extra data to the log.
        /// </summary>
        void RegionYSDK()
        {
            GUILayout.Label("==== YSDK ====");
            DrawButton("拉起 YSDK QQ" + m_sdkenum, () => {
				SingletonMonoBehaviourClass<LoginManager>.instance.OnLogin += Instance_OnLogin;
				Hashtable param = new Hashtable()
				{
					{"ysdk_platform", "qq"},
				};
                SingletonMonoBehaviourClass<LoginManager>.instance.Login(m_sdkenum, param);
			});
            DrawButton("拉起 YSDK WECHAT" + m_sdkenum, () => {
				SingletonMonoBehaviourClass<LoginManager>.instance.OnLogin += Instance_OnLogin;
				Hashtable param = new Hashtable()
				{
					{"ysdk_platform", "wechat"},
				};
                SingletonMonoBehaviourClass<LoginManager>.instance.Login(m_sdkenum, param);
			});
            DrawButton("是否安装微信", () => {
                OutPut("Is wechat isntalled: " + YsdkLoginSDKInfo.IsWechatInstalled());
			});
            DrawButton("是否安装QQ", () => {
                OutPut("Is QQ isntalled: " + YsdkLoginSDKInfo.IsQQInstalled());
			});
            DrawButton("当前登录平台", () => {
                OutPut("Current Platform: " + YsdkLoginSDKInfo.GetCurrentLoginedPlatform());
			});
            DrawButton("获取用户信息", () => {
                OutPut("ExtraData: " + JsonConvert.SerializeObject(
                          SingletonMonoBehaviourClass<LoginManager>.instance.SDKgetExtraData(LoginSDKEnum.YsdkLoginSDKInfo, null)));
            });
        }
        #endregion
    }
}
