using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static TestGame;

/// <summary>The hospital tutorial, patients, income, spy dog, gifts and the fish tree, on a booted game.</summary>
[Collection("game")]
public class PatientJobTests
{
    static readonly string DataDir = Path.Combine(Path.GetTempPath(), "patient-tests-" + Environment.ProcessId);

    static void Boot()
    {
        TestGame.Boot(DataDir);
    }

    static void Tap(string path) { Player.Command("tap " + path, TextWriter.Null); }

    static Patient CreatePatient(string roomId)
    {
        GameFacade.Instance.SendNotification("05-01", "Hospital", roomId);
        return Proxy<BridgeProxy>("proxy_bridge").CREATED_PATIENT;
    }

    [Fact]
    public void TapPatientOnMap_BecomesCurrentAndCountsForMission()
    {
        Boot();
        Patient patient = CreatePatient("Sickroom1");
        Assert.Equal("Sickroom1", patient.m_sickroomId);
        Assert.Equal("Patient1", patient.m_patientVO.m_id);
        patient.gameObject.AddComponent<BoxCollider2D>();

        GestureMgr.Instance.m_tapReco.RaiseTap(patient.transform.position, patient.gameObject);
        Player.Run(Player.Frame);
        Assert.Same(patient, Proxy<BridgeProxy>("proxy_bridge").CURRENT_PATIENT);
    }

    [Fact]
    public void TapPatientWithGift_CollectsGiftOnce()
    {
        Boot();
        Patient patient = CreatePatient("Sickroom1");
        // While its emoji may not pop, the tap sends no "05-02"; the gift is still collected.
        patient.GetComponent<StaticItemPopEmoji>().ALLOW_POP = false;
        patient.m_hasGift = true;
        PatientGiftProxy gifts = Proxy<PatientGiftProxy>("proxy_patient_gift");
        Assert.False(gifts.isNew());
        patient.onClk();
        patient.onClk();
        Assert.Equal(1, gifts.GetGiftCount("Gift1"));
        Assert.True(gifts.isNew());
    }

    [Fact]
    public void TreatedPatientComesOutWithItsGift_ATapOnTheMapCollectsIt()
    {
        Boot();
        PatientGiftProxy gifts = Proxy<PatientGiftProxy>("proxy_patient_gift");
        CollectibleGiftVO gift = gifts.GetCollectibleGiftById("Gift1");
        float chance = gift.m_droppedPossibility;
        gift.m_droppedPossibility = 1;
        try
        {
            WorkingRoom(0);
            Player.Run(1.1f);
            Patient patient = Proxy<BridgeProxy>("proxy_bridge").CREATED_PATIENT;
            // Cured (10 to 30 s), it comes out of the room carrying its illness's gift.
            for (int i = 0; i < 40 * 30 && !patient.m_hasGift; i++) Player.Run(Player.Frame);
            Assert.Contains("CureGift(Clone)", Screen("HospitalScene/TileMap/" + patient.name));
            Tap("HospitalScene/TileMap/" + patient.name);
            Assert.Equal(1, gifts.GetGiftCount("Gift1"));
            Assert.False(patient.m_hasGift);
            Assert.DoesNotContain("CureGift(Clone)", Screen("HospitalScene/TileMap/" + patient.name));
        }
        finally
        {
            gift.m_droppedPossibility = chance;
        }
    }

    [Fact]
    public void ACollectedGiftOpensThePrizeDrawOfItsGroup_GetRewardGrantsThePrize()
    {
        Boot();
        Patient patient = CreatePatient("Sickroom1");
        patient.m_hasGift = true;
        ProfileProxy profile = Proxy<ProfileProxy>("proxy_profile");
        float coin = profile.PROFILE_VO.m_coin;
        patient.onClk();
        Player.Run(4);
        // Gift1's group (DropGroup1) draws one of its items: 100 coins, 2 gems or 1 rock.
        string prize = Screen("UI Root/Camera/LotteryUI/rewardTxt");
        float gem = profile.PROFILE_VO.getGemNum();
        Tap("UI Root/Camera/LotteryUI/btnGetReward");
        Player.Run(1);
        Assert.Equal(prize.Contains("100 coins") ? 100 : prize.Contains("Rock") ? 0 : 2,
            profile.PROFILE_VO.m_coin - coin + profile.PROFILE_VO.getGemNum() - gem);
        Assert.False(Player.Find("UI Root/Camera/LotteryUI").activeSelf);
    }

