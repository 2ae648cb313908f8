/*
 * Runs the player's sign-in and then reconciles the player's save with the server before the game
 * loads. Init prepares the login API, chooses which login SDK to use and records whether that SDK
 * is force-login. OnLogin (or an SDK "AutoLogin" message) subscribes OnLoginCallback, which
 * unsubscribes itself when the result arrives. On a force-login platform, success fetches the
 * server profile; onGetProfileCallback then picks, uploads or downloads a save in ObscuredPrefs
 * and calls StartLoad. The isOnProcessing flag blocks a second attempt until a message-box
 * callback clears it. loginDone becomes true only once loading actually starts.
 */
using PELTARO;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Singleton component that owns the login state. Other code reads loginDone, loginSDK and the
/// static flags; Init must run before any login call.
/// </summary>
[MacroDependency("LOGIN_MIGRATION")]
public class LoginMgr : SingletonMonoBehaviourClass<LoginMgr>
{
    /// <summary>
    /// Set true only at the very end of Init, and cleared by ResetLogin. GetThirdpartUserId returns
    /// null while it is false.
    /// </summary>
    public bool m_inited = false;

    /// <summary>
    /// Set true only in DoLoading, right before the login screen starts loading. Every failure path
    /// that re-enables the login button sets it back to false.
    /// </summary>
    public bool loginDone = false;

    /// <summary>
    /// Starts as SMSLoginSDKInfo; Init resets it to that and then replaces it with a force-login
    /// SDK if one is available. Offline mode sets it back to SMSLoginSDKInfo.
    /// </summary>
    public LoginSDKEnum loginSDK = LoginSDKEnum.SMSLoginSDKInfo;

    /// <summary>
    /// Filled by Init from the API's prefetched SDK list and then sorted so that force-login SDKs
    /// come first. ResetLogin sets it to null.
    /// </summary>
    public List<LoginSDKEnum> avaiableLoginSDK { get; private set; }

    /// <summary>
    /// Static, so it persists across instances. Init sets it from the chosen SDK, and offline mode
    /// sets it to false. When false, a successful login skips the server profile sync entirely.
    /// </summary>
    public static bool isForceLoginPlatform = false;
    /// <summary>
    /// Info object for loginSDK, looked up at the end of Init and again in offline mode.
    /// </summary>
    public LoginSDKInfo loginSDKInfo = null;

    /// <summary>
    /// Set only by the offline-mode confirm button and cleared by ResetLogin.
    /// </summary>
    public static bool isGuestMode;

    void Awake()
    {
        // Keeps this object, and therefore the pending login callbacks bound to it, alive across
        // scene loads.
        Object.DontDestroyOnLoad(gameObject);
        Log("<Color=Red>Upgrade " + AccountMgr.Inst.IsThirdPartUpgraded + "</Color>");
    }

    /// <summary>
    /// Re-entry guard set when a login starts. Only message-box callbacks and ResetLogin clear it,
    /// so a second click or auto-login does nothing while an attempt is in flight.
    /// </summary>
    bool isOnProcessing = false;

