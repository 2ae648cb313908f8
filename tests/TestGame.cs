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
}
