/*
 * Drives the East world end to end from a freshly booted game, mixing scripted taps and screen
 * text checks with direct reads and writes on the mission proxy and the player profile. Each test
 * boots its own game in the constructor, seeds state straight into the save objects (roads, coins,
 * research points, special event counters), then uses Player.Run to let timed game logic tick
 * before asserting. Helpers hire a doctor, enter the East world and empty the result gift boxes so
 * the tests can share those flows. Tests that hit a random roll either search for a start time
 * that gives the wanted outcome or assert on whichever outcome the screen shows.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;
using static TestGame;

/// <summary>The East world, played from a booted game.</summary>
[Collection("game")]
public class EastWorldJobTests
{
    /// <summary>
    /// The process id in the folder name keeps separate test processes from sharing one data
    /// folder; every test in this process reuses it.
    /// </summary>
    static readonly string DataDir = Path.Combine(Path.GetTempPath(), "east-tests-" + Environment.ProcessId);

    /// <summary>
    /// xUnit builds a new instance for each test, so every test starts from its own boot; the
    /// "game" collection keeps these tests from running in parallel against the shared game.
    /// </summary>
    public EastWorldJobTests()
    {
        TestGame.Boot(DataDir);
    }

    /// <summary>
    /// Resolved again on every access rather than cached, so after the facade is reset and the
    /// scene rebuilt, the tests reach the new proxy and not a stale one.
    /// </summary>
    static EastWorldMissionProxy East { get { return Proxy<EastWorldMissionProxy>(EastWorldMissionProxy.NAME); } }

    static ProfileVO Profile { get { return Proxy<ProfileProxy>("proxy_profile").PROFILE_VO; } }

    /// <summary>A doctor hired at the job fair, by taps.</summary>
    static void HireDoctor()
    {
        // Sets the coins first so the hire can be paid; the assert only checks that at least one
        // doctor ended up hired, not which one.
        Profile.m_coin = 1000;
        GameFacade.Instance.SendNotification(NotiConst.SHOW_JOB_FAIR_UI);
        Do("tap UI Root/Camera/JobFairUI/RecruitTypes/m_itemPrefab0");
        Do("tap UI Root/Camera/JobFairUI/Applicants/m_itemPrefab0");
        Do("tap UI Root/Camera/JobFairUI/btnClose");
        Assert.NotEmpty(Proxy<DoctorProxy>("proxy_doctor").HIRED_DOCTORS);
    }

    /// <summary>Opens each gift box of the results and takes its gift.</summary>
    static void TakeGifts()
    {
        // Opens at most two boxes and stops early once missionGift is gone from the results
        // screen, so it also returns at once when no box is shown.
        for (int box = 0; box < 2 && Screen("UI Root/Camera/EastMissionStateUI").Contains("missionGift"); box++)
        {
            Do("tap UI Root/Camera/EastMissionStateUI/missionGift");
            Do("tap UI Root/Camera/EastMissionStateUI/missionGift/btnOk");
            // One second of play lets the box close before the loop checks the screen again.
            Player.Run(1);
        }
    }

    /// <summary>What the gift boxes can pay: coins, gems and rock.</summary>
    static float Wealth { get { return Profile.m_coin + Profile.getGemNum() + East.MaterialDropped.m_numMaterialRock; } }

    /// <summary>The East world opens with the avatar doctor (made in the boss room, "09-12").</summary>
    static void ToEastWorld()
    {
        // Sends the notification that makes the East world open, then takes the big map button,
        // which appears only after it (see the test that checks btnBigMap is absent before).
        Send("09-12", null, "Momo");
        Do("tap UI Root/Camera/HudUI/btnBigMap");
        Player.Run(1);
    }

    /// <summary>
    /// Entering switches the active camera from hospital to East world and shows its two panels;
    /// the return button reverses all three.
    /// </summary>
    [Fact]
    public void BigMapGoesToEastWorldAndReturnBack()
    {
        ToEastWorld();
        Assert.True(East.m_isInEastWorld);
        Assert.True(GameFacade.Instance.m_eastworldCamera.enabled);
        Assert.False(GameFacade.Instance.m_hospitalCamera.enabled);
        string screen = Screen();
        Assert.Contains("EastWorldMainUI", screen);
        Assert.Contains("EastWorldHudUI", screen);
        // The sick rank of 4 is the same starting rank the leaderboard test reads.
        Assert.Contains("txtSickRank \"4\"", screen);

        Do("tap UI Root/Camera/HudUI/btnReturn");
        Player.Run(1);
        Assert.False(East.m_isInEastWorld);
        Assert.True(GameFacade.Instance.m_hospitalCamera.enabled);
        Assert.False(GameFacade.Instance.m_eastworldCamera.enabled);
        Assert.DoesNotContain("EastWorldMainUI", Screen());
    }

    [Fact]
    public void EastSaveKeepsItsState_MissionsAdvanceWithTime()
    {
        // A city whose roads are built gets a mission; a sent car arrives, the cure runs, then it completes.
        Assert.False(East.RefreshMissionPoint());
        // With no road there is no mission point; adding "Road1" gives exactly one, and the second
        // call returns false because IconCity1 already holds its mission.
        East.EASTWORLDSAVE.m_roadStatus.Add("Road1");
        Assert.True(East.RefreshMissionPoint());
        Assert.False(East.RefreshMissionPoint());
        EastWorldMissionStatusVO mission = East.GetMissionByCityName("IconCity1");
        Assert.True(East.IsMissionByCityName("IconCity1"));
        Assert.True(East.isNewMission());
        mission.m_status = (int)EastWorldMissionStatus.Send;
        mission.m_startTime = 1000;
        mission.m_carTime = 100;
        // Start 1000 plus car time 100 gives arrival at 1100: at 1099 the car is still on the way,
        // and at 1100 the state moves to Complete.
        East.UpdateMissionState(1099);
        Assert.Equal((int)EastWorldMissionStatus.Send, mission.m_status);
        East.UpdateMissionState(1100);
        Assert.Equal((int)EastWorldMissionStatus.Complete, mission.m_status);
        // Once the full cure time has also passed after arrival, the mission reaches Throught,
        // which GetMissionInfoNum counts as one complete mission with no init or special ones.
        East.UpdateMissionState(1100 + East.GetTotalCureTime(mission));
        Assert.Equal((int)EastWorldMissionStatus.Throught, mission.m_status);
        East.GetMissionInfoNum(out int init, out int complete, out int special);
        Assert.Equal((0, 1, 0), (init, complete, special));

        // The second city shows once the first one's road is built; the state survives a save and load.
        Assert.True(East.IsShowCity("IconCity2"));
        // Saving, then resetting the engine loop and the PureMVC facade before rebuilding the
        // scene, means the two asserts after it read state that went through the save and the
        // rebuild rather than the objects changed above.
        Proxy<SaveDataProxy>("proxy_save_data").Save();
        EngineLoop.Reset();
        PureMVC.Patterns.Facade.Reset();
        Player.BuildGameScene();
        Player.Run(1);
        Assert.Contains("Road1", East.EASTWORLDSAVE.m_roadStatus);
        Assert.Equal((int)EastWorldMissionStatus.Throught, East.GetMissionByCityName("IconCity1").m_status);
    }

    /// <summary>
    /// The full mission path through the UI: hire, pick the city, assign the first doctor, send,
    /// wait, read results, collect rewards.
    /// </summary>
    [Fact]
    public void SendDoctorsToCity_CarArrivesCuresAndResultsPay()
    {
        East.EASTWORLDSAVE.m_roadStatus.Add("Road1");
        HireDoctor();
        ToEastWorld();
        Do("tap UI Root/Camera/EastTutorialUI/clk");
        Do("tap UI Root/Camera/EastWorldMainUI/EastWorldObjMgr/IconCity1");
        Assert.Contains("txtCity \"Cat Town\"", Screen("UI Root/Camera/EastWorldMissionUI"));
        Do("tap UI Root/Camera/EastWorldMissionUI/btnDoctor_0");
        Do("tap UI Root/Camera/EastWorldMissionUI/btnGo");
        EastWorldMissionStatusVO mission = East.GetMissionByCityName("IconCity1");
        Assert.Equal((int)EastWorldMissionStatus.Send, mission.m_status);
        // Once sent, the doctor counts as out at work in the East, and the last asserts check he
        // is free again after the rewards.
        Assert.True(East.isOutWorkInEast(mission.m_doctorInfoStr[0]));

        // Tapped on the way: the city tells its doctors are coming.
        Do("tap UI Root/Camera/EastWorldMainUI/EastWorldObjMgr/IconCity1");
        Assert.Contains("Doctors are on their way", Screen("UI Root/Camera/EastCityStateUI"));
        Do("tap UI Root/Camera/EastCityStateUI/btnClose");

        // Moving the start back by the car time plus the cure time puts both phases in the past,
        // so the next 2.1 seconds of play carry the mission to Throught.
        mission.m_startTime -= EastWorldMissionMediator.CAR_TIME + East.GetTotalCureTime(mission);
        Player.Run(2.1f);
        // (A special patient found is the other test, ACuringMissionFindsASpecialPatient_HisGameIsPlayedFromTheCity.)
        mission.m_bSpecialPtFound = false;
        Assert.Equal((int)EastWorldMissionStatus.Throught, mission.m_status);
        East.GetMissionInfoNum(out int init, out int done, out int special);
        Assert.Equal(1, done);

        // The results: the photo or the summary, then the rewards.
        Do("tap UI Root/Camera/EastWorldMainUI/EastWorldObjMgr/IconCity1");
        // The results open on missionComplete; btnNext leads to the summary, and six seconds let
        // it play before the city name is read.
        Assert.Contains("missionComplete", Screen("UI Root/Camera/EastMissionStateUI"));
        Do("tap UI Root/Camera/EastMissionStateUI/missionComplete/btnNext");
        Player.Run(6);
        Assert.Contains("cityName \"Cat Town\"", Screen("UI Root/Camera/EastMissionStateUI"));
        float coins = Profile.m_coin;
        // Success and the coin reward are read before the tap, so the assert below can compare
        // coins with the amount the mission itself reports.
        bool success = East.GetMissionResultSuccess(mission);
        int coinReward = East.GetRewardNum(mission, RewardVO.TYPE_COIN, success);
        // A success has Gift1 to open, a failure only btnOk.
        Do("tap UI Root/Camera/EastMissionStateUI/missionResult/" + (success ? "Gift1" : "btnOk"));
        Player.Run(2);
        // A failure pays at once; a success opens the gift boxes (drop groups) first, then pays it all.
        TakeGifts();
        // At least, not equal, because the gift boxes can add coins of their own on top of the
        // reward.
        Assert.True(Profile.m_coin >= coins + coinReward);
        // The city's gift box holds a piece of its puzzle.
        Assert.Equal(success, East.GetPuzzleCollectedCount(0) > 0);
        Assert.DoesNotContain("EastMissionStateUI", Screen());
        Assert.False(East.isOutWorkInEast(mission.m_doctorInfoStr[0]));
        // Any completed mission, success or not, leaves East points above zero.
        Assert.True(East.EASTWORLDSAVE.m_eastPoint > 0);
    }

    [Fact]
    public void ACuringMissionFindsASpecialPatient_HisGameIsPlayedFromTheCity()
    {
        // His game offers the cures of three sickrooms: with none open, none is found.
        SickroomProxy rooms = Proxy<SickroomProxy>("proxy_sickroom");
        // Searches for a start time whose seed (start plus one) makes Random.Next(2) return 0, the
        // roll this test treats as finding a special patient, so the false below comes from the
        // closed sickrooms and not from the roll.
        EastWorldMissionStatusVO none = new EastWorldMissionStatusVO { m_startTime = 1 };
        while (new System.Random((int)none.m_startTime + 1).Next(2) != 0) none.m_startTime++;
        East.StartCure(none, 0);
        Assert.False(none.m_bSpecialPtFound);
        for (int i = 1; i <= 3; i++)
            rooms.GetSickroomStatusById("Sickroom" + i).m_status = SickroomStatusVO.Status.COMPLETED;
        East.EASTWORLDSAVE.m_roadStatus.Add("Road1");
        ToEastWorld();
        Do("tap UI Root/Camera/EastTutorialUI/clk");
        Do("tap UI Root/Camera/EastWorldMainUI/EastWorldObjMgr/IconCity1");
        Do("tap UI Root/Camera/EastWorldMissionUI/btnDoctor_0");
        Do("tap UI Root/Camera/EastWorldMissionUI/btnGo");
        EastWorldMissionStatusVO mission = East.GetMissionByCityName("IconCity1");
        // Every other mission finds one (its own roll); this one started when the roll finds one.
        double start = Profile.m_time - EastWorldMissionMediator.CAR_TIME - 1;
        while (new System.Random((int)start + 1).Next(2) != 0) start--;
        mission.m_startTime = start;
        Player.Run(2.1f);
        Assert.True(mission.m_bSpecialPtFound);
        // The HUD counter shows one special patient and the city icon carries its alert.
        Assert.Contains("specialpatientLabel \"1\"", Screen("UI Root/Camera/HudUI"));
        Assert.Contains("SpecialPatientAlert", Screen("UI Root/Camera/EastWorldMainUI/EastWorldObjMgr/IconCity1"));

        Do("tap UI Root/Camera/EastWorldMainUI/EastWorldObjMgr/IconCity1");
        Assert.Contains("missionPatient", Screen("UI Root/Camera/EastMissionStateUI"));
        // Picks the first cure and confirms; eight seconds let the outcome show, and the test
        // accepts either outcome by reading CureGood from the screen.
        Do("tap UI Root/Camera/EastMissionStateUI/missionPatient/btnCure1");
        Do("tap UI Root/Camera/EastMissionStateUI/missionPatient/btnOk");
        Player.Run(8);
        bool won = Screen("UI Root/Camera/EastMissionStateUI").Contains("CureGood");
        Assert.Contains(won ? "Special Patient Cured" : "Wrong Cure", Screen("UI Root/Camera/EastMissionStateUI"));
        Do("tap UI Root/Camera/EastMissionStateUI/missionComplete/btnNext");
        Player.Run(1);
        TakeGifts();
        Assert.False(mission.m_bSpecialPtFound);
        // A right cure is worth 50 East points, a wrong one none; the flag is cleared either way
        // after the gifts.
        Assert.Equal(won ? 50 : 0, East.EASTWORLDSAVE.m_eastPoint);
        Assert.DoesNotContain("EastMissionStateUI", Screen());
    }

    /// <summary>
    /// Calls the result rules directly, without the UI; the start time of 1 fixes the mission's
    /// rolls.
    /// </summary>
    [Fact]
    public void ResultRules_SuccessLevelsUpAndCountsRank()
    {
        East.EASTWORLDSAVE.m_roadStatus.Add("Road1");
        East.RefreshMissionPoint();
        EastWorldMissionStatusVO mission = East.GetMissionByCityName("IconCity1");
        mission.m_startTime = 1;
        // No doctor: half rate; the result roll is fixed per mission.
        East.GetDoctorValue(mission, out int value, out int rate);
        // No doctor assigned gives a value of 0 and a success rate of 50.
        Assert.Equal((0, 50), (value, rate));
        Assert.Equal(East.GetMissionResultSuccess(mission), East.GetMissionResultSuccess(mission));
        // On success the coin reward is 100 per cured patient; for example 3 patients pay 300
        // coins, and a failure cures fewer.
        Assert.Equal(100 * East.GetMissionCurePatientNum(mission, true), East.GetRewardNum(mission, RewardVO.TYPE_COIN, true));
        Assert.True(East.GetMissionCurePatientNum(mission, false) < East.GetMissionCurePatientNum(mission, true));

        // A type-1 result is shown once.
        EastMissionResultVO once = new EastMissionResultVO { m_id = 99, m_resultType = 1 };
        Assert.True(East.IsResultNeedToShowed(once));
        // Recording a type-1 result makes IsResultNeedToShowed false for it from then on.
        East.RecordMissionResult(once);
        Assert.False(East.IsResultNeedToShowed(once));
        // A mission's photo is of type 0 or 1, never a result shown by its id (the special patient's, Clusu's, the peach's).
        for (mission.m_startTime = 1; mission.m_startTime < 50; mission.m_startTime++)
            Assert.DoesNotContain(East.GetRandomMissionResult(mission, mission.m_startTime % 2 == 0).m_id, new[] { 28, 32, 101, 102 });
        // Back to 1 so the completion below uses the same rolls as the checks above.
        mission.m_startTime = 1;

        // The only level has no next one: the city's next mission stays at level 1 and the points count.
        East.MissionComplete(mission, true);
        Assert.Equal("1", East.GetMissionByCityName("IconCity1").m_missionLevel);
        Assert.Equal(0, East.GetMissionByCityName("IconCity1").m_status);
        // East points are 10 per cured patient on success; for example 3 patients give 30.
        Assert.Equal(East.GetMissionCurePatientNum(mission, true) * 10, East.EASTWORLDSAVE.m_eastPoint);
    }

    /// <summary>
    /// The big map button appears only after the East world opens; the free application is then
    /// drawn from the build panel.
    /// </summary>
    [Fact]
    public void EastOpensWithTheAvatarDoctor_FreeApplicationDrawsWithIt()
    {
        Assert.False(East.isOpen());
        Assert.DoesNotContain("btnBigMap", Screen("UI Root/Camera/HudUI"));
        ToEastWorld();
        Assert.True(East.isOpen());
        Do("tap UI Root/Camera/EastTutorialUI/clk");
        Do("tap UI Root/Camera/EastWorldMainUI/EastWorldObjMgr/IconCity1");
        Do("tap UI Root/Camera/EastWorldBuildUI/btnOk");
        Player.Run(3);
        // Won (half the draws for Road1) the road is built for nothing; either way the cooldown starts.
        Assert.Contains(East.isBuildStatus("City1") ? "Approved!" : "Not approved.", Screen("UI Root/Camera/EastWorldBuildUI/applyInfo"));
        Assert.True(East.isBuildCD());
        // The coins stay at zero, so the free application costs nothing.
        Assert.Equal(0, Profile.m_coin);
    }

    [Fact]
    public void BackDuringTheDrawStillDrawsAndStartsTheCooldown()
    {
        ToEastWorld();
        Do("tap UI Root/Camera/EastTutorialUI/clk");
        Do("tap UI Root/Camera/EastWorldMainUI/EastWorldObjMgr/IconCity1");
        Do("tap UI Root/Camera/EastWorldBuildUI/btnOk");
        // Turned off first, since the back key does nothing while the hospital tutorial is on.
        Proxy<BridgeProxy>("proxy_bridge").IN_TUTORIAL = false;
        Do("back");
        Player.Run(3);
        // The cooldown starts even though the panel was left before the draw finished.
        Assert.True(East.isBuildCD());
    }

    [Fact]
    public void PayToBuildRoad_DoneRoadOpensMission_CooldownEnds()
    {
        ToEastWorld();
        Do("tap UI Root/Camera/EastTutorialUI/clk");
        Do("tap UI Root/Camera/EastWorldMainUI/EastWorldObjMgr/IconCity1");
        Assert.Contains("buildAsk", Screen("UI Root/Camera/EastWorldBuildUI"));
        // The paid build costs 1000 coins and 50 research points: 1500 leaves 500 and 60 leaves
        // 10.
        Profile.m_coin = 1500;
        Profile.m_researchPoint = 60;
        Do("tap UI Root/Camera/EastWorldBuildUI/btnMoney");
        Do("tap UI Root/Camera/EastWorldBuildUI/btnOk2");
        Assert.Equal(500, Profile.m_coin);
        Assert.Equal(10, Profile.m_researchPoint);
        Assert.True(East.isBuildStatus("City1"));

        // An hour earlier start makes the build time run out on the next update, so Road1 is added
        // and the city leaves build status.
        East.GetBuildStatusById("City1").m_startTime -= 3600;
        Player.Run(2.1f);
        Assert.Contains("Road1", East.EASTWORLDSAVE.m_roadStatus);
        Assert.False(East.isBuildStatus("City1"));
        Assert.True(East.IsMissionByCityName("IconCity1"));
        // City 2 shows now, but gets its mission only once Road2 is built.
        Assert.True(East.IsShowCity("IconCity2"));
        Assert.Null(East.GetMissionByCityName("IconCity2"));
        East.GetMissionInfoNum(out int init, out int done, out int special);
        // Only IconCity1's mission exists, so one init mission is counted.
        Assert.Equal(1, init);

        // The cooldown after an application ends after 6 hours.
        East.StartBuildCD();
        Assert.True(East.isBuildCD());
        // 6 × 60 × 60 is 21600 seconds, the six hours the cooldown lasts.
        East.GetBuildCD().m_startTime -= 6 * 60 * 60;
        Player.Run(1.1f);
        Assert.False(East.isBuildCD());
    }

    [Fact]
    public void EastShopSellsForResearchPoints_ShortageAsks()
    {
        ToEastWorld();
        Do("tap UI Root/Camera/HudUI/btnShop");
        Assert.Contains("txtName_0 \"Rock x5\"", Screen("UI Root/Camera/EastShopUI"));
        Profile.m_researchPoint = 150;
        Do("tap UI Root/Camera/EastShopUI/TabShop/btnBuyItem_0");
        // "Rock x5" costs 100 research points: 150 leaves 50.
        Assert.Equal(50, Profile.m_researchPoint);
        Do("tap UI Root/Camera/MessageBoxUI/btnOk");

        // Coins short: the shortage box; nothing is spent.
        Profile.m_coin = 10;
        // Item 2 is priced in coins; with 10 coins the purchase is refused and the shortage
        // message opens instead.
        Do("tap UI Root/Camera/EastShopUI/TabShop/btnBuyItem_2");
        Assert.Equal(10, Profile.m_coin);
        Assert.Contains("Not enough coins.", Screen("UI Root/Camera/MessageBoxUI"));
    }

    [Fact]
    public void PuzzlePiecesGiveBadgeGifts()
    {
        for (int piece = 0; piece < 3; piece++)
            East.CollectNewPuzzlePiece(0, piece);
        // Collecting piece 2 again does not raise the count, which stays at 3.
        East.CollectNewPuzzlePiece(0, 2);
        Assert.Equal(3, East.GetPuzzleCollectedCount(0));
        // Three pieces make gift 1 available while gift 2 is still Empty; GetPuzzleHasGift with -1
        // reports a gift waiting.
        Assert.Equal((int)PuzzleGiftState.CanGet, East.GetPuzzleGiftState(0, 1));
        Assert.Equal((int)PuzzleGiftState.Empty, East.GetPuzzleGiftState(0, 2));
        Assert.True(East.GetPuzzleHasGift(-1));

        Do("tap UI Root/Camera/HudUI/btnMenu");
        Do("tap UI Root/Camera/GameMenu/btnPuzzle");
        Do("tap UI Root/Camera/PuzzleUI/ItemScrollView/Grid/m_itemPrefab0");
        // Opening the puzzle clears its new-piece mark.
        Assert.False(East.GetPuzzleHasNewPiece(0));
        float coins = Profile.m_coin;
        Do("tap UI Root/Camera/PuzzleUI/btnGift1");
        Player.Run(1);
        // Gift 1 pays 500 coins and is then marked Geted, leaving puzzle 0 with no gift to take.
        Assert.Equal(coins + 500, Profile.m_coin);
        Assert.Equal((int)PuzzleGiftState.Geted, East.GetPuzzleGiftState(0, 1));
        Assert.False(East.GetPuzzleHasGift(0));

        // The last piece completes it: every piece is drawn once, then none is new.
        for (int piece = 3; piece < 8; piece++)
            East.CollectNewPuzzlePiece(0, piece);
        // With pieces 0 to 7 held, the only piece left to draw is 8, and the puzzle it belongs to
        // comes back in the out value.
        Assert.Equal(8, East.GeneratePuzzlePiece(0, out int puzzle));
        East.CollectNewPuzzlePiece(puzzle, 8);
        Assert.True(East.GetPuzzleCollectAll(0));
        // With every piece held, no piece is left to draw and -1 is returned.
        Assert.Equal(-1, East.GeneratePuzzlePiece(0, out puzzle));
    }

    [Fact]
    public void AllPiecesWon_PlacedAndTurnedOnTheBoard_ThePuzzleIsDone_BackClosesIt()
    {
        // Nine pieces, 0 to 8, fill the nine slots p1 to p9 of the board.
        for (int piece = 0; piece < 9; piece++)
            East.CollectNewPuzzlePiece(0, piece);
        Do("tap UI Root/Camera/HudUI/btnMenu");
        Do("tap UI Root/Camera/GameMenu/btnPuzzle");
        Do("tap UI Root/Camera/PuzzleUI/ItemScrollView/Grid/m_itemPrefab0");
        // Slots are looked up again on every call, so each read sees the board as it stands after
        // the drags and turns.
        Transform Slot(int i) { return Player.Find("UI Root/Camera/PuzzleUI/PuzzleBoard_9/p" + i).transform; }
        // Each piece dragged onto its slot, then turned upright (a tap on it, then the turn button).
        for (int i = 1; i <= 9; i++)
            for (int j = 1; j <= 9; j++)
                if (j != i && Slot(j).GetComponent<UISprite>().spriteName == "city1_" + i)
                    Do("drag UI Root/Camera/PuzzleUI/PuzzleBoard_9/p" + j + " UI Root/Camera/PuzzleUI/PuzzleBoard_9/p" + i);
        // Right places are not enough: the puzzle is done only once every piece is also upright.
        Assert.False(East.GetPuzzleDone(0));
        for (int i = 1; i <= 9; i++)
        {
            Assert.Equal("city1_" + i, Slot(i).GetComponent<UISprite>().spriteName);
            // Turns needed from the rotation: z of 90 gives round(1) = 1, so (4 - 1) % 4 = 3 taps;
            // z of 0 gives 4 % 4 = 0 taps.
            int turns = (4 - Mathf.RoundToInt(Slot(i).localEulerAngles.z / 90)) % 4;
            Do("tap UI Root/Camera/PuzzleUI/PuzzleBoard_9/p" + i);
            for (int t = 0; t < turns; t++)
                Do("tap UI Root/Camera/PuzzleUI/LeftRot");
        }
        Assert.True(East.GetPuzzleDone(0));

        // Once the hospital's tutorial is over (it keeps the back key off), back goes to the list, then out.
        Proxy<BridgeProxy>("proxy_bridge").IN_TUTORIAL = false;
        Do("back");
        // The first back leaves the board for the puzzle list; the second closes the puzzle panel.
        Assert.Contains("PuzzleList", Screen("UI Root/Camera/PuzzleUI"));
        Do("back");
        Assert.DoesNotContain("PuzzleUI", Screen());
    }

    [Fact]
    public void ShioAppearsOnTheEastMap_LanternGameWonGivesGifts()
    {
        // The day's event takes turns with the Clusu; it does not come in the hospital.
        East.EASTWORLDSAVE.m_killedClusu = 1;
        Player.Run(2);
        // While the player is still in the hospital, ShioSpot has no child.
        Assert.Equal(0, Player.Find("UI Root/Camera/EastWorldMainUI/EastWorldObjMgr/ShioSpot").transform.childCount);
        ToEastWorld();
        Transform shio = Player.Find("UI Root/Camera/EastWorldMainUI/EastWorldObjMgr/ShioSpot").transform.GetChild(0);
        Do("tap UI Root/Camera/EastWorldMainUI/EastWorldObjMgr/ShioSpot/" + shio.name);
        // The timer starts from 2:59, so the game lasts about three minutes.
        Assert.Contains("txtTime \"2:59\"", Screen("UI Root/Camera/ShioUI"));

        // A jump from the ground falls short of the top floor; a second one off the lantern crossing low passes it.
        Player.Run(5.4f);
        Do("tap UI Root/Camera/ShioUI/btnJump");
        Player.Run(0.8f);
        Do("tap UI Root/Camera/ShioUI/btnJump");
        Player.Run(8);
        // The finished game raises the count from 1 to 2, and Shio's object is destroyed; Unity's
        // == reports a destroyed object as null.
        Assert.Equal(2, East.KilledClusu);
        Assert.True(shio == null);
        string screen = Screen();
        Assert.DoesNotContain("ShioUI", screen);
        Assert.Contains("missionGift", screen);
        // Wealth is read before the boxes, so any coin, gem or rock gain counts as paid.
        float wealth = Wealth;
        TakeGifts();
        Assert.True(Wealth > wealth);
        // After the game, no special event appears at the current time.
        Assert.False(East.IsSpecialEventAppear(Profile.m_time));
    }

    [Fact]
    public void TheBackKeyClosesTheShioGame()
    {
        East.EASTWORLDSAVE.m_killedClusu = 1;
        ToEastWorld();
        // Shio's object name is read from the spot's first child, since the tap path needs it.
        Do("tap UI Root/Camera/EastWorldMainUI/EastWorldObjMgr/ShioSpot/" + Player.Find("UI Root/Camera/EastWorldMainUI/EastWorldObjMgr/ShioSpot").transform.GetChild(0).name);
        Assert.Contains("ShioUI", Screen());
        Proxy<BridgeProxy>("proxy_bridge").IN_TUTORIAL = false;
        Do("back");
        Player.Run(1);
        Assert.DoesNotContain("ShioUI", Screen());
    }

    [Fact]
    public void AirJumpNeedsALanternInReach_TimeUpLosesWithoutGifts()
    {
        East.EASTWORLDSAVE.m_killedClusu = 1;
        ToEastWorld();
        Do("tap UI Root/Camera/EastWorldMainUI/EastWorldObjMgr/ShioSpot/" + Player.Find("UI Root/Camera/EastWorldMainUI/EastWorldObjMgr/ShioSpot").transform.GetChild(0).name);
        Transform shio = Player.Find("UI Root/Camera/ShioUI/ShioGame/back/shio").transform;
        Do("tap UI Root/Camera/ShioUI/btnJump");
        Player.Run(0.8f);
        // The height is taken at the top of the first jump; the air tap with no lantern in reach
        // must not lift Shio by 50 or more.
        float y = shio.localPosition.y;
        // No lantern yet: the tap in the air does nothing, Shio comes down.
        Do("tap UI Root/Camera/ShioUI/btnJump");
        Player.Run(1);
        Assert.True(shio.localPosition.y < y + 50);
        Player.Run(1);
        // Shio is back on the ground, at -300.
        Assert.Equal(-300, shio.localPosition.y);
        // 180 seconds outlast the timer, so the game ends as a loss.
        Player.Run(180);
        // A lost game still counts towards the Clusu count but leaves no gift boxes.
        Assert.Equal(2, East.KilledClusu);
        string screen = Screen();
        Assert.DoesNotContain("ShioUI", screen);
        Assert.DoesNotContain("missionGift", screen);
    }

    [Fact]
    public void TapTheClusuToDeath_ResultShownAndGifts()
    {
        ToEastWorld();
        Do("tap UI Root/Camera/EastTutorialUI/clk");
        Assert.Contains("Clusu(Clone)", Screen("UI Root/Camera/EastWorldMainUI/EastWorldObjMgr/ClusuSpot"));
        // Its hit points come back between taps: taps in one go bring it down.
        for (int tap = 0; tap < 100; tap++)
            Do("tap UI Root/Camera/EastWorldMainUI/EastWorldObjMgr/ClusuSpot/Clusu(Clone)");
        Player.Run(5);
        // The Clusu count goes from 0 to 1, and its result screen shows before the gifts.
        Assert.Equal(1, East.KilledClusu);
        Assert.Contains("lbText \"The Clusu ran away and left gifts.\"", Screen("UI Root/Camera/EastMissionStateUI"));
        Do("tap UI Root/Camera/EastMissionStateUI/missionComplete/btnNext");
        Player.Run(1);
        float wealth = Wealth;
        TakeGifts();
        Assert.True(Wealth > wealth);
        Assert.False(East.IsSpecialEventAppear(Profile.m_time));
    }

    [Fact]
    public void EastLeaderboardShowsRank_RewardForPlacesGained()
    {
        ToEastWorld();
        Do("tap UI Root/Camera/HudUI/btnLeaderboard");
        string screen = Screen("UI Root/Camera/EastLeaderboardUI");
        // The player starts at rank 4 below "Hospital 3", with no rank reward waiting.
        Assert.Contains("txtRank \"4\"", screen);
        Assert.Contains("txtName_0 \"Hospital 3\"", screen);
        Assert.False(East.HasRankReward());

        Do("tap UI Root/Camera/EastLeaderboardUI/btnClose");

        East.EASTWORLDSAVE.m_eastPoint = 500;
        // 500 East points raise the rank to 2, which opens a rank reward.
        Assert.Equal(2, East.CurEastRank);
        Assert.True(East.HasRankReward());
        Do("tap UI Root/Camera/HudUI/btnLeaderboard");
        Assert.Contains("txtRank \"2\"", Screen("UI Root/Camera/EastLeaderboardUI"));
        float gems = Profile.getGemNum();
        Do("tap UI Root/Camera/EastLeaderboardUI/btnGetAward");
        Player.Run(1);
        // The reward for the places gained is 20 gems; once taken, no reward is left and
        // FetchRankReward returns 0.
        Assert.Equal(gems + 20, Profile.getGemNum());
        Assert.False(East.HasRankReward());
        Assert.Equal(0, East.FetchRankReward());
    }

    [Fact]
    public void EastTutorialShowsOnFirstVisit_StepSaved()
    {
        ToEastWorld();
        Assert.Contains("Welcome to the East", Screen("UI Root/Camera/EastTutorialUI"));
        Do("tap UI Root/Camera/EastTutorialUI/clk");
        // The tutorial step is kept as a string in the save: "0" before, "1" after the welcome.
        Assert.Equal("1", East.EASTWORLDSAVE.m_tutorailStep);
        Assert.DoesNotContain("EastTutorialUI", Screen());

        // The first construction shows the roads page, the first car the mission pages.
        Profile.m_coin = 1000;
        Profile.m_researchPoint = 50;
        Do("tap UI Root/Camera/EastWorldMainUI/EastWorldObjMgr/IconCity1");
        Do("tap UI Root/Camera/EastWorldBuildUI/btnMoney");
        Do("tap UI Root/Camera/EastWorldBuildUI/btnOk2");
        // The first paid build opens the roads page; after it the step is "2".
        Assert.Contains("Build roads and bridges", Screen("UI Root/Camera/EastTutorialUI"));
        Player.Run(1.1f);
        Do("tap UI Root/Camera/EastTutorialUI/clk");
        Assert.Equal("2", East.EASTWORLDSAVE.m_tutorailStep);
        // Adding the road by hand, instead of waiting for the build, lets the first car be sent at
        // once.
        East.EASTWORLDSAVE.m_roadStatus.Add("Road1");
        Player.Run(1.1f);
        Do("tap UI Root/Camera/EastWorldMainUI/EastWorldObjMgr/IconCity1");
        Do("tap UI Root/Camera/EastWorldMissionUI/btnDoctor_0");
        Do("tap UI Root/Camera/EastWorldMissionUI/btnGo");
        // Sending the first car shows these three pages in order, each a little over a second
        // apart, and ends at step "3".
        foreach (string page in new[] { "Cured patients", "Your rank rises", "Good luck" })
        {
            Player.Run(1.1f);
            Assert.Contains(page, Screen("UI Root/Camera/EastTutorialUI"));
            Do("tap UI Root/Camera/EastTutorialUI/clk");
        }
        Assert.Equal("3", East.EASTWORLDSAVE.m_tutorailStep);
        Assert.DoesNotContain("EastTutorialUI", Screen());

        // The next visit does not show step 0 again; "33-18" resets it.
        Do("tap UI Root/Camera/HudUI/btnReturn");
        Player.Run(1);
        ToEastWorld();
        Assert.DoesNotContain("EastTutorialUI", Screen());
        // This notification puts the saved step back to "0".
        GameFacade.Instance.SendNotification("33-18");
        Assert.Equal("0", East.EASTWORLDSAVE.m_tutorailStep);
    }
}
