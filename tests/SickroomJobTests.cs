/*
 * Drives the sickroom jobs end to end on a booted game. Each test boots afresh and puts a room's
 * status, level and the player's coins and gems straight into the live objects through Given. It
 * then acts by taps on screens, by notifications through Send, or by letting game time pass with
 * Player.Run. Assertions read the room's status, level and satisfaction and the profile through
 * Room and Profile, the same objects the game's ticks and handlers read. The class joins the game
 * collection, so its tests never overlap others that use the single GameFacade.Instance.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;
using static TestGame;

/// <summary>The sickroom jobs on a game booted as the player boots it.</summary>
[Collection("game")]
public class SickroomJobTests
{
    /// <summary>
    /// One folder per test process under the temp path, reused by every test of this class; the
    /// process id keeps test runs in separate processes from sharing saves.
    /// </summary>
    static readonly string DataDir = Path.Combine(Path.GetTempPath(), "sickroom-tests-" + Environment.ProcessId);

    static void Boot()
    {
        TestGame.Boot(DataDir);
        // With the tutorial off, taps and notifications are handled as in free play rather than
        // held by the tutorial.
        Proxy<BridgeProxy>("proxy_bridge").IN_TUTORIAL = false;
    }

    /// <summary>Sends as a screen does; a fault in another listener is logged, as the engine logs it, and play goes on.</summary>
    static void Send(string name, object body = null, string type = null)
    {
        // Nothing is rethrown, so the assertion after a Send is the only check that the handler
        // under test did its job.
        try { GameFacade.Instance.SendNotification(name, body, type); }
        catch (Exception e) { Debug.LogException(e); }
    }

    static ProfileVO Profile { get { return Proxy<ProfileProxy>("proxy_profile").PROFILE_VO; } }

    /// <summary>
    /// Tests write through the returned object and then expect the game to act on the written
    /// values, as Given does with status and level.
    /// </summary>
    static SickroomStatusVO Room(string id) { return Proxy<SickroomProxy>("proxy_sickroom").GetSickroomStatusById(id); }

    /// <summary>
    /// A hidden ancestor makes an object count as not shown even when it exists and is active
    /// itself, because activeInHierarchy is what is checked.
    /// </summary>
    static bool Shown(string path) { GameObject go = Player.Find(path); return go != null && go.activeInHierarchy; }

    /// <summary>A room in the given status and level, and the player's coins and gems.</summary>
    static SickroomStatusVO Given(string id, int status, int level = 0, float coin = 10000, float gem = 1000)
    {
        // Fields are set with no notification, so only code that reads them afterwards sees them:
        // a tick, a handler, or a panel opened later. Coins default to 10000 and gems to 1000, so
        // costs seldom block a test.
        SickroomStatusVO room = Room(id);
        room.m_status = status;
        room.m_level = level;
        Profile.m_coin = coin;
        Profile.m_gem = gem;
        return room;
    }

    /// <summary>The sickroom's panel opened as a tap on the room on the map opens it.</summary>
    static void OpenRoom(string id)
    {
        // The room id travels as the notification type, not its body; one frame of play is run
        // before the caller looks for the panel's buttons.
        Send("02-01", null, id);
        Player.Run(Player.Frame);
    }

    [Fact]
    public void ScanAtLifeTreeFindsTheFirstIllness()
    {
        Boot();
        // A booted game starts with Sickroom1 locked; only the scan below unlocks it.
        Assert.Equal(SickroomStatusVO.Status.LOCK, Room("Sickroom1").m_status);
        Do("tap UI Root/Camera/HudUI/btnLifeTree");
        Assert.True(Shown("UI Root/Camera/ScanerUI/btnScan"));
        Do("tap UI Root/Camera/ScanerUI/btnScan");
        // After the scan the room is idle and marked as newly unlocked, and region 1 is the
        // highest region reached.
        Assert.Equal(Constances.SICK_ROOM_STATUS_IDLE, Room("Sickroom1").m_status);
        Assert.True(Room("Sickroom1").m_newUnlock);
        Assert.Equal(1, Proxy<MapRegionProxy>("proxy_map_region").CUR_MAX_REGION);
        // Region 1 shows at once in place of its placeholder, its fish tree and drug shop with it.
        Player.Run(Player.Frame);
        Assert.Null(Player.Find("HospitalScene/TileMap/RegionPlaceholder1"));
        Assert.NotNull(Player.Find("HospitalScene/TileMap/MapRegion-1/_items/FishTree"));
        Do("tap HospitalScene/TileMap/MapRegion-1/_items/DragShop");
        Assert.True(Shown("UI Root/Camera/PillBoxUI"));
    }

    [Fact]
    public void ScanNeedsTheNextIllnessResearched_AndCostsItsPoints()
    {
        Boot();
        MapRegionProxy map = Proxy<MapRegionProxy>("proxy_map_region");
        // The first send reaches region 1 before any research points are set by the test.
        Send("07-01");
        Assert.Equal(1, map.CUR_MAX_REGION);
        // Leaf2 costs 20 research points: with 10 nothing is found.
        Profile.m_researchPoint = 10;
        Send("07-01");
        Assert.Equal(1, map.CUR_MAX_REGION);
        Assert.Equal(SickroomStatusVO.Status.LOCK, Room("Sickroom2").m_status);
        Profile.m_researchPoint = 25;
        Send("07-01");
        Assert.Equal(2, map.CUR_MAX_REGION);
        // 25 points less Leaf2's 20 leaves 5.
        Assert.Equal(5, Profile.m_researchPoint);
        Assert.Equal(Constances.SICK_ROOM_STATUS_IDLE, Room("Sickroom2").m_status);
    }

    const string MapRoom1 = "HospitalScene/TileMap/MapRegion-0/_items/commonItem_Sickroom1";

    [Fact]
    public void BuildRoomFromItsPanel_SpendsBuildingCoins_DoneAfterItsTime()
    {
        Boot();
        // Status 1 with 500 coins; the build below charges 100 of them, leaving 400.
        Given("Sickroom1", 1, coin: 500);
        Do("tap " + MapRoom1);
        // The map tap makes Sickroom1 the hospital's current sickroom.
        Assert.Equal("Sickroom1", Proxy<HospitalProxy>("proxy_hospital").CURRENT_SICKROOM);
        Assert.True(Shown("UI Root/Camera/OperateSickroomUI/btnBuilding"));
        Do("tap UI Root/Camera/OperateSickroomUI/btnBuilding");
        // The build waits on a message box; status moves from 1 to 2 only after OK.
        Do("tap UI Root/Camera/MessageBoxUI/btn2Ok");
        Assert.Equal(2, Room("Sickroom1").m_status);
        Assert.Equal(400, Profile.m_coin);
        Assert.False(Shown("UI Root/Camera/OperateSickroomUI/btnBuilding"));
        // Building takes 10 s; then a tap on the room on the map cleans it and it opens for patients.
        Do("wait 11");
        // Eleven seconds is one past the ten-second build, so the tick that ends it has run; the
        // room then waits at 6 and moves to 3 on the next map tap.
        Assert.Equal(6, Room("Sickroom1").m_status);
        Assert.Equal("Done: tap the ward to clean it", Player.Find("UI Root/Camera/OperateSickroomUI/txtStarHintTime").GetComponent<UILabel>().text);
        Do("tap " + MapRoom1);
        Assert.Equal(3, Room("Sickroom1").m_status);
    }

    [Fact]
    public void RoomSeconds_UpgradeRaisesLevel_WorkEndsFull_AutoHarvestCollects()
    {
        Boot();
        // Upgrading from level 1 takes 120 s: the level rises when it is done and the room waits for cleaning.
        Given("Sickroom1", 5, level: 1).m_processTime = 100;
        Player.Run(15);
        Assert.Equal(5, Room("Sickroom1").m_status);
        Player.Run(6);
        Assert.Equal(2, Room("Sickroom1").m_level);
        Assert.Equal(7, Room("Sickroom1").m_status);
        // Working without a doctor stays; with one it sleeps full after its working time (60 s).
        SickroomStatusVO room = Given("Sickroom2", 3);
        Player.Run(5);
        // Without a doctor the working time does not advance: five seconds leave m_processTime at
        // 0.
        Assert.Equal(0, room.m_processTime);
        room.m_doctor = "doctor";
        // 55 of the 60 working seconds are set, so 6 more reach 61 and the room turns full at
        // status 4.
        room.m_processTime = 55;
        Player.Run(6);
        Assert.Equal(4, room.m_status);
        // In auto-harvest mode a full room is harvested at its next second and works again.
        room.m_unharvestSickman = 2;
        Proxy<ProfileProxy>("proxy_profile").StartAutoHarvest(600);
        // 1.1 s ensures one room second has ticked; the process time check allows for the fraction
        // of a second that may run after the harvest restarts the work.
        Player.Run(1.1f);
        Assert.Equal(3, room.m_status);
        Assert.Equal(0, room.m_unharvestSickman);
        Assert.True(room.m_processTime <= 1);
    }

    [Fact]
    public void StarsCountTheMissionsDone()
    {
        Boot();
        SickroomProxy rooms = Proxy<SickroomProxy>("proxy_sickroom");
        // Sickroom1: A level 5 (type 1), B its VIP found (type 2), C satisfaction 10 (type 3).
        SickroomStatusVO room = Given("Sickroom1", 3, level: 3);
        // Status 3 and level 3, with no VIP found and satisfaction 0, meet none of the three
        // missions.
        Assert.Equal(0, rooms.GetSickroomStar("Sickroom1"));
        room.m_foundVIP = true;
        room.m_satisfaction = 10;
        // IsMissionDone takes the mission's index, 0 for A and 1 for B; with the VIP found and
        // satisfaction 10, B and C are done and A is not, giving two stars.
        Assert.False(rooms.IsMissionDone("Sickroom1", 0));
        Assert.True(rooms.IsMissionDone("Sickroom1", 1));
        Assert.Equal(2, rooms.GetSickroomStar("Sickroom1"));
        // Level 4 meets mission A, so all three count.
        room.m_level = 4;
        Assert.Equal(3, rooms.GetSickroomStar("Sickroom1"));
        // Status 0 gives no stars even with every mission met.
        room.m_status = 0;
        Assert.Equal(0, rooms.GetSickroomStar("Sickroom1"));
    }

    [Fact]
    public void BuildWithoutEnoughCoinsKeepsTheRoom()
    {
        Boot();
        // 299 coins are too few to build Sickroom2: the send leaves status 1 and all 299 coins.
        Given("Sickroom2", 1, coin: 299);
        Send("06-02", null, "Sickroom2");
        Assert.Equal(1, Room("Sickroom2").m_status);
        Assert.Equal(299, Profile.m_coin);
    }

    [Fact]
    public void UpgradeFromTheOptionScreen_RaisesLevelWhenDone()
    {
        Boot();
        // From status 4 the option screen's level-up starts an upgrade: status 5 and 200 coins
        // spent.
        Given("Sickroom1", 4);
        Send("11-07", null, "Sickroom1");
        Do("tap UI Root/Camera/SickroomOptionUI/btnLevelUp");
        Assert.Equal(5, Room("Sickroom1").m_status);
        Assert.Equal(10000 - 200, Profile.m_coin);
        // The upgrade time for this room is 60 s, so 15 s done gives a progress of 15 / 60 = 0.25.
        Assert.Equal(60, Proxy<SickroomProxy>("proxy_sickroom").GetUpgradeTime(Proxy<SickroomProxy>("proxy_sickroom").GetSickroomById("Sickroom1"), Room("Sickroom1")));
        Room("Sickroom1").m_processTime = 15;
        Assert.Equal(0.25f, Proxy<SickroomProxy>("proxy_sickroom").GetSickroomProgress("Sickroom1"));
    }

    [Fact]
    public void UpgradeFromTheSickroomListCard_AfterItsConfirm()
    {
        Boot();
        Given("Sickroom1", 3);
        Do("tap UI Root/Camera/HudUI/btnMenu");
        Do("tap UI Root/Camera/GameMenu/btnSickroomList");
        // The card's upgrade node only opens a confirmation: status stays 3 until OK, then it is 5
        // and 200 coins are gone.
        Do("tap UI Root/Camera/SickroomListUI/Container/m_itemPrefab0/m_upgradeNode");
        Assert.Equal(3, Room("Sickroom1").m_status);
        Do("tap UI Root/Camera/MessageBoxUI/btn2Ok");
        Assert.Equal(5, Room("Sickroom1").m_status);
        Assert.Equal(10000 - 200, Profile.m_coin);
    }

    [Fact]
    public void UpgradeCostsByLevel_NoneAtTopLevelOrWhileBusy()
    {
        Boot();
        SickroomProxy rooms = Proxy<SickroomProxy>("proxy_sickroom");
        Given("Sickroom1", 3, level: 2);
        // Level 2's upgrade costs 800, and 06-08 charges exactly that.
        Assert.Equal(800, (float)rooms.GetLevelUpCost("Sickroom1")._value);
        Send("06-08", null, "Sickroom1");
        Assert.Equal(10000 - 800, Profile.m_coin);

        Given("Sickroom1", 3, level: 4);
        // Level 4 reads a cost of 0, and the send starts no upgrade: the room stays at 3.
        Assert.Equal(0, (float)rooms.GetLevelUpCost("Sickroom1")._value);
        Send("06-08", null, "Sickroom1");
        Assert.Equal(3, Room("Sickroom1").m_status);

        // Given resets coins to 10000; a room at status 2 gets no upgrade and is charged nothing.
        Given("Sickroom1", 2, level: 0);
        Send("06-08", null, "Sickroom1");
        Assert.Equal(2, Room("Sickroom1").m_status);
        Assert.Equal(10000, Profile.m_coin);
    }

    [Fact]
    public void SpeedUpBuildingWithGems()
    {
        Boot();
        // With 100 gems set, the gem check after the video shows that the free speed-up spent
        // none.
        Given("Sickroom1", 1, coin: 500, gem: 100);
        OpenRoom("Sickroom1");
        Do("tap UI Root/Camera/OperateSickroomUI/btnBuilding");
        Do("tap UI Root/Camera/MessageBoxUI/btn2Ok");
        // The free speed-up flag: the tap plays the video, and its end finishes the building for nothing.
        Assert.True(Shown("UI Root/Camera/OperateSickroomUI/txtFreeSpeedUpFlag"));
        // The tap starts the video, so the room is still at 2; within the 3.5 s wait the video's
        // end moves it to 6.
        Do("tap UI Root/Camera/OperateSickroomUI/btnSpeedUp");
        Assert.Equal(2, Room("Sickroom1").m_status);
        Do("wait 3.5");
        Assert.Equal(6, Room("Sickroom1").m_status);
        Assert.Equal(100, Profile.getGemNum());

        // No video to watch: gems by the time left.
        NoVideoAd();
        Given("Sickroom2", 2, gem: 100);
        OpenRoom("Sickroom2");
        Assert.False(Shown("UI Root/Camera/OperateSickroomUI/txtFreeSpeedUpFlag"));
        Do("tap UI Root/Camera/OperateSickroomUI/btnSpeedUp");
        Assert.Equal(6, Room("Sickroom2").m_status);
        // The charge is the profile's time cost for the 20 s the test expects to be left of
        // Sickroom2's building.
        Assert.Equal(100 - Proxy<ProfileProxy>("proxy_profile").GetTimeCost(20), Profile.getGemNum());
    }

    [Fact]
    public void SpeedUpUpgradeRaisesLevel_WithoutGemsGoesToTheShop()
    {
        Boot();
        ProfileProxy profile = Proxy<ProfileProxy>("proxy_profile");
        NoVideoAd();
        Given("Sickroom1", 5, level: 1, gem: 100);
        // 20 of the 120 upgrade seconds have passed, leaving 100; 06-14 charges GetTimeCost(100)
        // gems and ends the upgrade at once with level 2 and status 7.
        Room("Sickroom1").m_processTime = 20;
        Send("06-14", null, "Sickroom1");
        Assert.Equal(2, Room("Sickroom1").m_level);
        Assert.Equal(7, Room("Sickroom1").m_status);
        Assert.Equal(100 - profile.GetTimeCost(100), Profile.getGemNum());

        // Short of gems: CanInsufficientCmd ("01-12") raises the pay desire and nothing changes.
        Given("Sickroom2", 2, gem: 0);
        // The desire is read before the send, so the rise can be checked as exactly one.
        float desire = Profile.m_payDesire;
        Send("06-03", null, "Sickroom2");
        Assert.Equal(2, Room("Sickroom2").m_status);
        Assert.Equal(desire + 1, Profile.m_payDesire);
    }

    [Fact]
    public void ComfortSwitchesRaiseSatisfactionForCoins_CleaningAddsOne()
    {
        Boot();
        // Coins are set to 100, so the 5-coin charge shows plainly.
        SickroomStatusVO room = Given("Sickroom1", 4, level: 4, coin: 100);
        Send("11-07", null, "Sickroom1");
        // Flowers on charges 5 coins and adds 1 satisfaction, and cleaning adds another. Flowers
        // off takes the 1 back but refunds nothing, leaving 95.
        Do("tap UI Root/Camera/SickroomOptionUI/switchFlower");
        Assert.True(room.m_greenPlantsOn);
        Assert.Equal(1, room.m_satisfaction);
        Assert.Equal(95, Profile.m_coin);
        Do("tap UI Root/Camera/SickroomOptionUI/btnClean");
        Assert.Equal(2, room.m_satisfaction);
        Do("tap UI Root/Camera/SickroomOptionUI/switchFlower");
        Assert.False(room.m_greenPlantsOn);
        Assert.Equal(1, room.m_satisfaction);
        Assert.Equal(95, Profile.m_coin);
    }

    [Fact]
    public void SatisfactionStopsAtTheRoomsMaximum()
    {
        Boot();
        SickroomStatusVO room = Given("Sickroom1", 4, level: 4, coin: 100);
        // At 9 with all three comfort switches on, 06-16 lifts satisfaction only to the maximum of
        // 10; the per-patient maintenance cost is then 3, and 5 coins are charged.
        room.m_satisfaction = 9;
        room.m_greenPlantsOn = room.m_musicOn = room.m_airconditionOn = true;
        Send("06-16", null, "Sickroom1");
        Assert.Equal(10, room.m_satisfaction);
        Assert.Equal(3, room.m_perPatientMaintenanceCost);
        Assert.Equal(95, Profile.m_coin);
    }

    [Fact]
    public void SickroomListFromMenu_IconJumpsToTheRoom()
    {
        Boot();
        // Sickroom2's card is the second in the container, named m_itemPrefab1.
        Given("Sickroom2", 3);
        Do("tap UI Root/Camera/HudUI/btnMenu");
        Do("tap UI Root/Camera/GameMenu/btnSickroomList");
        Assert.True(Shown("UI Root/Camera/SickroomListUI"));
        // The card's icon of the second room.
        Do("tap UI Root/Camera/SickroomListUI/Container/m_itemPrefab1/m_icon");
        // A tenth of a second is run before the checks: the current sickroom is then Sickroom2,
        // the map is in handOff mode and the list is closed.
        Player.Run(0.1f);
        Assert.Equal("Sickroom2", Proxy<HospitalProxy>("proxy_hospital").CURRENT_SICKROOM);
        Assert.Equal(GameConst.MapMode.handOff, Proxy<HospitalProxy>("proxy_hospital").MAP_MODE);
        Assert.False(Shown("UI Root/Camera/SickroomListUI"));
    }

    [Fact]
    public void SickroomListCardShowsTheCoinIncomeLessTheRoomCost()
    {
        Boot();
        // A doctor is taken from the applicants of the first recruit type, hired as HireType1 and
        // put in Sickroom1.
        Send("19-01", Proxy<RecruitProxy>("proxy_recruit").RECRUIT_TYPE[0]);
        DoctorVO doctor = Proxy<RecruitProxy>("proxy_recruit").APPLICANT[0];
        Send("09-04", doctor, "HireType1");
        SickroomStatusVO room = Given("Sickroom1", 3);
        room.m_doctor = doctor.m_id;
        room.m_perPatientMaintenanceCost = 3;
        Do("tap UI Root/Camera/HudUI/btnMenu");
        Do("tap UI Root/Camera/GameMenu/btnSickroomList");
        SickroomProxy rooms = Proxy<SickroomProxy>("proxy_sickroom");
        // Patients are the theory working time over the mean of the minimum and maximum therapy
        // times, and income and the cost of 3 are each rounded on their own. For example, if
        // working time were 60 and therapy 10 to 20, that gives 4 patients; with an income of 12,
        // the card would read 48 - 12 = 36.
        float patients = rooms.GetTheoryWorkingTime("Sickroom1") / ((rooms.GetPerPatientMinTherapyTime("Sickroom1") + rooms.GetPerPatientMaxTherapyTime("Sickroom1")) * 0.5f);
        Assert.Equal((Mathf.RoundToInt(rooms.GetPerPatientIncome("Sickroom1") * patients) - Mathf.RoundToInt(3 * patients)).ToString(),
            Player.Find("UI Root/Camera/SickroomListUI/Container/m_itemPrefab0").GetComponent<SickroomCardItem>().m_coinIncome.text);
    }

    [Fact]
    public void HarvestAfterASleepDropsCoinsAndResearchPoints_EachCollectedAsItsKind()
    {
        Boot();
        // The map tap harvests the full room; a second later the 10 coins are in the profile's
        // coins and the 3 butter in its research points.
        SickroomStatusVO room = Given("Sickroom1", 4, coin: 0);
        room.m_unharvestSickman = 3;
        room.m_unharvestCoin = 10;
        room.m_unharvestButter = 3;
        Profile.m_researchPoint = 0;
        Do("tap " + MapRoom1);
        Player.Run(1);
        Assert.Equal(10, Profile.m_coin);
        Assert.Equal(3, Profile.m_researchPoint);
    }

    [Fact]
    public void AutoHarvestCollectsEverySleepingRoom()
    {
        Boot();
        // Both rooms are full with patients and coins waiting; 10-03 for Sickroom2 makes the HUD's
        // auto-harvest button appear.
        Given("Sickroom1", 4, coin: 0).m_unharvestSickman = 3;
        Given("Sickroom2", 4, coin: 0).m_unharvestSickman = 2;
        Room("Sickroom1").m_unharvestCoin = 30;
        Room("Sickroom2").m_unharvestCoin = 20;
        Send("10-03", null, "Sickroom2");
        Assert.True(Shown("UI Root/Camera/HudUI/btnAutoHarvest"));
        // One tap harvests both rooms, not just Sickroom2: each goes back to 3, Sickroom1's
        // patients are cleared and the button hides.
        Do("tap UI Root/Camera/HudUI/btnAutoHarvest");
        Assert.Equal(3, Room("Sickroom1").m_status);
        Assert.Equal(3, Room("Sickroom2").m_status);
        Assert.Equal(0, Room("Sickroom1").m_unharvestSickman);
        Assert.False(Shown("UI Root/Camera/HudUI/btnAutoHarvest"));
    }
}
