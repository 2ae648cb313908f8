using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using PELTARO;
using PELTARO.Service;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>The stand-in server, started once per test run on a free loopback port; the SDK's server addresses point at it.</summary>
public static class TestServer
{
    static StandInServer s_server;

    public static StandInServer Start()
    {
        if (s_server == null)
            s_server = StandInServer.Start(0, Path.Combine(Path.GetTempPath(), "standin-" + Guid.NewGuid().ToString("N")));
        // Set on every call: a test may have put another address back when it ended.
        var cfg = PELTAROServerConfig.currentConfig;
        cfg.ACCOUNT_SERVER_CHINA = cfg.ACCOUNT_SERVER_GLOBAL = s_server.BaseUrl + "/account/";
        cfg.GAMESAVE_SERVER_CHINA = cfg.GAMESAVE_SERVER_GLOBAL = s_server.BaseUrl + "/gamesave/";
        cfg.REDEEM_SERVER_CHINA = cfg.REDEEM_SERVER_GLOBAL = s_server.BaseUrl + "/redeem/";
        cfg.IAP_SERVER_CHINA = cfg.IAP_SERVER_GLOBAL = s_server.BaseUrl + "/iap";
        return s_server;
    }

    /// <summary>Runs frames until the condition holds (the replies arrive on the engine's frame step).</summary>
    public static void RunUntil(Func<bool> done)
    {
        var deadline = DateTime.UtcNow.AddSeconds(15);
        while (!done())
        {
            if (DateTime.UtcNow > deadline) throw new TimeoutException("no reply from the stand-in server");
            EngineLoop.Step(Player.Frame);
            Thread.Sleep(2);
        }
    }
}

/// <summary>The SDK's client rules for the account and game-save servers, through its own classes against the stand-in server.</summary>
[Collection("Sdk")]
public class ServerPathTests : IDisposable
{
    readonly string m_oldDataDir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");