    /// <summary>
    /// Returns the instance to its state before Init. Callers must run Init again before logging
    /// in, because m_inited is false and the SDK list is null afterwards.
    /// </summary>
    public void ResetLogin()
    {
        LoginManager.Log(">>>>>> reset login");
        this.loginDone = false;
        this.isOnProcessing = false;
        this.loginSDKInfo = null;
        this.avaiableLoginSDK = null;
        m_inited = false;
        isGuestMode = false;
    }
    /// <summary>
    /// Returns the SDK user id only if all three checks pass: Init has finished, the API reports a
    /// login, and the platform is force-login. Otherwise it returns null.
    /// </summary>
    public string GetThirdpartUserId()
    {
        if (!m_inited)
        {
            return null;
        }
        if (!LoginManager.instance.APIV1.IsLogin())
        {
            return null;
        }
        if (!isForceLoginPlatform)
        {
            return null;
        }
        // The cast uses "as", so the login data must be LoginDataV1 for the next call to work.
        var logindata = LoginManager.instance.APIV1.GetLoginData() as LoginDataV1;
        return logindata.GetSDKauthUserId(loginSDK);
    }
    /// <summary>
    /// Sets up the login API and picks the login SDK. The order matters: the API object must be
    /// installed before any APIV1 call, and m_inited is only set once everything else is done.
    /// </summary>
    public void Init()
    {
        // Passes an empty account name to the save proxy before anyone logs in. Offline mode later
        // switches this to "_guest".
        SaveDataProxy.SetAccount("");// 初始化本地存档账号
        // Installs a fresh V1 implementation, so every APIV1 call below goes to this object.
        LoginManager.instance.SetLoginAPI(new LoginManager.LoginImplV1());
        // Drops delegates registered by an earlier Init, so callbacks are not registered twice.
        LoginManager.instance.APIV1.ClearAllDeleagate();
        loginDone = false;
        loginSDK = LoginSDKEnum.SMSLoginSDKInfo;
        //try to read out all available sdk, and determine loginSDK at the same time
        avaiableLoginSDK = LoginManager.instance.APIV1.PreFetchSDKInfoEnum;

        // Copies the list into a set for InitWithSDK, so duplicate SDK entries collapse into one.
        HashSet<LoginSDKEnum> avaiableSDKObj = new HashSet<LoginSDKEnum>();
        foreach (var one in avaiableLoginSDK)
        {
            Log("avail:" + one);
            avaiableSDKObj.Add(one);
        }
        // Registers an empty toast handler, so toast requests from the SDK are ignored.
        LoginManager.instance.APIV1.SetAndroidToaseAcion(info =>
        {

        });
        // The SDK asks this to find out whether the game is running. It answers true only when the
        // "proxy_bridge" proxy exists and its HOSPITAL_CREATE_DONE flag is set; any other case
        // returns false.
        LoginManager.instance.APIV1.SetCheckInGameAction(() =>
        {
            if (GameFacade.Instance != null && GameFacade.Instance.HasProxy("proxy_bridge"))
            {
            }
            else
            {
                return false;
            }
            //保证初始化业务配置成功
            if (!(GameFacade.Instance.RetrieveProxy("proxy_bridge") as BridgeProxy).HOSPITAL_CREATE_DONE)
            {
                return false;
            }
            return true;
        });
        // Stays null unless the guest-capable SDK is available. In that case it carries a
        // "guest_login" key whose value is null.
        Dictionary<LoginSDKEnum, Hashtable> extraData = null;
        //若支持游客登录 则传入游客标识
        if (avaiableLoginSDK.Contains(LoginSDKEnum.YsdkLoginSDKInfo))
        {
            extraData = new Dictionary<LoginSDKEnum, Hashtable>();
            var temp = new Hashtable();
            temp.Add("guest_login", null);
            extraData.Add(LoginSDKEnum.YsdkLoginSDKInfo, temp);
        }
        // The completion callback only logs SDKs that failed to initialise. Init does not wait for
        // it, and Init still marks itself done.
        LoginManager.instance.APIV1.InitWithSDK(null, avaiableSDKObj,
                (LoginSDKInfo info, ResultEnum result, Hashtable data) =>
                {
                    if (result == ResultEnum.Failed)
                    {
                        Debug.LogError(info.Name + "初始化失败");
                    }
                }, extraData);
        // The app id is passed to the client protocol only when it is non-empty; otherwise the
        // protocol keeps its previous id.
        string gid = AppIdentifier.Id;
        Debug.Log(">>>Get Appid:" + gid);
        if (string.IsNullOrEmpty(gid) == false)
        {
            ClientProtocol.SetAppId(gid);
            Debug.Log("Set AppId done!:" + ClientProtocolHelper.appId);
        }
        //sort the available loginSDK with force login flag
        avaiableLoginSDK.Sort((a, b) =>
        {
            // Arguments are compared as b against a, and true sorts above false, so force-login
            // SDKs move to the front. For example, [A(no), B(force), C(force)] becomes B and C
            // followed by A. List.Sort is not stable, so the order between B and C is not
            // guaranteed.
            return LoginManager.instance.APIV1.IsSDKForceLogin(b).CompareTo(LoginManager.instance.APIV1.IsSDKForceLogin(a));
        });
        //select the SDK with force login flag first
        foreach (var sdk in avaiableLoginSDK)
        {
            // The loop keeps overwriting loginSDK, so it ends on the last force-login SDK in the
            // sorted order. If there is no force-login SDK, loginSDK stays at SMSLoginSDKInfo.
            if (LoginManager.instance.APIV1.IsSDKForceLogin(sdk))
            {
                this.loginSDK = sdk;
            }
        }
        this.loginSDKInfo = LoginManager.instance.GetSDKInfo(this.loginSDK);
        // Re-reads the flag for the final choice. It is false when the SMS default was kept and
        // there was no force-login SDK.
        isForceLoginPlatform = LoginManager.instance.APIV1.IsSDKForceLogin(loginSDK);
        m_inited = true;
    }

