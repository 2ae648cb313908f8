using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;
using PELTARO;
using PELTARO.DevTool;
using UnityEngine;
using Xunit;

/// <summary>
/// The remote dev-tool panel and its pages: the panel starts as the player starts it (the native
/// stand-in's switch PELTARO_DEVTOOL=1, then the [RuntimeInitializeOnLoadMethod] entry), a websocket client on
/// loopback sends the panel's own event messages and reads the frames it answers.
/// </summary>
[Collection("DevTool")]
public class DevToolTests
{
    static WebSocketSharp.WebSocket s_client;
    static readonly ConcurrentQueue<JObject> s_inbox = new ConcurrentQueue<JObject>();
    static JObject s_frame;
    static readonly List<JObject> s_actions = new List<JObject>();

    public DevToolTests()
    {
        if (s_client != null) return;
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(Path.GetTempPath(), "devtooltests-" + Guid.NewGuid().ToString("N")));
        Environment.SetEnvironmentVariable("PELTARO_DEVTOOL", "1");
        EngineLoop.Reset();
        TestGame.ResetSocialSdk();
        typeof(DevToolService).GetMethod("InitService", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
        s_client = new WebSocketSharp.WebSocket("ws://127.0.0.1:" + Port() + "/");
        s_client.OnMessage += (sender, e) => s_inbox.Enqueue(JObject.Parse(e.Data));
        s_client.Connect();
        // The panel sends its last frame on open; the library (on .NET) cannot take a message that arrives while it opens.
        Wait(IsFrame);
        Thread.Sleep(200);
        Send("{\"type\":\"init\"}");
        Wait(f => f["type"].Value<int>() == (int)UIMessageType.frame && f["data"].HasValues);
    }

