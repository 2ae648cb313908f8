/*
 * Boots a game into a temporary data folder before every test, sets the tutorial flag off, then
 * drives the HUD and the game menu by tap paths through the TestGame helpers Do, Screen, Send and
 * Proxy. Each test checks the outcome in three places: the proxies, the saved data and the
 * profile's coins and gems, and the text dump of a screen. OpenFromMenu is the shared way into a
 * menu page. Marquees counts HUD broadcast rows so a test can prove an announcement came exactly
 * once. The "game" collection keeps these tests from running in parallel with the other tests in
 * that collection.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static TestGame;

/// <summary>Settings, the leaderboard, achievements and the timeline, opened from the HUD and the
/// game menu of a booted game.</summary>
[Collection("game")]
public class MenuJobTests
{
    /// <summary>
    /// The folder name carries the process id, so two test processes running at once do not write
    /// the same saves. Every test in this class boots from this same folder.
    /// </summary>
    static readonly string DataDir = Path.Combine(Path.GetTempPath(), "menu-tests-" + Environment.ProcessId);

    /// <summary>
    /// xUnit builds a new instance for every fact, so each test begins with its own boot.
    /// </summary>
    public MenuJobTests()
    {
        TestGame.Boot(DataDir);
        // Every test here plays as if the tutorial were already over.
        Proxy<BridgeProxy>("proxy_bridge").IN_TUTORIAL = false;
    }

    /// <summary>
    /// The property looks the proxy up on every read instead of caching it, so it always reaches
    /// the proxy of the current boot.
    /// </summary>
    static ProfileVO Profile { get { return Proxy<ProfileProxy>("proxy_profile").PROFILE_VO; } }

    static AllSaveData Save { get { return Proxy<SaveDataProxy>("proxy_save_data").m_allSavedata; } }

    /// <summary>
    /// It opens the game menu from the HUD, taps the named item, then plays half a second so the
    /// page can appear before the caller reads it.
    /// </summary>
    static void OpenFromMenu(string button)
    {
        Do("tap UI Root/Camera/HudUI/btnMenu");
        Do("tap UI Root/Camera/GameMenu/" + button);
        Player.Run(0.5f);
    }

    [Fact]
    public void TimelineShowsAnUnlockedFragment_ItsRowsGemsAreClaimedOnce()
    {
        TimelineProxy timeline = Proxy<TimelineProxy>("proxy_timeline");
        timeline.UnlockTimeline();
        timeline.UnlockStoryNode("StoryItem3");   // as the spy dog drops it
        float gems = Profile.m_gem;
        OpenFromMenu("btnTimeline");
        // This is the first claim of the row's reward. Its message box is closed before the second
        // tap.
        Do("tap UI Root/Camera/TimelineUI/Container/m_itemPrefab1/RewardInfo/btnGetReward");
        Do("tap UI Root/Camera/MessageBoxUI/btnOk");
        // A second claim on the same row must pay nothing.
        Do("tap UI Root/Camera/TimelineUI/Container/m_itemPrefab1/RewardInfo/btnGetReward");
        // The 20 gems arrive once in total, not once per tap.
        Assert.Equal(gems + 20, Profile.m_gem);
        // This opens the story node of the fragment unlocked above. Its detail screen names it.
        Do("tap UI Root/Camera/TimelineUI/Container/m_itemPrefab1/nodeStory0");
        Assert.Contains("txtNodeName \"Old Photo\"", Screen("UI Root/Camera/StoryNodeDetailUI"));
    }

    [Fact]
    public void SettingsMusicSwitch_TurnsMusicOffAndKeepsIt()
    {
        OpenFromMenu("btnSettings");
        // Music is on after a fresh boot. The switch turns it off.
        Assert.True(Proxy<SettingProxy>("proxy_setting").SETTINGS_VO.m_musicOn);
        Do("tap UI Root/Camera/SettingsUI/switcherMusic");
        Assert.False(Proxy<SettingProxy>("proxy_setting").SETTINGS_VO.m_musicOn);
        // Only the first AudioSource on the audio manager is muted. The second one keeps playing.
        Assert.True(AudioMgr.SharedInstance.GetComponents<AudioSource>()[0].mute);
        Assert.False(AudioMgr.SharedInstance.GetComponents<AudioSource>()[1].mute);
        // The default of 1 means a 0 can only come from the switch writing the preference.
        Assert.Equal(0, PlayerPrefs.GetInt("MusicSetting", 1));
    }

    [Fact]
    public void Language_ChosenOneIsKeptAndSystemFollowsTheDevice()
    {
        OpenFromMenu("btnSettings");
        SettingProxy settings = Proxy<SettingProxy>("proxy_setting");
        Do("tap UI Root/Camera/SettingsUI/btnLangPRC");
        Assert.Equal("PRC", settings.CUR_LANGUAGE);
        Assert.Equal("PRC", Localization.language);
        Do("tap UI Root/Camera/SettingsUI/btnLangSystem");
        // System mode is stored as the marker LANG_SYS, not as a language. Localization takes the
        // device language that GameUtils reports.
        Assert.Equal("LANG_SYS", settings.CUR_LANGUAGE);
        Assert.Equal(GameUtils.GetSystemLanguage(), Localization.language);
    }

    [Fact]
    public void Leaderboard_ShowsRankAndPaysEachReachedBandOnce()
    {
        Save.m_curMaxRegion = 2;    // two illnesses found: the band of rank 9
        Do("tap UI Root/Camera/HudUI/btnLeaderboard");
        string screen = Screen("UI Root/Camera/LeaderboardUI/TabMedic");
        // The medic tab shows the name row for rank 9 and a claim button for the band already
        // reached.
        Assert.Contains("txtName9 \"", screen);
        Assert.Contains("btnGetAward", screen);

        float gems = Profile.m_gem;
        Do("tap UI Root/Camera/LeaderboardUI/TabMedic/btnGetAward");
        Player.Run(0.5f);
        // A claim pays 5 gems for the rank-9 band after half a second of play.
        Assert.Equal(gems + 5, Profile.m_gem);
        LeaderboardProxy board = Proxy<LeaderboardProxy>("proxy_leaderboard");
        // Once claimed, region count 2 reports no reward. The next award lies at 5, and a count of
        // 4 still reports one.
        Assert.False(board.HasSickRankReward(2));
        Assert.Equal(5, board.NextAwardInSickRank());
        Assert.True(board.HasSickRankReward(4));
    }

    static int Marquees(string text)
    {
        // It splits the HUD dump into lines and counts the broadcast clones whose text starts with
        // the given words. The match is on a prefix, so "Your hospital is now number" counts
        // announcements of any rank.
        return Screen("UI Root/Camera/HudUI").Split('\n').Count(line => line.Contains("txtBoardcast(Clone) \"" + text));
    }

    [Fact]
    public void ScanningASecondIllness_RanksUpWithAMarqueeAndTheBoardButtonFlashes()
    {
        // The first illness keeps the first band's rank: nothing is announced.
        Do("tap UI Root/Camera/HudUI/btnLifeTree");
        Do("tap UI Root/Camera/ScanerUI/btnScan");
        Player.Run(3);
        Do("tap UI Root/Camera/MessageBoxUI/btnOk");
        // The first scan gives no marquee and leaves the leaderboard button without its flash.
        Assert.Equal(0, Marquees("Your hospital is now number"));
        Assert.False(Player.Find("UI Root/Camera/HudUI/btnLeaderboard/flash").activeSelf);

        // Research points are given for the second scan.
        Profile.m_researchPoint = 20;
        Do("tap UI Root/Camera/HudUI/btnLifeTree");
        Do("tap UI Root/Camera/ScanerUI/btnScan");
        Player.Run(3);
        // The second illness moves the hospital to rank 9, and that is announced exactly once.
        Assert.Equal(1, Marquees("Your hospital is now number 9 on the illness board!"));
        Assert.True(Player.Find("UI Root/Camera/HudUI/btnLeaderboard/flash").activeSelf);
        Do("tap UI Root/Camera/HudUI/btnLeaderboard");
        // Opening the leaderboard clears the flash.
        Assert.False(Player.Find("UI Root/Camera/HudUI/btnLeaderboard/flash").activeSelf);
    }

    [Fact]
    public void CleaningAWardToTheNextSatisfactionBand_IsAnnouncedOnce()
    {
        SickroomStatusVO room = Proxy<SickroomProxy>("proxy_sickroom").GetSickroomStatusById("Sickroom1");
        // The ward is set to status 3 at level 1 before "11-07" opens its option screen.
        room.m_status = 3;
        room.m_level = 1;
        Send("11-07", null, "Sickroom1");
        // Nine cleans stay below the next satisfaction band, so no rank-6 marquee shows yet.
        for (int i = 0; i < 9; i++) Do("tap UI Root/Camera/SickroomOptionUI/btnClean");
        Assert.Equal(0, Marquees("Your hospital is now number 6"));
        Do("tap UI Root/Camera/SickroomOptionUI/btnClean");
        Do("tap UI Root/Camera/SickroomOptionUI/btnClean");     // at the room's maximum: nothing more
        // The tenth clean crosses into the rank-6 band. The eleventh adds no second marquee.
        Assert.Equal(1, Marquees("Your hospital is now number 6 on the satisfaction board!"));
        Assert.Equal(6, Proxy<LeaderboardProxy>("proxy_leaderboard").GetDisplaySatisfactionRank());
    }

    [Fact]
    public void Satisfaction_NewBestReachesBandOnlyUpward()
    {
        LeaderboardProxy board = Proxy<LeaderboardProxy>("proxy_leaderboard");
        // UpdateSatisfaction returns true only when the value lifts the hospital into a higher
        // band. A value of 5 stays in the starting band.
        Assert.False(board.UpdateSatisfaction(5));         // same band
        Assert.False(board.HasSatisfactionReward());         // the first band pays nothing
        Assert.True(board.UpdateSatisfaction(12));
        // After a best of 12, a lower 8 is ignored and the rank stays 6.
        Assert.False(board.UpdateSatisfaction(8));         // lower: not counted
        Assert.Equal(6, board.GetDisplaySatisfactionRank());
        // Index 5 is the sixth row, the rank just reached, and it holds an empty string.
        Assert.Equal("", board.GetTop9InSatisfactionRank(60)[5]);
        float gems = Profile.m_gem;
        // The reward is fetched twice. One frame is enough for it to land.
        board.FetchSatisfactionReward();
        board.FetchSatisfactionReward();
        Player.Run(Player.Frame);
        // The two fetches pay 10 gems only once.
        Assert.Equal(gems + 10, Profile.m_gem);
    }

    [Fact]
    public void Achievements_HiredDoctorsCountAndTierGemsAreClaimedOnce()
    {
        DoctorProxy doctors = Proxy<DoctorProxy>("proxy_doctor");
        // Coins are set high enough for the recruit and the hire that follow.
        Profile.m_coin = 10000;
        // "19-01" takes the first recruit type. "09-04" then hires its first applicant with
        // HireType1.
        Send("19-01", Proxy<RecruitProxy>("proxy_recruit").RECRUIT_TYPE[0]);
        Send("09-04", Proxy<RecruitProxy>("proxy_recruit").APPLICANT[0], "HireType1");
        Assert.NotEmpty(doctors.HIRED_DOCTORS);
        OpenFromMenu("btnAchievement");
        string screen = Screen("UI Root/Camera/AchievementUI");
        // The first achievement's progress shows the hired-doctor count before the slash.
        Assert.Contains("txtProgress1 \"" + doctors.HIRED_DOCTORS.Count + "/", screen);
        Assert.Contains("btnGetReward1", screen);

        float gems = Profile.m_gem;
        Do("tap UI Root/Camera/AchievementUI/btnGetReward1");
        Player.Run(0.5f);
        // Claiming the first tier pays 1 gem.
        Assert.Equal(gems + 1, Profile.m_gem);
        // Achievement 4 reports no reward left to claim, and the button is gone from the screen.
        Assert.False(Proxy<AchievementProxy>("proxy_achievement").CheckIfCanGetReward(4));
        Assert.DoesNotContain("btnGetReward1", Screen("UI Root/Camera/AchievementUI"));
    }

    [Fact]
    public void CoinsEarnedFromAWard_CountAtOnceAndTheBannerShows()
    {
        // A ward slept full with 1000 coins to collect: a tap on it harvests them.
        SickroomStatusVO room = Proxy<SickroomProxy>("proxy_sickroom").GetSickroomStatusById("Sickroom1");
        // Status 4 opens the ward. Its unharvested patients and coins are set only after the four
        // seconds of play.
        Proxy<SickroomProxy>("proxy_sickroom").ChangeSickroomStatus("Sickroom1", 4);
        Player.Run(4);      // the open ward's own achievement banner comes and goes first
        room.m_unharvestSickman = 3;
        room.m_unharvestCoin = 1000;
        Do("tap HospitalScene/TileMap/MapRegion-0/_items/commonItem_Sickroom1");
        Player.Run(1);
        // Achievement 13 counts coins earned. The 1000 harvested coins count as soon as the
        // harvest happens.
        Assert.Equal(1000, Proxy<AchievementProxy>("proxy_achievement").GetAchievementCurrentValue(13));
        Assert.Contains("txtGetNewReward \"New reward: Rich Hospital\"", Screen("UI Root/Camera/HudUI"));
        // The save keeps a flag that a new achievement is waiting.
        Assert.True(Save.m_newAchievement);
    }

    [Fact]
    public void Achievements_HiresCountAtTheHire_OnlyGainsCount_ThirdTierIsTheLast()
    {
        AchievementProxy achievements = Proxy<AchievementProxy>("proxy_achievement");
        Profile.m_coin = 10000;
        Send("19-01", Proxy<RecruitProxy>("proxy_recruit").RECRUIT_TYPE[0]);
        Send("09-04", Proxy<RecruitProxy>("proxy_recruit").APPLICANT[0], "HireType1");
        // The one hire counts at once and puts achievement 4 at tier 1.
        Assert.Equal(1, achievements.GetAchievementCurrentValue(4));
        Assert.Equal(1, achievements.GetAchievementStatusLevel(4));

        ProfileProxy profile = Proxy<ProfileProxy>("proxy_profile");
        // UpdateCoin with a negative amount lowers the coins without adding to the coins-earned
        // achievement.
        profile.UpdateCoin(-500);               // spent: not earned
        Assert.Equal(0, achievements.GetAchievementCurrentValue(13));
        profile.UpdateCoin(200000);             // past all three tiers at once
        profile.UpdateCoin(10);
        // Trace: 0 + 200000 + 10 = 200010. The count keeps growing past the top tier, and the tier
        // stays at 3.
        Assert.Equal(200010, achievements.GetAchievementCurrentValue(13));
        Assert.Equal(3, achievements.GetAchievementStatusLevel(13));
    }
}
