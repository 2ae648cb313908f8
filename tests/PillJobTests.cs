using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>G62, G63: pill research and making in the drug shop, and treating pill patients, played from a booted game.</summary>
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

    static void Do(string command) { Player.Command(command, TextWriter.Null); }

    static string Screen(string path = null)
    {
        StringWriter output = new StringWriter();
        Player.Command(path == null ? "screen" : "screen " + path, output);
        return output.ToString();
    }

    static T Proxy<T>(string name) where T : class { return GameFacade.Instance.RetrieveProxy(name) as T; }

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
}