    [Fact]
    public void DrawFromGroup_OneWeightedItem_EveryItemComes_TheBoxPaysTheItemsReward()
    {
        Boot();
        PatientGiftProxy gifts = Proxy<PatientGiftProxy>("proxy_patient_gift");
        var drawn = new System.Collections.Generic.HashSet<string>();
        for (int i = 0; i < 200; i++)
        {
            var items = gifts.GetRandomItem("DropGroup1");
            Assert.Single(items);
            drawn.Add(items[0].m_droppedItemId);
        }
        Assert.Equal(3, drawn.Count);
        // A box pays its drop item's reward (DropItem1: 100 coins, not the set's count).
        for (int i = 0; i < 50; i++)
        {
            RewardVO reward = gifts.GetFinalRandomReward("100503");
            Assert.Equal(reward.m_rewardType == RewardVO.TYPE_COIN ? 100 : reward.m_rewardType == RewardVO.TYPE_GEM ? 2 : 1, reward.m_count);
        }
    }

    [Fact]
    public void HarvestFullRoom_CreditsIncomeAndOpensRoom()
    {
        Boot();
        SickroomProxy rooms = Proxy<SickroomProxy>("proxy_sickroom");
        SickroomStatusVO status = rooms.GetSickroomStatusById("Sickroom1");
        status.m_status = GameConst.SICKROOM_STATUS_FULL;
        status.m_unharvestSickman = 2;
        status.m_unharvestCoin = 30;
        ProfileProxy profile = Proxy<ProfileProxy>("proxy_profile");
        float coin = profile.PROFILE_VO.m_coin;
        // Just back from sleep (within 5 s): the income is credited, not dropped on the map.
        Proxy<BridgeProxy>("proxy_bridge").LAST_SLEEP_TIME = profile.PROFILE_VO.m_time;
        rooms.HarvestSickroom("Sickroom1");
        Assert.Equal(coin + 30, profile.PROFILE_VO.m_coin);
        Assert.Equal(0, status.m_unharvestCoin);
        Assert.Equal(GameConst.SICKROOM_STATUS_AVAILABLE, status.m_status);

        // Nothing cured: "06-05" with 0 leaves the pending income.
        status.m_unharvestCoin = 10;
        rooms.HarvestSickroom("Sickroom1");
        Assert.Equal(10, status.m_unharvestCoin);
    }

    [Fact]
    public void CatchSpyDog_DropsCoinsOrStoryNode()
    {
        Boot();
        Proxy<SickroomProxy>("proxy_sickroom").GetSickroomStatusById("Sickroom1").m_status = GameConst.SICKROOM_STATUS_AVAILABLE;
        Proxy<SpyProxy>("proxy_spy").UnlockSpyDog();
        // A draw above 0.3 drops coins: 1 to 99 with one room open.
        for (int seed = 0; ; seed++) { UnityEngine.Random.InitState(seed); if (UnityEngine.Random.value > 0.3f) { UnityEngine.Random.InitState(seed); break; } }
        DropInfo info = new DropInfo(0, 0, 1, 1);
        GameFacade.Instance.SendNotification("14-03", info);
        Assert.InRange(info._coin, 1, 99);

        // A draw up to 0.3 unlocks a story node that the table lets drop (none of its rows has preconditions).
        for (int seed = 0; ; seed++) { UnityEngine.Random.InitState(seed); if (UnityEngine.Random.value <= 0.3f) { UnityEngine.Random.InitState(seed); break; } }
        GameFacade.Instance.SendNotification("14-03", new DropInfo(0, 0, 1, 1));
        Assert.Single(Proxy<TimelineProxy>("proxy_timeline").UNLOCKED_STORY_NODE);
    }