    /// <summary>
    /// Handles string messages from an SDK, and acts only on the MSDK SDK for the first three.
    /// "ShowButtons" re-enables the login button for any SDK. For "initSwitchAccount", the callback
    /// receives a table whose "change" key reports the player's choice.
    /// </summary>
    void SDKmessage(LoginSDKEnum sdk, string msg, Hashtable data, System.Action<Hashtable> callback)
    {
        Debug.Log("[debug]>>>receive sdk msg:" + msg);
        if (msg == "AutoLogin")
        {
            // Subscribes OnLoginCallback itself, but unlike OnLogin it does not go through the
            // login button.
            if (sdk == LoginSDKEnum.MsdkLoginSDKInfo)
            {
                //auto login for Tencent platform
                if (isOnProcessing)
                {
                    return;
                }
                Debug.Log("调用自动登录");
                // Set before subscribing, so a second AutoLogin message arriving before the result
                // returns early.
                isOnProcessing = true;
                Login.Instance.SetLoginButtonState(false);
                // OnLoginCallback removes this handler on its first invocation, so each
                // subscription handles exactly one result.
                LoginManager.instance.APIV1.EvtOnLogin += OnLoginCallback;
                LoginManager.instance.APIV1.AutoLogin(sdk, data);
            }
        }
        else if (msg == "AutoLoginAwake")
        {
            //指的是拉起
            if (sdk == LoginSDKEnum.MsdkLoginSDKInfo)
            {
                if (isOnProcessing)
                {
                    return;
                }

                Debug.Log("拉起自动登录");
                // Reads the platform string from the message data. OnLogin repeats the
                // isOnProcessing check and sets the flag itself.
                OnLogin(data["msdk_platform"] as string);
            }
        }
        else if (msg == "initSwitchAccount")
        {
            if (sdk == LoginSDKEnum.MsdkLoginSDKInfo)
            {
                // Unboxes directly, so the data table must contain a bool under "platformChange".
                // The two branches differ only in the message shown.
                var platformChange = (bool)data["platformChange"];
                Login.Instance.SetLoginButtonState(false);
                if (platformChange)
                {
                    Login.Instance.MessageBox("异平台状态 当前拉起的账号平台与你的本地账号平台不一致，是否要使用新账号登录?",
                           () =>
                           {
                               // Confirm reports change = true back to the SDK; cancel, below,
                               // reports false.
                               callback(new Hashtable() { { "change", true } });
                           }, () =>
                           {
                               callback(new Hashtable() { { "change", false } });
                           }
                           );
                }
                else
                {
                    Login.Instance.MessageBox("异账号状态 当前拉起的账号与你的本地账号不一致，是否要使用新账号登录?",
                           () =>
                           {
                               callback(new Hashtable() { { "change", true } });
                           }, () =>
                           {
                               callback(new Hashtable() { { "change", false } });
                           }
                           );
                }
            }
        }
        else if (msg == "ShowButtons")
        {
            // Only re-enables the login button; no login state changes.
            Login.Instance.SetLoginButtonState(true);
        }
    }

    /// <summary>
    /// Only logs; it takes no action on the login data.
    /// </summary>
    void SDKautoLoginCallback(LoginSDKInfo sdkinfo, Hashtable data)
    {
        Debug.Log("[debug]autologin");
    }
    /// <summary>
    /// Because of the Conditional attribute, calls to this method compile away unless the MSDK
    /// symbol is defined.
    /// </summary>
    [System.Diagnostics.Conditional("MSDK")]
    public void LoginInOfflineMode()
    {
        // Nothing changes until the player confirms; cancel leaves every flag as it was.
        Login.Instance.MessageBox("以游客模式登录，存档可能会发生丢失，是否继续?",
               () =>
               {
                   LoginManager.Log("进入离线模式");
                   //清一下存档
                   if (LoginManager.instance.APIV1.IsLogin())
                   {
                       // If a session already exists, the account data is cleaned and the SDK is
                       // logged out before switching to guest, so the guest does not inherit that
                       // session.
                       AccountMgr.Inst.Clean();
                       Debug.Log("存在旧存档清理所有数据");
                       LoginManager.instance.APIV1.Logout(true);
                   }
                   else
                   {
                       LoginManager.Log("未登录 纯游客账号 不清存档");
                   }
                   // The guest then uses the SMS SDK with force-login off. Because of that, a
                   // later login success in this state takes the no-sync branch.
                   isGuestMode = true;
                   SaveDataProxy.SetAccount("_guest");//游客账号获取本地数据
                   loginSDK = LoginSDKEnum.SMSLoginSDKInfo;
                   loginSDKInfo = LoginManager.instance.GetSDKInfo(LoginSDKEnum.SMSLoginSDKInfo);
                   isForceLoginPlatform = false;
                   // Loads without a server profile check, and leaves isOnProcessing untouched.
                   StartLoad();
               }, () =>
               {
                   //do nothing 
               }
               );
    }

    /// <summary>
    /// Starts a manual login with the current loginSDK. The optional platform argument is only
    /// logged.
    /// </summary>
    public void OnLogin(string platform = null)
    {
        // While an attempt is still in flight, the button press is ignored.
        if (isOnProcessing)
        {
            return;
        }
        this.isOnProcessing = true;
        Debug.Log(">>>Login BtnClick: " + platform);

        // Subscribed before Login is called, so a result delivered at once is not missed. The
        // handler unsubscribes itself.
        LoginManager.instance.APIV1.EvtOnLogin += OnLoginCallback; //unregister do this in callback

        Hashtable hashdata = new Hashtable();

        // For the guest-capable SDK, the request asks for guest login; other SDKs get an empty
        // table.
        if (loginSDK == LoginSDKEnum.YsdkLoginSDKInfo)
        {
            // 游客登录
            hashdata.Add("ysdk_platform", "guest");
        }
        LoginManager.instance.APIV1.Login(loginSDK, hashdata);
        // The button stays disabled until a message-box callback re-enables it on failure.
        Login.Instance.SetLoginButtonState(false);
    }

