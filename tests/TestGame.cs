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
        Player.BuildGameScene();
        Player.Run(2);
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
