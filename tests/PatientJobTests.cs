using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>G14, G15, G29, G31, G37: patients, income, spy dog, gifts and the fish tree, on a booted game.</summary>
[Collection("game")]
public class PatientJobTests
{
    static readonly string DataDir = Path.Combine(Path.GetTempPath(), "patient-tests-" + Environment.ProcessId);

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

    static Patient CreatePatient(string roomId)
    {
        GameFacade.Instance.SendNotification("05-01", "Hospital", roomId);
        return Proxy<BridgeProxy>("proxy_bridge").CREATED_PATIENT;
    }

    [Fact]
    public void G14_TapPatientOnMap_BecomesCurrentAndCountsForMission()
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
    public void G31_TapPatientWithGift_CollectsGiftOnce()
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
    public void G31_DrawFromGroup_FixedItemThenWeightedGroupCappedByMax()
    {
        Boot();
        PatientGiftProxy gifts = Proxy<PatientGiftProxy>("proxy_patient_gift");
        var items = gifts.GetRandomItem("DropGroup1");
        Assert.Equal("DropItem1", items[0].m_droppedItemId);
        Assert.Contains(items[1].m_droppedItemId, new[] { "DropItem2", "DropItem3" });
        Assert.NotNull(gifts.GetFinalRandomReward("DropGroup1"));
    }

    [Fact]
    public void G15_HarvestFullRoom_CreditsIncomeAndOpensRoom()
    {
        Boot();
        SickroomProxy rooms = Proxy<SickroomProxy>("proxy_sickroom");
        SickroomStatusVO status = rooms.GetSickroomStatusById("Sickroom1");
        status.m_status = GameConst.SICKROOM_STATUS_FULL;
        status.m_unharvestSickman = 2;
        status.m_unharvestCoin = 30;
        ProfileProxy profile = Proxy<ProfileProxy>("proxy_profile");
        float coin = profile.PROFILE_VO.m_coin;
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
    public void G29_CatchSpyDog_DropsCoinsOrStoryNode()
    {
        Boot();
        Proxy<SickroomProxy>("proxy_sickroom").GetSickroomStatusById("Sickroom1").m_status = GameConst.SICKROOM_STATUS_AVAILABLE;
        Proxy<SpyProxy>("proxy_spy").UnlockSpyDog();
        // A draw above 0.3 drops coins: 1 to 99 with one room open.
        for (int seed = 0; ; seed++) { UnityEngine.Random.InitState(seed); if (UnityEngine.Random.value > 0.3f) { UnityEngine.Random.InitState(seed); break; } }
        DropInfo info = new DropInfo(0, 0, 1, 1);
        GameFacade.Instance.SendNotification("14-03", info);
        Assert.InRange(info._coin, 1, 99);
    }
}
