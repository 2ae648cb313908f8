using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static TestGame;

/// <summary>The doctor jobs: dispatch, job fair, fire, training, avatar doctor, secretary.</summary>
[Collection("game")]
public class DoctorJobTests
{
    static readonly string DataDir = Path.Combine(Path.GetTempPath(), "doctor-tests-" + Environment.ProcessId);

    static void Boot()
    {
        TestGame.Boot(DataDir);
    }

    static ProfileVO Profile { get { return Proxy<ProfileProxy>("proxy_profile").PROFILE_VO; } }
    static DoctorProxy Doctors { get { return Proxy<DoctorProxy>("proxy_doctor"); } }
    static void Send(string name, object body = null, string type = null) { GameFacade.Instance.SendNotification(name, body, type); }

    /// <summary>A hired doctor from the first recruit group, as the job fair hires one.</summary>
    static DoctorVO Hire()
    {
        Profile.m_coin = 10000;
        Send("19-01", Proxy<RecruitProxy>("proxy_recruit").RECRUIT_TYPE[0]);
        DoctorVO doctor = Proxy<RecruitProxy>("proxy_recruit").APPLICANT[0];
        Send("09-04", doctor, "HireType1");
        return doctor;
    }

    static string OpenRoom()
    {
        SickroomProxy rooms = Proxy<SickroomProxy>("proxy_sickroom");
        SickroomStatusVO status = rooms.SICKROOM_STATUS_LIST[0];
        if (status.m_status == SickroomStatusVO.Status.LOCK) status.m_status = 3;
        return status.m_id;
    }

    [Fact]
    public void JobFairRecruitAndHireByTaps()
    {
        Boot();
        Profile.m_coin = 10000;
        int hired = Doctors.HIRED_DOCTORS.Count;
        Send("02-09");
        Player.Command("tap UI Root/Camera/JobFairUI/RecruitTypes/m_itemPrefab0", TextWriter.Null);
        Assert.NotEmpty(Proxy<RecruitProxy>("proxy_recruit").APPLICANT);
        DoctorVO first = Proxy<RecruitProxy>("proxy_recruit").APPLICANT[0];
        Assert.Contains(first.GetDisplayName(), Screen());
        Player.Command("tap UI Root/Camera/JobFairUI/Applicants/m_itemPrefab0", TextWriter.Null);
        Assert.Equal(hired + 1, Doctors.HIRED_DOCTORS.Count);
        Assert.Equal(10000 - first.m_hirePrice, Profile.m_coin);
        Assert.DoesNotContain(first, Proxy<RecruitProxy>("proxy_recruit").APPLICANT);
    }

    [Fact]
    public void RecruitLeavesOutHiredDoctors_AndNeedsTheGems()
    {
        Boot();
        RecruitProxy recruit = Proxy<RecruitProxy>("proxy_recruit");
        DoctorVO doctor = Hire();
        Send("19-01", recruit.RECRUIT_TYPE[0]);
        Assert.DoesNotContain(recruit.APPLICANT, a => a.m_uniqueID == doctor.m_uniqueID);

        HireTypeVO paid = new HireTypeVO { m_id = "HireType1", m_doctorGroup = "DefaultDoctors_Group1", m_hireMoneyType = 1, m_hireGemCost = 30 };
        Profile.m_gem = 0;
        recruit.StartRecruit("none", 0, new System.Collections.Generic.List<DoctorVO>());
        Send("19-01", paid);
        Assert.Empty(recruit.APPLICANT);
    }