    [Fact]
    public void UnlockedSpyDogShowsOnTheMap_ATapCatchesItForCoins()
    {
        Boot();
        Proxy<SickroomProxy>("proxy_sickroom").GetSickroomStatusById("Sickroom1").m_status = GameConst.SICKROOM_STATUS_AVAILABLE;
        Player.Run(1.1f);
        Assert.Null(Player.Find("HospitalScene/TileMap/SpyDog(Clone)"));
        // The second illness's scan gives the dog (reward 22); it shows on the next second.
        GameFacade.Instance.SendNotification("07-02", new[] { new RewardVO(RewardVO.TYPE_UNLOCK_SPYDOG, 1, null) });
        Player.Run(1.1f);
        Assert.NotNull(Player.Find("HospitalScene/TileMap/SpyDog(Clone)"));

        // A draw above 0.3 drops coins (1 to 99 with one room open), picked up at once.
        ProfileVO profile = Proxy<ProfileProxy>("proxy_profile").PROFILE_VO;
        float coin = profile.m_coin;
        for (int seed = 0; ; seed++) { UnityEngine.Random.InitState(seed); if (UnityEngine.Random.value > 0.3f) { UnityEngine.Random.InitState(seed); break; } }
        Tap("HospitalScene/TileMap/SpyDog(Clone)");
        Player.Run(1.1f);
        Assert.InRange(profile.m_coin, coin + 1, coin + 99);
        // Caught, it comes back only 10 to 30 minutes later.
        Assert.Null(Player.Find("HospitalScene/TileMap/SpyDog(Clone)"));
    }

    const string Tutorial = "UI Root/Camera/TutorialUI";
    const string Sickroom1 = "HospitalScene/TileMap/MapRegion-0/_items/commonItem_Sickroom1";

    [Fact]
    public void TutorialSet1PlaysByTapsFromTheScanToTheMissionBoard()
    {
        Boot();
        for (int i = 1; i <= 3; i++) Tap("UI Root/Camera/TutorialUI/clk_talk_" + i);
        Assert.Contains("clk_to_scan", Screen(Tutorial));
        Tap("UI Root/Camera/HudUI/btnLifeTree");
        Assert.Contains("clk_scan", Screen(Tutorial));
        // The scan finds the first illness ("13-06" hides the prompt), its rewards bring the first doctor.
        Tap("UI Root/Camera/ScanerUI/btnScan");
        Player.Run(3);
        Assert.Contains("clk_get_reward", Screen(Tutorial));
        Assert.Single(Proxy<DoctorProxy>("proxy_doctor").HIRED_DOCTORS);

        // The reward box's OK ("13-05") pays the 650 coins once and brings the first patient to the first room.
        ProfileProxy profile = Proxy<ProfileProxy>("proxy_profile");
        float coin = profile.PROFILE_VO.m_coin;
        Tap("UI Root/Camera/MessageBoxUI/btnOk");
        Assert.Equal(coin + 650, profile.PROFILE_VO.m_coin);
        Assert.Contains("clk_first_patient", Screen(Tutorial));
        Patient first = Proxy<BridgeProxy>("proxy_bridge").CREATED_PATIENT;
        Assert.True(first.m_isFirstPatient);
        Assert.Equal(new[] { 2, 2 }, new[] { first.X, first.Y });

        Tap("HospitalScene/TileMap/" + first.name);
        Assert.Contains("clk_build_sickroom", Screen(Tutorial));
        Tap(Sickroom1);
        Tap("UI Root/Camera/OperateSickroomUI/btnBuilding");
        Tap("UI Root/Camera/MessageBoxUI/btn2Ok");
        Assert.Contains("disable_screen", Screen(Tutorial));
        // The ward is built in 10 s ("11-13"): the screen is free again and a tap cleans the ward ("13-09").
        Player.Run(11);
        Assert.DoesNotContain("disable_screen", Screen(Tutorial));
        Assert.Contains("clk_get_reward", Screen(Tutorial));
        Tap(Sickroom1);
        Assert.Equal(GameConst.SICKROOM_STATUS_AVAILABLE, Proxy<SickroomProxy>("proxy_sickroom").GetSickroomStatusById("Sickroom1").m_status);
        Assert.Contains("clk_talk_4", Screen(Tutorial));
        Tap("UI Root/Camera/TutorialUI/clk_talk_4");
        Assert.Contains("clk_dispatch_doctor", Screen(Tutorial));
        Tap("UI Root/Camera/OperateSickroomUI/btnDispatchDoctor");
        Assert.Contains("clk_choose_doctor", Screen(Tutorial));
        // Choosing the doctor's card ("13-07") leads on to sending him.
        Tap("UI Root/Camera/DispatchDoctorUI/Container/m_itemPrefab0");
        Assert.Contains("clk_send_doctor", Screen(Tutorial));
        Tap("UI Root/Camera/DispatchDoctorUI/btnSelect");
        Assert.False(string.IsNullOrEmpty(Proxy<SickroomProxy>("proxy_sickroom").GetSickroomStatusById("Sickroom1").m_doctor));
        Assert.Contains("clk_talk_5", Screen(Tutorial));
        Tap("UI Root/Camera/TutorialUI/clk_talk_5");
        Assert.Contains("clk_mission_board", Screen(Tutorial));

        // The board on the map (item 21) opens the missions and ends the set, saved as done.
        Tap("HospitalScene/TileMap/MapRegion-0/_items/emptyItem");
        Assert.Contains("txtMissionName", Screen("UI Root/Camera/MissionBoardUI"));
        Assert.DoesNotContain("clk_", Screen(Tutorial));
        Assert.Equal(100, profile.PROFILE_VO.m_tutorialSetFinish[1]);
        Assert.False(Proxy<BridgeProxy>("proxy_bridge").IN_TUTORIAL);
    }