    /// <summary>The port the panel listens on (5566, or the next free one).</summary>
    static int Port()
    {
        var server = typeof(DevToolService).GetField("s_server", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        var socket = typeof(UISourceServer).GetField("m_socket", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(server);
        return (int)socket.GetType().GetField("m_port", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(socket);
    }

    static void Send(string json)
    {
        s_client.Send(json);
    }

    /// <summary>Runs frames until a message matching the test arrives (frames update the current one).</summary>
    static JObject Wait(Func<JObject, bool> match, float seconds = 5)
    {
        var end = DateTime.Now.AddSeconds(seconds);
        while (DateTime.Now < end)
        {
            EngineLoop.Step(Player.Frame);
            while (s_inbox.TryDequeue(out var msg))
            {
                if (msg["type"].Value<int>() == (int)UIMessageType.frame && msg["data"].HasValues) s_frame = msg;
                if (msg["type"].Value<int>() == (int)UIMessageType.action) s_actions.Add(msg);
                if (match(msg)) return msg;
            }
            Thread.Sleep(5);
        }
        throw new TimeoutException("no answer from the panel; last frame: " + Texts());
    }

    /// <summary>Runs frames for that long, keeping the frames that arrive.</summary>
    static void Idle(float seconds)
    {
        try { Wait(m => false, seconds); } catch (TimeoutException) { }
    }

    /// <summary>Sends the panel's event message and returns the next frame it answers.</summary>
    static string Event(string id, string evt, object data = null)
    {
        Send(new JObject { ["type"] = "evt", ["data"] = new JObject { ["id"] = id, ["evt"] = evt, ["data"] = data == null ? null : JToken.FromObject(data) } }.ToString());
        Wait(IsFrame);
        // A page that redraws by itself may have had frames on their way before the event: keep the latest.
        Idle(0.2f);
        return Texts();
    }

    static bool IsFrame(JObject msg) { return msg["type"].Value<int>() == (int)UIMessageType.frame && msg["data"].HasValues; }

    static IEnumerable<JObject> Commands(UIDrawCmdType type)
    {
        return s_frame["data"]["draw_commands"].Cast<JObject>().Where(c => c["cmd"].Value<int>() == (int)type);
    }

    /// <summary>Every text, label, title and html of the current frame, one a line.</summary>
    static string Texts()
    {
        if (s_frame == null) return "";
        return string.Join("\n", s_frame["data"]["draw_commands"].Cast<JObject>().SelectMany(c => c["parameters"].Children<JProperty>())
            .Where(p => p.Name == "text" || p.Name == "html" || p.Name == "title" || p.Name == "label").Select(p => p.Value.ToString()));
    }

    static string Open(string pageId) { return Event("main", "click", pageId); }

    static string Click(string text)
    {
        var button = Commands(UIDrawCmdType.Button).First(c => c["parameters"]["text"].ToString() == text);
        return Event(button["parameters"]["id"].ToString(), "click");
    }

    static string Fill(string label, string value)
    {
        var input = Commands(UIDrawCmdType.Input).Concat(Commands(UIDrawCmdType.FormInput)).First(c => c["parameters"]["label"].ToString() == label);
        return Event(input["parameters"]["id"].ToString(), "finish", value);
    }

    static string Select(string label, string value)
    {
        var select = Commands(UIDrawCmdType.FormSelect).First(c => c["parameters"]["label"].ToString() == label);
        return Event(select["parameters"]["id"].ToString(), "change", value);
    }

    /// <summary>Runs frames until the page redraws with the text (an answer that comes later, from a server or a callback).</summary>
    static string Until(string text, float seconds = 10)
    {
        if (Texts().Contains(text)) return Texts();
        Wait(m => IsFrame(m) && Texts().Contains(text), seconds);
        return Texts();
    }

    [Fact]
    public void PanelListsEveryPageAndOpensTheOneClicked()
    {
        string[] ids = Commands(UIDrawCmdType.SidebarItem).Select(c => c["parameters"]["key"].ToString()).ToArray();
        Assert.Equal(17, ids.Length);
        Assert.Contains("unittest", ids);
        Assert.Contains("hotupdate", ids);
        Assert.Contains("超脱力医院", Texts());
        Assert.Contains("Result: ", Open("ch"));
    }

    // Analytics initialises once a process: its page and the self-test page in one test.
    [Fact]
    public void AnalyticsInitLogsTheInitResult_UnitTestPageShowsTheSelfTests()
    {
        // Analytics initialises once a process, and other tests may have done it: start it afresh.
        var flags = System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic;
        typeof(PELTAROAnalytics).GetField("s_inited", flags).SetValue(null, false);
        ((System.Collections.IDictionary)typeof(PELTAROAnalytics).GetField("s_provider", flags).GetValue(null)).Clear();
        Open("analytics");
        Click("初始化");
        Assert.Contains("DummyGASDKInfo", Until("DummyGASDKInfo"));
        Click("Log Event");
        Assert.Contains("统计SDK初始化DummyGASDKInfo", Open("unittest"));
    }

    [Fact]
    public void IapSavesTheProductListAndBuysUnpaid()
    {
        Open("iap");
        Fill("sku", "com.peltaro.gem1");
        Fill("price", "6");
        Assert.Contains("com.peltaro.gem1 desc:", Click("添加"));
        Click("保存");
        Assert.Contains("com.peltaro.gem1", PrefHelper.GetString("com.peltaro.devsample.iap.product"));
        Click("初始化");
        Assert.Contains("ItemSKU: com.peltaro.gem1", Texts());
        Click("购买物品:DummyIAPSDKInfo");
        Assert.Contains("\"Result\":\"Failed\"", Until("\"Result\""));
    }

    [Fact]
    public void LoginInitThenDeviceSignIn()
    {
        Assert.Contains("当前选择的SDK:", OpenLogin());
        Click("SDK登录Login DummyLoginSDKInfo");
        Assert.Contains("LoginResult", Until("LoginResult"));
    }

    /// <summary>The login page, its module started (once a process).</summary>
    static string OpenLogin()
    {
        string page = Open("login");
        return page.Contains("初始化登录模块") ? Click("初始化登录模块") : page;
    }

    /// <summary>The login page's device sign-in on the stand-in server.</summary>
    static void SignIn()
    {
        TestServer.Start();
        OpenLogin();
        Click("SDK登录Login DummyLoginSDKInfo");
        Until("LoginResult");
        Click("SDK登录Signin DummyLoginSDKInfo");
        Until("AccountID:");
    }

    [Fact]
    public void ASignInFillsTheLoginData()
    {
        SignIn();
        var check = Commands(UIDrawCmdType.Button).First(c => c["parameters"]["text"].ToString().StartsWith("检查是否实名:"));
        Event(check["parameters"]["id"].ToString(), "click");
        Assert.Contains("检查是否实名:False", Open("login"));
        Assert.Contains("\"userId\":\"" + LoginManager.instance.AccountID + "\"", Click("Refresh"));
    }

    [Fact]
    public void ARealNameCheckTurnsTheLoginDataToValidated()
    {
        // An account of its own (the dummy login is the device's), so the other tests' device account stays unchecked.
        OpenLogin();
        LoginManager.instance.SetDeviceID("d07-" + Guid.NewGuid().ToString("N"));
        try { SignIn(); }
        finally { LoginManager.instance.SetDeviceID(null); }
        Fill("姓名", "张三");
        Fill("身份证", "110105198001010016");
        Click("提交验证");
        Until("实名认证结果 - success");
        var check = Commands(UIDrawCmdType.Button).First(c => c["parameters"]["text"].ToString().StartsWith("检查是否实名:"));
        Event(check["parameters"]["id"].ToString(), "click");
        Assert.Contains("检查是否实名:True", Open("login"));
        Assert.Contains("\"isIDValid\":true", Click("Refresh"));
    }

    // The login page's Apple sub-page is reached on iPhones only; the saved-login check it rests on runs anywhere.
    [Fact]
    public void ASavedAppleLoginPassesOnlyForTheUserItsTokenNames()
    {
        var apple = new AppleLoginSDKInfo();
        var saved = new PELTARO.Login.LoginData { auths = new List<AuthData> { new AuthData { type = "apple", id = "u1" } } };
        // The tokens as LoginManager keeps them after the native sign-in result: "token" is the SDK's GetToken.
        Func<string, System.Collections.Hashtable> tokens = user =>
        {
            apple.OnSigninResult(true, user, "t", 0, null);
            return new System.Collections.Hashtable { { "token", apple.GetToken() } };
        };
        Assert.Equal(LoginDataVerifyResult.Success, apple.VerifyLoginData(saved, tokens("u1")));
        Assert.Equal(LoginDataVerifyResult.ReAuth, apple.VerifyLoginData(saved, tokens("u2")));
        Assert.Equal(LoginDataVerifyResult.ReAuth, apple.VerifyLoginData(saved, new System.Collections.Hashtable()));
    }

    [Fact]
    public void MsdkInitUserAnswersWithoutTheNativeSide()
    {
        TestServer.Start();
        Open("msdk");
        Click("初始化IAP");
        Assert.Contains("null", Click("初始化内购用户"));
        Click("自定义购买");
        // The stand-in store refuses the order.
        Assert.Contains("create cisoreder failed:order refused: no payment", Until("\"success\""));
    }

    [Fact]
    public void ServerOrderWhereNoServerAnswersFails()
    {
        // The game's server makes the Midas order: where none answers (the discard port), it fails before any payment.
        Open("msdk");
        Fill("服务端tokenURL", "http://127.0.0.1:9/order");
        Fill("服务端下单账号", "a1");
        Click("服务端下单:a1");
        Assert.Contains("server order failed: 0", Until("server order failed"));
    }

    [Fact]
    public void NetworkPageShowsEndpointsAndDnsLocation()
    {
        string page = Open("networkmgr");
        Assert.Contains("Account[G]", page);
        Assert.Contains("DNS结果: Global", Click("DNS检测"));
        Assert.Contains("网络访问状态结果: ", page);
    }

    /// <summary>The cloud-save page on the stand-in server, as the user the service header names.</summary>
    static string OpenCloudSave(string userId)
    {
        TestServer.Start();
        ServiceHelper.Init(userId, "");
        Open("persistant_service");
        return Click("初始化存档服务");
    }

    [Fact]
    public void UploadThenDownloadShowsTheSave()
    {
        OpenCloudSave("d11-" + Guid.NewGuid().ToString("N"));
        Fill("存档数据", "hello save");
        Click("上传存档Main NoCodeSign");
        Assert.Contains("\"success\":true", Until("上传存档结果:{"));
        Click("下载存档");
        Assert.Contains("MainDataDecrypted: hello save", Until("MainDataDecrypted"));
    }

    [Fact]
    public void APatchAddsToTheMainSaveUntilTheNextMainAndAFriendWithoutSaveFails()
    {
        string user = "d11-" + Guid.NewGuid().ToString("N");
        OpenCloudSave(user);
        Fill("存档数据", "main1");
        Click("上传存档Main with HTP");
        Until("上传存档结果:{");
        Fill("存档数据", "patch1");
        Click("上传存档Patch");
        Until("上传存档Patch结果:{");
        Click("下载存档");
        string page = Until("MainDataDecrypted");
        Assert.Contains("MainDataDecrypted: main1", page);
        Assert.Contains("PatchDataDecrypted: patch1", page);

        // An empty box uploads no data: refused, the save stays.
        Fill("存档数据", "");
        Click("上传存档Patch");
        Assert.Contains("\"success\":false", Until("上传存档Patch结果:{"));
        Fill("存档数据", "main2");
        Click("上传存档Main NoCodeSign");
        Until("上传存档结果:{");
        Fill("好友Id", user);
        Click("下载好友存档");
        page = Until("MainDataDecrypted: main2");
        Assert.Contains("patchDataLen: -- PatchDataDecrypted:  ", page);

        Fill("好友Id", "nobody-" + Guid.NewGuid().ToString("N"));
        Click("下载好友存档");
        Assert.Contains("\"code\":-10003", Until("\"success\":false"));
    }

    [Fact]
    public void RedeemShowsTheResult()
    {
        Open("redeem");
        Click("初始化Redeem");
        Fill("兑换码Code", "CODE1");
        Fill("用户ID", "u1");
        Click("兑换:CODE1");
        Assert.Contains("RedeemResult - ", Until("RedeemResult - failed"));
    }

    [Fact]
    public void RuntimeConfigLiveFetchToastsTheResult()
    {
        // No runtime config is served here: the fetch fails and the page toasts it. The reply
        // resumes the page's await on the main thread, in a later frame, as in Unity.
        Open("runtimecfg");
        s_actions.Clear();
        Click("实时拉取");
        if (s_actions.Count == 0) Wait(m => m["type"].Value<int>() == (int)UIMessageType.action);
        var toast = s_actions[0]["data"]["data"];
        Assert.Equal("实时拉取结果:", toast["title"].ToString());
        Assert.Equal("False", toast["msg"].ToString());
    }

    [Fact]
    public void NoticeInitAndQuery()
    {
        Open("notice");
        Assert.Contains("初始化结果 - ", Click("初始化"));
        Assert.Contains("公告数据CN - ", Click("查询公告 CN"));
    }

    [Fact]
    public void SmsSignInIsRefusedUntilAPhoneIsVerified()
    {
        TestServer.Start();
        // A game test may have inited the SMS SDK on an engine since reset.
        TestGame.ResetSmsSdk();
        Open("SMS");
        Click("初始化");
        Click("短信登录");
        Assert.Contains("8403 failed", Until("8403 failed"));
        Select("验证方式", "SMS");
        Fill("区号", "0000");
        Fill("手机号码", "13900000015");
        Click("发送请求SMS");
        Until("验证结果 - success");
        Click("提交验证码");
        Click("短信登录");
        Until("AccountID:");
        Assert.Equal("13900000015", LoginManager.instance.GetLoginData().session.authId);
    }

    [Fact]
    public void SmsCountryCodes()
    {
        Open("SMS");
        Click("初始化");
        Assert.Contains("[", Click("拉取国家码"));
    }

    [Fact]
    public void CathospitalCheckFcmStartsTheCheck()
    {
        SignIn();
        Open("ch");
        Assert.Contains("Result: pending", Click("CheckFCM"));
        Idle(1);
        // The page shows the answer when it next draws.
        Assert.Contains("suc:True accountid:" + LoginManager.instance.AccountID + " validate:False age:0 reqired:True", Open("ch"));
    }

    [Fact]
    public void AdInitListsTheProviders()
    {
        Open("ad");
        Click("初始化");
        Assert.Contains("Enable:", Until("Enable:"));
    }

    [Fact]
    public void NativeLocale()
    {
        Open("nativeapi");
        Assert.Contains("Result:", Click("Get Locale"));
    }

    [Fact]
    public void SocialShareThroughTheDummySocialSdkSucceeds()
    {
        Assert.Contains("未分享", Open("socialShare"));
        Select("切换分享类型", "Facebook");
        Select("切换内容类型", "Image");
        Click("分享:Image");
        Assert.Contains("Facebook Share Result: Success", Until("Share Result"));
    }


    [Fact]
    public void SupplementaryInitAndTapTapState()
    {
        Open("supplementary");
        Click("Init");
        Assert.Contains("CallBack Res: ", Click("CheckStatus"));
    }

    [Fact]
    public void HotUpdateQueryShowsTheAnswer()
    {
        Open("hotupdate");
        Fill("Tag", "v1");
        Assert.Contains("v1 - failed error:", Click("拉取热更信息"));
    }
}