    /// <summary>
    /// Receives the login result. Success goes straight to loading when the platform is not
    /// force-login; otherwise it checks the save owner and fetches the server profile. Failure
    /// shows a message and re-enables the button.
    /// </summary>
    void OnLoginCallback(string info, Hashtable data)
    {
        // Unsubscribing first means a later login needs a fresh subscription from OnLogin or
        // AutoLogin.
        LoginManager.instance.APIV1.EvtOnLogin -= OnLoginCallback;
        Debug.Log(">> login result: " + info);

        if (info == "success")
        {
            // On non-force platforms there is no profile sync: the success box clears the guard
            // and loads.
            if (isForceLoginPlatform == false)
            {
                Login.Instance.MessageBox(
                        Localization.Get("login_15", "登录成功"),
                        () =>
                        {
                            isOnProcessing = false;
                            StartLoad();
                        }
                    );
                return;
            }
            //同步存档id
            if (!string.IsNullOrEmpty(AccountMgr.Inst.SaveAccountId) && AccountMgr.Inst.SaveAccountId != LoginManager.instance.APIV1.AccountID)
            {
                // If a recorded save owner id exists and differs from the new account, the local
                // save is cleared and the owner id is blanked, so another account's data is not
                // synced. An empty owner id skips this.
                Log("存档id和当前账号id不匹配 清除存档"+AccountMgr.Inst.SaveAccountId);
                AccountMgr.Inst.ClearSave();
                AccountMgr.Inst.SetSaveAccountId("");
            }
            //清一下存档id 设置ugd上报账号
            Log("强等平台 登录成功");
            // Initialises the service helper with the account id before the profile request.
            PELTARO.ServiceHelper.Init(LoginManager.instance.APIV1.AccountID, null, null, null, "", null, true);
            // isOnProcessing stays true here; onGetProfileCallback's message boxes are what
            // release it.
            AccountMgr.Inst.GetProfile(LoginManager.instance.APIV1.AccountID,
                    onGetProfileCallback
                );
            return;
        }
        else
        {
            string msg = "登录失败";
            if (info == "err_cancel")
            {
                // Only a cancel result can produce the channel-specific hint; every other error
                // code gets the localized network message.
                if (GameChannelMgr.SharedInstance.CurrentSubChannelID == SUBCHANNELS.XiaoMi.ToString())
                {
                    msg = "登录失败，请确认小米游戏App已经安装。";
                }
                else
                {
                    msg = "登录失败";
                }
            }
            else
            {
                msg = Localization.Get("login_16", "登录失败，可能网络不稳定，请稍后再试。");
            }
            Debug.Log("loginMSG:" + msg + "-" + Login.Instance + "");
            // The guard is cleared only when the player dismisses the box, so the player cannot
            // retry before that.
            Login.Instance.MessageBox(msg, () =>
            {
                isOnProcessing = false;
                Login.Instance.SetLoginButtonState(true);
            });
        }
    }
    /// <summary>
    /// Reads the SDK user id from the singleton's loginSDK each time it is accessed. Local saves
    /// for this user are kept in prefs under "save_data" plus this id, and backups add "_bak".
    /// </summary>
    string LoginSDKuserId
    {
        get
        {
            var logindata = LoginManager.instance.APIV1.GetLoginData() as LoginDataV1;
            return logindata.GetSDKauthUserId(LoginMgr.instance.loginSDK);
        }
    }

    /// <summary>
    /// Only acts when the id changes. For example, a recorded owner "A" and a new id "B" clears the
    /// profile token and then records "B"; if both are "B", nothing happens.
    /// </summary>
    void UpdateSaveAccountIdAndProfileToken(string AccountId)
    {
        if (AccountId != AccountMgr.Inst.SaveAccountId)
        {
            //清空上次profiletoken
            AccountMgr.Inst.SetProfileToken("");
            AccountMgr.Inst.SetSaveAccountId(AccountId);
        }
    }

