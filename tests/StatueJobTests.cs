/*
 * Drives statue upgrades through StatueProxy and the Build-Uncle screen, the scene-shot share bar,
 * and watch harvest messages. The constructor boots a fresh game for every test, since xUnit makes
 * a new instance per test. Heard is a mediator on the live facade that keeps each notification of
 * one name, so a test can check what was handed on without the screen that would answer it. Screen
 * checks run under UI Root/Camera, and Build-Uncle widgets under its own root.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;
using static TestGame;

/// <summary>Statues (the upgrade rules; their panel needs the Build-Uncle item lists), photo mode and the watch companion, from a booted game.</summary>
[Collection("game")]
public class StatueJobTests
{
    static readonly string DataDir = Path.Combine(Path.GetTempPath(), "statue-tests-" + Environment.ProcessId);

    public StatueJobTests()
    {
        TestGame.Boot(DataDir);
    }

    /// <summary>
    /// Takes a screen name and prefixes UI Root/Camera itself; hidden ancestors count as not shown.
    /// </summary>
    static bool Shown(string screen) { GameObject go = Player.Find("UI Root/Camera/" + screen); return go != null && go.activeInHierarchy; }

    /// <summary>Keeps the notifications of one name.</summary>
    class Heard : PureMVC.Patterns.Mediator
    {
        readonly string m_name;
        public List<PureMVC.Interfaces.INotification> All = new List<PureMVC.Interfaces.INotification>();
        /// <summary>
        /// Registered as heard_ plus the name, so each name gets a mediator of its own.
        /// </summary>
        public Heard(string name) : base("heard_" + name) { m_name = name; }
        public override IList<string> ListNotificationInterests() { return new[] { m_name }; }
        /// <summary>
        /// Notifications are kept in arrival order and never removed, so a test can check their
        /// count.
        /// </summary>
        public override void HandleNotification(PureMVC.Interfaces.INotification notification) { All.Add(notification); }
    }

    static Heard Listen(string name) { Heard heard = new Heard(name); GameFacade.Instance.RegisterMediator(heard); return heard; }

    [Fact]
    public void PhotoOfAMapItemIsTakenAndHandedToTheShareBar()
    {
        // A capturable map item was tapped (CapturedItem.onCapture): the HUD camera button slides in.
        Heard share = Listen("11-78");
        Send("01-19", new WaittingArea(10, 10), "Bench");
        Do("tap UI Root/Camera/HudUI/CameraBtn");
        // One second passes before the shown texture is read.
        Player.Run(1);
        Texture2D photo = Player.Find("UI Root/Camera/SceneShotUI/Texture").GetComponent<UITexture>().mainTexture as Texture2D;
        Assert.NotNull(photo);

        Do("tap UI Root/Camera/SceneShotUI/btnShare");
        string path = Path.Combine(Application.temporaryCachePath, "SceneShot.jpg");
        // The saved file must hold exactly the JPEG of the shown texture.
        Assert.Equal(photo.EncodeToJPG(), File.ReadAllBytes(path));
        Assert.False(Shown("SceneShotUI"));
        // Exactly one 11-78 goes out, with ST as its body and the file path as its type.
        PureMVC.Interfaces.INotification handed = Assert.Single(share.All);
        Assert.Equal("ST", handed.Body);
        Assert.Equal(path, handed.Type);
    }

    [Fact]
    public void ClosingThePhotoSharesNothing()
    {
        Heard share = Listen("11-78");
        Send("11-80", new Texture2D(4, 4));
        Do("tap UI Root/Camera/SceneShotUI/btnClose");
        Assert.False(Shown("SceneShotUI"));
        Assert.Empty(share.All);
        // Closing writes no file either.
        Assert.False(File.Exists(Path.Combine(Application.temporaryCachePath, "SceneShot.jpg")));
    }

    /// <summary>
    /// Every watch message in these tests is built here, with 1 as its first argument.
    /// </summary>
    static WatchMsgVO Harvest(string json) { return new WatchMsgVO(1, json); }

    [Fact]
    public void CoinsAndCansHarvestedOnTheWatchAreCredited()
    {
        Proxy<BridgeProxy>("proxy_bridge").IN_TUTORIAL = false;
        Send("13-02");
        ProfileVO profile = Proxy<ProfileProxy>("proxy_profile").PROFILE_VO;
        float coin = profile.m_coin;
        WatchProxy watch = Proxy<WatchProxy>("proxy_watch");
        // 30 and 20 coins arrive in two messages; the can adds nothing to coins, so the total
        // after 1.5 s is 50.
        watch.ReceiveWatchMsg(Harvest("{\"coin\":30}"));
        watch.ReceiveWatchMsg(Harvest("{\"coin\":20,\"can\":1}"));
        Player.Run(1.5f);
        Assert.Equal(coin + 50, profile.m_coin);
    }

    [Fact]
    public void HarvestWaitsForTheTutorialAndEmptyMessagesAreDropped()
    {
        ProfileVO profile = Proxy<ProfileProxy>("proxy_profile").PROFILE_VO;
        WatchProxy watch = Proxy<WatchProxy>("proxy_watch");
        Send("13-01");
        float coin = profile.m_coin;
        // After 13-01, the zero-coin and empty messages are dropped and the 7 waits; nothing is
        // credited until 13-02, then exactly 7.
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
    public void UpgradingAStatueRaisesItsLevelUpToTheMaxAndRecoloursIt()
    {
        StatueProxy statues = Proxy<StatueProxy>("proxy_statue");
        Assert.Equal(0, statues.GetStatueLevel("Statue1"));
        // Level 0 is drawn black, and the next item to build is level 1.
        Assert.Equal(Color.black, statues.GetStatueColor("Statue1"));
        Assert.Equal(1, statues.GetNextStatueItemVOByID("Statue1").m_Level);

        Assert.True(statues.UpgradeStatue("Statue1"));
        // After the first upgrade the colour is exactly 76, 77, 78, compared as Color32 so float
        // rounding cannot fail the check.
        Assert.Equal(new Color32(76, 77, 78, 255), (Color32)statues.GetStatueColor("Statue1"));
        Assert.True(statues.UpgradeStatue("Statue1") && statues.UpgradeStatue("Statue1"));
        Assert.Equal(3, statues.GetStatueLevel("Statue1"));
        // Level 3 is the top: a fourth upgrade is refused, as is an unknown id, and the save
        // data's first entry holds 3.
        Assert.False(statues.UpgradeStatue("Statue1"));
        Assert.False(statues.UpgradeStatue("NoSuchStatue"));
        Assert.Equal(3, Proxy<SaveDataProxy>("proxy_save_data").m_allSavedata.m_eastStatuesBuildVO.m_listStatueLevel[0]);
    }

    // From the Build-Uncle screen (a hold on the map): statues are built (level 1), placed and upgraded.
    const string Build = "UI Root/Camera/BuildUncleUI/";

    static void OpenStatue()
    {
        // A hold on the map opens the Build-Uncle screen; area 6 and item 1 of Scroll View3 lead
        // to Statue1.
        Do("hold HospitalScene/TileMap");
        Do("tap " + Build + "BuildArea6");
        Do("tap " + Build + "Scroll View3/m_itemPrefab1");
    }

    static string Text(string widget) { return Player.Find(Build + widget).GetComponent<UILabel>().text; }

    [Fact]
    public void BuildTheStatue_ThenPlaceItOnTheStatueCellOnce()
    {
        ProfileVO profile = Proxy<ProfileProxy>("proxy_profile").PROFILE_VO;
        profile.m_coin = 1000;
        OpenStatue();
        // Not built yet, it cannot be placed; its detail builds it (level 1 costs 100 coins).
        Assert.False(Player.Find(Build + "btnBuild3").GetComponent<UIButton>().isEnabled);
        Do("tap " + Build + "btnResearch3");
        // The detail's btnD1 does the build, taking coins from 1000 to 900.
        Do("tap " + Build + "btnD1");
        Assert.Equal(1, Proxy<StatueProxy>("proxy_statue").GetStatueLevel("Statue1"));
        Assert.Equal(900, profile.m_coin);

        Do("tap " + Build + "btnDBack");
        Do("tap " + Build + "Scroll View3/m_itemPrefab1");
        Do("tap " + Build + "btnBuild3");
        Do("wait 1");
        // After a second, the statue cell on the map is tapped and btnYes confirms. Placing
        // charges another 300, leaving 600, and saves a single grid item at 1,7 named Statue1.
        Do("tap HospitalScene/TileMap/MapRegion-0/_items/commonItem_Statue");
        Do("tap " + Build + "btnYes");
        Assert.Equal(600, profile.m_coin);
        GridItemVO cell = Assert.Single(Proxy<SaveDataProxy>("proxy_save_data").m_allSavedata.m_buildVO.m_item);
        Assert.Equal("1,7,Statue1", cell.x + "," + cell.y + "," + cell.name);
        Assert.NotNull(GameObject.Find("Statue1(Clone)"));
        // Once placed, the label reads Placed and the build button stays off, so the statue is
        // placed only once.
        Assert.Equal("Placed", Text("txtBuild3"));
        Assert.False(Player.Find(Build + "btnBuild3").GetComponent<UIButton>().isEnabled);
    }

    [Fact]
    public void UpgradeNeedsCoinsResearchAndEveryMaterial_AndConsumesThem()
    {
        ProfileVO profile = Proxy<ProfileProxy>("proxy_profile").PROFILE_VO;
        MaterialDroppedVO materials = Proxy<EastWorldMissionProxy>("proxy_eastworld_mission").MaterialDropped;
        // The statue is raised to level 1 directly, so the detail offers level 1 to 2.
        Proxy<StatueProxy>("proxy_statue").UpgradeStatue("Statue1");
        profile.m_coin = 2000;
        profile.m_researchPoint = 20;
        materials.m_numMaterialRock = 10;
        materials.m_numMaterialWood = 1;
        OpenStatue();
        Do("tap " + Build + "btnResearch3");
        Assert.Equal("Lv.1 -> Lv.2", Text("StatueLevel"));
        // Wood is 1 of the 2 needed and shows in red, and the upgrade button is off.
        Assert.Equal("[FF5555]1[-]/2", Text("matNum2"));
        Assert.False(Player.Find(Build + "btnD1").GetComponent<UIButton>().isEnabled);

        materials.m_numMaterialWood = 2;
        // The panel is closed and reopened with 2 wood before the upgrade runs.
        Do("tap " + Build + "btnDBack");
        Do("tap " + Build + "Scroll View3/m_itemPrefab1");
        Do("tap " + Build + "btnResearch3");
        Do("tap " + Build + "btnD1");
        Player.Run(0.1f);
        Assert.Equal(2, Proxy<StatueProxy>("proxy_statue").GetStatueLevel("Statue1"));
        // The upgrade takes exactly what was given: 2000 coins, 20 research points, 10 rock and 2
        // wood all fall to 0, and the detail moves on to level 2 to 3.
        Assert.Equal(new[] { 0f, 0f, 0f, 0f }, new[] { profile.m_coin, profile.m_researchPoint, materials.m_numMaterialRock, materials.m_numMaterialWood });
        Assert.Equal("Lv.2 -> Lv.3", Text("StatueLevel"));
    }
}