    [Fact]
    public void HireStopsAtTheDoctorLimit_WhichTicketsOrGemsRaise()
    {
        Boot();
        Assert.Equal(2, Profile.m_maxDoctor);
        Hire();
        Hire();
        int hired = Doctors.HIRED_DOCTORS.Count;
        Send("02-09");
        Do("tap UI Root/Camera/JobFairUI/RecruitTypes/m_itemPrefab0");
        Do("tap UI Root/Camera/JobFairUI/Applicants/m_itemPrefab0");
        Assert.Equal(hired, Doctors.HIRED_DOCTORS.Count);
        Assert.Contains("txtDoctorCount \"2/2\"", Screen());

        // The limit's OK buys the third slot for 1 gem ("09-09"); a ticket goes first; "09-07" (a reward) adds slots for free.
        Profile.m_gem = 0;
        Send("09-09", null, "2");
        Assert.Equal(2, Profile.m_maxDoctor);
        Profile.m_gem = 5;
        Do("tap UI Root/Camera/MessageBoxUI/btn2Ok");
        Assert.Equal(3, Profile.m_maxDoctor);
        Assert.Contains("txtDoctorCount \"2/3\"", Screen());
        Assert.Equal(4, Profile.m_gem);
        Profile.m_expandDoctorLimitTicket = 1;
        Send("09-09", null, "3");
        Assert.Equal(4, Profile.m_maxDoctor);
        Assert.Equal(0, Profile.m_expandDoctorLimitTicket);
        Send("09-07", null, "2");
        Assert.Equal(6, Profile.m_maxDoctor);
    }

    [Fact]
    public void DispatchPutsDoctorInRoomAndTakesHimOut()
    {
        Boot();
        DoctorVO doctor = Hire();
        string room = OpenRoom();
        SickroomStatusVO status = Proxy<SickroomProxy>("proxy_sickroom").GetSickroomStatusById(room);
        Send("09-05", doctor, room);
        Assert.Equal(doctor.m_id, status.m_doctor);
        Assert.Equal(1, doctor.m_workingStatues);
        Send("09-05", null, room);
        Assert.Null(status.m_doctor);
        Assert.Equal(0, doctor.m_workingStatues);
    }

    [Fact]
    public void TheWardLeftForTheJobFairOpensAgainOnATap()
    {
        Boot();
        OpenRoom();
        const string panel = "UI Root/Camera/OperateSickroomUI", ward = "HospitalScene/TileMap/MapRegion-0/_items/commonItem_Sickroom1";
        Do("tap " + ward);
        Do("tap " + panel + "/btnDispatchDoctor");
        // Hire new ("02-05") leaves the ward's view for the job fair; a tap on the ward opens its panel again.
        Do("tap UI Root/Camera/DispatchDoctorUI/btnHireNew");
        Assert.False(Player.Find(panel).activeInHierarchy);
        Do("tap UI Root/Camera/JobFairUI/btnClose");
        Do("tap " + ward);
        Assert.True(Player.Find(panel).activeInHierarchy);
    }

    [Fact]
    public void TheRoomArrowsStepFromTheShownRoom()
    {
        Boot();
        SickroomProxy rooms = Proxy<SickroomProxy>("proxy_sickroom");
        for (int i = 0; i < 3; i++) rooms.SICKROOM_STATUS_LIST[i].m_status = 3;
        const string dispatch = "UI Root/Camera/DispatchDoctorUI";
        Do("tap HospitalScene/TileMap/MapRegion-0/_items/commonItem_Sickroom1");
        Do("tap UI Root/Camera/OperateSickroomUI/btnDispatchDoctor");
        // Two presses of the right arrow move two rooms on, from the room each press shows.
        Do("tap " + dispatch + "/btnRightRoom");
        Do("tap " + dispatch + "/btnRightRoom");
        Assert.Contains(string.Format(Localization.Get("text_89"), rooms.GetSickroomById(rooms.UNLOCKED_SICKROOMS[2]).m_displayName), Screen(dispatch));
    }