    [Fact]
    public void OldPeterUnlockedOnceSets1And4AreDone_StartsSet3_RewardOkShowsItsFirstTalk()
    {
        Boot();
        ProfileProxy profile = Proxy<ProfileProxy>("proxy_profile");
        profile.PROFILE_VO.m_tutorialSetFinish[1] = profile.PROFILE_VO.m_tutorialSetFinish[4] = 100;
        Proxy<SaveDataProxy>("proxy_save_data").Save();
        GameFacade.Instance.SendNotification("01-16");
        Player.Run(2);
        Assert.DoesNotContain("clk_", Screen(Tutorial));

        // Old Peter's deal unlocked ("18-09") starts the beggar set; the reward box's OK shows its first talk.
        GameFacade.Instance.SendNotification("07-02", new RewardVO[] { new RewardVO(RewardVO.TYPE_UNLOCK_DEAL, 1, null) }, null);
        profile = Proxy<ProfileProxy>("proxy_profile");
        Assert.Equal(1, profile.PROFILE_VO.m_tutorialSetFinish[3]);
        Tap("UI Root/Camera/MessageBoxUI/btnOk");
        Assert.Contains("clk_talk_6", Screen(Tutorial));
        Assert.True(Proxy<BridgeProxy>("proxy_bridge").IN_TUTORIAL);
        Tap("UI Root/Camera/TutorialUI/clk_talk_6");
        Assert.Contains("clk_talk_7", Screen(Tutorial));
    }

    /// <summary>Set 1 done, reloaded (no set running), at the board with "Open the Hospital" (Mission1) finished.</summary>
    static ProfileProxy AfterSet1WithMission1Done()
    {
        Boot();
        ProfileProxy profile = Proxy<ProfileProxy>("proxy_profile");
        profile.PROFILE_VO.m_tutorialSetFinish[1] = 100;
        Proxy<SaveDataProxy>("proxy_save_data").Save();
        GameFacade.Instance.SendNotification("01-16");
        Player.Run(2);
        MissionProxy missions = Proxy<MissionProxy>("proxy_mission");
        GameFacade.Instance.SendNotification("22-01", new MissionTriggerVO(22, 1));
        missions.FetchMissionReward("NewMainMB1-1", "missp");
        Tap("UI Root/Camera/MessageBoxUI/btnOk");
        GameFacade.Instance.SendNotification("22-01", new MissionTriggerVO(22, 3));
        GameFacade.Instance.SendNotification("22-01", new MissionTriggerVO(4, "Doctor1"));
        Assert.True(missions.IsMissionFinish("Mission1"));
        return Proxy<ProfileProxy>("proxy_profile");
    }