    /// <summary>
    /// Decides which save becomes "save_data" after a force-login success. With no server profile,
    /// it uploads a valid local save or starts fresh. With a server profile, it downloads the
    /// server save and chooses between it and local data. Every branch ends in a message box that
    /// either loads or re-enables the login button.
    /// </summary>
    void onGetProfileCallback(bool succeed, string info, _profileDBTable_ profile, string error)
    {
        if (succeed)
        {
            // A successful call with a null profile means the server holds no save for this
            // account.
            if (profile == null)
            {
                Debug.Log("服务器存档为空");
                Debug.Log("检测本地用户存档:save_data" + LoginSDKuserId);
                //表示用户是新用户 或者压根没在线上生成过profile表 不管这个存档 优先用本地存档
                byte[] localUserSave = ObscuredPrefs.GetByteArray("save_data" + LoginSDKuserId);
                    // A null or zero-length per-user save is treated as absent.
                    if (localUserSave != null && localUserSave.Length != 0)
                    {
                        SaveVerify verify = new SaveVerify(localUserSave);
                        // The save is uploaded only if SaveVerify could process it; otherwise the
                        // player gets a read-error message.
                        if (verify.isPorcessed)
                        {
                            // Backs up the per-user save before uploading, so it survives the
                            // per-user key being emptied later.
                            ObscuredPrefs.SetByteArray("save_data" + LoginSDKuserId + "_bak", localUserSave);
                            // Clears the profile token before the upload, in the same way every
                            // other upload path here does.
                            AccountMgr.Inst.SetProfileToken("");
                            // Sends a BZip2-compressed copy, with the serial and device id read
                            // from the same bytes. The callback receives the string "success" when
                            // it worked.
                            AccountMgr.Inst.UploadProfile(LoginManager.instance.APIV1.AccountID, BZip2CompressTool.Compress(localUserSave, 4), verify.serial, verify.deviceId, (uploadError, uploadInfo) =>
                                {
                                    Debug.Log("存档上传:" + uploadError + "|" + uploadInfo);
                                    if (uploadError == "success")
                                    {
                                        // The uploaded save becomes the active "save_data" before
                                        // loading.
                                        ObscuredPrefs.SetByteArray("save_data", localUserSave);
                                        Login.Instance.MessageBox("存档升级成功，进入游戏", () =>
                                            {
                                                StartLoad();
                                                isOnProcessing = false;
                                                // The per-user key is emptied after the upload, so
                                                // the next login takes the empty per-user path
                                                // instead of uploading again.
                                                ObscuredPrefs.SetByteArray("save_data" + LoginSDKuserId, new byte[0]);
                                                UpdateSaveAccountIdAndProfileToken(LoginManager.instance.APIV1.AccountID);
                                            });
                                    }
                                    else
                                    {
                                        // On upload failure nothing local is changed except the
                                        // backup written above.
                                        Login.Instance.MessageBox("存档升级失败，错误代码:" + uploadError, () =>
                                            {
                                                loginDone = false;
                                                isOnProcessing = false;
                                                Login.Instance.SetLoginButtonState(true);
                                            });
                                    }
                                }
                            );
                        }
                        else
                        {
                            Debug.Log("本地用户存档处理失败");
                            Login.Instance.MessageBox("本地存档读取错误", () =>
                                {
                                    loginDone = false;
                                    isOnProcessing = false;
                                    Login.Instance.SetLoginButtonState(true);
                                });
                        }
                    }
                    else
                    {
                        Debug.Log("本地用户存档为空");
                        // Old shared saves are considered only when the SDK's AlterSave flag is
                        // false; otherwise the game starts fresh.
                        if (LoginManager.instance.GetSDKInfo(LoginMgr.instance.loginSDK).AlterSave == false)
                        {
                            //尝试使用本地存档登录 提供老用户 在其他地方玩过 并且不支持更改存档的渠道上升级存档的机会
                            byte[] saveData = ObscuredPrefs.GetByteArray("save_data");
                            // An empty shared save means a new player, who loads with an empty
                            // save.
                            if (saveData == null || saveData.Length == 0)
                            {
                                Debug.Log("新用户");
                                Login.Instance.MessageBox("登录成功,开始新游戏", () =>
                                    {
                                        isOnProcessing = false;
                                        UpdateSaveAccountIdAndProfileToken(LoginManager.instance.APIV1.AccountID);
                                        StartLoad();
                                    });
                            }
                            else
                            {
                                // A shared save from before this account is parsed, and uploaded
                                // only if SaveVerify processed it.
                                SaveVerify verify = new SaveVerify(saveData);
                                if (verify.isPorcessed == true)
                                {
                                    AccountMgr.Inst.SetProfileToken("");
                                    AccountMgr.Inst.UploadProfile(LoginManager.instance.APIV1.AccountID, BZip2CompressTool.Compress(saveData, 4), verify.serial, verify.deviceId, (uploadError, uploadInfo) =>
                                        {
                                            Debug.Log("upload info:" + uploadError + "|" + uploadInfo);
                                            if (uploadError == "success")
                                            {
                                                // The uploaded bytes remain the active save.
                                                ObscuredPrefs.SetByteArray("save_data", saveData);
                                                Login.Instance.MessageBox("存档升级成功", () =>
                                                    {
                                                        isOnProcessing = false;
                                                        UpdateSaveAccountIdAndProfileToken(LoginManager.instance.APIV1.AccountID);
                                                        StartLoad();
                                                    });
                                            }
                                            else
                                            {
                                                Login.Instance.MessageBox("存档升级失败" + uploadError, () =>
                                                    {
                                                        loginDone = false;
                                                        isOnProcessing = false;
                                                        Login.Instance.SetLoginButtonState(true);
                                                    });
                                            }
                                        }
                                    );
                                }
                                else
                                {
                                    // An unparseable shared save blocks login and sends the player
                                    // back to the button.
                                    Login.Instance.MessageBox("解析存档出错，请联系客服人员。", () =>
                                        {
                                            loginDone = false;
                                            isOnProcessing = false;
                                            Login.Instance.SetLoginButtonState(true);
                                        });
                                }
                            }

                        }
                        else
                        {
                            Debug.Log("不使用旧存档");
                            // Overwrites the shared save with an empty array, so the new account
                            // does not load an earlier player's data.
                            ObscuredPrefs.SetByteArray("save_data", new byte[0]);
                            Login.Instance.MessageBox("登录成功,开始新游戏", () =>
                                {
                                    isOnProcessing = false;
                                    UpdateSaveAccountIdAndProfileToken(LoginManager.instance.APIV1.AccountID);
                                    StartLoad();
                                });
                        }
                    }
            }
            else
            {
                Debug.Log("服务器存档不为空 下载远程存档");
                // Downloads from the profile's URL. The callback passes an error string and the
                // data bytes.
                AccountMgr.Inst.DownloadSave(profile.S3_Uni_URL,
                        (url, downloadError, remoteSaveData) =>
                        {
                            // A null or empty error string means success. A non-empty one leads to
                            // the retry message at the end.
                            if (string.IsNullOrEmpty(downloadError))
                            {
                                //下载成功  获取到新存档
                                if (remoteSaveData == null || remoteSaveData.Length == 0)
                                {
                                    // Downloaded bytes that are empty are treated as a failure.
                                    Login.Instance.MessageBox("下载远程存档失败，CODE 1 Info:" + LoginManager.instance.APIV1.AccountID, () =>
                                        {
                                            loginDone = false;
                                            isOnProcessing = false;
                                            Login.Instance.SetLoginButtonState(true);
                                        });
                                    return;
                                }
                                byte[] remoteSave = remoteSaveData;
                                Debug.Log("下载远程存档成功");
                                SaveVerify remoteSaveVerify = new SaveVerify(remoteSave);
                                // A server save that SaveVerify cannot process blocks login.
                                if (remoteSaveVerify.isPorcessed == false)
                                {
                                    Debug.Log("处理存档失败");
                                    Login.Instance.MessageBox("处理存档失败，CODE 3", () =>
                                        {
                                            loginDone = false;
                                            isOnProcessing = false;
                                            Login.Instance.SetLoginButtonState(true);
                                        });
                                    return;
                                }
                                //检查本地存档
                                bool useRemote = true; // 是否使用远程存档标记 存档3.0起 生成账号相关信息 所谓远程存档 对于用户名 或者账号 都代表设备id相同 云端优先使用
                                // The per-user save is checked first. If there is none, the shared
                                // "save_data" is compared instead.
                                byte[] localUserSave = ObscuredPrefs.GetByteArray("save_data" + LoginSDKuserId);
                                //检测本地账号存档
                                if (localUserSave != null && localUserSave.Length != 0 && useRemote)
                                {
                                    //有本地存档
                                    Debug.Log("本地存档不为空");
                                    // The two saves are matched by the device id stored in each.
                                    SaveVerify localUserSaveVerify = new SaveVerify(localUserSave);
                                    //判断档id
                                    Debug.Log("r:" + remoteSaveVerify.deviceId + " l:" + localUserSaveVerify.deviceId);
                                    //id相同 云端优先使用存档
                                    if (remoteSaveVerify.deviceId == localUserSaveVerify.deviceId)
                                    {
                                        // With matching device ids, the server save wins and the
                                        // local per-user save is only backed up.
                                        Debug.Log("存档匹配成功");
                                        //使用云端存档
                                        //备份老存档并应用新的存档
                                        ObscuredPrefs.SetByteArray("save_data" + LoginSDKuserId + "_bak", localUserSave);
                                        Login.Instance.MessageBox("存档升级成功", () =>
                                            {
                                                Debug.Log("应用服务器存档");
                                                // Writes happen inside the confirm callback, so
                                                // nothing is applied until the player dismisses the
                                                // box.
                                                ObscuredPrefs.SetByteArray("save_data", remoteSave);
                                                ObscuredPrefs.SetByteArray("save_data" + LoginSDKuserId, new byte[0]);
                                                UpdateSaveAccountIdAndProfileToken(LoginManager.instance.APIV1.AccountID);   
                                                StartLoad();
                                                isOnProcessing = false;
                                            });
                                    }
                                    else
                                    {
                                        Debug.Log("存档不匹配");
                                        // With different device ids, the player chooses: confirm
                                        // restores the local save and force-uploads it, while
                                        // cancel keeps the server save.
                                        Login.Instance.MessageBox("服务器存档和旧的存档冲突，是否恢复为旧存档?(点击确定可恢复丢失存档)",
                                                () =>
                                                {
                                                    Debug.Log("恢复旧存档 强制恢复存档");
                                                    // Before the upload, the local save is backed up and
                                                    // may be rewritten by fixHuaweSaveUpgrade.
                                                    AccountMgr.Inst.SetProfileToken("");
                                                    ObscuredPrefs.SetByteArray("save_data" + LoginSDKuserId + "_bak", localUserSave);
                                                    localUserSave = fixHuaweSaveUpgrade(localUserSave, 300);
                                                    SaveVerify localfixverify = new SaveVerify(localUserSave);
                                                    // The serial and device id come from the verify of
                                                    // the unmodified local save, while the uploaded
                                                    // bytes may be the rewritten ones. The trailing true
                                                    // requests an overwrite of the server save.
                                                    AccountMgr.Inst.UploadProfile(LoginManager.instance.APIV1.AccountID, BZip2CompressTool.Compress(localUserSave, 4), localUserSaveVerify.serial, localUserSaveVerify.deviceId, (uploadError, uploadInfo) =>
                                                        {
                                                            Debug.Log("强制恢复存档:" + uploadError + "|" + uploadInfo);
                                                            if (uploadError == "success")
                                                            {
                                                                // On success the restored bytes become active and
                                                                // the per-user key is emptied.
                                                                ObscuredPrefs.SetByteArray("save_data", localUserSave);
                                                                ObscuredPrefs.SetByteArray("save_data" + LoginSDKuserId, new byte[0]);
                                                                Login.Instance.MessageBox("恢复存档成功", () =>
                                                                    {
                                                                        isOnProcessing = false;
                                                                        UpdateSaveAccountIdAndProfileToken(LoginManager.instance.APIV1.AccountID);
                                                                        StartLoad();
                                                                    });
                                                            }
                                                            else
                                                            {
                                                                Login.Instance.MessageBox("恢复存档失败" + uploadError, () =>
                                                                    {
                                                                        loginDone = false;
                                                                        isOnProcessing = false;
                                                                        Login.Instance.SetLoginButtonState(true);
                                                                    });
                                                            }
                                                        }
                                                        , true//强制覆盖存档
                                                    );
                                                }, () =>
                                                {
                                                    // Cancel applies the server save without uploading
                                                    // anything.
                                                    Debug.Log("使用服务器存档");
                                                    ObscuredPrefs.SetByteArray("save_data", remoteSave);
                                                    Login.Instance.MessageBox("登录成功", () =>
                                                        {
                                                            isOnProcessing = false;
                                                            UpdateSaveAccountIdAndProfileToken(LoginManager.instance.APIV1.AccountID);   
                                                            StartLoad();
                                                        });
                                                });
                                    }
                                }
                                else
                                {
                                    Debug.Log("本地用户存档为空");
                                    //无本地存档 试图登录游戏...
                                    byte[] localSaveData = ObscuredPrefs.GetByteArray("save_data");
                                    // With no per-user save and an empty shared save, the server
                                    // save is used.
                                    if (localSaveData == null || localSaveData.Length == 0)
                                    {
                                        //新用户 存档为空的
                                        Login.Instance.MessageBox("登录成功 ID:" + LoginManager.instance.APIV1.AccountID, () =>
                                            {
                                                Debug.Log("本地用户存档为空 登录成功");
                                                ObscuredPrefs.SetByteArray("save_data", remoteSave);
                                        isOnProcessing = false; 
                                        UpdateSaveAccountIdAndProfileToken(LoginManager.instance.APIV1.AccountID);
                                                StartLoad();
                                            });
                                        return;
                                    }
                                    SaveVerify localVerify = new SaveVerify(localSaveData);
                                    SaveVerify remoteVerify = new SaveVerify(remoteSave);
                                    // A shared save with a different device id is not this
                                    // player's, so the server save is used.
                                    if (localVerify.deviceId != remoteVerify.deviceId)
                                    {
                                        Login.Instance.MessageBox("登录成功 ID:" + LoginManager.instance.APIV1.AccountID, () =>
                                            {
                                                Debug.Log("本地用户存档为空 登录成功");
                                                ObscuredPrefs.SetByteArray("save_data", remoteSave);
                                        isOnProcessing = false; 
                                        UpdateSaveAccountIdAndProfileToken(LoginManager.instance.APIV1.AccountID);
                                                StartLoad();
                                            });
                                        return;
                                    }
                                    Debug.Log("存档id 相同");
                                    //通过一些标记判断 是使用本地叫存档还是远程家存档

                                        // 相同id 取档时间较大的存档
                                        if (GameUtils.IsVersionSmaller(Application.version, remoteSaveVerify.gameVersion))
                                        {
                                            // If the app version is below the version recorded in
                                            // the server save, login stops and the player is told
                                            // to update.
                                            Log("服务器存档版本大于本地版本");
                                            Login.Instance.MessageBox(string.Format(Localization.Get("login_19", "客户端版本过低，无法使用该存档存档。请将游戏版本号升级至{0}"), remoteSaveVerify.gameVersion),
                                                    () =>
                                                    {
                                                        //fix issue here, when login error ,loginDone should be reset, else~
                                                        loginDone = false;
                                                        isOnProcessing = false;
                                                        Login.Instance.SetLoginButtonState(true);
                                                    });
                                            return;
                                        }
                                        // With the same device id, the save with more game time
                                        // wins. For example, local 500 against server 300 keeps
                                        // the local save, while a tie or a lower local value picks
                                        // the server save.
                                        if (localVerify.gameTime > remoteVerify.gameTime)
                                        {
                                            Debug.Log("本地存档较新");
                                            Login.Instance.MessageBox("登录成功 ID:" + LoginManager.instance.APIV1.AccountID, () =>
                                                {
                                                    // The local save wins without any upload; it is only
                                                    // written back as the active save.
                                                    ObscuredPrefs.SetByteArray("save_data", localSaveData);
                                                    isOnProcessing = false;
                                                    UpdateSaveAccountIdAndProfileToken(LoginManager.instance.APIV1.AccountID);
                                                    StartLoad();
                                                });
                                        }
                                        else
                                        {
                                            Debug.Log("服务器存档较新");
                                            Login.Instance.MessageBox("登录成功 ID:" + LoginManager.instance.APIV1.AccountID, () =>
                                                {
                                                    // The server save replaces the local shared save.
                                                    ObscuredPrefs.SetByteArray("save_data", remoteSave);
                                                    isOnProcessing = false;
                                                    UpdateSaveAccountIdAndProfileToken(LoginManager.instance.APIV1.AccountID);
                                                    StartLoad();
                                                });
                                        }
                                }
                            }
                            else
                            {
                                // A download error leaves local data untouched and lets the player
                                // retry.
                                Debug.Log("下载存档失败");
                                Login.Instance.MessageBox("下载远程存档失败，请重试 " + downloadError, () =>
                                    {
                                        loginDone = false;
                                        isOnProcessing = false;
                                        Login.Instance.SetLoginButtonState(true);
                                    });
                            }
                        }
                    );
            }
        }
        else
        {
            //若是profileToken非法 则退出登录 重新登录获取profileToken
            Log("拉取存档失败:" + info);
            // Only the validate-time error code logs the SDK out, so the next attempt gets a new
            // session; other failures keep the session.
            if (info == ReturnCode.ER_ValidateTimeError.ToString())
            {
                LoginManager.instance.APIV1.Logout(true);
                Debug.Log("validateTimeError 退出登录");
            }

            // Every profile failure ends here, re-enabling the button once the box is dismissed.
            Login.Instance.MessageBox("获取存档失败，请重试", () =>
                   {
                       isOnProcessing = false;
                       Login.Instance.SetLoginButtonState(true);
                   }
               );
        }
    }