    [Fact]
    public void WithDoctorFigures_FollowPropertiesAndSkill_ShownOnDispatch()
    {
        Boot();
        DoctorVO doctor = Hire();
        string room = OpenRoom();
        SickroomProxy rooms = Proxy<SickroomProxy>("proxy_sickroom");
        SickroomVO vo = rooms.GetSickroomById(room);
        SickVO sick = Proxy<SickProxy>("proxy_sick").GetSickById(vo.m_sickName);
        doctor.m_popular = 20; doctor.m_intellect = 40; doctor.m_strength = 50;
        Assert.Equal(vo.m_sickmanIncomeCoin, rooms.GetPerPatientIncomeWithDoctor(room, null));
        Assert.Equal(vo.m_sickmanIncomeCoin + 1f, rooms.GetPerPatientIncomeWithDoctor(room, doctor.m_id), 3);
        Assert.Equal(vo.m_sickmanIncomeRP + 0.2f, rooms.GetPerPatientButterWithDoctor(room, doctor.m_id), 3);
        Assert.Equal(vo.m_workingTime * 1.5f, rooms.GetTheoryWorkingTimeWithDoctor(room, doctor.m_id), 3);
        // Therapy time falls only with skill in the room's illness: none, familiar, adept, specialist.
        Assert.Equal(vo.m_minTherapyTime, rooms.GetPerPatientMinTherapyTimeWithDoctor(room, doctor.m_id));
        doctor.m_sickExp[sick.m_id] = sick.m_skillExpAdept;
        Assert.Equal(vo.m_minTherapyTime * 0.8f, rooms.GetPerPatientMinTherapyTimeWithDoctor(room, doctor.m_id), 3);
        doctor.m_sickExp[sick.m_id] = sick.m_skillExpSpecialist;
        Assert.Equal(vo.m_minTherapyTime * 0.7f, rooms.GetPerPatientMinTherapyTimeWithDoctor(room, doctor.m_id), 3);
        // The dispatch panel compares a picked card with the empty room.
        Send("11-09", null, room);
        Player.Command("tap UI Root/Camera/DispatchDoctorUI/Container/m_itemPrefab0", TextWriter.Null);
        Assert.Contains("txtIncomeCoin \"" + vo.m_sickmanIncomeCoin + " [31CC56]+1[-]\"", Screen("UI Root/Camera/DispatchDoctorUI"));
    }

    [Fact]
    public void MisdiagnosisFallsWithSkill()
    {
        Boot();
        DoctorVO doctor = Hire();
        SickVO sick = Proxy<SickProxy>("proxy_sick").GetSickById(Proxy<SickroomProxy>("proxy_sickroom").SICKROOM_LIST[0].m_sickName);
        float rate = DispatchDoctorCmd.CalculateMisdiagnosisRate(null, sick.m_id);
        Assert.Equal(sick.m_misdiagnosisRate * Profile.m_misdiagnosisRateFactor, rate);
        doctor.m_sickExp[sick.m_id] = sick.m_skillExpFamiliar;
        Assert.Equal(rate / 2, DispatchDoctorCmd.CalculateMisdiagnosisRate(doctor.m_id, sick.m_id));
        doctor.m_sickExp[sick.m_id] = sick.m_skillExpSpecialist;
        Assert.Equal(0f, DispatchDoctorCmd.CalculateMisdiagnosisRate(doctor.m_id, sick.m_id));
    }

    [Fact]
    public void FireRemovesDoctorAndEmptiesHisRoom()
    {
        Boot();
        DoctorVO doctor = Hire();
        string room = OpenRoom();
        Send("09-05", doctor, room);
        Send("09-03", null, doctor.m_id);
        Assert.Null(Doctors.GetDoctorById(doctor.m_id));
        Assert.Null(Proxy<SickroomProxy>("proxy_sickroom").GetSickroomStatusById(room).m_doctor);
    }

    [Fact]
    public void TrainingRaisesPropertiesToTheCapAndStartsCooldown()
    {
        Boot();
        DoctorVO doctor = Hire();
        doctor.m_popular = doctor.GetFinalPopular() - 1;
        TrainingVO training = Doctors.TRAINING_LIST.First(t => t.m_upgradePopularity > 1 && t.m_costGem == 0);
        float coins = Profile.m_coin;
        Send("09-02", training, doctor.m_id);
        Assert.Equal(doctor.GetFinalPopular(), doctor.m_popular);
        Assert.Equal(1, Proxy<BridgeProxy>("proxy_bridge").POPULARITY_INC);
        Assert.Equal(coins - training.m_costCoin, Profile.m_coin);
        Assert.True(Doctors.GetRestTrainingCooldownTime(doctor.m_id) > 0);

        // No video ad: cooling down at once costs gems; without them nothing changes.
        NoVideoAd();
        Profile.m_gem = 0;
        Send("09-16", null, doctor.m_id);
        Assert.True(Doctors.GetRestTrainingCooldownTime(doctor.m_id) > 0);
        Profile.m_gem = 1000;
        Send("09-16", null, doctor.m_id);
        Assert.True(Doctors.GetRestTrainingCooldownTime(doctor.m_id) <= 0);
        Assert.True(Profile.m_gem < 1000);

        // Too few coins: no training.
        Profile.m_coin = 0;
        double last = doctor.m_lastTrainingTime;
        Send("09-02", training, doctor.m_id);
        Assert.Equal(last, doctor.m_lastTrainingTime);
    }

