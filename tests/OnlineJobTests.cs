using System;
using System.IO;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using PELTARO;
using UnityEngine;
using Xunit;
using static TestGame;

/// <summary>Login, account, cloud save, codes and checks, against the stand-in server.</summary>
[Collection("game")]
public class OnlineJobTests : IDisposable
{
    readonly string m_oldHosts = Environment.GetEnvironmentVariable("GAME_HOSTS");
    readonly string m_oldDataDir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
    readonly StandIn.StandInServer m_server = TestServer.Start();

    public OnlineJobTests()
    {
        // The game's own hosts (remote config, share, WeChat status) go to the stand-in server.
        string local = m_server.BaseUrl;
        Environment.SetEnvironmentVariable("GAME_HOSTS", "cdn.example=" + local + ";api.example=" + local + ";share.example=" + local);
        CISNTPService.tsServiceCN = CISNTPService.tsServiceGlobal = local + "/ts/time";
    }

    public void Dispose()
    {
        Environment.SetEnvironmentVariable("GAME_HOSTS", m_oldHosts);
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", m_oldDataDir);
        ClientAPI.SESSION = null;
        EngineLoop.Reset();
    }

    /// <summary>A device: a fresh data folder (unless kept), engine and PureMVC.</summary>
    static void NewDevice(string dir = null)
    {
        dir = dir ?? Path.Combine(Path.GetTempPath(), "online-tests-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
        EngineLoop.Reset();
        PureMVC.Patterns.Facade.Reset();
        ClientAPI.SESSION = null;
        TestGame.ResetSmsSdk();
    }

    /// <summary>The game booted as the player boots it, without the login scene.</summary>
    static void BootGame()
    {
        Player.BuildGameScene();
        Player.Run(2);
    }

    static void Tap(string path)
    {
        StringWriter output = new StringWriter();
        Player.Command("tap " + path, output);
        Assert.Equal("", output.ToString());
    }

    static string Label(string path) { return Player.Find(path).GetComponent<UILabel>().text; }

    static bool Shown(string path) { GameObject go = Player.Find(path); return go != null && go.activeInHierarchy; }

    /// <summary>The login scene as the player starts it (`dotnet run --project player -- Login`): tap Login; returns its message.</summary>
    static string LoginScene()
    {
        Player.StartTestScene("Login");
        Player.Run(Player.Frame);
        Tap("Login/BtnLogin");
        TestServer.RunUntil(() => Shown("Login/MessageBox"));
        return Label("Login/MessageBox/Label");
    }

    /// <summary>Logs in, confirms, and waits for the game scene the login loads.</summary>
    static void LoginAndPlay()
    {
        Assert.Equal("登录成功,开始新游戏", LoginScene());
        Tap("Login/MessageBox/BtnOK");
        Player.Run(2);
        Assert.NotNull(GameFacade.Instance);
    }

    static string MessageBoxText() { return Label("UI Root/Camera/MessageBoxUI/txtInfo"); }

    [Fact]
    public void TheLoginSceneSignsInWithThisDeviceAndStartsANewGame()
    {
        NewDevice();
        LoginAndPlay();
        Assert.True(LoginManager.instance.IsLogined());
        Assert.Equal(LoginManager.instance.AccountID, AccountMgr.Inst.SaveAccountId);
        Assert.True(Shown("UI Root/Camera/HudUI"));
    }

    [Fact]
    public void ALoginTheServerRefusesGivesTheButtonBack()
    {
        NewDevice();
        var cfg = PELTAROServerConfig.currentConfig;
        string account = cfg.ACCOUNT_SERVER_GLOBAL;
        cfg.ACCOUNT_SERVER_CHINA = cfg.ACCOUNT_SERVER_GLOBAL = "http://127.0.0.1:9/account/";
        try
        {
            Assert.Equal(Localization.Get("login_16"), LoginScene());
        }
        finally
        {
            cfg.ACCOUNT_SERVER_CHINA = cfg.ACCOUNT_SERVER_GLOBAL = account;
        }
        Tap("Login/MessageBox/BtnOK");
        Assert.True(Shown("Login/BtnLogin"));
        Assert.False(LoginManager.instance.IsLogined());
    }

    [Fact]
    public void ASecondLoginOnThisDeviceKeepsTheProgress_AGuestIsWarned()
    {
        string dir = Path.Combine(Path.GetTempPath(), "online-tests-" + Guid.NewGuid().ToString("N"));
        NewDevice(dir);
        LoginAndPlay();
        Tap("UI Root/Camera/TutorialUI/clk_talk_1");
        Assert.False(Shown("UI Root/Camera/TutorialUI/clk_talk_1"));
        Player.Command("quit", TextWriter.Null);

        NewDevice(dir);
        Assert.Equal("存档升级成功", LoginScene());
        Tap("Login/MessageBox/BtnOK");
        Player.Run(2);
        Assert.False(Shown("UI Root/Camera/TutorialUI/clk_talk_1"));

        NewDevice();
        Player.StartTestScene("Login");
        Player.Run(Player.Frame);
        Tap("Login/BtnGuest");
        Assert.Equal("以游客模式登录，存档可能会发生丢失，是否继续?", Label("Login/MessageBox/Label"));
        Tap("Login/MessageBox/BtnOK");
        Player.Run(2);
        Assert.True(LoginMgr.isGuestMode);
        Assert.True(Shown("UI Root/Camera/TutorialUI/clk_talk_1"));
    }

    [Fact]
    public void AGuestsPurchaseOffersTheRealNameCheck()
    {
        NewDevice();
        BootGame();
        SaveDataProxy save = Proxy<SaveDataProxy>("proxy_save_data");
        // What the launch does on a Chinese channel (InitGameDataCmd.localFCM) for a save not yet checked.
        AntiAddictionMgr.Instance.Init(save.m_allSavedata.m_antiAddictionVO, false, 0);
        try
        {
            Tap("UI Root/Camera/HudUI/btnShop");
            Tap("UI Root/Camera/ShopUI/btnBuyItem_6_0");
            Assert.Equal(AntiAddictionTextDef.WARN_TEXT_7, MessageBoxText());
            // A box that waits behind it shows once the auth box takes over.
            GameFacade.Instance.SendNotification("11-17", new MsgBoxInfo("", "waiting", null));
            Tap("UI Root/Camera/MessageBoxUI/btnAuth");
            Assert.Equal("waiting", MessageBoxText());
            Tap("UI Root/Camera/MessageBoxUI/btnOk");
            Player.Command("type UI Root/Camera/mediator_auth_box/inputName 张三", TextWriter.Null);
            Player.Command("type UI Root/Camera/mediator_auth_box/inputId 110105202012310021", TextWriter.Null);
            Tap("UI Root/Camera/mediator_auth_box/btnOk");
            Player.Run(2.5f);
            // A minor is checked, and refused a purchase over the limit of that age.
            Assert.True(save.m_allSavedata.m_antiAddictionVO.m_authed);
            Tap("UI Root/Camera/ShopUI/btnBuyItem_6_0");
            Assert.Equal(AntiAddictionTextDef.WARN_TEXT_8, MessageBoxText());
            Assert.False(Shown("UI Root/Camera/MessageBoxUI/btnAuth"));
        }
        finally
        {
            AntiAddictionMgr.Instance.Refresh(null, false, 0);
        }
    }

    [Fact]
    public void AValidIdAndChineseNameAreSaved_AnInvalidIdIsRefused()
    {
        NewDevice();
        BootGame();
        SaveDataProxy save = Proxy<SaveDataProxy>("proxy_save_data");

        GameFacade.Instance.SendNotification("11-126");
        Player.Command("type UI Root/Camera/mediator_auth_box/inputName 张三", TextWriter.Null);
        Player.Command("type UI Root/Camera/mediator_auth_box/inputId 110105194912310021", TextWriter.Null);
        Tap("UI Root/Camera/mediator_auth_box/btnOk");
        Player.Run(2.5f);
        Assert.Contains("实名认证失败", MessageBoxText());
        Assert.False(save.m_allSavedata.m_antiAddictionVO.m_authed);

        GameFacade.Instance.SendNotification("11-126");
        Player.Command("type UI Root/Camera/mediator_auth_box/inputName Zhang San", TextWriter.Null);
        Player.Command("type UI Root/Camera/mediator_auth_box/inputId 11010519491231002X", TextWriter.Null);
        Tap("UI Root/Camera/mediator_auth_box/btnOk");
        Player.Run(2.5f);
        Assert.False(save.m_allSavedata.m_antiAddictionVO.m_authed);

        GameFacade.Instance.SendNotification("11-126");
        Player.Command("type UI Root/Camera/mediator_auth_box/inputName 张三", TextWriter.Null);
        Player.Command("type UI Root/Camera/mediator_auth_box/inputId 11010519491231002X", TextWriter.Null);
        Tap("UI Root/Camera/mediator_auth_box/btnOk");
        Player.Run(2.5f);
        Assert.True(save.m_allSavedata.m_antiAddictionVO.m_authed);
        Assert.Equal("11010519491231002X", save.m_allSavedata.m_antiAddictionVO.m_id);
    }

    static void RemoteConfig(string minVersion)
    {
        File.WriteAllText(Path.Combine(m_serverFolder(), "cdn", "remoteCfgNew.androidChina.txt"),
            "m_minVersion:\"" + minVersion + "\"\r\nm_downloadUrl:\"https://apps.example/app/100001\"\r\n");
    }

    static string m_serverFolder() { return TestServer.Start().DataFolder; }

    [Fact]
    public void AnAppOlderThanTheRemoteMinimumShowsOnlyTheUpdateScreen()
    {
        RemoteConfig("9.0.0");
        try
        {
            NewDevice();
            BootGame();
            TestServer.RunUntil(() => Shown("UI Root/Camera/mediator_force_update/btnUpdate"));
            Assert.Equal("1.0.0 < 9.0.0", Label("UI Root/Camera/mediator_force_update/txtVersion"));
            Assert.Equal("https://apps.example/app/100001", ObscuredPrefs.GetString("update_app_url"));
            // The back key does not close it.
            Input.PressKey(KeyCode.Escape);
            Player.Run(Player.Frame);
            Assert.True(Shown("UI Root/Camera/mediator_force_update"));

            RemoteConfig("1.0.0");
            NewDevice();
            BootGame();
            TestServer.RunUntil(() => ObscuredPrefs.GetString("min_version", "") == "1.0.0");
            Assert.False(Shown("UI Root/Camera/mediator_force_update/btnUpdate"));
        }
        finally
        {
            RemoteConfig("1.0.0");
        }
    }

    [Fact]
    public void AGiftCodeWhoseReplyIsNotSignedIsRefused()
    {
        NewDevice();
        LoginAndPlay();
        int gems = (int)Proxy<ProfileProxy>("proxy_profile").PROFILE_VO.m_gem;
        GameFacade.Instance.SendNotification("11-19");
        Player.Run(1);
        Tap("UI Root/Camera/SettingsUI/RedeemInputer");
        Player.Command("type UI Root/Camera/SettingsUI/txtRedeemCode GIFT2024", TextWriter.Null);
        Tap("UI Root/Camera/SettingsUI/btnRedeem");
        TestServer.RunUntil(() => Shown("UI Root/Camera/MessageBoxUI/txtInfo"));
        Assert.Equal(Localization.Get("text_342"), MessageBoxText());
        Assert.Equal(gems, (int)Proxy<ProfileProxy>("proxy_profile").PROFILE_VO.m_gem);
    }

    [Fact]
    public void WithoutALoginNoCodeIsRedeemed()
    {
        NewDevice();
        BootGame();
        GameFacade.Instance.SendNotification("18-07", "true", "GIFT2024");
        TestServer.RunUntil(() => Shown("UI Root/Camera/MessageBoxUI/txtInfo"));
        Assert.Equal(Localization.Get("text_342"), MessageBoxText());
    }

    /// <summary>Device A uploads from the transfer screen; returns the code the locked screen shows.</summary>
    static string UploadForTransfer()
    {
        GameFacade.Instance.SendNotification("11-48");
        Tap("UI Root/Camera/SaverTransferUI/btnUpload");
        Tap("UI Root/Camera/MessageBoxUI/btn2Ok");
        TestServer.RunUntil(() => Shown("UI Root/Camera/LockedGameUI/txtSaverCode"));
        return Label("UI Root/Camera/LockedGameUI/txtSaverCode");
    }

    [Fact]
    public void TheUploadedSaveLocksThisCopyAndGoesToAnotherDeviceWithItsCode()
    {
        string deviceA = Path.Combine(Path.GetTempPath(), "online-tests-" + Guid.NewGuid().ToString("N"));
        NewDevice(deviceA);
        LoginAndPlay();
        Proxy<ProfileProxy>("proxy_profile").PROFILE_VO.m_coin = 4321;
        string code = UploadForTransfer();
        Assert.False(string.IsNullOrEmpty(code));
        Assert.True(Proxy<SaverTransferProxy>("proxy_saver_transfer").IS_GAME_LOCKED);

        // Started again, the copy is still locked.
        NewDevice(deviceA);
        BootGame();
        Assert.True(Shown("UI Root/Camera/LockedGameUI"));
        Assert.Equal(code, Label("UI Root/Camera/LockedGameUI/txtSaverCode"));

        // Device B types the code on its transfer screen: device A's save replaces its own.
        NewDevice();
        LoginAndPlay();
        GameFacade.Instance.SendNotification("11-48");
        Player.Command("type UI Root/Camera/SaverTransferUI/txtCode " + code, TextWriter.Null);
        GameFacade before = GameFacade.Instance;
        Tap("UI Root/Camera/SaverTransferUI/btnDownload");
        // The downloaded save is applied and the game reloads itself ("01-16") from it.
        TestServer.RunUntil(() => GameFacade.Instance != before);
        Player.Run(2);
        Assert.Equal(4321, (int)Proxy<ProfileProxy>("proxy_profile").PROFILE_VO.m_coin);
        Assert.False(Proxy<SaverTransferProxy>("proxy_saver_transfer").IS_GAME_LOCKED);
    }

    [Fact]
    public void AWrongCodeIsRefused_ALockedCopyCanStartANewGame()
    {
        NewDevice();
        LoginAndPlay();
        GameFacade.Instance.SendNotification("11-48");
        Player.Command("type UI Root/Camera/SaverTransferUI/txtCode NOSUCH", TextWriter.Null);
        Tap("UI Root/Camera/SaverTransferUI/btnDownload");
        TestServer.RunUntil(() => Shown("UI Root/Camera/MessageBoxUI/txtInfo"));
        Assert.Equal(Localization.Get("text_342"), MessageBoxText());
        Tap("UI Root/Camera/MessageBoxUI/btnOk");

        UploadForTransfer();
        Tap("UI Root/Camera/LockedGameUI/btnNewGame");
        Tap("UI Root/Camera/MessageBoxUI/btn2Ok");
        Assert.False(ObscuredPrefs.HasKey("save_data"));
        // The game reloads ("01-16") into a first play.
        Player.Run(1);
        Assert.True(Proxy<BridgeProxy>("proxy_bridge").IS_FIRST_PLAY);
    }

    [Fact]
    public void WithoutALoginTheUploadIsRefusedAndNothingLocks()
    {
        NewDevice();
        BootGame();
        GameFacade.Instance.SendNotification("20-01");
        Assert.Equal(Localization.Get("login_16") + " ", MessageBoxText());
        Assert.False(Proxy<SaverTransferProxy>("proxy_saver_transfer").IS_GAME_LOCKED);
    }

    [Fact]
    public void UpdateNowUploadsTheSaveAndShowsWhen()
    {
        NewDevice();
        LoginAndPlay();
        GameFacade.Instance.SendNotification("11-19");
        Player.Run(1);
        Assert.Equal(Localization.Get("text_722"), Label("UI Root/Camera/SettingsUI/txtLastUpdateTime"));
        Tap("UI Root/Camera/SettingsUI/btnUpdateNow");
        Assert.Equal(Localization.Get("text_721"), Label("UI Root/Camera/SettingsUI/txtLastUpdateTime"));
        SaverSyncProxy sync = Proxy<SaverSyncProxy>("proxy_saver_sync");
        TestServer.RunUntil(() => sync.LAST_UPLOADING_TIME != "");
        Player.Run(Player.Frame);
        Assert.Equal(Localization.Get("text_723") + sync.LAST_UPLOADING_TIME, Label("UI Root/Camera/SettingsUI/txtLastUpdateTime"));

        // The cloud save holds this game.
        _profileDBTable_ profile = null;
        AccountMgr.Inst.GetProfile(LoginManager.instance.AccountID, (ok, info, p, error) => profile = p ?? new _profileDBTable_());
        TestServer.RunUntil(() => profile != null);
        Assert.NotNull(profile.S3_Uni_URL);
    }

    [Fact]
    public void SyncFailsWithoutALoginAndWhenAnotherDeviceTookTheSave()
    {
        NewDevice();
        BootGame();
        SaverSyncProxy sync = Proxy<SaverSyncProxy>("proxy_saver_sync");
        sync.SyncSaver(100000);
        Assert.Equal("", sync.LAST_UPLOADING_TIME);

        NewDevice();
        LoginAndPlay();
        sync = Proxy<SaverSyncProxy>("proxy_saver_sync");
        sync.SyncSaver(100000);
        TestServer.RunUntil(() => sync.LAST_UPLOADING_TIME != "");
        string first = sync.LAST_UPLOADING_TIME;
        // Another device takes the cloud save's lock: this copy's upload is refused and it stops saving.
        var lockOther = new GetProfileLockRequest(LoginManager.instance.AccountID);
        lockOther.Request();
        TestServer.RunUntil(() => lockOther.IsDone);
        sync.SyncSaver(100000);
        TestServer.RunUntil(() => sync.IS_FREEZE);
        Assert.Equal(first, sync.LAST_UPLOADING_TIME);
    }

    const string SMS = "UI Root/Camera/mediator_sms_verify/";

    /// <summary>The settings' phone row: the SMS dialog, the zone chosen in its popup, the number, get code, the code, verify.</summary>
    static void BindPhone(string zone, string phone, string code)
    {
        Tap("UI Root/Camera/SettingsUI/LoginSDK_SMSLoginSDKInfo/btnBind");
        Tap(SMS + "CountryCodeList");
        Tap(SMS + "CountryCodeList/DropDown/" + zone);
        Do("type " + SMS + "txtPhoneNumber " + phone);
        Tap(SMS + "btnGetCode");
        Player.Run(Player.Frame);
        Do("type " + SMS + "txtVerifyNumber " + code);
        Tap(SMS + "btnVerify");
    }

    [Fact]
    public void APhoneBoundInTheSMSDialog_BoundOnAnotherDeviceSwitchesToItsAccount()
    {
        NewDevice();
        LoginAndPlay();
        string first = LoginManager.instance.AccountID;
        Send("11-19");
        Player.Run(1);
        BindPhone("0000", "13900000001", "1234");
        TestServer.RunUntil(() => Shown("UI Root/Camera/SettingsUI/LoginSDK_SMSLoginSDKInfo/btnUnbind"));

        NewDevice();
        LoginAndPlay();
        Assert.NotEqual(first, LoginManager.instance.AccountID);
        Send("11-19");
        Player.Run(1);
        BindPhone("0000", "13900000001", "1234");
        // The phone is the first account's: this device signs in to it, whose cloud save is empty (text_703).
        TestServer.RunUntil(() => LoginManager.instance.AccountID == first && Shown("UI Root/Camera/MessageBoxUI"));
        Player.Run(1);
        Assert.Equal(Localization.Get("text_703"), MessageBoxText());
    }

    [Fact]
    public void TheDummySMSSendsOnlyToZone0000_AnEmptyCodeAsksForTheCode()
    {
        NewDevice();
        LoginAndPlay();
        Send("11-19");
        Player.Run(1);
        Tap("UI Root/Camera/SettingsUI/LoginSDK_SMSLoginSDKInfo/btnBind");
        Do("type " + SMS + "txtPhoneNumber 13900000002");
        Tap(SMS + "btnGetCode");
        TestServer.RunUntil(() => Label(SMS + "txtCodeSendFeedback") != "");
        Assert.Equal("86", Label(SMS + "txtZoneCode"));
        Assert.Equal("发送失败，发送失败", Label(SMS + "txtCodeSendFeedback"));
        // No code was sent: verify stays off.
        Assert.False(Player.Find(SMS + "btnVerify").GetComponent<UIButton>().isEnabled);

        int? login = null;
        LoginManager.instance.OnLogin += (code, info, data) => login = code;
        Tap(SMS + "CountryCodeList");
        Tap(SMS + "CountryCodeList/DropDown/0000");
        Tap(SMS + "btnGetCode");
        Player.Run(Player.Frame);
        Tap(SMS + "btnVerify");
        Assert.Equal(Localization.Get("text_711"), MessageBoxText());
        Assert.Null(login);
        Do("type " + SMS + "txtVerifyNumber 1234");
        Tap(SMS + "btnVerify");
        TestServer.RunUntil(() => login != null);
        Assert.Equal((int)ResultEnum.Ok, login);
    }

    [Fact]
    public void AFollowedAccountClaimsTheFollowAward()
    {
        NewDevice();
        BootGame();
        File.WriteAllText(Path.Combine(m_serverFolder(), "wechat", "union-1.json"), "{\"isSubscribed\":true,\"assignmentId\":\"a-1\"}");
        WechatProxy wechat = Proxy<WechatProxy>("proxy_wechat");
        // The WeChat app's authorisation (on the phone) gave this union id.
        Proxy<SaveDataProxy>("proxy_save_data").m_allSavedata.m_wechatAwardVO.m_unionId = "union-1";
        int gems = (int)Proxy<ProfileProxy>("proxy_profile").PROFILE_VO.m_gem;

        GameFacade.Instance.SendNotification("11-124");
        Player.Run(Player.Frame);
        Assert.True(Shown("UI Root/Camera/mediator_wechat_award/panel_step_02"));
        Tap("UI Root/Camera/mediator_wechat_award/btnNext");
        TestServer.RunUntil(() => Shown("UI Root/Camera/mediator_wechat_award/panel_step_03"));
        Tap("UI Root/Camera/mediator_wechat_award/btnFetch");
        Player.Run(1);
        Assert.Equal(gems + 50, (int)Proxy<ProfileProxy>("proxy_profile").PROFILE_VO.m_gem);
        Assert.True(wechat.IsFetchedAward());
    }

    /// <summary>The path of the first active object of that name under root.</summary>
    static string PathOf(string root, string name)
    {
        Transform found = Player.Find(root).GetComponentsInChildren<Transform>().FirstOrDefault(t => t.name == name && t.gameObject.activeInHierarchy);
        Assert.NotNull(found);
        string path = found.name;
        for (Transform t = found.parent; t != null; t = t.parent) path = t.name + "/" + path;
        return path;
    }

    [Fact]
    public void TheQRViewShowsAPayloadAsAReadableQRAndAShortCodeAsText()
    {
        NewDevice();
        BootGame();
        DoctorVO doctor = new DoctorVO { m_lastName = "Wang", m_firstName = "Li" };
        GameFacade.Instance.SendNotification(NotifysConst.ANNOUNCE_SHOW_QR_VIEW, doctor, "CA2 payload of the doctor");
        Player.Run(Player.Frame);
        Texture2D qr = Player.Find("UI Root/Camera/QRShow/imgQR").GetComponent<UITexture>().mainTexture as Texture2D;
        Assert.Equal("CA2 payload of the doctor", QRScanMediator.DecodeQR(qr.GetPixels32(), qr.width, qr.height));
        Assert.Equal(doctor.GetDisplayName(), Label("UI Root/Camera/QRShow/txtName"));
        Assert.False(Shown("UI Root/Camera/QRShow/txtCode"));
        Tap("UI Root/Camera/QRShow/btnClose");

        GameFacade.Instance.SendNotification(NotifysConst.ANNOUNCE_SHOW_QR_VIEW, "StoryItem1", QRShowMediator.CODE_ONLY_PREFIX + "1A2B3C4D");
        Player.Run(Player.Frame);
        Assert.Equal("1A2B3C4D", Label("UI Root/Camera/QRShow/txtCode"));
        Assert.False(Shown("UI Root/Camera/QRShow/imgQR"));
    }

    const string AvatarInfo = "UI Root/Camera/BossRoomUI/TotalInfoPanel/AvatarInfo/";
    const string MobileInput = "UI Root/Camera/InputMgr/MobileInput/";

    static void OpenFromMenu(string button)
    {
        Tap("UI Root/Camera/HudUI/btnMenu");
        Tap("UI Root/Camera/GameMenu/" + button);
        Player.Run(0.5f);
    }

    /// <summary>Types the code into the phone's input that a code button opened (after the time check).</summary>
    static void TypeCode(string code)
    {
        TestServer.RunUntil(() => Shown(MobileInput + "MobileInputOk"));
        Player.Command("type " + MobileInput + "MobileInputCon " + code, TextWriter.Null);
        Tap(MobileInput + "MobileInputOk");
    }

    [Fact]
    public void TheAvatarDoctorsCodeTypedInAnotherGameBringsHimAsAFriendsDoctor()
    {
        NewDevice();
        BootGame();
        OpenFromMenu("btnBossRoom");
        Player.Command("type UI Root/Camera/BossRoomUI/TotalInfoPanel/CreateAvatar/txtAvatarName 李Wang", TextWriter.Null);
        Tap("UI Root/Camera/BossRoomUI/TotalInfoPanel/CreateAvatar/btnCreateAvatar");
        DoctorVO mine = Proxy<DoctorProxy>("proxy_doctor").GetDoctorById(Proxy<ProfileProxy>("proxy_profile").PROFILE_VO.m_avatarDoctor);
        Tap(AvatarInfo + "btnQRCode");
        TestServer.RunUntil(() => Shown("UI Root/Camera/QRShow/txtCode"));
        string code = Label("UI Root/Camera/QRShow/txtCode");

        NewDevice();
        BootGame();
        OpenFromMenu("btnBossRoom");
        Tap(AvatarInfo + "btnQRScan");
        TypeCode(code);
        TestServer.RunUntil(() => Proxy<DoctorProxy>("proxy_doctor").DOCTOR_LIST.Any(d => d.m_comeFrom == 2));
        DoctorVO friend = Proxy<DoctorProxy>("proxy_doctor").DOCTOR_LIST.Single(d => d.m_comeFrom == 2);
        Assert.Equal("李Wang", friend.GetDisplayName());
        Assert.Equal(mine.m_face, friend.m_face);
        Assert.Equal(new[] { mine.m_popular, mine.m_intellect, mine.m_strength }, new[] { friend.m_popular, friend.m_intellect, friend.m_strength });
    }

    [Fact]
    public void AMistypedFriendCodeIsRefusedWithTheGamesMessage()
    {
        NewDevice();
        BootGame();
        int doctors = Proxy<DoctorProxy>("proxy_doctor").DOCTOR_LIST.Count;
        OpenFromMenu("btnBossRoom");
        Tap(AvatarInfo + "btnQRScan");
        TypeCode("NOSUCH");
        TestServer.RunUntil(() => Shown("UI Root/Camera/MessageBoxUI/txtInfo"));
        Assert.Equal(Localization.Get("text_342"), MessageBoxText());
        Assert.Equal(doctors, Proxy<DoctorProxy>("proxy_doctor").DOCTOR_LIST.Count);
    }

    [Fact]
    public void AStoryFragmentsCodeTypedInAnotherGamesTimelineUnlocksThatFragment()
    {
        NewDevice();
        BootGame();
        Proxy<TimelineProxy>("proxy_timeline").UnlockTimeline();
        Proxy<TimelineProxy>("proxy_timeline").UnlockStoryNode("StoryItem1");   // as the spy dog drops it
        OpenFromMenu("btnTimeline");
        Tap("UI Root/Camera/TimelineUI/Container/m_itemPrefab0/nodeStory0");
        Tap("UI Root/Camera/StoryNodeDetailUI/btnShowQR");
        TestServer.RunUntil(() => Shown("UI Root/Camera/QRShow/txtCode"));
        string code = Label("UI Root/Camera/QRShow/txtCode");
        // The same in every run (a fixed hash, not the process's string hash).
        Assert.Equal("4D4B0913", code);

        NewDevice();
        BootGame();
        Proxy<TimelineProxy>("proxy_timeline").UnlockTimeline();
        OpenFromMenu("btnTimeline");
        Tap("UI Root/Camera/TimelineUI/btnScanQR");
        TypeCode(code);
        Assert.True(Proxy<TimelineProxy>("proxy_timeline").HasStoryUnlocked("StoryItem1"));
        Assert.Contains("txtStoryNode0 \"Old File\"", TestGame.Screen("UI Root/Camera/TimelineUI/Container/m_itemPrefab0"));

        // A day later the same code is refused: the fragment is owned already.
        Proxy<ProfileProxy>("proxy_profile").PROFILE_VO.m_lastScanStoryNodeTime -= 24 * 3600;
        Tap("UI Root/Camera/TimelineUI/btnScanQR");
        TypeCode(code);
        Assert.Equal(Localization.Get("text_339"), MessageBoxText());
    }

    [Fact]
    public void TheRemoteConfigIsCachedInItsFileAndReadBackOnTheNextStartWithoutTheServer()
    {
        string device = Path.Combine(Path.GetTempPath(), "online-tests-" + Guid.NewGuid().ToString("N"));
        File.WriteAllText(Path.Combine(m_serverFolder(), "cdn", "remoteCfgNew.androidChina.txt"), "m_remoteParam1:{\"RenameDoctorCost\":150}\r\n");
        try
        {
            NewDevice(device);
            BootGame();
            TestServer.RunUntil(() => File.Exists(Path.Combine(device, "RemoteConfig.cfg")));
        }
        finally
        {
            RemoteConfig("1.0.0");
        }
        Assert.DoesNotContain("RenameDoctorCost", File.ReadAllText(Path.Combine(device, "RemoteConfig.cfg")));

        Environment.SetEnvironmentVariable("GAME_HOSTS", "cdn.example=http://127.0.0.1:9");
        NewDevice(device);
        BootGame();
        OpenFromMenu("btnBossRoom");
        Tap(AvatarInfo + "btnRenameAvatar");
        Assert.Equal(string.Format(Localization.Get("text_637"), new Price(150, 1)), MessageBoxText());
    }

    [Fact]
    public void EncryptTool_GivesBackAnyTextFromPrintableText_AndRefusesTextItDidNotWrite()
    {
        string text = "CA2\r1\r\r李\tWang";
        string code = EncryptTool.Encryptor(text);
        Assert.Matches("^[A-Za-z0-9+/=]+$", code);
        Assert.Equal(code, EncryptTool.Encryptor(text));
        Assert.Equal(text, EncryptTool.Decryptor(code));
        Assert.ThrowsAny<Exception>(() => EncryptTool.Decryptor("4D4B0913"));
        Assert.ThrowsAny<Exception>(() => EncryptTool.Decryptor(EncryptTool.Encryptor("StoryItem1").Substring(0, 24) + code.Substring(24)));
    }

    [Fact]
    public void CodesThatDoNotReadAddNoDoctorAndUnlockNoStory()
    {
        NewDevice();
        BootGame();
        int doctors = Proxy<DoctorProxy>("proxy_doctor").DOCTOR_LIST.Count;
        int stories = Proxy<TimelineProxy>("proxy_timeline").UNLOCKED_STORY_NODE.Count;
        GameFacade.Instance.SendNotification("18-04", DateTime.Now, "CA2 unreadable");
        Assert.Equal(Localization.Get("text_342"), MessageBoxText());
        GameFacade.Instance.SendNotification("18-06", DateTime.Now, "unreadable");
        GameFacade.Instance.SendNotification("18-06", DateTime.Now, EncryptTool.Encryptor("StoryItem99"));   // names no node
        Assert.Equal(Localization.Get("text_342"), MessageBoxText());
        Assert.Equal(doctors, Proxy<DoctorProxy>("proxy_doctor").DOCTOR_LIST.Count);
        Assert.Equal(stories, Proxy<TimelineProxy>("proxy_timeline").UNLOCKED_STORY_NODE.Count);
    }
}