    /// <summary>
    /// Returns the save with count gems added, but only on one sub-channel; elsewhere it returns
    /// the input unchanged. If parsing or rewriting throws, the error is logged and the original
    /// bytes are returned. The caller passes 300.
    /// </summary>
    byte[] fixHuaweSaveUpgrade(byte[] savedata, int count)
    {
        if (GameChannelMgr.SharedInstance.CurrentSubChannelID == SUBCHANNELS.HuaWei.ToString())
        {
            try
            {
                SaveVerify verify = new SaveVerify(savedata);
                // ApplySave then produces the rewritten bytes, which include the added gems.
                verify.AddGem(count); // add it
                return verify.ApplySave();
            }
            catch (System.Exception e)
            {
                Debug.Log("add gem error:" + e.Message);
            }
            return savedata;
        }
        else
        {
            Debug.Log("not huawei");
            return savedata;
        }
    }
    /// <summary>
    /// Invoke finds DoLoading by its name string and calls it 0.2 seconds later, so renaming
    /// DoLoading would make this call do nothing.
    /// </summary>
    void StartLoad()
    {
        Invoke("DoLoading",0.2f);
    }
    void DoLoading()
    {
        // A prefs flag that stays "false" until a one-time notice has been acknowledged on one
        // sub-channel.
        string noti = PlayerPrefs.GetString("CHANNEL_TENCENT_NOTIFIED", "false");
        Debug.Log("start load");
        // On that sub-channel, loading waits for the notice to be dismissed and records that the
        // notice was shown, so it appears only once per device.
        if (SUBCHANNELS.Tencent.ToString() == GameChannel.SubChannel && noti == "false")
        {
            Login.Instance.MessageBox("注意，本游戏为单机游戏，数据无法同步到其他设备。卸载游戏会导致数据丢失。", () =>
                {
                    PlayerPrefs.SetString("CHANNEL_TENCENT_NOTIFIED", "true");
                    loginDone = true;
                    Login.Instance.startLoad();
                });
        }
        else
        {
            // loginDone is set before the login screen starts loading, so code run during loading
            // already sees the login as finished.
            loginDone = true;
            Login.Instance.startLoad();
        }
    }
    /// <summary>
    /// Forwards to LoginManager's logger, so messages from this class go to the same output.
    /// </summary>
    void Log(System.Object  info)
    {
        PELTARO.LoginManager.Log(info);
    }
}
