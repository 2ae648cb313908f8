/*
 * Plays the mission system from a booted game with the tutorial flag off. It covers mainline
 * missions advanced by "22-01" trigger notifications and patient taps, the mission bar and board
 * screens, timed urgency missions checked against saved times, sub-task skipping with its
 * cooldown, and buying decorations on the Build-Uncle screen. Several tests save, reset EngineLoop
 * and the PureMVC facade, and rebuild the scene to prove that state outlives a restart. Heard is a
 * small mediator that counts how often one notification is sent. TapNewPatient and
 * PreviewDecoration are the shared routes into a patient talk and a decoration preview.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static TestGame;

/// <summary>Missions and the mission bar, achievements and the leaderboard, played from a booted game.</summary>
[Collection("game")]
public class MissionJobTests
{
    /// <summary>
    /// The folder is named per process and shared by every test in this class.
    /// </summary>
    static readonly string DataDir = Path.Combine(Path.GetTempPath(), "mission-tests-" + Environment.ProcessId);

    public MissionJobTests()
    {
        TestGame.Boot(DataDir);
        // The tutorial holds the mission bar back; these jobs are played after it.
        Proxy<BridgeProxy>("proxy_bridge").IN_TUTORIAL = false;
    }

    /// <summary>
    /// Both properties look the proxy up on every read, so they follow the facade rebuilt after a
    /// reset.
    /// </summary>
    static ProfileVO Profile { get { return Proxy<ProfileProxy>("proxy_profile").PROFILE_VO; } }

    static MissionProxy Missions { get { return Proxy<MissionProxy>("proxy_mission"); } }

    /// <summary>Counts the notifications of one name.</summary>
    class Heard : PureMVC.Patterns.Mediator
    {
        /// <summary>
        /// This is the one notification name this mediator listens for.
        /// </summary>
        readonly string m_name;
        public int Count;
        /// <summary>
        /// The mediator is registered as "heard_" plus the notification name.
        /// </summary>
        public Heard(string name) : base("heard_" + name) { m_name = name; }
        public override System.Collections.Generic.IList<string> ListNotificationInterests() { return new[] { m_name }; }
        /// <summary>
        /// Every delivery of the notification counts, whatever its body.
        /// </summary>
        public override void HandleNotification(PureMVC.Interfaces.INotification notification) { Count++; }
    }

    static AllSaveData Save { get { return Proxy<SaveDataProxy>("proxy_save_data").m_allSavedata; } }

    static Patient TapNewPatient()
    {
        // "05-01" with "Hospital" and "Sickroom1" creates a patient. The bridge proxy then holds
        // it as CREATED_PATIENT.
        GameFacade.Instance.SendNotification("05-01", "Hospital", "Sickroom1");
        Patient patient = Proxy<BridgeProxy>("proxy_bridge").CREATED_PATIENT;
        patient.IS_VIP = false; // a VIP (drawn at random) is a find-VIP tap, which counts no talk
        // The patient is given a 2D box collider before the tap is raised at its position and on
        // its object.
        patient.gameObject.AddComponent<BoxCollider2D>();
        GestureMgr.Instance.m_tapReco.RaiseTap(patient.transform.position, patient.gameObject);
        // One frame is played so the tap's handlers run before the patient is returned.
        Player.Run(Player.Frame);
        return patient;
    }

    [Fact]
    public void TouchPatient_BarOffersReward_BoardPaysAndNextMissionStarts()
    {
        Assert.Equal("NewMainMB1-1", Missions.CUR_MAINLINE_MISSION);
        TapNewPatient();
        Player.Run(1);
        // Talking to one patient finishes the first mainline mission.
        Assert.True(Missions.IsMissionFinish("NewMainMB1-1"));
        Assert.Contains("txtConditionName \"Mission complete! Claim your reward\"", Screen("UI Root/Camera/MissionBarUI"));

        float coins = Profile.m_coin;
        // The bar's claim button opens the mission board on the finished mission rather than
        // paying on its own.
        Do("tap UI Root/Camera/MissionBarUI/btnGetReward");
        Assert.Contains("txtMission \"Talk to 1 patient(s)\"", Screen("UI Root/Camera/MissionBoardUI"));
        Do("tap UI Root/Camera/MissionBoardUI/btnGetReward");
        Player.Run(1);
        // The board pays 100 coins, and the mainline moves on to Mission1.
        Assert.Equal(coins + 100, Profile.m_coin);
        Assert.Equal("Mission1", Missions.CUR_MAINLINE_MISSION);
        // The new mission's first sub-task starts at zero, which the bar shows as 0/3.
        Assert.Equal(0, Missions.GetSubMissionProgress(Missions.GetMissionById("Mission1"), 0));
        // The bar follows on to the next mission.
        string bar = Screen("UI Root/Camera/MissionBarUI");
        Assert.Contains("txtConditionName \"Talk to 3 patient(s)\"", bar);
        Assert.Contains("txtPercent \"0/3\"", bar);
    }

    [Fact]
    public void MissionBar_ShowsTheRewardOverItsExpandedHelp_AndTheOpenBoardFollowsProgress()
    {
        Player.Run(3);
        Send("11-100", null, "sp");     // the bar's help opened with its prompt
        TapNewPatient();
        Player.Run(1);
        Assert.Contains("txtConditionName \"Mission complete! Claim your reward\"", Screen("UI Root/Camera/MissionBarUI"));

        // The reward is fetched in code. Its message box is closed before the board is opened.
        Missions.FetchMissionReward("NewMainMB1-1", "missp");
        Do("tap UI Root/Camera/MessageBoxUI/btnOk");
        Do("tap UI Root/Camera/HudUI/btnMission");
        // A talk trigger with an amount of 2 counts 2 at once. The board, already open, updates to
        // 2/3.
        Send("22-01", new MissionTriggerVO(22, 2));
        Assert.Contains("txtProgress \"2/3\"", Screen("UI Root/Camera/MissionBoardUI"));
    }

    // The mission board on the map.
    const string Board = "HospitalScene/TileMap/MapRegion-0/_items/emptyItem";

    [Fact]
    public void UrgentMission_ShownDoneRewardedThenComingAndStartedForGems()
    {
        Profile.m_tutorialSetFinish[1] = 100;   // played after the first tutorial, on the next start
        Proxy<SaveDataProxy>("proxy_save_data").Save();
        // "01-16" is sent after the save, and two seconds are played before the urgency reward
        // arrives.
        Send("01-16");
        Player.Run(2);
        // This reward of the unlock-urgency-mission type starts an urgency mission.
        Send("07-02", new RewardVO[] { new RewardVO { m_rewardType = RewardVO.TYPE_UNLOCK_URGENCYMISSION, m_count = 1 } });
        Do("tap UI Root/Camera/MessageBoxUI/btnOk");
        MissionBoardVO urgent = Missions.GetMissionById(Missions.CUR_URGENCY_MISSION);
        Do("tap " + Board);
        Player.Run(1.1f);
        // An urgency mission runs for an hour, so after about a second the board reads 59 minutes
        // and some seconds.
        Assert.Contains("txtMissionRestTime \"59m", Screen("UI Root/Camera/MissionBoardUI"));
        // The trigger uses the first sub-task's own type and parameter, so it finishes whichever
        // urgency mission was drawn.
        Send("22-01", new MissionTriggerVO(urgent.m_missions[0].m_value, urgent.m_missionParams[0]));
        Assert.True(Player.Find("UI Root/Camera/MissionBoardUI/[TabUrgencyMission]/MissionStatusItem1/finishFlag").activeInHierarchy);

        // The reward may be coins or gems, so the check compares their sum before and after.
        float paid = Profile.m_coin + Profile.m_gem;
        Do("tap UI Root/Camera/MissionBoardUI/btnGetUrgencyReward");
        Player.Run(1);
        Assert.Equal(paid + urgent.m_rewards[0].m_count, Profile.m_coin + Profile.m_gem);
        Do("tap UI Root/Camera/MessageBoxUI/btnOk");
        Do("tap " + Board);
        Player.Run(1.1f);
        string board = Screen("UI Root/Camera/MissionBoardUI");
        // With the mission claimed, the board shows the coming-soon state and an hour's wait until
        // the next one.
        Assert.Contains("ComingSoon", board);
        Assert.Contains("txtNextUrgencyTime \"59m", board);

        Profile.m_gem = 100;
        // Starting the next urgency mission early asks for gems in a two-button box. Confirming
        // starts a different mission and takes gems.
        Do("tap UI Root/Camera/MissionBoardUI/btnInstantUrgency");
        Assert.Contains("txtInfo \"Start the next urgent mission now for", Screen("UI Root/Camera/MessageBoxUI"));
        Do("tap UI Root/Camera/MessageBoxUI/btn2Ok");
        Assert.NotEqual("", Missions.CUR_URGENCY_MISSION);
        Assert.NotEqual(urgent.m_id, Missions.CUR_URGENCY_MISSION);
        Assert.True(Profile.m_gem < 100);
    }

    [Fact]
    public void Triggers_CountByTypeAndAmount_FinishOnceAndPersist()
    {
        // One talk finishes the first mainline mission so that Mission1 becomes current.
        Send("22-01", new MissionTriggerVO(22, 1));
        Missions.FetchMissionReward("NewMainMB1-1", "missp");
        MissionBoardVO mission = Missions.GetMissionById("Mission1");
        // An unfinished mission pays nothing.
        float coins = Profile.m_coin;
        // Mission1 is not finished, so the fetch pays nothing and leaves it current.
        Missions.FetchMissionReward("Mission1", "missp");
        Assert.Equal(coins, Profile.m_coin);
        Assert.Equal("Mission1", Missions.CUR_MAINLINE_MISSION);

        Heard finished = new Heard("22-02");
        GameFacade.Instance.RegisterMediator(finished);
        // A trigger whose type matches no sub-task of Mission1 changes no progress.
        Send("22-01", new MissionTriggerVO(13, 50));        // no sub-task of that type
        Send("22-01", new MissionTriggerVO(22, 2));
        Assert.Equal(2, Missions.GetSubMissionProgress(mission, 0));
        Assert.Equal(0, Missions.GetSubMissionProgress(mission, 1));
        // Hire hint mode is on while the hire sub-task is still open.
        Assert.True(Missions.IsInHireHintMode());
        Send("22-01", new MissionTriggerVO(4, "Doctor1"));  // a hire carries no amount: counts 1
        Send("22-01", new MissionTriggerVO(22, 5));
        Send("22-01", new MissionTriggerVO(22, 1));         // finished: no more counting
        // Trace: 2 + 5 = 7 talks. The last trigger of 1 came after the sub-task was finished and
        // was not added.
        Assert.Equal(7, Missions.GetSubMissionProgress(mission, 0));
        // "22-02" was sent twice over these steps, once as the hire finished and once as the talks
        // did.
        Assert.Equal(2, finished.Count);
        Assert.False(Missions.IsInHireHintMode());
        Assert.True(Missions.IsMissionFinish("Mission1"));
        Assert.True(Missions.IsSubMissionFinish(mission, 2));   // no third sub-task

        Proxy<SaveDataProxy>("proxy_save_data").Save();
        // The engine loop and the facade are reset and the scene is rebuilt from the saved data,
        // as on a new start.
        EngineLoop.Reset();
        PureMVC.Patterns.Facade.Reset();
        Player.BuildGameScene();
        Player.Run(2);
        // The current mission and its finished state are read back from the save.
        Assert.Equal("Mission1", Missions.CUR_MAINLINE_MISSION);
        Assert.True(Missions.IsMissionFinish("Mission1"));
    }

    [Fact]
    public void ASubTaskShowsTheSameHelpOnTheBarAndTheBoard()
    {
        Send("22-01", new MissionTriggerVO(22, 1));
        Missions.FetchMissionReward("NewMainMB1-1", "missp");
        Do("tap UI Root/Camera/MessageBoxUI/btnOk");
        Send("22-01", new MissionTriggerVO(22, 3));     // Mission1's talks done: the bar goes on to its hire (type 4)
        Player.Run(1);
        // The bar's help for its current sub-task, the hire, shows the job-fair text.
        Do("tap UI Root/Camera/MissionBarUI/btnHelp1");
        Player.Run(1);
        const string hireHelp = "txtMissionText \"Open the job fair";
        Assert.Contains(hireHelp, Screen("UI Root/Camera/MissionBarUI"));
        Do("tap UI Root/Camera/HudUI/btnMission");
        const string tab = "UI Root/Camera/MissionBoardUI/[TabMainlineMission]";
        // On the board, the hire is the second sub-task, so its help button is btnHelp2. It shows
        // the same text as the bar.
        Do("tap " + tab + "/btnHelp2");
        Assert.Contains(hireHelp, Screen(tab));
        // The talks (type 22) have a picture and no text.
        Do("tap " + tab + "/btnHelp1");
        Assert.DoesNotContain("txtMissionText", Screen(tab));
        Assert.Contains("SpHelp7", Screen(tab));
    }

    [Fact]
    public void SkipSubMission_FinishesItOnceThenCoolsDown()
    {
        MissionBoardVO mission = Missions.GetMissionById("NewMainMB1-1");
        // Coin triggers cannot be skipped. Talk triggers of type 22 can.
        Assert.False(Missions.isMissionCanSkip(MissionTriggerVO.TRIGGER_COIN));
        Assert.True(Missions.isMissionCanSkip(22));
        Assert.Equal(0f, Missions.GetSkipCooldownTime());
        // Skipping sub-task 0 marks it skipped and finishes the one-sub-task mission.
        Missions.SetSkipCurSubMission(true, 0);
        Assert.True(Missions.GetMissionSkip(mission, 0));
        Assert.True(Missions.IsMissionFinish("NewMainMB1-1"));
        // The cooldown now sits close to SKIP_COOLDOWN. The 60-second margin allows for time spent
        // by the test.
        Assert.True(Missions.GetSkipCooldownTime() > MissionProxy.SKIP_COOLDOWN - 60);

        Missions.FetchMissionReward("NewMainMB1-1", "missp");
        // A skip during the cooldown is ignored, so Mission1's second sub-task stays unfinished.
        Missions.SetSkipCurSubMission(true, 1);     // still cooling down
        Assert.False(Missions.IsSubMissionFinish(Missions.GetMissionById("Mission1"), 1));
    }

    [Fact]
    public void UrgencyMissions_UnlockStartExpireAndStartNextForGems()
    {
        Missions.RefreshUrgencyMission();
        // Urgency missions stay locked before the unlock reward, so a refresh starts none.
        Assert.Equal("", Missions.CUR_URGENCY_MISSION);   // locked until the reward unlocks them
        Send("07-02", new RewardVO[] { new RewardVO { m_rewardType = RewardVO.TYPE_UNLOCK_URGENCYMISSION, m_count = 1 } });
        string first = Missions.CUR_URGENCY_MISSION;
        // The unlock draws one of the two urgency missions and gives it close to an hour.
        Assert.Contains(first, new[] { "Mission101", "Mission102" });
        Assert.True(Missions.GetUrgencyMissionRestTime() > 3500);

        // Past its time limit it ends unfinished; the other one waits an hour.
        Save.m_urgencyTime -= 3601;
        Missions.RefreshUrgencyMission();
        Assert.Equal("", Missions.CUR_URGENCY_MISSION);
        // The next urgency mission is the other one, due in about an hour.
        Assert.NotEqual(first, Missions.NEXT_URGENCY_MISSION);
        Assert.True(Missions.GetNextUrgencyMissionRestTime() > 3500);

        // Starting it now costs gems: none, then enough.
        Profile.m_gem = 0;
        // "22-04" starts the next urgency mission early. With no gems it starts nothing.
        Send("22-04");
        Assert.Equal("", Missions.CUR_URGENCY_MISSION);
        Profile.m_gem = 1000;
        Send("22-04");
        // The mission started for gems is also the one written to the save.
        Assert.Equal(Save.m_curUrgencyMission, Missions.CUR_URGENCY_MISSION);
        Assert.NotEqual("", Missions.CUR_URGENCY_MISSION);
        Assert.True(Profile.m_gem < 1000);
    }

    // Decorate the grounds (Build-Uncle), from a hold on the map.
    const string Build = "UI Root/Camera/BuildUncleUI/";
    /// <summary>
    /// This is the 1x1 map cell that PreviewDecoration places on.
    /// </summary>
    const string Cell1x1 = "HospitalScene/TileMap/MapRegion-0/_items/commonItem_Building1x1";

    /// <summary>Holds the map (the decoration screen opens), picks small decoration N and places it on the 1x1 cell.</summary>
    static void PreviewDecoration(int item)
    {
        Do("hold HospitalScene/TileMap");
        // BuildArea5 opens the small-decoration list. The item is picked by its prefab index.
        Do("tap " + Build + "BuildArea5");
        Do("tap " + Build + "Scroll View2/m_itemPrefab" + item);
        Do("tap " + Build + "btnBuild2");
        // A second of play comes before the cell is tapped.
        Do("wait 1");
        Do("tap " + Cell1x1);
    }

    [Fact]
    public void HoldTheMap_BuyADecoration_ItIsPaidPlacedAndBuiltAgainOnTheNextStart()
    {
        Profile.m_coin = 500;
        PreviewDecoration(1);
        // Decoration 1 costs 100 coins.
        Assert.Contains("price \"100\"", Screen(Build + "price"));
        Do("tap " + Build + "btnYes");
        // Trace: 500 - 100 = 400 coins left after confirming.
        Assert.Equal(400, Profile.m_coin);
        GridItemVO cell = Assert.Single(Save.m_buildVO.m_item);
        // The save holds exactly one placed item, at cell 2,7.
        Assert.Equal("2,7,MapItem1", cell.x + "," + cell.y + "," + cell.name);
        Assert.NotNull(GameObject.Find("MapItem1(Clone)"));
        // The cell's placeholder tile is hidden under the placed decoration.
        Assert.False(Player.Find(Cell1x1 + "/BuildingTile1").activeSelf);

        Proxy<SaveDataProxy>("proxy_save_data").Save();
        EngineLoop.Reset();
        PureMVC.Patterns.Facade.Reset();
        Player.BuildGameScene();
        Player.Run(2);
        Assert.NotNull(GameObject.Find("MapItem1(Clone)"));
        // The corridor is Corridor1 after the restart as well.
        Assert.Equal("Corridor1", Save.m_buildVO.m_corridor);
    }

    [Fact]
    public void ShortOfCoinsOrCancelled_TheCellIsRestoredAndNothingPaid()
    {
        Profile.m_coin = 50;
        PreviewDecoration(1);
        // The preview places the decoration on the map before it is paid for.
        Assert.NotNull(GameObject.Find("MapItem1(Clone)"));
        Do("tap " + Build + "btnYes");
        // With 50 coins the confirm shows the price shortfall. Closing the box removes the
        // preview.
        Assert.Contains("txtInfo \"Not enough money: 100 coins needed.\"", Screen("UI Root/Camera/MessageBoxUI"));
        Do("tap UI Root/Camera/MessageBoxUI/btnOk");
        Assert.Null(GameObject.Find("MapItem1(Clone)"));

        Profile.m_coin = 500;
        PreviewDecoration(1);
        // Cancelling also removes the preview, takes no coins and saves no item.
        Do("tap " + Build + "btnNo");
        Assert.Null(GameObject.Find("MapItem1(Clone)"));
        Assert.Equal(500, Profile.m_coin);
        Assert.Empty(Save.m_buildVO.m_item);
    }

    [Fact]
    public void LockedDecorationIgnoresTaps_RedPointsCountTheUnlockedUnseenItems()
    {
        // Decoration 4 (the third small one) unlocks at build level 1.
        Proxy<HospitalProxy>("proxy_hospital").GetItemLis(1)[2].m_unlockLevel = 1;
        Do("hold HospitalScene/TileMap");
        // The red points show how many unlocked items each area's list has that are still unseen:
        // 4 in area 5 and 2 in area 6.
        Assert.Contains("redpoint5 \"4\"", Screen(Build.TrimEnd('/')));
        Assert.Contains("redpoint6 \"2\"", Screen(Build.TrimEnd('/')));
        Do("tap " + Build + "BuildArea5");
        // The second item in the list is locked and shows its lock icon.
        Assert.True(Player.Find(Build + "Scroll View2/m_itemPrefab2/mlock").activeSelf);
        Do("tap " + Build + "Scroll View2/m_itemPrefab2");
        // Tapping a locked item selects nothing, so the name field still reads "Clear".
        Assert.Contains("type2Name \"Clear\"", Screen(Build.TrimEnd('/')));

        // Leaving the list marks its unlocked items seen; a new build level shows the one it unlocks.
        Do("tap " + Build + "btnBack2");
        // Leaving the list marks its unlocked items seen, so the count drops to 0.
        Assert.Contains("redpoint5 \"0\"", Screen(Build.TrimEnd('/')));
        Save.m_buildVO.m_buildLevel = 1;
        Do("hold HospitalScene/TileMap");
        // Raising the build level unlocks one more item, and the count shows 1 when the map is
        // held again.
        Assert.Contains("redpoint5 \"1\"", Screen(Build.TrimEnd('/')));
    }

    [Fact]
    public void GemDecorationIsBoughtOnce_AndStaysAvailableBehindASwitchThatIsOff()
    {
        Profile.m_gem = 30;
        Do("hold HospitalScene/TileMap");
        Do("tap " + Build + "BuildArea5");
        // btnMid selects the gem decoration. The build is confirmed in the two-button box.
        Do("tap " + Build + "btnMid");
        Do("tap " + Build + "btnBuild2");
        Do("tap UI Root/Camera/MessageBoxUI/btn2Ok");
        // Trace: 30 - 20 = 10 gems left after paying. The bought item is then listed in
        // m_itemNeedCan.
        Assert.Equal(10, Profile.getGemNum());
        Assert.Contains("MapItem2", Save.m_buildVO.m_itemNeedCan);

        HospitalProxy hospital = Proxy<HospitalProxy>("proxy_hospital");
        // The first item of both lists is put behind a switch that is off, and the static data is
        // rebuilt.
        hospital.GetItemLis(2)[0].m_unlockSwitch = hospital.GetItemLis(5)[0].m_unlockSwitch = "SwitchOff";
        hospital.BuildStaticData(true);
        // The bought gem decoration stays available even though its switch is off. The unbought
        // item of list 5 is hidden.
        Assert.Equal("MapItem2", Assert.Single(hospital.GetAvailableItemLis(2)).m_id);
        Assert.Empty(hospital.GetAvailableItemLis(5));
    }
}
