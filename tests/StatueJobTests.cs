using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>G36 statues (the upgrade rules; its panel needs G35's item lists), G34 photo mode and G61 the watch companion, from a booted game.</summary>
[Collection("game")]
public class StatueJobTests
{
    static readonly string DataDir = Path.Combine(Path.GetTempPath(), "statue-tests-" + Environment.ProcessId);

    public StatueJobTests()
    {
        TestGame.Boot(DataDir);
    }

    static void Do(string command) { Player.Command(command, TextWriter.Null); }

    static void Send(string name, object body = null, string type = null)
    {
        GameFacade.Instance.SendNotification(name, body, type);
        Player.Run(Player.Frame);
    }

    static bool Shown(string screen) { GameObject go = Player.Find("UI Root/Camera/" + screen); return go != null && go.activeInHierarchy; }

    /// <summary>Keeps the notifications of one name.</summary>
    class Heard : PureMVC.Patterns.Mediator
    {
        readonly string m_name;
        public List<PureMVC.Interfaces.INotification> All = new List<PureMVC.Interfaces.INotification>();
        public Heard(string name) : base("heard_" + name) { m_name = name; }
        public override IList<string> ListNotificationInterests() { return new[] { m_name }; }
        public override void HandleNotification(PureMVC.Interfaces.INotification notification) { All.Add(notification); }
    }

    static Heard Listen(string name) { Heard heard = new Heard(name); GameFacade.Instance.RegisterMediator(heard); return heard; }

    static T Proxy<T>(string name) where T : class { return GameFacade.Instance.RetrieveProxy(name) as T; }

    [Fact]
    public void G34_PhotoOfAMapItemIsTakenAndHandedToTheShareBar()
    {
        // A capturable map item was tapped (CapturedItem.onCapture): the HUD camera button slides in.
        Heard share = Listen("11-78");
        Send("01-19", new WaittingArea(10, 10), "Bench");
        Do("tap UI Root/Camera/HudUI/CameraBtn");
        Player.Run(1);
        Texture2D photo = Player.Find("UI Root/Camera/SceneShotUI/Texture").GetComponent<UITexture>().mainTexture as Texture2D;
        Assert.NotNull(photo);

        Do("tap UI Root/Camera/SceneShotUI/btnShare");
        string path = Path.Combine(Application.temporaryCachePath, "SceneShot.jpg");
        Assert.Equal(photo.EncodeToJPG(), File.ReadAllBytes(path));
        Assert.False(Shown("SceneShotUI"));
        PureMVC.Interfaces.INotification handed = Assert.Single(share.All);
        Assert.Equal("ST", handed.Body);
        Assert.Equal(path, handed.Type);
    }

    [Fact]
    public void G34_ClosingThePhotoSharesNothing()
    {
        Heard share = Listen("11-78");
        Send("11-80", new Texture2D(4, 4));
        Do("tap UI Root/Camera/SceneShotUI/btnClose");
        Assert.False(Shown("SceneShotUI"));
        Assert.Empty(share.All);
        Assert.False(File.Exists(Path.Combine(Application.temporaryCachePath, "SceneShot.jpg")));
    }

    static WatchMsgVO Harvest(string json) { return new WatchMsgVO(1, json); }

    [Fact]
    public void G61_CoinsAndCansHarvestedOnTheWatchAreCredited()
    {
        Proxy<BridgeProxy>("proxy_bridge").IN_TUTORIAL = false;
        Send("13-02");
        ProfileVO profile = Proxy<ProfileProxy>("proxy_profile").PROFILE_VO;
        float coin = profile.m_coin;
        WatchProxy watch = Proxy<WatchProxy>("proxy_watch");
        watch.ReceiveWatchMsg(Harvest("{\"coin\":30}"));
        watch.ReceiveWatchMsg(Harvest("{\"coin\":20,\"can\":1}"));
        Player.Run(1.5f);
        Assert.Equal(coin + 50, profile.m_coin);
    }

    [Fact]
    public void G61_HarvestWaitsForTheTutorialAndEmptyMessagesAreDropped()
    {
        ProfileVO profile = Proxy<ProfileProxy>("proxy_profile").PROFILE_VO;
        WatchProxy watch = Proxy<WatchProxy>("proxy_watch");
        Send("13-01");
        float coin = profile.m_coin;
        watch.ReceiveWatchMsg(Harvest("{\"coin\":0}"));
        watch.ReceiveWatchMsg(Harvest(""));
        watch.ReceiveWatchMsg(Harvest("{\"coin\":7}"));
        Player.Run(1.5f);
        Assert.Equal(coin, profile.m_coin);
        Send("13-02");
        Player.Run(1.5f);
        Assert.Equal(coin + 7, profile.m_coin);
    }

    [Fact]
    public void G36_UpgradingAStatueRaisesItsLevelUpToTheMaxAndRecoloursIt()
    {
        StatueProxy statues = Proxy<StatueProxy>("proxy_statue");
        Assert.Equal(0, statues.GetStatueLevel("Statue1"));
        Assert.Equal(Color.black, statues.GetStatueColor("Statue1"));
        Assert.Equal(1, statues.GetNextStatueItemVOByID("Statue1").m_Level);

        Assert.True(statues.UpgradeStatue("Statue1"));
        Assert.Equal(new Color32(76, 77, 78, 255), (Color32)statues.GetStatueColor("Statue1"));
        Assert.True(statues.UpgradeStatue("Statue1") && statues.UpgradeStatue("Statue1"));
        Assert.Equal(3, statues.GetStatueLevel("Statue1"));
        Assert.False(statues.UpgradeStatue("Statue1"));
        Assert.False(statues.UpgradeStatue("NoSuchStatue"));
        Assert.Equal(3, Proxy<SaveDataProxy>("proxy_save_data").m_allSavedata.m_eastStatuesBuildVO.m_listStatueLevel[0]);
    }
}
