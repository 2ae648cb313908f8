using System;
using System.IO;
using UnityEngine;

/// <summary>Boots the game as the player does, on a fresh data folder.</summary>
public static class TestGame
{
    public static void Boot(string dataDir)
    {
        if (Directory.Exists(dataDir)) Directory.Delete(dataDir, true);
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir);
        EngineLoop.Reset();
        PureMVC.Patterns.Facade.Reset();
        ResetSocialSdk();
        Player.BuildGameScene();
        Player.Run(2);
    }

    /// <summary>The SDK's social side (PELTAROSocial.Init) and the Dummy ad provider's runner are set up once a process;
    /// a fresh scene has dropped what they registered with, so a new game sets them up again.</summary>
    public static void ResetSocialSdk()
    {
        const System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public;
        Type impl = typeof(PELTARO.PELTAROSocial).GetNestedType("PELTAROSocialImpl", flags);
        impl.GetField("isInited", flags).SetValue(null, false);
        foreach (string name in new[] { "s_supportedSocialType", "s_supportedShareType", "s_supportSocialTypeList" })
        {
            object table = impl.GetField(name, flags).GetValue(null);
            table.GetType().GetMethod("Clear").Invoke(table, null);
        }
        typeof(PELTARO.DummySocialSDKInfo).GetField("s_impl", flags).SetValue(null, null);
        typeof(PELTARO.DummyAdProvider).GetField("mInited", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(PELTARO.DummyAdProvider.Inst, false);
    }

    /// <summary>The SMS SDK inits once a process (an app's life on a phone) and registers its Dummy side once: a new
    /// device, or an engine reset since, inits it afresh.</summary>
    public static void ResetSmsSdk()
    {
        const System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic;
        typeof(PELTARO.CISSMS).GetNestedType("CISSMSImpl", flags).GetField("s_inited", flags).SetValue(null, false);
        typeof(PELTARO.DummySMSSDKInfo).GetField("s_dummySMSImpl", flags).SetValue(null, null);
    }

    /// <summary>No video ad loaded, as when the ad network has none to give.</summary>
    public static void NoVideoAd()
    {
        typeof(AdMgr).GetField("m_inited", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(AdMgr.SharedInstance, false);
    }

    public static T Proxy<T>(string name) where T : class { return GameFacade.Instance.RetrieveProxy(name) as T; }

    /// <summary>Runs a player command, its output dropped.</summary>
    public static void Do(string command) { Player.Command(command, TextWriter.Null); }

    /// <summary>The player's "screen" output: the whole UI, or the part under path.</summary>
    public static string Screen(string path = null)
    {
        StringWriter output = new StringWriter();
        Player.Command(path == null ? "screen" : "screen " + path, output);
        return output.ToString();
    }

    /// <summary>Sends a notification as a screen does, then runs a frame.</summary>
    public static void Send(string name, object body = null, string type = null)
    {
        GameFacade.Instance.SendNotification(name, body, type);
        Player.Run(Player.Frame);
    }
}