    [Fact]
    public void Set4StartsOnTheShopMissionWithNoAvatar_LeadsByTapsToTheAvatarName()
    {
        ProfileProxy profile = AfterSet1WithMission1Done();
        // Its reward brings the shop mission (type 20, "22-05"): set 4 starts; the reward box's OK shows its first talk.
        Tap("HospitalScene/TileMap/MapRegion-0/_items/emptyItem");
        Tap("UI Root/Camera/MissionBoardUI/btnGetReward");
        Assert.Equal("Mission4", Proxy<MissionProxy>("proxy_mission").CUR_MAINLINE_MISSION);
        Assert.Equal(1, profile.PROFILE_VO.m_tutorialSetFinish[4]);
        Tap("UI Root/Camera/MessageBoxUI/btnOk");
        Assert.Contains("clk_talk_10", Screen(Tutorial));
        Tap("UI Root/Camera/TutorialUI/clk_talk_10");
        Assert.Contains("clk_menu", Screen(Tutorial));
        Tap("UI Root/Camera/HudUI/btnMenu");
        Assert.Contains("clk_menu_boss_room", Screen(Tutorial));
        Tap("UI Root/Camera/GameMenu/btnBossRoom");
        Assert.Contains("clk_boss_room_avatar_tab", Screen(Tutorial));
        Tap("UI Root/Camera/BossRoomUI/Bg/ui/btnOffice");
        Assert.Contains("clk_avatar_name_inputer", Screen(Tutorial));
        Tap("UI Root/Camera/BossRoomUI/TotalInfoPanel/CreateAvatar/InputClick1");
        Assert.DoesNotContain("clk_", Screen(Tutorial));
        Player.Command("type UI Root/Camera/InputMgr/MobileInput/MobileInputCon Momo", TextWriter.Null);
        Tap("UI Root/Camera/InputMgr/MobileInput/MobileInputOk");
        Player.Run(0.5f);
        Assert.Contains("clk_talk_11", Screen(Tutorial));
        Tap("UI Root/Camera/TutorialUI/clk_talk_11");
        Assert.DoesNotContain("clk_", Screen(Tutorial));
        Assert.Equal(100, profile.PROFILE_VO.m_tutorialSetFinish[4]);
    }

    [Fact]
    public void Set4IsPassedOverWhenTheAvatarExists_OldPeterThenStartsSet3()
    {
        ProfileProxy profile = AfterSet1WithMission1Done();
        profile.PROFILE_VO.m_avatarDoctor = "Doctor1";
        Proxy<MissionProxy>("proxy_mission").FetchMissionReward("Mission1", "missp");
        Tap("UI Root/Camera/MessageBoxUI/btnOk");
        Assert.Equal(1, profile.PROFILE_VO.m_tutorialSetFinish[4]);
        Assert.DoesNotContain("clk_", Screen(Tutorial));
        GameFacade.Instance.SendNotification("18-09");
        Assert.Equal(1, profile.PROFILE_VO.m_tutorialSetFinish[3]);
    }

    [Fact]
    public void MissionBoardStepMovesTheCameraToTheBoard_UnknownItemTypeHasNoPosition()
    {
        Boot();
        HospitalProxy hospital = Proxy<HospitalProxy>("proxy_hospital");
        WaittingArea board = hospital.GetStaticItemPosition(21);
        Assert.Equal(new[] { 4, 4 }, new[] { board._x, board._y });
        Assert.Null(hospital.GetStaticItemPosition(99));
    }

    [Fact]
    public void MenuOpensHandbook_EachCategoryHoldsSixIllnesses_TheFoundOneOpensItsDetails()
    {
        Boot();
        // One room open of the table's 84: 1% found.
        Proxy<SickroomProxy>("proxy_sickroom").GetSickroomStatusById("Sickroom1").m_status = GameConst.SICKROOM_STATUS_AVAILABLE;
        Tap("UI Root/Camera/HudUI/btnMenu");
        Tap("UI Root/Camera/GameMenu/btnSickHistory");
        const string ui = "UI Root/Camera/SickHistory/";
        Assert.Contains("txtColliect \"Collected: 1%\"", Screen(ui + "txtColliect"));
        // Each of the 14 buttons shows its category: six patients, or Mr Ding from the 12th on.
        for (int i = 0; i < 14; i++)
        {
            Tap(ui + "btnSickClass" + i);
            Assert.StartsWith("txtTitle \"" + (i + 1) + ". ", Screen(ui + "txtTitle"));
            Assert.Contains(i < 11 ? "Patient" : "MrDing5", Screen(i < 11 ? ui + "Card5" : ui + "MrDing5"));
        }
        // A locked illness's card does nothing; the found one's opens its details.
        Tap(ui + "btnSickClass0");
        Tap(ui + "Card1");
        Assert.DoesNotContain("txtDetailTitle", Screen(ui + "txtDetailTitle"));
        Tap(ui + "Card0");
        Assert.Contains("txtDetailTitle \"1.Catnip Fever\"", Screen(ui + "txtDetailTitle"));
        Assert.Contains("Machine1(Clone)", Screen(ui + "MachineContainer"));
    }

