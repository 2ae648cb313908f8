/*
 * Checks the data layer the jobs read: GameDataProxy's tables and its setting-file readers, the
 * channel config with its IAP file, and the string table with its cached copy and patch. xUnit
 * runs the constructor before every test, and it empties a per-process data folder, points
 * GAME_DATA_DIR at it and resets EngineLoop and the PureMVC facade, so no test sees another's
 * files or statics. Localization.language and the loaded table are static as well, so the tests
 * that change them set English or reload the game table before relying on it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The readers of the tables and the string table that the jobs rest on.</summary>
[Collection("game")]
public class DataTests
{
    /// <summary>
    /// The process id keeps concurrent test processes from sharing one folder.
    /// </summary>
    static readonly string DataDir = Path.Combine(Path.GetTempPath(), "data-tests-" + Environment.ProcessId);

    public DataTests()
    {
        if (Directory.Exists(DataDir)) Directory.Delete(DataDir, true);
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataDir);
        EngineLoop.Reset();
        PureMVC.Patterns.Facade.Reset();
    }

    [Fact]
    public void EveryTableLoadsFromResourcesWithLabelsAndEnumsAsElementText()
    {
        GameDataProxy data = new GameDataProxy();
        data.Read();
        data.Load();
        // Only generic properties declared on GameDataProxy itself are checked, and each must be a
        // non-empty collection; the property name is the assertion message, so a failure names the
        // empty table.
        foreach (var property in typeof(GameDataProxy).GetProperties())
        {
            if (property.DeclaringType == typeof(GameDataProxy) && property.PropertyType.IsGenericType)
                Assert.True(property.GetValue(data) is System.Collections.ICollection c && c.Count > 0, property.Name);
        }
        SickroomVO room = data.SICKROOMS_DATA.Find(x => x.m_id == "Sickroom1");
        Assert.Equal("sickroom_001", room.m_displayName.GetOriginalString());
        Assert.Contains(data.SICKS_DATA, x => x.m_id == room.m_sickName);
        Assert.Equal(1, data.HIRE_TYPE_DATA[1].m_unlockFunction.m_value);
        Assert.Equal(RewardVO.TYPE_SICKROOM, data.LEAFS_DATA[0].m_unlockRewards[0].m_rewardType);
        Assert.Equal("Sickroom1", data.LEAFS_DATA[0].m_unlockRewards[0].m_target.GetOriginalString());
        // A list that a row leaves out is empty, as the engine's serializer gives it (a story node's preconditions).
        Assert.Empty(data.STORY_NODE_DATA[0].m_preConditions);
        // The map: regions 0 and 1 inside a ring of the surroundings (99), sickrooms placed on it.
        TileMapVO map = data.HOSPITAL_MAP;
        // One tile per cell, so a 10 by 8 map must hold 80 tiles.
        Assert.Equal(map.m_width * map.m_height, map.m_tiles.Length);
        Assert.Equal(99, map.GetTile(0, 0).m_regionID);
        Assert.Equal(0, map.GetTile(1, 1).m_regionID);
        Assert.Contains(map.m_staticItems, x => x.m_roomID == "Sickroom1");
    }

    [Fact]
    public void SettingFileReadsAsListOrArrayAndIsNullWhenMissing()
    {
        GameDataProxy data = new GameDataProxy();
        // The same loader fills a List or an array, chosen by the type passed; the as cast turns a
        // result of the wrong type into null.
        var list = data.LoadSettingFile("Settings/DefaultDoctors_Group1", typeof(List<DoctorVO>)) as List<DoctorVO>;
        var array = data.LoadSettingFile("Settings/DefaultDoctors_Sprcial", typeof(DoctorVO[])) as DoctorVO[];
        Assert.Equal(3, list.Count);
        Assert.Equal("DoctorG1_0", list[0].m_uniqueID);
        Assert.Single(array);
        // A missing file gives null rather than an exception.
        Assert.Null(data.LoadSettingFile("Settings/NoSuchTable", typeof(List<DoctorVO>)));
        var preview = data.LoadJsonSettingFile<Dictionary<int, List<string>>>("Settings/DefaultDoctors_Group1_preview");
        Assert.Equal(5, preview.Count);
    }

    [Fact]
    public void ChannelConfigHasTheDefaultSubChannelAndItsIapItems()
    {
        var configs = GameUtils.DeserializeJsonFile<List<ChannelConfigVO>>("Settings/ChannelConfigVO");
        ChannelConfigVO config = configs.Find(x => x.m_id == GameChannel.SubChannel);
        Assert.NotNull(config);
        var items = GameUtils.DeserializeJsonFile<List<IapItemVO>>("Settings/" + config.IapItemFileName);
        Assert.Equal(60, items[0].m_paramInt);
    }

    [Fact]
    public void StringTableLoadsTheGameTableOrGivenTextAndMissingKeysShowThemselves()
    {
        Localization.language = "English";
        StringTable.Load(null);
        Assert.Equal("Press back again to exit the game", Localization.Get("text_506"));
        Assert.Equal("no_such_key", Localization.Get("no_such_key"));
        // A column without text falls back to the first (English).
        Localization.language = "PRC";
        Assert.Equal("再按一次返回键退出游戏", Localization.Get("text_506"));
        Localization.language = "ROC";
        Assert.Equal("Press back again to exit the game", Localization.Get("text_506"));
        Localization.language = "English";
        // Given text replaces the game table: the quoted cell keeps its comma, and text_302, which
        // this text lacks, falls back to its key.
        StringTable.Load("KEY,English,PRC\ntext_506,\"Back, again\",再按\n");
        Assert.Equal("Back, again", Localization.Get("text_506"));
        Assert.Equal("text_302", Localization.Get("text_302"));
    }

    [Fact]
    public void CachedStringTableIsUsedWhenPresentAndAPatchWithItsMd5IsMerged()
    {
        Localization.language = "English";
        LocalizationProxy proxy = new LocalizationProxy();
        // No StringTable.csv has been written yet, so the cached load reports false; the file
        // written next is what makes it succeed.
        Assert.False(proxy.LoadCachedStringTable());

        File.WriteAllText(Path.Combine(Application.persistentDataPath, "StringTable.csv"), "KEY,English\ntext_506,cached\ntext_302,kept\n");
        Assert.True(proxy.LoadCachedStringTable());
        Assert.Equal("cached", Localization.Get("text_506"));

        string patch = "KEY,English\ntext_506,patched\n";
        File.WriteAllText(Path.Combine(Application.persistentDataPath, "Localization.csv"), patch);
        // An empty url merges nothing, even with the patch's MD5.
        proxy.UpdateLocalizationText("", MD5Tool.GetMD5(patch));   // no url: nothing
        Assert.Equal("cached", Localization.Get("text_506"));
        // With a url and the MD5 of the Localization.csv on disk, the patch is merged over the
        // cache: text_506 is replaced, while text_302, absent from the patch, keeps its cached
        // value.
        proxy.UpdateLocalizationText("http://127.0.0.1:9/none", MD5Tool.GetMD5(patch));
        Assert.Equal("patched", Localization.Get("text_506"));
        Assert.Equal("kept", Localization.Get("text_302"));
        // Puts the game table back so later tests in the collection do not read the cached or
        // patched text.
        StringTable.Load(null);
    }
}
