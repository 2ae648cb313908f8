/*
 * Checks start-up, saving and the clock guard on games booted from an emptied or kept data folder.
 * Boot resets the engine loop and the PureMVC facade and builds the scene anew, so a second Boot
 * within a test acts as the next launch reading the earlier save. Tests watch the bridge and
 * profile proxies, the save key in ObscuredPrefs, the screens listed by Screen and the engine's
 * quit flag. Clock tests move the profile's saved time ahead of the clock and let a tick pass so
 * the check runs.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static TestGame;

/// <summary>
/// Parallel runs are off for this collection because every class in it uses the one static
/// GameFacade.Instance and engine loop, which each boot resets.
/// </summary>
[CollectionDefinition("game", DisableParallelization = true)]
public class GameCollection { }

/// <summary>The game booted as the player boots it, on a data folder of this class.</summary>
[Collection("game")]
public class StartTests
{
    /// <summary>
    /// A folder of its own, so these saves never mix with the other classes' folders.
    /// </summary>
    static readonly string DataDir = Path.Combine(Path.GetTempPath(), "start-tests-" + Environment.ProcessId);

    /// <summary>A fresh engine and PureMVC; the data folder is emptied unless keepSave.</summary>
    static GameFacade Boot(bool keepSave = false)
    {
        // Deleting the folder gives a first play; keepSave leaves it, so the new game loads what
        // the last one saved.
        if (!keepSave && Directory.Exists(DataDir)) Directory.Delete(DataDir, true);
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataDir);
        // Both resets come before the build, so no proxy, mediator or loop state of the previous
        // game carries into this one.
        EngineLoop.Reset();
        PureMVC.Patterns.Facade.Reset();
        GameFacade facade = Player.BuildGameScene();
        // Two seconds of play pass before the tests check that the hospital was created.
        Player.Run(2);
        return facade;
    }

    [Fact]
    public void FirstPlayShowsTutorialAndHud_SecondRunContinues()
    {
        Boot();
        Assert.True(Proxy<BridgeProxy>("proxy_bridge").IS_FIRST_PLAY);
        Assert.True(Proxy<BridgeProxy>("proxy_bridge").HOSPITAL_CREATE_DONE);
        string screen = Screen();
        Assert.Contains("clk_talk_1", screen);
        Assert.Contains("HudUI", screen);
        // The first boot sets entry 1 of the tutorial progress to 1.
        Assert.Equal(1, Proxy<ProfileProxy>("proxy_profile").PROFILE_VO.m_tutorialSetFinish[1]);

        Proxy<ProfileProxy>("proxy_profile").PROFILE_VO.m_coin = 1234;
        // Saved explicitly before the reboot, so the kept folder carries the 1234 coins and the
        // end of the first play.
        Proxy<SaveDataProxy>("proxy_save_data").Save();

        Boot(keepSave: true);
        Assert.False(Proxy<BridgeProxy>("proxy_bridge").IS_FIRST_PLAY);
        Assert.Equal(1234, Proxy<ProfileProxy>("proxy_profile").PROFILE_VO.m_coin);
    }

    [Fact]
    public void BackKeySaves_SecondPressWithinTwoSecondsQuits()
    {
        Boot();
        // The tutorial holds the back key; with it finished the HUD is the only screen.
        Proxy<BridgeProxy>("proxy_bridge").IN_TUTORIAL = false;
        Proxy<ProfileProxy>("proxy_profile").PROFILE_VO.m_coin = 77;
        Assert.False(CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.HasKey("save_data"));

        // A frame after the first press the save key exists and the game runs on; a second press
        // one frame later, well within two seconds, requests quit.
        Input.PressKey(KeyCode.Escape);
        Player.Run(Player.Frame);
        Assert.True(CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.HasKey("save_data"));
        Assert.False(EngineLoop.QuitRequested);

        Input.PressKey(KeyCode.Escape);
        Player.Run(Player.Frame);
        Assert.True(EngineLoop.QuitRequested);

        // The save written by the back key alone brings the 77 coins back.
        Boot(keepSave: true);
        Assert.Equal(77, Proxy<ProfileProxy>("proxy_profile").PROFILE_VO.m_coin);
    }

    [Fact]
    public void BackKeyInTutorialDoesNothing()
    {
        Boot();
        Assert.True(Proxy<BridgeProxy>("proxy_bridge").IN_TUTORIAL);
        Input.PressKey(KeyCode.Escape);
        Player.Run(Player.Frame);
        Assert.False(CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.HasKey("save_data"));
    }

    [Fact]
    public void ClockBackLocksSavingAndShowsLock_RecoveryUnlocks()
    {
        Boot();
        ProfileVO profile = Proxy<ProfileProxy>("proxy_profile").PROFILE_VO;
        SaveDataProxy save = Proxy<SaveDataProxy>("proxy_save_data");
        double now = profile.m_time;
        // The saved game time is ahead of the clock by more than 10 minutes: the clock went back.
        profile.m_time = now + 3600;
        // 1.1 s lets the clock check run at least once.
        Player.Run(1.1f);
        Assert.True(save.SAVE_DISABLE);
        Assert.Contains("mediator_lock_game_info", Screen());
        // While saving is locked, Save writes nothing, so the key stays absent.
        save.Save();
        Assert.False(CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.HasKey("save_data"));

        // Putting the time back is enough: the next check lifts the lock and its screen.
        profile.m_time = now;
        Player.Run(1.1f);
        Assert.False(save.SAVE_DISABLE);
        Assert.DoesNotContain("mediator_lock_game_info", Screen());
    }

    [Fact]
    public void ClockBackFreezesGame_RecoveryUnfreezes()
    {
        Boot();
        ProfileVO profile = Proxy<ProfileProxy>("proxy_profile").PROFILE_VO;
        double now = profile.m_time;
        profile.m_time = now + 3600;
        Player.Run(1.1f);
        Assert.Contains("mediator_freeze_game", Screen());
        profile.m_time = now;
        Player.Run(1.1f);
        Assert.DoesNotContain("mediator_freeze_game", Screen());
    }

    [Fact]
    public void ResumeChecksTheClockAtOnce()
    {
        Boot();
        Proxy<ProfileProxy>("proxy_profile").PROFILE_VO.m_time += 3600;
        // The resume arrives by SendMessage with no frame run, so the lock is set by the pause
        // handler itself.
        GameFacade.Instance.SendMessage("OnApplicationPause", false);
        Assert.True(Proxy<SaveDataProxy>("proxy_save_data").SAVE_DISABLE);
    }

    [Fact]
    public void RecoveryMessageReloadsTheGame()
    {
        GameFacade first = Boot();
        ProfileVO profile = Proxy<ProfileProxy>("proxy_profile").PROFILE_VO;
        double now = profile.m_time;
        profile.m_time = now + 3600;
        Player.Run(1.1f);
        profile.m_time = now;
        Player.Run(1.1f);
        // After recovery a message with text_624 shows; its OK reloads, giving a new facade, a
        // created hospital and a single UI Root.
        Assert.Contains(Localization.Get("text_624"), Screen());
        Player.Command("tap UI Root/Camera/MessageBoxUI/btnOk", TextWriter.Null);
        Player.Run(2);
        Assert.NotSame(first, GameFacade.Instance);
        Assert.True(Proxy<BridgeProxy>("proxy_bridge").HOSPITAL_CREATE_DONE);
        Assert.Single(UnityEngine.SceneManagement.SceneManager.GetActiveScene().GetRootGameObjects(), g => g.name == "UI Root");
    }

    [Fact]
    public void TapRefusesWhatIsNotShown()
    {
        Boot();
        StringWriter output = new StringWriter();
        // The tap is refused with exactly this line, and nothing opens.
        Player.Command("tap UI Root/Camera/HudUI/btnWechat", output);
        Player.Run(1);
        Assert.Equal("not shown: UI Root/Camera/HudUI/btnWechat" + Environment.NewLine, output.ToString());
        // The WeChat screen did not open.
        Assert.True(Proxy<WechatProxy>("proxy_wechat").IsFirstOpen());
    }

    [Fact]
    public void ClockBackWithinTenMinutesIsAccepted()
    {
        Boot();
        ProfileVO profile = Proxy<ProfileProxy>("proxy_profile").PROFILE_VO;
        // 500 s ahead is within the 600 s allowed: UpdateTime returns a negative step, yet saving
        // stays on.
        profile.m_time += 500;
        Assert.True(Proxy<ProfileProxy>("proxy_profile").UpdateTime() < 0);
        Assert.False(Proxy<SaveDataProxy>("proxy_save_data").SAVE_DISABLE);
    }

    [Fact]
    public void SaveRoundTripsEveryField()
    {
        Boot();
        SaveDataProxy save = Proxy<SaveDataProxy>("proxy_save_data");
        // The snapshot is written back through Save after a Read and read again; Load must succeed
        // and give the same data, compared as UTF-8 text.
        byte[] first = save.SyncSavedata();
        save.Read();
        save.Save(first);
        save.Read();
        Assert.True(save.Load());
        Assert.Equal(System.Text.Encoding.UTF8.GetString(first), System.Text.Encoding.UTF8.GetString(save.SyncSavedata()));
    }
}