    [Fact]
    public void AvatarDoctorCreateRenameReset()
    {
        Boot();
        Send("09-12", null, "Momo");
        DoctorVO avatar = Doctors.GetDoctorById(Profile.m_avatarDoctor);
        Assert.Equal("Momo", avatar.GetDisplayName());
        Send("09-12", null, "Again");
        Assert.Equal(avatar.m_id, Profile.m_avatarDoctor);

        // Rename: a ticket first; with neither ticket nor gems the name stays.
        Profile.m_renameDoctorTicket = 1;
        Send("09-21", null, "Kiki");
        Assert.Equal("Kiki", avatar.GetDisplayName());
        Assert.Equal(0, Profile.m_renameDoctorTicket);
        Profile.m_gem = 0;
        Send("09-21", null, "Lulu");
        Assert.Equal("Kiki", avatar.GetDisplayName());

        Profile.m_gem = 100;
        Send("09-19");
        Assert.Equal(50, Profile.m_gem);
        Assert.Equal("Kiki", avatar.GetDisplayName());
    }

    [Fact]
    public void RenameTypedOnThePhonesInput_UsesTheTicket()
    {
        Boot();
        Profile.m_renameDoctorTicket = 1;
        Do("tap UI Root/Camera/HudUI/btnMenu");
        Do("tap UI Root/Camera/GameMenu/btnBossRoom");
        Do("type UI Root/Camera/BossRoomUI/TotalInfoPanel/CreateAvatar/txtAvatarName Momo");
        Do("tap UI Root/Camera/BossRoomUI/TotalInfoPanel/CreateAvatar/btnCreateAvatar");
        Do("tap UI Root/Camera/BossRoomUI/TotalInfoPanel/AvatarInfo/btnRenameAvatar");
        Do("tap UI Root/Camera/MessageBoxUI/btn2Ok");
        Do("type UI Root/Camera/InputMgr/MobileInput/MobileInputCon Kiki");
        Do("tap UI Root/Camera/InputMgr/MobileInput/MobileInputOk");
        Player.Run(0.5f);
        Assert.Equal("Kiki", Doctors.GetDoctorById(Profile.m_avatarDoctor).GetDisplayName());
        Assert.Equal(0, Profile.m_renameDoctorTicket);
        Assert.False(Shown("UI Root/Camera/InputMgr"));
    }

    [Fact]
    public void TrainingPickedOnItsScreen_ShowsTheResult()
    {
        Boot();
        DoctorVO doctor = Hire();
        float coins = Profile.m_coin;
        OpenDoctor(doctor);
        Do("tap UI Root/Camera/DoctorDetailUI/btnTraining");
        Do("tap UI Root/Camera/TrainingUI/Container/m_itemPrefab0");
        Player.Run(8);
        Assert.Equal(coins - Doctors.TRAINING_LIST[0].m_costCoin, Profile.m_coin);
        Assert.True(Shown("UI Root/Camera/TrainingUI/btnConfirm"));
        Do("tap UI Root/Camera/TrainingUI/btnConfirm");
        Assert.True(Shown("UI Root/Camera/DoctorDetailUI/btnInRest"));
        // The free speed-up flag: the rest button plays the video, and its end ends the cooldown for nothing.
        Assert.True(Shown("UI Root/Camera/DoctorDetailUI/btnInRest/txtFreeSpeedUpFlag"));
        float gems = Profile.getGemNum();
        Do("tap UI Root/Camera/DoctorDetailUI/btnInRest");
        Do("wait 3.5");
        Assert.True(Doctors.GetRestTrainingCooldownTime(doctor.m_id) <= 0);
        Assert.Equal(gems, Profile.getGemNum());
        Assert.True(Shown("UI Root/Camera/DoctorDetailUI/btnTraining"));
        Assert.DoesNotContain("txtTrainCooldownTime", Screen("UI Root/Camera/DoctorDetailUI"));
    }

