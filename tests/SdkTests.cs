using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using PELTARO;
using UnityEngine;
using Xunit;

/// <summary>The SDK's own rules the game's jobs rest on, reached the way the game reaches them.</summary>
[Collection("Sdk")]
public class SdkTests : IDisposable
{
    readonly string m_oldDataDir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");

    public SdkTests()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(Path.GetTempPath(), "sdktests-" + Guid.NewGuid().ToString("N")));
        EngineLoop.Reset();
        DropDummyStore();
    }

    public void Dispose()
    {
        DropDummyStore();
        IAPManager.instance.UnInit();
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", m_oldDataDir);
        EngineLoop.Reset();
    }

    /// <summary>The Dummy store is a process-wide singleton: each test starts with a new one.</summary>
    static void DropDummyStore()
    {
        typeof(SingletonClass<DummyIAPProvider>).GetField("s_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
    }

    static List<string> ActiveNames<TManager, TInfo, TEnum>(BaseManager<TManager, TInfo, TEnum> manager)
        where TManager : BaseManager<TManager, TInfo, TEnum> where TInfo : BaseSDKInfo<TEnum> where TEnum : struct, Enum
    {
        return manager.GetCurrentSDKInfos().Where(i => i.IsActive).Select(i => i.Name).ToList();
    }

    [Fact]
    public void OnLinuxOnlyTheDummyInfosAreActive()
    {
        Assert.Equal(RuntimePlatform.LinuxPlayer, Application.platform);
        Assert.Equal(new[] { "DummyAdSDKInfo" }, ActiveNames(AdManager.instance));
        Assert.Equal(new HashSet<GASDKEnum> { GASDKEnum.DummyGASDKInfo }, PELTAROAnalytics.GetAllIntegratedSDKs());
        Assert.Equal(new[] { "DummySocialSDKInfo" }, ActiveNames(SocialManager.instance));
        Assert.Equal(new[] { "DummyIAPSDKInfo" }, ActiveNames(IAPManager.instance));

        // The IAP init as IAPTest starts it answers from the Dummy store.
        IAPSDKInfo initInfo = null;
        ResultEnum initResult = ResultEnum.Failed;
        IAPManager.instance.Init(new List<IAPProductInfo>(), (info, result, data) => { initInfo = info; initResult = result; });
        Assert.Equal(IAPSDKEnum.DummyIAPSDKInfo, initInfo.SdkEnum);
        Assert.Equal(ResultEnum.Ok, initResult);
    }

    [Fact]
    public void AnInfoWhoseMaskDoesNotCoverThePlatformIsNotActive()
    {
        // Google billing is Android only: not among this platform's infos, and a purchase through it is refused.
        Assert.Null(IAPManager.instance.GetSDKInfo(IAPSDKEnum.GoogleIAPSDKInfo));
        APIResult<IAPDeal> answer = null;
        IAPManager.instance.API_PurchaseItem(IAPSDKEnum.GoogleIAPSDKInfo, DummyIAPSDKInfo.TEST_SKU, null, r => answer = r);
        Assert.False(answer.success);
        // AdMob covers iOS and Android only.
        Assert.Null(AdManager.instance.GetSDKInfo(AdSDKEnum.AdMobAdSDKInfo));
        Assert.DoesNotContain("FirebaseGASDKInfo", ActiveNames(AnalyticsManager.instance));
    }

    [Fact]
    public void LoginThroughTheDummySDKSignsInWithThisDevice()
    {
        // As LoginMgr.Init: a new login API; off the phones the Dummy login SDK is offered (and the SMS one, on the Dummy SMS SDK).
        TestServer.Start();
        LoginManager.instance.SetLoginAPI(new LoginManager.LoginImplV1());
        Assert.False(LoginManager.instance.IsLogined());
        Assert.Null(LoginManager.instance.AccountID);
        Assert.Equal(new[] { LoginSDKEnum.DummyLoginSDKInfo, LoginSDKEnum.SMSLoginSDKInfo }, LoginManager.instance.APIV1.PreFetchSDKInfoEnum);

        var results = new List<string>();
        LoginManager.instance.APIV1.EvtOnLogin += (info, data) => results.Add(info);
        LoginManager.instance.APIV1.Login(LoginSDKEnum.DummyLoginSDKInfo, new Hashtable());
        TestServer.RunUntil(() => results.Count == 1);
        Assert.Equal("success", results[0]);
        Assert.True(LoginManager.instance.APIV1.IsLogin());
        Assert.False(string.IsNullOrEmpty(LoginManager.instance.AccountID));
        LoginManager.instance.APIV1.Logout(true);
    }

    [Fact]
    public void ASignedInAccountIsKeptAcrossSessionsUntilLogout()
    {
        // An earlier session's sign-in left its account id where LoginImplV1 keeps it.
        PrefHelper.SetString("PELTARO_LOGIN_ACCOUNTID", "acc-42");
        LoginManager.instance.SetLoginAPI(new LoginManager.LoginImplV1());
        Assert.True(LoginManager.instance.IsLogined());
        Assert.Equal("acc-42", LoginManager.instance.APIV1.AccountID);

        // LoginMgr's guest switch: Logout(true) when logged in.
        LoginManager.instance.APIV1.Logout(true);
        Assert.False(LoginManager.instance.APIV1.IsLogin());
        Assert.Null(ClientAPI.SESSION);

        PlayerPrefs.Save();
        EngineLoop.Reset();
        LoginManager.instance.SetLoginAPI(new LoginManager.LoginImplV1());
        Assert.False(LoginManager.instance.IsLogined());
    }

    [Fact]
    public void TheDummyStoreAnswersUnpaidUntilTheTestSetsItPaid()
    {
        var product = new IAPProductInfo("gem.pack.1", "Gems", "", 0.99, "USD", IAPProductType.Consumable);
        IAPManager.instance.Init(new List<IAPProductInfo> { product }, null);

        string result = null, order = "none";
        List<IAPDeal> deals = null;
        IAPManager.instance.PurchaseItem(product.sku, "", "ext_info", (r, user, unprocessed, processed) => { result = r; deals = unprocessed; },
            (r, orderId, p) => order = orderId);
        Assert.Equal(IAPManager.RESULT_FAILED, result);
        Assert.Null(order);
        Assert.Empty(deals);
        int unprocessedCount = -1;
        IAPManager.instance.QueryUnprocessedPurchase((r, user, list) => unprocessedCount = list.Count);
        Assert.Equal(0, unprocessedCount);

        SingletonClass<DummyIAPProvider>.instance.SetPaidForTest(true);
        IAPManager.instance.PurchaseItem(product.sku, "", "ext_info", (r, user, unprocessed, processed) => { result = r; deals = unprocessed; },
            (r, orderId, p) => order = orderId);
        Assert.Equal(CISIAP.RESULT_OK, result);
        Assert.Equal(product.sku, Assert.Single(deals).PayItem);
        Assert.Equal(deals[0].PELTAROOrderID, order);
        // The paid deal waits unprocessed until the game marks it delivered.
        IAPManager.instance.QueryUnprocessedPurchase((r, user, list) => unprocessedCount = list.Count);
        Assert.Equal(1, unprocessedCount);
        IAPManager.instance.MakePurchaseProcessed(new List<string> { deals[0].TransactionID }, (r, user) => result = r);
        Assert.Equal(CISIAP.RESULT_OK, result);
        IAPManager.instance.QueryUnprocessedPurchase((r, user, list) => unprocessedCount = list.Count);
        Assert.Equal(0, unprocessedCount);
        // Only an unprocessed deal is marked: a done one or an unknown id answers failed.
        IAPManager.instance.MakePurchaseProcessed(new List<string> { deals[0].TransactionID, "no-such-order" }, (r, user) => result = r);
        Assert.Equal(IAPManager.RESULT_FAILED, result);
    }

    [Fact]
    public void ASignedReplyFailsTheCheckWhenNoKeyIsSet()
    {
        using (var rsa = RSA.Create(2048))
        {
            byte[] body = Encoding.UTF8.GetBytes("{\"code\":\"GIFT\",\"user\":\"acc-42\"}");
            byte[] sig = rsa.SignData(body, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            // The services build their key from the PKEY parts, empty when unset.
            var noKey = new RSAHelper(PELTAROServerConfig.PKEY_P0 + Helper.reverse(PELTAROServerConfig.PKEY_P1) + PELTAROServerConfig.PKEY_P2);
            Assert.False(noKey.VerifyData(body, sig));
            Assert.False(new RSAHelper("").VerifyData(Encoding.UTF8.GetString(body), Convert.ToBase64String(sig)));

            var withKey = new RSAHelper(Convert.ToBase64String(rsa.ExportSubjectPublicKeyInfo()));
            Assert.True(withKey.VerifyData(body, sig));
            body[5] ^= 1;
            Assert.False(withKey.VerifyData(body, sig));
        }
    }
}