    static FishTree PlantFishTree(double createTime, bool normal)
    {
        Proxy<TempDataProxy>("proxy_temp_data").SaveTmpData("FishTree_5_5", createTime + "#" + normal + "#False");
        GameObject go = new GameObject("FishTree");
        go.AddComponent<BoxCollider2D>();
        FishTree tree = go.AddComponent<FishTree>();
        foreach (string field in new[] { "treeNormal", "treeFake" })
            typeof(FishTree).GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .SetValue(tree, Enumerable.Range(0, 6).Select(i => new GameObject(field + i)).ToArray());
        tree.SetStaticItem(0, new StaticItemVO { m_x = 5, m_y = 5, m_width = 1, m_height = 1 });
        tree.onSMICreate();
        return tree;
    }

    [Fact]
    public void RipeFishTreeTapped_GivesGemsAndRegrows()
    {
        Boot();
        ProfileProxy profile = Proxy<ProfileProxy>("proxy_profile");
        FishTree tree = PlantFishTree(profile.PROFILE_VO.m_time - 7 * 3600, true);
        float gem = profile.PROFILE_VO.m_gem;
        GestureMgr.Instance.m_tapReco.RaiseTap(tree.transform.position, tree.gameObject);
        Player.Run(0.5f);
        Assert.Equal(gem + 10, profile.PROFILE_VO.m_gem);
        Assert.False(tree.GetComponent<BoxCollider2D>().enabled);
        Assert.EndsWith("#True#True", Proxy<TempDataProxy>("proxy_temp_data").GetTmpData("FishTree_5_5"));

        // Reaped: a second tap gives nothing.
        tree.onClick();
        Player.Run(0.5f);
        Assert.Equal(gem + 10, profile.PROFILE_VO.m_gem);
    }

    [Fact]
    public void FishTreeRipensOnTheSecondTick_AndOnlyThenTakesTaps()
    {
        Boot();
        FishTree tree = PlantFishTree(Proxy<ProfileProxy>("proxy_profile").PROFILE_VO.m_time - 6 * 3600 + 0.5, false);
        Assert.False(tree.GetComponent<BoxCollider2D>().enabled);
        System.Threading.Thread.Sleep(1000);
        Player.Run(1.1f);
        Assert.True(tree.GetComponent<BoxCollider2D>().enabled);
    }

    [Fact]
    public void TheMapsFishTreeInRegionOneGrowsAfterTheFirstScanAndIsHarvestedByATap_ItsDrugShopOpensThePillBox()
    {
        Boot();
        Tap("UI Root/Camera/HudUI/btnLifeTree");
        Tap("UI Root/Camera/ScanerUI/btnScan");
        // Planted 7 hours ago, a normal tree: ripe once region 1 is built (at the next start).
        ProfileProxy profile = Proxy<ProfileProxy>("proxy_profile");
        Proxy<TempDataProxy>("proxy_temp_data").SaveTmpData("FishTree_8_8", Math.Round(profile.PROFILE_VO.m_time - 7 * 3600) + "#True#False");
        Proxy<SaveDataProxy>("proxy_save_data").Save();
        EngineLoop.Reset();
        PureMVC.Patterns.Facade.Reset();
        Player.BuildGameScene();
        Player.Run(2);
        const string tree = "HospitalScene/TileMap/MapRegion-1/_items/FishTree";
        Assert.Contains("  treeNormal3", Screen(tree));
        profile = Proxy<ProfileProxy>("proxy_profile");
        float gem = profile.PROFILE_VO.m_gem;
        Tap(tree);
        Player.Run(0.5f);
        Assert.Equal(gem + 10, profile.PROFILE_VO.m_gem);
        Assert.Contains("  treeNormal4", Screen(tree));
        // The drug shop beside it opens the pill box.
        Tap("HospitalScene/TileMap/MapRegion-1/_items/DragShop");
        Assert.True(Player.Find("UI Root/Camera/PillBoxUI").activeInHierarchy);
    }