    [Fact]
    public void NameFilterMasksForbiddenWords()
    {
        NameProxy names = new NameProxy();
        names.SetNameData(new System.Collections.Generic.List<string>(), new System.Collections.Generic.List<string>(), new System.Collections.Generic.List<string> { "bad" });
        Assert.Equal("a***cat", names.FilterString("abadcat"));
        Assert.Equal("", names.FilterString(""));
    }

    [Fact]
    public void SecretaryUsesTicketOrGems()
    {
        Boot();
        ProfileProxy profile = Proxy<ProfileProxy>("proxy_profile");
        var affairs = Proxy<SecretaryProxy>("proxy_secretary").SECRETARY_AFFAIR_LIST;
        SecretaryVO harvest = affairs.First(a => a.m_affair == 1);
        Profile.m_gem = 100;
        Send("04-02", harvest);
        Assert.True(profile.InAutoHarvestMode());
        Assert.Equal(100 - (float)harvest.m_price._value, Profile.m_gem);

        SecretaryVO sleep = affairs.First(a => a.m_affair == 0);
        profile.ClearAutoHarvest();
        SickroomStatusVO room = Proxy<SickroomProxy>("proxy_sickroom").GetSickroomStatusById(OpenRoom());
        room.m_doctor = Hire().m_id;
        Player.Run(2);
        Assert.Equal(3, room.m_status);
        Profile.m_shortSleepTicket = 1;
        float gems = Profile.m_gem;
        Send("04-02", sleep);
        Assert.Equal(0, Profile.m_shortSleepTicket);
        Assert.Equal(gems, Profile.m_gem);
        Assert.Equal(sleep.m_affairParam, Profile.m_todaySleepDuration);
        // The slept hours run the rooms at once: the working room is full, its income waiting.
        Assert.Equal(GameConst.SICKROOM_STATUS_FULL, room.m_status);
        Assert.True(room.m_unharvestCoin > 0);
    }
    static bool Shown(string path) { GameObject go = Player.Find(path); return go != null && go.activeInHierarchy; }

    /// <summary>The doctor's page, as a tap on the doctor in his sickroom opens it.</summary>
    static void OpenDoctor(DoctorVO doctor)
    {
        Send("11-56", doctor, "OperateSickroomUI");
        Player.Run(Player.Frame);
    }

    [Fact]
    public void SkillBookFromDoctorPageRaisesExp()
    {
        Boot();
        DoctorVO doctor = Hire();
        Profile.m_popularBookSmall = 2;
        OpenDoctor(doctor);
        Do("tap UI Root/Camera/DoctorDetailUI/btnAdd");
        // Owned items come first: the small popularity book, 2 of them.
        Assert.Contains("txtNum \"2\"", Screen());
        Do("tap UI Root/Camera/StudyBookUI/ScrollView/Grid/m_itemPrefab0");
        Assert.True(Shown("UI Root/Camera/StudyBookUI/FruitNode"));
        Do("tap UI Root/Camera/StudyBookUI/FruitNode/btnUse");
        Player.Run(5);
        Assert.Equal(1, Profile.m_popularBookSmall);
        Assert.Equal(25, doctor.m_popularExp);
        Assert.Contains("processPopularValue \"25 / 100\"", Screen());
        Assert.Contains("txtNum \"1\"", Screen());
        // The last one used, its node (and the use button on it) is hidden: none left, none used.
        Do("tap UI Root/Camera/StudyBookUI/ScrollView/Grid/m_itemPrefab0");
        Do("tap UI Root/Camera/StudyBookUI/FruitNode/btnUse");
        Player.Run(5);
        Do("tap UI Root/Camera/StudyBookUI/ScrollView/Grid/m_itemPrefab0");
        Assert.False(Shown("UI Root/Camera/StudyBookUI/FruitNode/btnUse"));
        Assert.Equal(0, Profile.m_popularBookSmall);
        Assert.Equal(50, doctor.m_popularExp);
    }

