using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static TestGame;

/// <summary>Pill research and making in the drug shop, and treating pill patients, played from a booted game.</summary>
[Collection("game")]
public class PillJobTests
{
    static readonly string DataDir = Path.Combine(Path.GetTempPath(), "pill-tests-" + Environment.ProcessId);
    const string Box = "UI Root/Camera/PillBoxUI";

    public PillJobTests()
    {
        TestGame.Boot(DataDir);
        Proxy<BridgeProxy>("proxy_bridge").IN_TUTORIAL = false;
    }

    static PillProxy Pills { get { return Proxy<PillProxy>("proxy_pill"); } }

    const string Gifts = Box + "/PillResearch/ScrollView1/Grid/m_itemPrefab";

    /// <summary>Opens the drug shop (what a tap on DragShop sends) holding the given gifts.</summary>
    static void OpenShop(params string[] giftIds)
    {
        PatientGiftProxy gifts = Proxy<PatientGiftProxy>(PatientGiftProxy.NAME);
        foreach (string id in giftIds) gifts.AddGift(id, false);
        GameFacade.Instance.SendNotification("05-06");
        Player.Run(Player.Frame);
    }

    [Fact]
    public void ResearchMakesAPillSavesItsFormulaAndStartsTheCooldown()
    {
        OpenShop("Gift1", "Gift1", "Gift2", "Gift3");
        Do("tap " + Box + "/PillSelect/btnOk");
        foreach (int i in new[] { 0, 0, 1, 2 }) Do("tap " + Gifts + i);
        Assert.Contains("formulaNumber \"(4/4)\"", Screen(Box));
        Do("tap " + Box + "/PillResearch/btnResearch");
        Do("wait 3");

        PillVO pill = Pills.GetPillList().Single(p => Pills.GetPillCount(p.m_id) > 0);
        Assert.InRange(Pills.GetPillCount(pill.m_id), pill.m_minCount, pill.m_maxCount);
        Assert.Equal(0, Proxy<PatientGiftProxy>(PatientGiftProxy.NAME).GetGiftCount("Gift1"));
        double now = Proxy<ProfileProxy>("proxy_profile").PROFILE_VO.m_time;
        Assert.InRange(Pills.GetResearchTime(), now - 5, now);
        string screen = Screen(Box);
        Assert.Contains("PillResult", screen);
        Assert.Contains("labelNum \"" + Pills.GetPillCount(pill.m_id) + "\"", screen);
        Do("tap " + Box + "/PillResult/btnSave");
        Assert.Equal(new[] { "Gift1", "Gift1", "Gift2", "Gift3" }, Pills.GetPillFormula(pill.m_id));
        Console.WriteLine(Screen(Box));
    }

    [Fact]
    public void ResearchingASavedFormulaGivesItsPill()
    {
        // Gift2 alone draws pill2 or pill1; the formula saved as Gift2's ids gives pill3.
        Pills.SavePillFormula("pill3", new[] { "Gift2", "Gift2", "Gift2", "Gift2" });
        OpenShop("Gift2", "Gift2", "Gift2", "Gift2");
        Do("tap " + Box + "/PillSelect/btnOk");
        for (int i = 0; i < 4; i++) Do("tap " + Gifts + "0");
        Do("tap " + Box + "/PillResearch/btnResearch");
        Do("wait 3");

        Assert.True(Pills.GetPillCount("pill3") > 0);
        Assert.Equal(0, Pills.GetPillCount("pill2") + Pills.GetPillCount("pill1"));
    }

    [Fact]
    public void MakingAKnownPillUsesItsFormula()
    {
        PillVO pill = Pills.GetPillVO("pill2");
        Pills.SavePillFormula(pill.m_id, new[] { "Gift2", "Gift2", "Gift3", "Gift4" });
        Pills.AddPillCount(pill, 0);
        OpenShop("Gift2", "Gift2", "Gift3", "Gift4");
        Do("tap " + Box + "/PillSelect/ScrollView/m_itemPrefab1");
        Do("tap " + Box + "/PillResearch/btnMake");
        Do("wait 3");

        Assert.InRange(Pills.GetPillCount("pill2"), pill.m_minCount, pill.m_maxCount);
        Assert.Equal(0, Proxy<PatientGiftProxy>(PatientGiftProxy.NAME).GetGiftCount("Gift2"));
        Assert.Equal(0, Pills.GetResearchTime());
        Assert.Contains("labelNum \"" + Pills.GetPillCount("pill2") + "\"", Screen(Box + "/PillResult"));
    }