    [Fact]
    public void TapFullRoomOnMap_HarvestsAndDropsTheCoins_LockedRoomSaysSo()
    {
        Boot();
        const string room = "HospitalScene/TileMap/MapRegion-0/_items/commonItem_Sickroom1";
        Tap(room);
        Assert.Contains("txtTitle \"Locked\"", Screen("UI Root/Camera/MessageBoxUI"));
        Tap("UI Root/Camera/MessageBoxUI/btnOk");

        SickroomStatusVO status = Proxy<SickroomProxy>("proxy_sickroom").GetSickroomStatusById("Sickroom1");
        status.m_status = GameConst.SICKROOM_STATUS_FULL;
        status.m_unharvestSickman = 3;
        status.m_unharvestCoin = 30;
        // Long after the last sleep the income drops on the map by the room and is credited when picked up.
        Proxy<BridgeProxy>("proxy_bridge").LAST_SLEEP_TIME = 0;
        ProfileProxy profile = Proxy<ProfileProxy>("proxy_profile");
        float coin = profile.PROFILE_VO.m_coin;
        Tap(room);
        Assert.Equal(GameConst.SICKROOM_STATUS_AVAILABLE, status.m_status);
        Assert.Equal(0, status.m_unharvestCoin);
        Player.Run(1);
        Assert.Equal(coin + 30, profile.PROFILE_VO.m_coin);
    }

    [Fact]
    public void WorkingRoomTakesPatientsIn_OneArrivesAtTheWaitingArea()
    {
        Boot();
        SickroomStatusVO status = Proxy<SickroomProxy>("proxy_sickroom").GetSickroomStatusById("Sickroom1");
        status.m_status = 3;
        status.m_doctor = "Doctor1";
        Player.Run(2.1f);
        Patient patient = Proxy<BridgeProxy>("proxy_bridge").CREATED_PATIENT;
        Assert.Equal("Sickroom1", patient.m_sickroomId);
        Assert.Equal(new[] { 1, 5 }, new[] { patient.X, patient.Y });
        Assert.Contains(patient, Proxy<HospitalProxy>("proxy_hospital").TILE_MAP.m_moveableItems);

        // One patient at a time, and none while the room has no doctor.
        status.m_doctor = null;
        Player.Run(3);
        Assert.Single(Proxy<HospitalProxy>("proxy_hospital").TILE_MAP.m_moveableItems.OfType<Patient>());
    }

    static Transform Trouble()
    {
        Transform map = Proxy<HospitalProxy>("proxy_hospital").TILE_MAP.transform;
        return Enumerable.Range(0, map.childCount).Select(map.GetChild).FirstOrDefault(c => c.name == "MedicalTrouble(Clone)");
    }

    /// <summary>Taps the trouble on the map as the player does, until it is fixed (at most 2000 taps: up to 2000 HP
    /// at 50 or 150 a tap, less the regen).</summary>
    static void TapTroubleUntilFixed()
    {
        for (int i = 0; i < 2000 && Trouble() != null; i++) Tap("HospitalScene/TileMap/MedicalTrouble(Clone)");
        Player.Run(Player.Frame);
    }

    /// <summary>A working room whose doctor misdiagnoses (rate 0..1) its patients.</summary>
    static SickroomStatusVO WorkingRoom(float misdiagnosisRate)
    {
        SickroomStatusVO status = Proxy<SickroomProxy>("proxy_sickroom").GetSickroomStatusById("Sickroom1");
        status.m_status = 3;
        status.m_doctor = "Doctor1";
        status.m_misdiagnosisRate = misdiagnosisRate;
        return status;
    }

    /// <summary>A new game whose remote config (the maker's server) sets the trouble chances, once it has them.</summary>
    static void WithTroubleChances(string chances, Action<ProfileVO> play)
    {
        string cfg = Path.Combine(TestServer.Start().DataFolder, "cdn", "remoteCfgNew.androidChina.txt");
        string oldCfg = File.ReadAllText(cfg), oldHosts = Environment.GetEnvironmentVariable("GAME_HOSTS");
        File.WriteAllText(cfg, "m_remoteText:{\"MedicalTroubleProbability\":\"" + chances + "\"}\r\n");
        Environment.SetEnvironmentVariable("GAME_HOSTS", "cdn.example=" + TestServer.Start().BaseUrl);
        try
        {
            Boot();
            RemoteConfigProxy remote = Proxy<RemoteConfigProxy>("proxy_remote_config");
            TestServer.RunUntil(() => remote.GetRemoteText("MedicalTroubleProbability", "") != "");
            play(Proxy<ProfileProxy>("proxy_profile").PROFILE_VO);
        }
        finally
        {
            File.WriteAllText(cfg, oldCfg);
            Environment.SetEnvironmentVariable("GAME_HOSTS", oldHosts);
        }
    }