    public ServerPathTests()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(Path.GetTempPath(), "servertests-" + Guid.NewGuid().ToString("N")));
        EngineLoop.Reset();
        TestServer.Start();
        ClientAPI.SESSION = null;
    }

    public void Dispose()
    {
        ClientAPI.SESSION = null;
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", m_oldDataDir);
        EngineLoop.Reset();
    }

    /// <summary>Signs in on the account server as LoginImplV1 does; returns the reply code and data.</summary>
    static (int code, Dictionary<string, string> data) SignIn(string type, string deviceId, string id = null, string token = null)
    {
        int? code = null;
        Dictionary<string, string> data = null;
        ClientProtocol.Instance.API_Signin(type, deviceId, id, token, (c, d) => { code = c; data = d; });
        TestServer.RunUntil(() => code.HasValue);
        return (code.Value, data);
    }

    static string Upload(string accountId, byte[] save, string deviceId)
    {
        string result = null;
        AccountMgr.Inst.UploadProfile(accountId, BZip2CompressTool.Compress(save, 4), "serial-" + deviceId, deviceId, (info, url) => result = info);
        TestServer.RunUntil(() => result != null);
        return result;
    }

    [Fact]
    public void TheSaveLockRefusesTheUploadOfADeviceWhoseLockWasTakenOver()
    {
        var (code, data) = SignIn("device", "device-A-" + Guid.NewGuid());
        Assert.Equal(0, code);
        string accountId = data["userId"];
        byte[] save = Encoding.UTF8.GetBytes("<AllSaveData>first</AllSaveData>");

        // Device A takes the lock (no token yet) and uploads.
        Assert.Equal("success", Upload(accountId, save, "device-A"));

        // Device B takes the lock of the same account: A's token no longer matches, A must log in again.
        var lockB = new GetProfileLockRequest(accountId);
        lockB.Request();
        TestServer.RunUntil(() => lockB.IsDone);
        Assert.Equal("success", lockB.provideInfo);
        Assert.Equal("err_relogin", Upload(accountId, Encoding.UTF8.GetBytes("<AllSaveData>second</AllSaveData>"), "device-A"));

        // The cloud save is still A's first upload, downloaded from the profile's address.
        _profileDBTable_ profile = null;
        bool? ok = null;
        AccountMgr.Inst.GetProfile(accountId, (succeed, info, p, error) => { ok = succeed; profile = p; });
        TestServer.RunUntil(() => ok.HasValue);
        Assert.True(ok.Value);
        byte[] downloaded = null;
        string downloadError = "pending";
        AccountMgr.Inst.DownloadSave(profile.S3_Uni_URL, (url, error, bytes) => { downloadError = error; downloaded = bytes; });
        TestServer.RunUntil(() => downloadError != "pending");
        Assert.Null(downloadError);
        Assert.Equal(save, downloaded);
    }

    [Fact]
    public void ANewAccountHasNoCloudSaveAndAnUnknownOneIsAnError()
    {
        var (code, data) = SignIn("device", "device-" + Guid.NewGuid());
        Assert.Equal("True", data["isNew"]);

        var results = new List<(bool ok, string info, _profileDBTable_ profile)>();
        AccountMgr.Inst.GetProfile(data["userId"], (succeed, info, p, error) => results.Add((succeed, info, p)));
        AccountMgr.Inst.GetProfile("no-such-account", (succeed, info, p, error) => results.Add((succeed, info, p)));
        TestServer.RunUntil(() => results.Count == 2);
        // Success with no profile: LoginMgr then uploads the local save or starts a new game.
        Assert.Contains(results, r => r.ok && r.profile == null);
        Assert.Contains(results, r => !r.ok && r.info == "err_sdkerr");
    }

    [Fact]
    public void AnAccountServerReplyWithAnErrorCodeFailsTheCall()
    {
        string device = "device-" + Guid.NewGuid();
        string user = "user" + Guid.NewGuid().ToString("N").Substring(0, 8);
        int? signupCode = null;
        ClientProtocol.Instance.API_SignUp(device, user, "secret", (c, d) => signupCode = c);
        TestServer.RunUntil(() => signupCode.HasValue);
        Assert.Equal(0, signupCode.Value);

        var wrong = SignIn("username", device, user, "not-the-password");
        Assert.NotEqual(0, wrong.code);
        Assert.False(wrong.data.ContainsKey("sessionKey"));
        Assert.Equal(0, SignIn("username", device, user, "secret").code);
    }

    [Fact]
    public void ACallWithAStaleProfileTokenEndsThroughTheErrorChannel()
    {
        var (code, data) = SignIn("device", "device-" + Guid.NewGuid());
        var check = new UpdateFCMRequest(data["userId"], "stale-token", "张三", "11010519491231002X");
        check.Request();
        TestServer.RunUntil(() => check.IsDone);
        Assert.False(check.IsSuccess);
        Assert.Equal(ReturnCode.ER_ProfileTokenNotMatched.ToString(), check.Error);
    }

    [Fact]
    public void ATransferCodeMovesTheAccountToAnotherDeviceOnce()
    {
        var (code, data) = SignIn("device", "device-old-" + Guid.NewGuid());
        ClientAPI.SESSION = data["sessionKey"];
        string transfer = null;
        ClientProtocol.Instance.API_BindingsTranstoken((c, info, t) => transfer = t ?? "none");
        TestServer.RunUntil(() => transfer != null);
        Assert.NotEqual("none", transfer);
        ClientAPI.SESSION = null;

        var replies = new List<(int code, Dictionary<string, string> data)>();
        ClientProtocol.Instance.API_SigninTranscode("device-new", transfer, (c, d) => replies.Add((c, d)));
        TestServer.RunUntil(() => replies.Count == 1);
        ClientProtocol.Instance.API_SigninTranscode("device-other", transfer, (c, d) => replies.Add((c, d)));
        TestServer.RunUntil(() => replies.Count == 2);
        Assert.Equal(0, replies[0].code);
        Assert.NotEqual(0, replies[1].code);

        // The new device's session belongs to the old device's account.
        ILoginData me = null;
        ClientProtocol.Instance.API_GetAccounts((c, info, d) => me = d ?? new PELTARO.Login.LoginData(), replies[0].data["sessionKey"]);
        TestServer.RunUntil(() => me != null);
        Assert.Equal(data["userId"], ((PELTARO.Login.LoginData)me).userId);
    }

    [Fact]
    public async Task AnUnsignedRedeemReplyIsRefusedByTheClient()
    {
        var (code, data) = SignIn("device", "device-" + Guid.NewGuid());
        ServiceHelper.Init(data["userId"], data["sessionKey"]);
        // The service takes its address once a process; an earlier test may have set it up before this server.
        typeof(PELTARORedeemService).GetField("s_inited", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, false);
        PELTARORedeemService.Init();
        var task = PELTARORedeemService.redeem("GIFT2024", data["userId"]);
        TestServer.RunUntil(() => task.IsCompleted);
        var result = await task;
        Assert.False(result.success);
        Assert.Equal(APICommonErrorExtension.Value(APICommonError.SigInvalid), result.error.code);
        ServiceHelper.Init(null, null);
    }
}