    [Fact]
    public void SkillItemsNotOwnedCannotBePicked_AndExpAt100RaisesTheCappedLimit()
    {
        Boot();
        DoctorVO doctor = Hire();
        OpenDoctor(doctor);
        Do("tap UI Root/Camera/DoctorDetailUI/btnAdd");
        Do("tap UI Root/Camera/StudyBookUI/ScrollView/Grid/m_itemPrefab0");
        Assert.False(Shown("UI Root/Camera/StudyBookUI/FruitNode"));

        ProfileProxy profile = Proxy<ProfileProxy>("proxy_profile");
        Profile.m_popularBookBig = 30;
        doctor.m_popularSlationary = 100;
        for (int i = 0; i < 30; i++) profile.useBookById("30103", doctor);
        Assert.Equal(15, doctor.m_popularAdd);
        Assert.Equal(0, Profile.m_popularBookBig);
    }

    [Fact]
    public void DressDoctorBuysLockedFaceAndUsesTicket()
    {
        Boot();
        DoctorVO doctor = Hire();
        Profile.m_clothingDoctorTicket = 1;
        Profile.m_gem = 100;
        OpenDoctor(doctor);
        Do("tap UI Root/Camera/DoctorDetailUI/btnChangeClothes");
        Assert.True(Shown("UI Root/Camera/ClothesUI/ClothInfo/btnClothSave"));
        // The second face (衰, 20 gems) is locked.
        Do("tap UI Root/Camera/ClothesUI/ClothInfo/ScrollView/Grid/m_itemPrefab1");
        Do("tap UI Root/Camera/ClothesUI/ClothInfo/btnClothSave");
        Do("tap UI Root/Camera/MessageBoxUI/btn2Ok");
        Do("tap UI Root/Camera/MessageBoxUI/btnOk");
        Assert.Equal("衰", doctor.m_face);
        Assert.Equal(80, Profile.m_gem);
        Assert.Equal(0, Profile.m_clothingDoctorTicket);
        Assert.Contains("FaceAvatar2", Doctors.UNLOCKED_FACE_LIST);
    }

    [Fact]
    public void DressingWithTooFewGemsKeepsTheLook_AndRandomLooksComeFromTheLists()
    {
        Boot();
        DoctorVO doctor = Hire();
        Profile.m_clothingDoctorTicket = 1;
        Profile.m_gem = 5;
        Send("11-114", doctor.m_id);
        Do("tap UI Root/Camera/ClothesUI/ClothInfo/ScrollView/Grid/m_itemPrefab1");
        Do("tap UI Root/Camera/ClothesUI/ClothInfo/btnClothSave");
        Do("tap UI Root/Camera/MessageBoxUI/btn2Ok");
        Assert.Equal("平凡", doctor.m_face);
        Assert.Equal(5, Profile.m_gem);
        Assert.Equal(1, Profile.m_clothingDoctorTicket);

        AvatarProxy avatar = Proxy<AvatarProxy>("proxy_avatar");
        DoctorVO look = avatar.getRandomDoctorVO();
        Assert.NotNull(Doctors.GetFaceByString(look.m_face));
        Assert.True(Doctors.IsClothingGroupExist(look.m_avatarBody, look.m_avatarArm, look.m_avatarFoot));
        avatar.SaveAvatar(doctor, look);
        Assert.True(avatar.isSameAppearance(doctor, look));
        Assert.Equal(20, avatar.GetDiscountPrice("FaceAvatar2", 20));

        // The designers' page: a designer's picture pops up his text.
        Send(NotifyConst.NOTIFY_POPUP_DESIGNER);
        Do("tap UI Root/Camera/DesignerUI/person3");
        Assert.Contains("popLabel \"Sews the doctors' clothes.\"", Screen("UI Root/Camera/DesignerUI"));
    }

    [Fact]
    public void HandbookFromMenuShowsHiredRareDoctor()
    {
        Boot();
        RecruitProxy recruit = Proxy<RecruitProxy>("proxy_recruit");
        recruit.UnlockHireType("HireType2");
        Profile.m_gem = 100;
        Profile.m_coin = 100000;
        Send("19-01", recruit.GetHireTypeVoById("HireType2"));
        DoctorVO orange = recruit.APPLICANT.First(d => d.m_rare == 3);
        Send("09-04", orange, "HireType2");
        Assert.Contains(orange.m_uniqueID, Doctors.HANDBOOK_NEWDOCTORS);

        Do("tap UI Root/Camera/HudUI/btnMenu");
        Do("tap UI Root/Camera/GameMenu/btnHandbook");
        string screen = Screen();
        int all = Doctors.ALL_HIRED_UNHIRED_DOCTORS.Count;
        Assert.Contains("txtCount \"1/" + all + "\"", screen);
        Assert.Contains(orange.GetDisplayName(), screen);
        int index = Doctors.ALL_HIRED_UNHIRED_DOCTORS.FindIndex(d => d.m_uniqueID == orange.m_uniqueID);
        Do("tap UI Root/Camera/DoctorHandbookUI/Container/m_itemPrefab" + index);
        Assert.Contains("txtName \"" + orange.GetDisplayName() + "\"", Screen("UI Root/Camera/DoctorHandbookDetailUI"));
        Assert.DoesNotContain(orange.m_uniqueID, Doctors.HANDBOOK_NEWDOCTORS);
    }