    [Fact]
    public void AMisdiagnosisBringsATrouble_TapsOnTheMapFixItAndItsCooldownStarts()
    {
        // Here certain at the first misdiagnosis.
        WithTroubleChances("1_1,50_0.2", profile =>
        {
            WorkingRoom(1);
            Assert.Null(Trouble());
            // The first patient (10 to 30 s) is misdiagnosed: the trouble comes on the next second, with the HUD bar.
            Player.Run(32);
            Assert.NotNull(Trouble());
            Assert.Contains("barMedicalTrouble", Screen("UI Root/Camera/HudUI"));

            // The player's taps hit it (NGUI), while the map's gestures hold; fixed, the map takes taps again.
            TapTroubleUntilFixed();
            Assert.Null(Trouble());
            Assert.True(GestureMgr.Instance.m_tapReco.enabled);
            Assert.DoesNotContain("barMedicalTrouble", Screen("UI Root/Camera/HudUI"));
            // Then a cooldown: more misdiagnoses bring none for now.
            Assert.True(profile.m_troubleAppearTime > profile.m_time);
            Player.Run(32);
            Assert.Null(Trouble());
        });
    }

    [Fact]
    public void PastTheLastCountNoTroubleWhileTheCooldownRuns()
    {
        WithTroubleChances("1_1", profile =>
        {
            // A fixed trouble's cooldown runs; 50 misdiagnoses, past the last count (1), roll a certain chance.
            profile.m_troubleAppearTime = profile.m_time + 3600;
            profile.m_misdiagnoseNum = 50;
            Player.Run(1.1f);
            Assert.Null(Trouble());
            // The cooldown over, the same count brings it.
            profile.m_troubleAppearTime = profile.m_time;
            Player.Run(1.1f);
            Assert.NotNull(Trouble());
        });
    }

    [Fact]
    public void TroubleOfTheLastHourComesBack_ByDefaultMisdiagnosesBringNone()
    {
        Boot();
        ProfileVO profile = Proxy<ProfileProxy>("proxy_profile").PROFILE_VO;
        // Without the remote config every chance is 0.
        profile.m_misdiagnoseNum = 50;
        Player.Run(1.1f);
        Assert.Null(Trouble());
        // A trouble of the last hour comes back on the next second, on a waiting area's cell.
        profile.m_troubleDisAppearTime = profile.m_time;
        Player.Run(1.1f);
        Assert.NotNull(Trouble());
        TapTroubleUntilFixed();
        Assert.Null(Trouble());
    }

    [Fact]
    public void WorkingRoomTreatsPatients_EachPaysAndIsCuredOrMisdiagnosed()
    {
        Boot();
        ProfileVO profile = Proxy<ProfileProxy>("proxy_profile").PROFILE_VO;
        SickroomStatusVO status = WorkingRoom(0);
        // One patient takes 10 to 30 s: within 61 s two or more are cured, each paying 5 coins and 1 butter.
        Player.Run(61);
        Assert.InRange(status.m_sickmanFinish, 2, 6);
        Assert.Equal(status.m_sickmanFinish, status.m_unharvestSickman);
        Assert.Equal(5f * status.m_unharvestSickman, status.m_unharvestCoin);
        Assert.Equal(1f * status.m_unharvestSickman, status.m_unharvestButter);
        Assert.Equal(0, profile.m_misdiagnoseNum);

        // Misdiagnosed ones pay too but count as misdiagnoses, not cures; a room without its doctor treats none.
        int cured = status.m_sickmanFinish;
        status.m_status = 3;
        status.m_processTime = 0;
        status.m_misdiagnosisRate = 1;
        Player.Run(31);
        Assert.Equal(cured, status.m_sickmanFinish);
        Assert.InRange(profile.m_misdiagnoseNum, 1, 3);
        status.m_doctor = null;
        int treated = status.m_unharvestSickman;
        Player.Run(31);
        Assert.Equal(treated, status.m_unharvestSickman);
    }
}