    /// <summary>The pill patient that came to the map (its map item) after a game second.</summary>
    static StaticMapItem ArrivedPillPatient()
    {
        Player.Run(1.1f);
        Transform map = Proxy<HospitalProxy>("proxy_hospital").TILE_MAP.transform;
        return map.Cast<Transform>().Where(t => t.name.StartsWith("pillPatient")).Select(t => t.GetComponent<StaticMapItem>()).Single();
    }

    [Fact]
    public void APillPatientComesTapsOpenItsPageAndTheRightPillsCureIt()
    {
        StaticMapItem smi = ArrivedPillPatient();
        string id = Pills.GetPatientIDBySMI(smi);
        // Patient N has disease N, which pill N lowers by 10; severity is 10 to 19.
        PillVO pill = Pills.GetPillVO("pill" + id.Substring("pillPatient".Length));
        foreach (PillVO each in Pills.GetPillList().Take(3)) Pills.AddPillCount(each, 2);
        int severity = Pills.GetPillPatientStatue(id).severity;

        Do("tap HospitalScene/TileMap/" + smi.name);
        string page = Screen(Box + "/PillPatient");
        Assert.Contains("LabelTalk \"I don't feel well...\"", page);
        int index = Pills.GetPillList().IndexOf(pill);
        Do("tap " + Box + "/PillPatient/ScrollView1/Grid/m_itemPrefab" + index);
        if (severity > 10) Do("tap " + Box + "/PillPatient/ScrollView1/Grid/m_itemPrefab" + index);
        Do("tap " + Box + "/PillPatient/ScrollView1/Grid/m_itemPrefab" + index);

        // Cured: the doses used, the patient gone from the map and the save, its gift shown; the gift drops its group.
        Assert.Equal(severity > 10 ? 0 : 1, Pills.GetPillCount(pill.m_id));
        Player.Run(Player.Frame);
        Assert.True(smi == null || !smi.gameObject.activeInHierarchy);
        Assert.Null(Pills.GetPillPatientStatue(id));
        Assert.Contains("Gift", Screen(Box + "/PillPatient"));
        Do("tap " + Box + "/PillPatient/Gift");
        Assert.DoesNotContain("PillPatient", Screen(Box));
        Assert.Contains("missionGift", Screen("UI Root/Camera/EastMissionStateUI"));
    }

    [Fact]
    public void ASavedPillPatientComesBackToTheMapAfterARestart()
    {
        string id = Pills.GetPatientIDBySMI(ArrivedPillPatient());
        int severity = Pills.GetPillPatientStatue(id).severity;
        Proxy<SaveDataProxy>("proxy_save_data").Save();
        EngineLoop.Reset();
        PureMVC.Patterns.Facade.Reset();
        Player.BuildGameScene();
        Player.Run(2);
        Assert.Equal(severity, Pills.GetPillPatientStatue(id).severity);
        StaticMapItem back = Pills.GetPillPatientSMI(id);
        Assert.True(back != null && back.gameObject.activeInHierarchy);
        Assert.Single(Proxy<HospitalProxy>("proxy_hospital").TILE_MAP.transform.Cast<Transform>(), t => t.name.StartsWith("pillPatient"));
    }