    [Fact]
    public void HandbookListIsBuiltOnceInGroupOrder_AndCommonDoctorsStayOut()
    {
        Boot();
        var all = Doctors.ALL_HIRED_UNHIRED_DOCTORS;
        Assert.Equal("DoctorG1_0", all[0].m_uniqueID);
        Assert.Equal("DoctorSpecial_0", all[all.Count - 1].m_uniqueID);
        Send("09-14");
        Assert.Same(all, Doctors.ALL_HIRED_UNHIRED_DOCTORS);
        DoctorVO common = Hire();
        Assert.DoesNotContain(common.m_id, Doctors.HANDBOOK_DOCTORS);
    }

    /// <summary>The player comes back the next day: the game starts again on the same save.</summary>
    static void ComeBackTomorrow()
    {
        Profile.m_lastLoginTime -= 24 * 3600;
        foreach (DoctorVO doctor in Doctors.DOCTOR_LIST) doctor.m_updateWorkingInfoTime -= 24 * 3600;
        Proxy<SaveDataProxy>("proxy_save_data").Save();
        EngineLoop.Reset();
        PureMVC.Patterns.Facade.Reset();
        Player.BuildGameScene();
        Player.Run(2);
    }

    [Fact]
    public void TodayStarShowsOnTheFirstPlayOfADay()
    {
        Boot();
        DoctorVO doctor = Hire();
        // He works a ward for a minute: the day counts his seconds, patients and their income.
        SickroomStatusVO room = Proxy<SickroomProxy>("proxy_sickroom").GetSickroomStatusById(OpenRoom());
        room.m_doctor = doctor.m_id;
        Player.Run(60);
        Assert.True(doctor.m_todayWorkingTime >= 59 && doctor.m_todayIncomeCoin > 0);
        int cured = doctor.m_todayFinishPatient, coins = (int)doctor.m_todayIncomeCoin;
        ComeBackTomorrow();
        string screen = Screen("UI Root/Camera/TodayStarUI");
        Assert.Contains(string.Format("txtTime \"{0:yyyy/M/d}\"", DateTime.Now.AddDays(-1)), screen);
        Assert.Contains("doctorName \"" + doctor.GetDisplayName() + "\"", screen);
        Assert.Contains("prizeDetail \"Cured: " + cured + " patients\"", screen);
        Assert.Contains("prizeDetail \"Earned: " + coins + " coins\"", screen);
        Assert.Contains("prizeDetail \"Worked: 1", screen);
        // The second award's board, then the next one: the coin income.
        Do("tap UI Root/Camera/TodayStarUI/Container/m_itemPrefab1/detailBtn");
        Do("tap UI Root/Camera/TodayStarUI/btnRightOne");
        Assert.Contains("prizenamebar \"" + Localization.Get("lzl_6") + "\"", Screen("UI Root/Camera/TodayStarUI"));
        Assert.False(Profile.m_showDoctorStarFlag);
        // The new day counts from nothing.
        Assert.Equal(0, Doctors.GetDoctorById(doctor.m_id).m_todayFinishPatient);
    }

    [Fact]
    public void TodayStarWaitsForADoctor_AndNotOnTheFirstGameDay()
    {
        Boot();
        Assert.False(Profile.m_showDoctorStarFlag);
        ComeBackTomorrow();
        Assert.False(Shown("UI Root/Camera/TodayStarUI/Container"));
        Assert.True(Profile.m_showDoctorStarFlag);
    }
}
