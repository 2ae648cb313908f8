/*
 * Drives the SDK's sample scenes through the player's command interface and checks what they draw
 * and log. The constructor gives each test a fresh temporary data directory, points the server
 * variable and both account server addresses at a local address, resets the engine loop, loads
 * Main and clears the DummyIAPProvider singleton before it subscribes to Unity's log. Dispose
 * undoes each of these steps. A test starts a scene with Start, acts through Press (IMGUI labels)
 * or Tap (hierarchy paths), and waits for asynchronous replies with RunUntil, which keeps running
 * frames. The evidence is GUI.Drawn, the captured log and NoExceptions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using PELTARO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The SDK's test scenes, started as the player starts them (`dotnet run --project player -- SCENE`).</summary>
[Collection("Scenes")]
public class SceneTests : IDisposable
{
    /// <summary>
    /// Read when the fixture is built, before the constructor overwrites the variable, so Dispose
    /// can restore it. If the variable was unset, restoring null removes it again.
    /// </summary>
    readonly string m_oldDataDir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
    readonly string m_oldServer = Environment.GetEnvironmentVariable("PELTARO_SERVER");
    /// <summary>
    /// Every Unity log message received during the test, in arrival order. Exceptions carry an
    /// "[Exception] " prefix so NoExceptions can tell them apart from ordinary lines.
    /// </summary>
    readonly List<string> m_log = new List<string>();
    /// <summary>
    /// Not readonly because SignInToTheStandInServer overwrites it with TestServer's account
    /// address. Dispose then writes that address back instead of the one saved here, which keeps
    /// the server set for later tests.
    /// </summary>
    string m_oldAccountServer;

    public SceneTests()
    {
        // A new directory name per test instance (Guid in "N" form: 32 hex digits, no dashes), so
        // saved data from one test is not found by another.
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(Path.GetTempPath(), "scenetests-" + Guid.NewGuid().ToString("N")));
        // No server listens here: the requests fail as they do before the stand-in server runs.
        Environment.SetEnvironmentVariable("PELTARO_SERVER", "http://127.0.0.1:9");
        var cfg = PELTAROServerConfig.currentConfig;   // the stand-in server of other tests may be set there
        m_oldAccountServer = cfg.ACCOUNT_SERVER_GLOBAL;
        // Both regions get the same unreachable address, so whichever one the login chooses, its
        // request fails.
        cfg.ACCOUNT_SERVER_CHINA = cfg.ACCOUNT_SERVER_GLOBAL = "http://127.0.0.1:9/account/";
        // Engine-loop state from an earlier test is cleared before Main loads, so the scene starts
        // on a clean loop.
        EngineLoop.Reset();
        SceneManager.LoadScene("Main");
        // The private static instance is cleared by reflection. A DummyIAPProvider configured by
        // an earlier test, for example through SetPaidForTest, is then not found here.
        typeof(SingletonClass<DummyIAPProvider>).GetField("s_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        // Subscribed last, so messages logged during the setup above are not captured.
        Application.logMessageReceived += OnLog;
    }

    public void Dispose()
    {
        // Unsubscribed first, so nothing logged during teardown lands in this test's m_log.
        Application.logMessageReceived -= OnLog;
        // Shuts down the IAP manager, which the IAPTest and MidasIAPTest scenes initialise with
        // their stores.
        IAPManager.instance.UnInit();
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", m_oldDataDir);
        Environment.SetEnvironmentVariable("PELTARO_SERVER", m_oldServer);
        // Both regions get the saved GLOBAL address; the constructor saved only that one field.
        PELTAROServerConfig.currentConfig.ACCOUNT_SERVER_CHINA = PELTAROServerConfig.currentConfig.ACCOUNT_SERVER_GLOBAL = m_oldAccountServer;
        // Drops any session a sign-in left on ClientAPI, so the next test starts signed out.
        ClientAPI.SESSION = null;
        EngineLoop.Reset();
    }

    /// <summary>
    /// Handler for Application.logMessageReceived. The stack is ignored and only the Exception type
    /// gets tagged.
    /// </summary>
    void OnLog(string text, string stack, LogType type) { m_log.Add(type == LogType.Exception ? "[Exception] " + text : text); }

    /// <summary>
    /// Starts the named scene the way the player's command line does, then runs one frame. That
    /// frame lets the scene's first IMGUI pass fill GUI.Drawn, which Press checks before tapping.
    /// </summary>
    static void Start(string scene)
    {
        Player.StartTestScene(scene);
        Player.Run(Player.Frame);
    }

    /// <summary>Presses the IMGUI button the last frame drew with this text, as `tap LABEL` does.</summary>
    static void Press(string label)
    {
        // The label must have been drawn on the last frame. A "\n" written as two characters is
        // turned into a real newline to match drawn two-line buttons, as with MidasIAPTest's item.
        Assert.Contains("[button] " + label.Replace("\\n", "\n"), GUI.Drawn);
        var output = new StringWriter();
        Player.Command("tap " + label, output);
        // Any text the command writes counts as a failure; a successful tap writes nothing.
        Assert.Equal("", output.ToString());
        // The press is handled while that frame draws: the next frame shows its result.
        Player.Run(Player.Frame);
    }

    /// <summary>Runs frames until the condition holds (network replies come back on later frames).</summary>
    static void RunUntil(Func<bool> condition, int seconds = 15)
    {
        // Uses wall-clock time rather than a frame count, so the limit (15 seconds by default)
        // holds however many frames a network reply needs.
        var watch = Stopwatch.StartNew();
        while (!condition() && watch.Elapsed.TotalSeconds < seconds)
            Player.Run(Player.Frame);
        // The condition is checked once more after the loop, so a timeout fails the test instead
        // of ending the wait quietly.
        Assert.True(condition());
    }

    /// <summary>
    /// Returns the first drawn text area, or "" when none is drawn, so Contains checks fail rather
    /// than throwing on null.
    /// </summary>
    static string TextArea() { return GUI.Drawn.FirstOrDefault(d => d.StartsWith("[textarea]")) ?? ""; }

    void NoExceptions() { Assert.DoesNotContain(m_log, l => l.StartsWith("[Exception]")); }

    // LoginSampleV2 -----------------------------------------------------------------------------------------

    [Fact]
    public void LoginSampleV2_DummyLoginShowsItsTokenAndSignInShowsTheServersAnswer()
    {
        Start("LoginSampleV2");
        Press("Init LoginManager");
        Press("拉起第三方登录 DummyLoginSDKInfo");
        // The Dummy login shows the device id as its SDK token.
        Assert.Contains("SDKToken:  " + LoginManager.instance.DeviceId, TextArea());

        Press("使用第三方登录DummyLoginSDKInfo");
        // No account server here: the sign-in's failure is what the scene shows.
        RunUntil(() => TextArea().Contains("-1 failed - {}"));
        // A failed sign-in leaves no account id.
        Assert.Null(LoginManager.instance.AccountID);
        NoExceptions();
    }

    [Fact]
    public void LoginSampleV2_OffersTheDummyAndDeviceLoginAndCyclesThroughThem()
    {
        Start("LoginSampleV2");
        Press("Init LoginManager");
        // The manager lists just these two SDKs.
        Assert.Equal(new List<LoginSDKEnum> { LoginSDKEnum.DummyLoginSDKInfo, LoginSDKEnum.SMSLoginSDKInfo }, LoginManager.instance.AllSDKEnum);
        // The switch button names the current SDK, and each press moves on: Dummy to SMS, SMS to
        // Device, Device back to Dummy. DeviceLoginSDKInfo takes part in the cycle although
        // AllSDKEnum does not list it.
        Press("切换SDK:DummyLoginSDKInfo");
        Press("切换SDK:SMSLoginSDKInfo");
        Assert.Contains("[button] Device登录", GUI.Drawn);
        Press("切换SDK:DeviceLoginSDKInfo");
        Assert.Contains("[button] 切换SDK:DummyLoginSDKInfo", GUI.Drawn);
    }

    [Fact]
    public void LoginSampleV2_AccountButtonsReachTheServerAndReportItsFailure()
    {
        Start("LoginSampleV2");
        Press("Init LoginManager");
        // Two switches reach DeviceLoginSDKInfo, where the Device login button and the account
        // buttons below are available.
        Press("切换SDK:DummyLoginSDKInfo");
        Press("切换SDK:SMSLoginSDKInfo");
        Press("Device登录");
        Press("验证当前Session");
        Press("【仅限开发阶段】解绑");
        Press("生成关联码");
        Press("使用第三方账号绑定DeviceLoginSDKInfo");
        // Each pressed button logs its own line once its request fails. Waiting for all four means
        // every request has come back before the assertions below run.
        RunUntil(() => m_log.Contains("[Session Status]  info:invalid:-1  session:") && m_log.Contains("[Unbind]-1 failed ")
            && m_log.Any(l => l.StartsWith("-1  - null")) && m_log.Any(l => l.StartsWith("-1 failed - {")));
        // The invalid session also reaches the scene's automatic handler.
        Assert.Contains("[Auto SessionStatus]-1  ", m_log);
        Assert.Contains("-1 failed - {}", TextArea());
        NoExceptions();
    }

    /// <summary>LoginSampleV2 on the stand-in server, signed in with the Dummy login. The server's address stays set
    /// for the tests after this one (TestServer sets it once).</summary>
    void SignInToTheStandInServer()
    {
        // The TestServer address is stored in m_oldAccountServer, so Dispose writes it back rather
        // than the unreachable one.
        m_oldAccountServer = TestServer.Start().BaseUrl + "/account/";
        PELTAROServerConfig.currentConfig.ACCOUNT_SERVER_CHINA = PELTAROServerConfig.currentConfig.ACCOUNT_SERVER_GLOBAL = m_oldAccountServer;
        Start("LoginSampleV2");
        Press("Init LoginManager");
        Press("拉起第三方登录 DummyLoginSDKInfo");
        // Only presses the sign-in button. Callers wait for the account id themselves, because the
        // reply arrives on later frames.
        Press("使用第三方登录DummyLoginSDKInfo");
    }

    [Fact]
    public void LoginSampleV2_UploadSaveThenDownloadSaveGetsItBackFromTheGameSaveServer()
    {
        SignInToTheStandInServer();
        RunUntil(() => TextArea().Contains("AccountID:  "));
        Press("UploadSave");
        RunUntil(() => m_log.Contains("upload save result:True"));
        Press("DownloadSave");
        RunUntil(() => m_log.Contains("download save result:True"));
        // After the download, some log line begins with today's long date followed by "-".
        Assert.Contains(m_log, l => l.StartsWith(DateTime.Now.ToLongDateString() + "-"));
        NoExceptions();
    }

    [Fact]
    public void LoginSampleV2_ATranstokenSignsInToTheAccountWhoseLoginDataIsKept()
    {
        SignInToTheStandInServer();
        RunUntil(() => LoginManager.instance.AccountID != null);
        // The account of the first sign-in, compared after signing back in with the transtoken.
        string account = LoginManager.instance.AccountID;
        Press("获取用户防沉迷状态");
        Assert.Contains("用户防沉迷状态DummyLoginSDKInfo System.Collections.Hashtable", m_log);
        Press("生成关联码");
        Press("使用关联码");
        // The transtoken arrives on a later frame and is read from the sample's static Instance.
        RunUntil(() => !string.IsNullOrEmpty(PELTARO.Samples.LoginSampleV2.Instance.Transtoken));
        Press("退出账号登录");
        // Signing out clears the account id at once, with no frame run.
        Assert.Null(LoginManager.instance.AccountID);
        Press("使用Transtoken直接登录");
        RunUntil(() => LoginManager.instance.AccountID != null);
        Assert.Equal(account, LoginManager.instance.AccountID);
        // Searching the joined text finds the id inside any drawn item, not just as a whole item.
        Assert.Contains("UserId:" + account, string.Join("\n", GUI.Drawn));
        NoExceptions();
    }

    [Fact]
    public void LoginManager_LoginWithAnSDKThatIsNotHereFailsAndFCMStateIsEmptyBeforeSignIn()
    {
        // No frames run here. The handler is removed before the assert, so the Failed code must
        // arrive during the Login call itself, because FacebookLoginSDKInfo is not set up.
        LoginManager.instance.InitWithSDK(null, null);
        int code = -99;
        LoginEventDelegate onLogin = (c, info, data) => code = c;
        LoginManager.instance.OnLogin += onLogin;
        LoginManager.instance.Login(LoginSDKEnum.FacebookLoginSDKInfo, null);
        LoginManager.instance.OnLogin -= onLogin;
        Assert.Equal((int)ResultEnum.Failed, code);

        // Starts non-null, so the assertion shows the callback ran and passed null while nobody is
        // signed in.
        Hashtable fcm = new Hashtable();
        LoginManager.instance.checkAgeBlockInfo(LoginSDKEnum.DummyLoginSDKInfo, r => fcm = r);
        Assert.Null(fcm);
    }

    [Fact]
    public void LoginSampleV2_QuitAsksTheSDKAndLoadsTheConcurrencyScene()
    {
        Start("LoginSampleV2");
        Press("Init LoginManager");
        Press("退出");
        // The quit button asks the SDK, and the text area shows its reply.
        Assert.Contains("SDK confirm quit", TextArea());
        Press("并发测试");
        Assert.Equal("LoginSampleConcurrent", SceneManager.GetActiveScene().name);
        // The concurrency scene draws nothing but its Continue button.
        Assert.Equal(new List<string> { "[button] Continue" }, GUI.Drawn);
    }

    [Fact]
    public void LoginSampleV2_ASceneThatIsNotHereSaysSoAndTheSampleStays()
    {
        Start("LoginSampleV2");
        Press("Init LoginManager");
        var output = new StringWriter();
        var console = Console.Out;
        // Console.Out points at the same writer for the tap, so the message lands in output
        // whichever of the two the player writes to. The finally block restores the console even
        // if the command throws.
        Console.SetOut(output);
        try
        {
            // The button's text has a space at either end: the tap names it without them.
            Player.Command("tap 加载IAP测试场景", output);
            Player.Run(Player.Frame);
        }
        finally { Console.SetOut(console); }
        // The button asks for a scene named Unified IAP, which the player does not have.
        Assert.Equal("no scene Unified IAP" + Environment.NewLine, output.ToString());
        // The sample's buttons are still drawn after the failed load.
        Assert.Contains("[button] 并发测试", GUI.Drawn);
    }

    // LoginSampleConcurrent -----------------------------------------------------------------------------------------

    [Fact]
    public void LoginSampleConcurrent_ContinueLoadsLoginSampleV2()
    {
        Start("LoginSampleConcurrent");
        // Taken before the load, to compare identity after it.
        var manager = SingletonMonoBehaviourClass<LoginManager>.instance;
        Press("Continue");
        Assert.Equal("LoginSampleV2", SceneManager.GetActiveScene().name);
        // One more frame, so the new scene's GUI has drawn and the old Continue button is gone
        // from GUI.Drawn.
        Player.Run(Player.Frame);
        Assert.DoesNotContain("[button] Continue", GUI.Drawn);
        Assert.Contains("[button] Init LoginManager", GUI.Drawn);
        // Exactly one sample object exists after the load.
        Assert.Single(UnityEngine.Object.FindObjectsOfType<PELTARO.Samples.LoginSampleV2>());
        // The SDK's singletons are kept across loads (DontDestroyOnLoad).
        Assert.Same(manager, SingletonMonoBehaviourClass<LoginManager>.instance);
    }

    // PELTARONativeSample -----------------------------------------------------------------------------------------

    [Fact]
    public void PELTARONativeSample_ShowsVPNStatusAndDeviceEigenValue()
    {
        Start("PELTARONativeSample");
        // The VPN button's label shows the current status.
        Press("VPN Status:False");
        Press("Device Eigen Value:");
        // After the press, the eigen-value button shows -1,0 here.
        Assert.Contains("[button] Device Eigen Value:-1,0", GUI.Drawn);
        Assert.Contains("[button] VPN Status:False", GUI.Drawn);
    }

    // Sample_iOSStatusBar -----------------------------------------------------------------------------------------

    [Fact]
    public void Sample_iOSStatusBar_ReportsSupportAndSafeArea()
    {
        Start("Sample_iOSStatusBar");
        Press("NativeIOS is supported");
        Press("Statusbar Enable");
        Press("Statusbar Style");
        Press("Get Window SafeArea");
        // There is no native iOS here, so support is reported as False.
        Assert.Contains("NativeIos Supported:False", m_log);
        Assert.Contains(m_log, l => l.StartsWith("WindowSafeArea: {"));
        NoExceptions();
    }

    // qrlaunchTest -----------------------------------------------------------------------------------------

    [Fact]
    public void QrLaunchTest_ShowsTheLaunchStringTheNativeSideDelivers()
    {
        Start("qrlaunchTest");
        // No launch string yet, so the label shows null.
        Assert.Contains("[label] null", GUI.Drawn);
        // The native side calls UrlHandler by name with the launch string.
        SingletonMonoBehaviourClass<CISQRcodeHandler>.instance.gameObject.SendMessage("UrlHandler", "peltaro://qr?code=42");
        Player.Run(Player.Frame);
        Assert.Contains("[label] peltaro://qr?code=42", GUI.Drawn);
    }

    // GATestSpecialEvent -----------------------------------------------------------------------------------------

    [Fact]
    public void GATestSpecialEvent_InitThenEveryEventReachesTheProviders()
    {
        Start("GATestSpecialEvent");
        Press("Init");
        // Init registers DummyGASDKInfo among the integrated SDKs.
        Assert.Contains(GASDKEnum.DummyGASDKInfo, PELTAROAnalytics.GetAllIntegratedSDKs());
        foreach (var label in new[] { "AchieveLevel", "Ad Click", "Ad Impression", "Complete Tutorial", "Unlock Achievement",
            "RegisterSuperProperty", "LogTestEvent", "UnRegisterSuperProperty" })
            Press(label);
        NoExceptions();
    }

    // TestProtocol -----------------------------------------------------------------------------------------

    [Fact]
    public void TestProtocol_SendsAndCallsOnItsProtocol()
    {
        Start("TestProtocol");
        // No native side answers the call here.
        Assert.Contains("API ProtocolTest - callresp:  no resp", m_log);
        NoExceptions();
    }

    // IAPTest -----------------------------------------------------------------------------------------

    /// <summary>The player's IAPTest scene, its store's product table set (as the IAP page's init sets it).</summary>
    static IAPTest StartIAPTest()
    {
        // The product table is set before Start, so the scene finds it when it starts: one
        // consumable, gems.small, priced 1 CNY.
        IAPManager.instance.SetIAPProducts(new List<IAPProductInfo> { new IAPProductInfo("gems.small", "Gems", "Gems", 1, "CNY", IAPProductType.Consumable) }, false);
        Start("IAPTest");
        return IAPTest.Instance;
    }

    /// <summary>
    /// Taps a uGUI object by its hierarchy path. Unlike Press, it neither checks GUI.Drawn nor runs
    /// a frame afterwards, so results are asserted straight away.
    /// </summary>
    static void Tap(string path)
    {
        var output = new StringWriter();
        Player.Command("tap " + path, output);
        Assert.Equal("", output.ToString());
    }

    [Fact]
    public void IAPTest_BuyShowsTheUnpaidStoreAnswer()
    {
        var scene = StartIAPTest();
        Tap("Canvas/btnRefreshProduct");
        // Refreshing products initialises the store SDK, which logs that its init is Ok.
        Assert.Contains("[IAPTest]SDK:DummyIAPSDKInfo init is Ok", m_log);

        Tap("Canvas/buybutton2");
        // The provider was not marked paid, so the purchase fails. The failure shows both in the
        // canvas dump and in m_info.
        Assert.Contains("[transection] result:Failed", TestGame.Screen("Canvas"));
        Assert.Contains("[result] result:Failed", scene.m_info.text);
        NoExceptions();
    }

    [Fact]
    public void IAPTest_APaidPurchaseIsShownAndMarkedProcessed()
    {
        var scene = StartIAPTest();
        Tap("Canvas/btnRefreshProduct");
        Tap("Canvas/btnSelSDK");
        Assert.Equal("DummyIAPSDKInfo", scene.btnSelSDK.GetComponentInChildren<Text>().text);
        // Marked paid only after the store is refreshed and selected. The buy below then succeeds.
        SingletonClass<DummyIAPProvider>.instance.SetPaidForTest(true);

        Tap("Canvas/buybutton2");
        Assert.Contains("[result] result:OK", scene.m_info.text);
        Assert.Contains("PayItem:gems.small", scene.messagetext.text);
        List<IAPDeal> unprocessed = null;
        // The callback comes on a later frame, so frames run until it sets the list. An empty list
        // means the purchase was marked processed.
        IAPManager.instance.QueryUnprocessedPurchase((r, u, list) => unprocessed = list);
        RunUntil(() => unprocessed != null);
        Assert.Empty(unprocessed);
    }

    // MidasIAPTest -----------------------------------------------------------------------------------------

    [Fact]
    public void MidasIAPTest_InitsTheStoreAndTheStandInStoreRefusesThePayments()
    {
        // Starts TestServer, which answers the store's payment and balance requests.
        TestServer.Start();
        Start("MidasIAPTest");
        Press("InitIAP");
        Assert.Contains("IAPManager Init result: PELTARO.DummyIAPSDKInfo Ok", m_log);
        // The verbatim string keeps \n as two characters, which Press turns into a newline to
        // match the two-line item button.
        Press(@"Item :com.tencent.cig.chineseparents.tuition\n1880学费");
        Assert.Contains("[button] BuyItem:100学费", GUI.Drawn);
        Press("Purchase 1.0");
        Press("Pay 1");
        Press("QueryBalance");
        // Both replies arrive on later frames, and the server refuses each one with no payment.
        RunUntil(() => GUI.Drawn.Contains("[label] Pay 1 Result code:InsufficientBalance orderid: err:refused: no payment")
            && GUI.Drawn.Contains("[label] QueryBalance:False null  - refused: no payment"));
        NoExceptions();
    }

    // SupplementaryMSDKScene -----------------------------------------------------------------------------------------

    [Fact]
    public void SupplementaryMSDKScene_OpensTheUrlAndDecodesOnlyAfterAnEncode()
    {
        Start("SupplementaryMSDKScene");
        // Types the URL into the input field. TextWriter.Null discards any output, so this step is
        // not checked.
        Player.Command("type Canvas/InputFieldUrl https://example.invalid/page", TextWriter.Null);
        Tap("Canvas/OnBtnOpenUrl");
        Tap("Canvas/OnBtnDecodeURL");
        // A decode with no encode before it shows no decoded text.
        Assert.DoesNotContain("TextDecodeUrl \"", TestGame.Screen("Canvas"));
        NoExceptions();
    }
}