    [Fact]
    public void PillPatients_UpToThreeDistinctOnesAPillWithoutEffectStillGoesAndALeaverFreesItsCell()
    {
        StaticMapItem first = ArrivedPillPatient();
        double now = Proxy<ProfileProxy>("proxy_profile").PROFILE_VO.m_time;
        Assert.False(Pills.CheckPillPatientGenerate(now));
        // Later ones are the patients not yet there, till three wait on the four waiting cells.
        PillPatientStatueVO second = Pills.GeneratePillPatient(now + 20000);
        PillPatientStatueVO third = Pills.GeneratePillPatient(now + 40000);
        GameFacade.Instance.SendNotification("05-11", second);
        GameFacade.Instance.SendNotification("05-11", third);
        string[] ids = { Pills.GetPatientIDBySMI(first), second.patientID, third.patientID };
        Assert.Equal(3, ids.Distinct().Count());
        Assert.Equal(3, new[] { Pills.GetPillPatientSMI(ids[1]), Pills.GetPillPatientSMI(ids[2]), first }.Select(s => s.GRID_X * 10 + s.GRID_Y).Distinct().Count());
        Assert.False(Pills.CheckPillPatientGenerate(now + 100000));

        // Pill 1 does nothing for disease 2: it is used up and the severity stays.
        PillVO pill1 = Pills.GetPillVO("pill1");
        Pills.AddPillCount(pill1, 1);
        int severity = Pills.GetPillPatientStatue("pillPatient2").severity;
        Assert.Equal(0, Pills.UsePill(pill1, "pillPatient2"));
        Assert.Equal(0, Pills.GetPillCount("pill1"));
        Assert.Equal(severity, Pills.GetPillPatientStatue("pillPatient2").severity);

        // A cured one ("05-14") leaves the map and frees its cell: cure after cure, the next one always finds a cell.
        for (int round = 1; round <= 5; round++)
        {
            StaticMapItem leaving = Pills.GetPillPatientSMI("pillPatient2");
            GameFacade.Instance.SendNotification("05-14", "pillPatient2");
            Player.Run(Player.Frame);
            Assert.True(leaving == null || !leaving.gameObject.activeInHierarchy);
            Assert.Null(Pills.GetPillPatientSMI("pillPatient2"));
            PillPatientStatueVO next = Pills.GeneratePillPatient(now + 100000 * round);
            Assert.Equal("pillPatient2", next.patientID);
            GameFacade.Instance.SendNotification("05-11", next);
        }
    }

    [Fact]
    public void RestButtonPlaysAFreeVideo_WithoutOneOrGemsAsksForTheShop_TheMessageBoxCancelBringsThePillBoxBack()
    {
        Pills.SetResearchTime(Proxy<ProfileProxy>("proxy_profile").PROFILE_VO.m_time);
        OpenShop();
        // In the cooldown research is refused.
        Assert.DoesNotContain("btnOk", Screen(Box));
        // The free speed-up flag: the rest button plays the video, and its end ends the cooldown for nothing.
        Assert.Contains("txtFreeSpeedUpFlag", Screen(Box));
        float gems = Proxy<ProfileProxy>("proxy_profile").PROFILE_VO.getGemNum();
        Do("tap " + Box + "/PillSelect/btnInRest");
        Do("wait 3.5");
        Assert.True(Proxy<ProfileProxy>("proxy_profile").PROFILE_VO.m_time - Pills.GetResearchTime() >= 7200);
        Assert.Equal(gems, Proxy<ProfileProxy>("proxy_profile").PROFILE_VO.getGemNum());
        Assert.Contains("PillSelect", Screen(Box));
        Assert.Contains("btnOk", Screen(Box));
        Assert.DoesNotContain("txtTrainCooldownTime", Screen(Box));

        // No video ad and no gems: the shop is asked for.
        NoVideoAd();
        Pills.SetResearchTime(Proxy<ProfileProxy>("proxy_profile").PROFILE_VO.m_time);
        OpenShop();
        Do("tap " + Box + "/PillSelect/btnInRest");
        // The box hides behind the shortage prompt ("01-12" → "11-17"); closing the prompt sends "11-18".
        Assert.DoesNotContain("PillSelect", Screen(Box));
        Assert.Contains("btnCancel", Screen("UI Root/Camera/MessageBoxUI"));
        Do("tap UI Root/Camera/MessageBoxUI/btnCancel");
        Assert.Contains("PillSelect", Screen(Box));
        Assert.True(Pills.GetResearchTime() > 0);
    }
}
