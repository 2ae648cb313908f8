using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Issue 9, the doctor jobs: dispatch, job fair, fire, training, avatar doctor, secretary.</summary>
[Collection("game")]
public class DoctorJobTests
{
    static readonly string DataDir = Path.Combine(Path.GetTempPath(), "doctor-tests-" + Environment.ProcessId);

    static void Boot()
    {
        if (Directory.Exists(DataDir)) Directory.Delete(DataDir, true);
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataDir);
        EngineLoop.Reset();
        PureMVC.Patterns.Facade.Reset();
        Player.BuildGameScene();
        Player.Run(2);
    }

    static T Proxy<T>(string name) where T : class { return GameFacade.Instance.RetrieveProxy(name) as T; }
    static ProfileVO Profile { get { return Proxy<ProfileProxy>("proxy_profile").PROFILE_VO; } }
    static DoctorProxy Doctors { get { return Proxy<DoctorProxy>("proxy_doctor"); } }
    static void Send(string name, object body = null, string type = null) { GameFacade.Instance.SendNotification(name, body, type); }

    static string Screen()
    {
        StringWriter output = new StringWriter();
        Player.Command("screen", output);
        return output.ToString();
    }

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
    public void G18_JobFairRecruitAndHireByTaps()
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
    public void G17_DispatchPutsDoctorInRoomAndTakesHimOut()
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
    public void G19_FireRemovesDoctorAndEmptiesHisRoom()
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
    public void G20_TrainingRaisesPropertiesToTheCapAndStartsCooldown()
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

        // Cooling down at once costs gems; without them nothing changes.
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
    public void G23_AvatarDoctorCreateRenameReset()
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
    public void NameFilterMasksForbiddenWords()
    {
        NameProxy names = new NameProxy();
        names.SetNameData(new System.Collections.Generic.List<string>(), new System.Collections.Generic.List<string>(), new System.Collections.Generic.List<string> { "bad" });
        Assert.Equal("a***cat", names.FilterString("abadcat"));
        Assert.Equal("", names.FilterString(""));
    }

    [Fact]
    public void G26_SecretaryUsesTicketOrGems()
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
        Profile.m_shortSleepTicket = 1;
        float gems = Profile.m_gem;
        Send("04-02", sleep);
        Assert.Equal(0, Profile.m_shortSleepTicket);
        Assert.Equal(gems, Profile.m_gem);
        Assert.Equal(sleep.m_affairParam, Profile.m_todaySleepDuration);
    }
}
