/*
 * Keeps each player's achievement progress and the achievement definitions side by side, and moves
 * progress forward as counters change. Each progress entry holds a level, a counter and per-tier
 * claim flags. Each definition holds per-tier thresholds, text and platform ids. Every lookup is a
 * linear scan, matched either by string id or by mission type value. ProcessAchievement adds to a
 * counter and then climbs up to three tiers, sending notifications and flagging the save data.
 * GetReward and GetRewardL turn the claim flags into a gem count and send it out as notifications.
 * Settings must be set before InitAchievementStatus builds fresh entries, and the status list is
 * shared by reference with the save data, so edits here change the saved state.
 */
using System.Collections.Generic;
using PureMVC.Patterns;

public class AchievementProxy : Proxy
{
    /// <summary>
    /// Player progress entries; after LoadSaveData this is the same list object the save data
    /// holds, so every change made here is a change to the saved state.
    /// </summary>
    protected List<AchievementVO> m_achievementState;
    /// <summary>
    /// Static definitions; m_missionValue, m_displayNames, m_describes, m_gamecenterID and
    /// m_googleplayID are read by this class at indices 0 to 2, one per tier.
    /// </summary>
    protected List<AchievementSettingVO> m_achievementSettings;

    /// <summary>
    /// Returns the live list rather than a copy, so callers can change progress through it.
    /// </summary>
    public List<AchievementVO> AchievevmentStatus
    {
        get
        {
            return m_achievementState;
        }
    }

    /// <summary>
    /// Also the live list; CheckIfCanGetGem walks it through this property.
    /// </summary>
    public List<AchievementSettingVO> AchievementSettings
    {
        get
        {
            return m_achievementSettings;
        }
    }

    /// <summary>
    /// Registers under proxy_achievement, the name this proxy is stored and retrieved by through
    /// the facade.
    /// </summary>
    public AchievementProxy()
        : base("proxy_achievement")
    {

    }

    /// <summary>
    /// Starts both lists empty, so lookups made before any data arrives find nothing and return
    /// their not-found values instead of failing on null.
    /// </summary>
    public override void OnRegister()
    {
        m_achievementState = new List<AchievementVO>();
        m_achievementSettings = new List<AchievementSettingVO>();
    }

    /// <summary>
    /// Adopts the save data's list by reference instead of copying it; if the save holds no list
    /// the field becomes null, and InitAchievementStatus must run before any lookup.
    /// </summary>
    public void LoadSaveData(AllSaveData saveData)
    {
        m_achievementState = saveData.m_achievementStatus;
    }

    /// <summary>
    /// Replaces the settings wholesale; InitAchievementStatus builds status entries from this list,
    /// so this call has to come first.
    /// </summary>
    public void SetAchievementSettingInfo(List<AchievementSettingVO> achievementSettingList)
    {
        m_achievementSettings = achievementSettingList;
    }

    /// <summary>
    /// Returns the first status entry whose mission type value matches, or null; the setters and
    /// adders below change every matching entry instead.
    /// </summary>
    public AchievementVO GetAchievementStatusInfo(int achievementType)
    {
        for ( int i=0; i<m_achievementState.Count; ++i)
        {
            if (m_achievementState[i].m_missionType.m_value == achievementType)
            {
                return m_achievementState[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Same first-match lookup keyed by id, using C# string equality, which is ordinal and
    /// case-sensitive.
    /// </summary>
    public AchievementVO GetAchievementStatusInfo(string id)
    {
        for (int i = 0; i < m_achievementState.Count; ++i)
        {
            if (m_achievementState[i].m_id == id)
            {
                return m_achievementState[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Definition lookup by mission type; null when no definition has that type.
    /// </summary>
    public AchievementSettingVO GetAchievementSettingInfo(int achievementType)
    {
        for (int i=0; i<m_achievementSettings.Count; ++i)
        {
            if (m_achievementSettings[i].m_missionType.m_value == achievementType)
            {
                return m_achievementSettings[i];
            }
        }
        return null;
    }

    public AchievementSettingVO GetAchievementSettingInfo(string id)
    {
        for (int i = 0; i < m_achievementSettings.Count; ++i)
        {
            if (m_achievementSettings[i].m_id == id )
            {
                return m_achievementSettings[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the stored level, or -1 when no entry matches, a value callers must tell apart from
    /// level 0.
    /// </summary>
    public int GetAchievementStatusLevel(int achievementType)
    {
        for (int i = 0; i < m_achievementState.Count; ++i)
        {
            if (m_achievementState[i].m_missionType.m_value == achievementType)
            {
                return m_achievementState[i].level;
            }
        }
        return -1;
    }

    public int GetAchievementStatusLevel(string id)
    {
        for (int i = 0; i < m_achievementState.Count; ++i)
        {
            if (m_achievementState[i].m_id == id)
            {
                return m_achievementState[i].level;
            }
        }
        return -1;
    }

    /// <summary>
    /// Writes the level exactly as given, without the cap at 3 that AddAchievementStatusLevel
    /// keeps, on every entry with that type.
    /// </summary>
    public void SetAchievementStatusLevel(int achievementType, int level)
    {
        for (int i = 0; i < m_achievementState.Count; ++i)
        {
            if (m_achievementState[i].m_missionType.m_value == achievementType)
            {
                m_achievementState[i].level = level;
            }
        }
    }

    public void SetAchievementStatusLevel(string id, int level)
    {
        for (int i = 0; i < m_achievementState.Count; ++i)
        {
            if (m_achievementState[i].m_id == id)
            {
                m_achievementState[i].level = level;
            }
        }
    }

    /// <summary>
    /// Raises the level by one on every entry with this id, stopping at 3; a call at level 3 leaves
    /// the entry unchanged.
    /// </summary>
    public void AddAchievementStatusLevel(string id)
    {
        for (int i = 0; i < m_achievementState.Count; ++i)
        {
            if (m_achievementState[i].m_id == id)
            {
                if (m_achievementState[i].level < 3)
                {
                    m_achievementState[i].level++;
                }
            }
        }
    }

    public void AddAchievementStatusLevel(int achievementType)
    {
        for (int i = 0; i < m_achievementState.Count; ++i)
        {
            if (m_achievementState[i].m_missionType.m_value == achievementType)
            {
                if (m_achievementState[i].level < 3)
                {
                    m_achievementState[i].level++;
                }
            }
        }
    }

    /// <summary>
    /// Adds num to the counter of every matching entry without checking thresholds;
    /// ProcessAchievement follows this call with the level checks.
    /// </summary>
    public void AddAchievementStatusCountNum(string id, int num)
    {
        for (int i = 0; i < m_achievementState.Count; ++i)
        {
            if (m_achievementState[i].m_id == id)
            {
                m_achievementState[i].countNum = m_achievementState[i].countNum + num;
            }
        }
    }

    public void AddAchievementStatusCountNum(int achievementType, int num)
    {
        for (int i = 0; i < m_achievementState.Count; ++i)
        {
            if (m_achievementState[i].m_missionType.m_value == achievementType)
            {
                m_achievementState[i].countNum = m_achievementState[i].countNum + num;
            }
        }
    }

    /// <summary>
    /// Maps an id to its mission type through the status list, so an id with no status entry yields
    /// -1 even when a definition exists.
    /// </summary>
    public int GetAchievementType(string id)
    {
        for (int i = 0; i < m_achievementState.Count; ++i)
        {
            if (m_achievementState[i].m_id == id)
            {
                return m_achievementState[i].m_missionType.m_value;
            }
        }
        return -1;
    }

    /// <summary>
    /// Reverse mapping from type to id; returns an empty string when no status entry has the type.
    /// </summary>
    public string GetAchievementId(int type)
    {
        for (int i = 0; i < m_achievementState.Count; ++i)
        {
            if (m_achievementState[i].m_missionType.m_value == type)
            {
                return m_achievementState[i].m_id;
            }
        }
        return "";
    }

    /// <summary>
    /// Text for the tier already reached: level 1 reads m_displayNames[0] and level 3 reads
    /// m_displayNames[2]; level 0 or below gives an empty string because no tier is reached yet.
    /// </summary>
    public string GetCurrentLevelAchievementName(string id, int level)
    {
        if (level <= 0)
        {
            return "";
        }
        for (int i = 0; i < m_achievementSettings.Count; ++i)
        {
            if (m_achievementSettings[i].m_id == id)
            {
                return m_achievementSettings[i].m_displayNames[level-1].STRING;
            }
        }
        return "";
    }

    /// <summary>
    /// Type-keyed twin of the lookup above, with the same level-to-index rule.
    /// </summary>
    public string GetCurrentLevelAchievementName(int achievementType, int level)
    {
        if (level <= 0)
        {
            return "";
        }
        for (int i = 0; i < m_achievementSettings.Count; ++i)
        {
            if (m_achievementSettings[i].m_missionType.m_value == achievementType)
            {
                return m_achievementSettings[i].m_displayNames[level - 1].STRING;
            }
        }
        return "";
    }

    /// <summary>
    /// Same level-to-index rule as the name lookup, applied to m_describes.
    /// </summary>
    public string GetCurrentLevelAchievementDescription(string id, int level)
    {
        if (level <= 0)
        {
            return "";
        }
        for (int i = 0; i < m_achievementSettings.Count; ++i)
        {
            if (m_achievementSettings[i].m_id == id)
            {
                return m_achievementSettings[i].m_describes[level - 1].STRING;
            }
        }
        return "";
    }

    public string GetCurrentLevelAchievementDescription(int achievementType, int level)
    {
        if (level <= 0)
        {
            return "";
        }
        for (int i = 0; i < m_achievementSettings.Count; ++i)
        {
            if (m_achievementSettings[i].m_missionType.m_value == achievementType)
            {
                return m_achievementSettings[i].m_describes[level - 1].STRING;
            }
        }
        return "";
    }

    /// <summary>
    /// Text for the tier to aim for next: level 0 reads m_displayNames[0] and level 2 reads
    /// m_displayNames[2]; at level 3 there is no next tier, so the top tier's text at index 2 is
    /// repeated.
    /// </summary>
    public string GetNextLevelAchievementName(string id, int level)
    {
        if (level == 3)
        {
            for (int i = 0; i < m_achievementSettings.Count; ++i)
            {
                if (m_achievementSettings[i].m_id == id)
                {
                    return m_achievementSettings[i].m_displayNames[level-1].STRING;
                }
            }
            return "";
        }
        // Negative levels have no next tier, so they get an empty string.
        if (level < 0)
        {
            return "";
        }
        for (int i = 0; i < m_achievementSettings.Count; ++i)
        {
            if (m_achievementSettings[i].m_id == id)
            {
                return m_achievementSettings[i].m_displayNames[level].STRING;
            }
        }
        return "";
    }

    public string GetNextLevelAchievementName(int achievementType, int level)
    {
        if (level == 3)
        {
            for (int i = 0; i < m_achievementSettings.Count; ++i)
            {
                if (m_achievementSettings[i].m_missionType.m_value == achievementType)
                {
                    return m_achievementSettings[i].m_displayNames[level - 1].STRING;
                }
            }
            return "";
        }
        if (level < 0)
        {
            return "";
        }
        for (int i = 0; i < m_achievementSettings.Count; ++i)
        {
            if (m_achievementSettings[i].m_missionType.m_value == achievementType)
            {
                return m_achievementSettings[i].m_displayNames[level].STRING;
            }
        }
        return "";
    }

    /// <summary>
    /// Same mapping as GetNextLevelAchievementName, applied to m_describes.
    /// </summary>
    public string GetNextLevelAchievementDescription(string id, int level)
    {
        if (level == 3)
        {
            for (int i = 0; i < m_achievementSettings.Count; ++i)
            {
                if (m_achievementSettings[i].m_id == id)
                {
                    return m_achievementSettings[i].m_describes[level-1].STRING;
                }
            }
            return "";
        }
        if (level < 0)
        {
            return "";
        }
        for (int i = 0; i < m_achievementSettings.Count; ++i)
        {
            if (m_achievementSettings[i].m_id == id)
            {
                return m_achievementSettings[i].m_describes[level].STRING;
            }
        }
        return "";
    }

    public string GetNextLevelAchievementDescription(int achievementType, int level)
    {
        if (level == 3)
        {
            for (int i = 0; i < m_achievementSettings.Count; ++i)
            {
                if (m_achievementSettings[i].m_missionType.m_value == achievementType)
                {
                    return m_achievementSettings[i].m_describes[level - 1].STRING;
                }
            }
            return "";
        }
        if (level < 0)
        {
            return "";
        }
        for (int i = 0; i < m_achievementSettings.Count; ++i)
        {
            if (m_achievementSettings[i].m_missionType.m_value == achievementType)
            {
                return m_achievementSettings[i].m_describes[level].STRING;
            }
        }
        return "";
    }


    /// <summary>
    /// Decides whether the counter has met the next tier's threshold. The level and counter come
    /// from the first entry with this id and default to 0 when no entry exists.
    /// </summary>
    public bool CheckIfCanGetAchievement(string id)
    {
        int level = 0;
        int countNum = 0;
        for (int i = 0; i < m_achievementState.Count; ++i)
        {
            if (m_achievementState[i].m_id == id)
            {
                level = m_achievementState[i].level;
                countNum = m_achievementState[i].countNum;
                break;
            }
        }

        // Example: m_missionValue {10, 50, 100}, level 1 and counter 60 give a limit of 50, so the
        // tier is earned; -1 means no definition or a level outside 0 to 3.
        int limitValue = GetAchievementNextLimitValue(id, level);
        if (limitValue < 0)
        {
            return false;
        }
        // The level 3 test is needed because GetAchievementNextLimitValue returns the top
        // threshold again at level 3, which a maxed counter would always meet.
        if (countNum >= limitValue && GetAchievementStatusLevel(id) != 3)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Type-keyed twin of the check above; ProcessAchievement calls it on every pass of its climb
    /// loop.
    /// </summary>
    public bool CheckIfCanGetAchievement(int achievementType)
    {
        int level = 0;
        int countNum = 0;
        for (int i = 0; i < m_achievementState.Count; ++i)
        {
            if (m_achievementState[i].m_missionType.m_value == achievementType)
            {
                level = m_achievementState[i].level;
                countNum = m_achievementState[i].countNum;
                break;
            }
        }

        int limitValue = GetAchievementNextLimitValue(achievementType, level);
        if (limitValue < 0 )
        {
            return false;
        }
        if (countNum >= limitValue && GetAchievementStatusLevel(achievementType) != 3)
        {
            return true;
        }
        return false;

    }

    /// <summary>
    /// Threshold of the next tier: index level for levels 0 to 2, and at level 3 the top threshold
    /// at index 2 again, since no further tier exists.
    /// </summary>
    public int GetAchievementNextLimitValue(string id, int level)
    {
        if (level < 0 || level > 3)
        {
            return -1;
        }
        for (int i = 0; i < m_achievementSettings.Count; ++i)
        {
            if (m_achievementSettings[i].m_id == id)
            {
                if (level == 3)
                {
                    return m_achievementSettings[i].m_missionValue[level-1];
                }
                return m_achievementSettings[i].m_missionValue[level];
            }
        }
        return -1;
    }

    public int GetAchievementNextLimitValue(int achievementType, int level)
    {
        if (level < 0 || level > 3)
        {
            return -1;
        }
        for (int i = 0; i < m_achievementSettings.Count; ++i)
        {
            if (m_achievementSettings[i].m_missionType.m_value == achievementType)
            {
                if (level == 3)
                {
                    return m_achievementSettings[i].m_missionValue[level - 1];
                }
                return m_achievementSettings[i].m_missionValue[level];
            }
        }
        return -1;
    }

    /// <summary>
    /// Raw counter, or -1 when no status entry has this id.
    /// </summary>
    public int GetAchievementCurrentValue(string id)
    {
        for (int i = 0; i < m_achievementState.Count; ++i)
        {
            if (m_achievementState[i].m_id == id)
            {
                return m_achievementState[i].countNum;
            }
        }
        return -1;
    }

    public int GetAchievementCurrentValue(int achievementType)
    {
        for (int i = 0; i < m_achievementState.Count; ++i)
        {
            if (m_achievementState[i].m_missionType.m_value == achievementType)
            {
                return m_achievementState[i].countNum;
            }
        }
        return -1;
    }

    /// <summary>
    /// Threshold of the tier already reached, the lower bound that pairs with the next limit: with
    /// {10, 50, 100}, level 0 gives 0 and level 2 gives 50.
    /// </summary>
    public int GetAchievementPreviousLimitValue(string id, int level)
    {
        if (level < 0 || level > 3)
        {
            return -1;
        }
        // Level 0 has no reached tier, so the baseline is 0 without consulting the definitions,
        // even for an unknown id.
        if (level == 0)
        {
            return 0;
        }
        for (int i = 0; i < m_achievementSettings.Count; ++i)
        {
            if (m_achievementSettings[i].m_id == id)
            {
                return m_achievementSettings[i].m_missionValue[level - 1];
            }
        }
        return -1;
    }

    public int GetAchievementPreviousLimitValue(int achievementType, int level)
    {
        if (level < 0 || level > 3)
        {
            return -1;
        }
        if (level == 0)
        {
            return 0;
        }
        for (int i = 0; i < m_achievementSettings.Count; ++i)
        {
            if (m_achievementSettings[i].m_missionType.m_value == achievementType)
            {
                return m_achievementSettings[i].m_missionValue[level - 1];
            }
        }
        return -1;
    }



    /// <summary>
    /// True only when the current tier's claim flag is unset, and earlier tiers are not examined. A
    /// level 2 entry with tier 2 claimed and tier 1 open returns false.
    /// </summary>
    public bool CheckIfCanGetReward(int type)
    {
        for (int i = 0; i < m_achievementState.Count; ++i)
        {
            if (m_achievementState[i].m_missionType.m_value == type)
            {
                int level = m_achievementState[i].level;

                if (level == 0)
                {
                    return false;
                }

                // Level 1 reads flag 0 and level 3 reads flag 2; the level 0 return above keeps
                // the index from going negative.
                if (m_achievementState[i].isRewarded[level-1] == false)
                {
                    return true;
                }
                else
                {
                    return false;
                }

            }
        }
        return false;
    }

    /// <summary>
    /// For levels 2 and 3, returns the 1-based number of the lowest unclaimed tier, or -1 when all
    /// are claimed. Level 1 returns 1 without reading any flag, and level 0 or an unknown type
    /// gives -1.
    /// </summary>
    public int GetCurrentRewardTrueLevel(int type)
    {
        for (int i = 0; i < m_achievementState.Count; ++i)
        {
            if (m_achievementState[i].m_missionType.m_value == type)
            {
                int level = m_achievementState[i].level;
                switch (level)
                {
                    case 0:
                        {
                            return -1;
                        }

                    case 1:
                        {
                            return 1;
                        }
                    case 2:
                        {
                            // Tier 1 claimed and tier 2 open gives 2; both claimed gives -1; tier
                            // 1 open gives 1 whatever tier 2 holds.
                            if (m_achievementState[i].isRewarded[level - 2] == true && m_achievementState[i].isRewarded[level - 1] == false)
                            {
                                return 2;
                            }
                            if (m_achievementState[i].isRewarded[level - 2] == true)
                            {
                                return -1;
                            }
                            return 1;
                        }
                    case 3:
                        {
                            // Tested in order: only tier 3 open gives 3, then tier 1 open gives 1,
                            // then tier 2 open gives 2, and otherwise -1. Flags {true, false,
                            // false} therefore return 2.
                            if (m_achievementState[i].isRewarded[level - 1] == false && m_achievementState[i].isRewarded[level - 2] == true && m_achievementState[i].isRewarded[level - 3] == true)
                            {
                                return 3;
                            }
                            if (m_achievementState[i].isRewarded[level - 3] == false)
                            {
                                return 1;
                            }
                            if(m_achievementState[i].isRewarded[level -2 ] == false)
                            {
                                return 2;
                            }
                            return -1;
                        }
                }
            }
        }
        return -1;
    }


    /// <summary>
    /// Fixed gem counts chosen by level and claim flags, matching per-tier amounts of 1, 3 and 5.
    /// Level 3 with nothing claimed returns 9 (1+3+5), and level 3 with only tier 1 claimed returns
    /// 8 (3+5).
    /// </summary>
    public int CaculateRewareGemNum(int type)
    {
        for (int i = 0; i < m_achievementState.Count; ++i)
        {
            if (m_achievementState[i].m_missionType.m_value == type)
            {
                int level = m_achievementState[i].level;

                switch (level)
                {
                    case 0:
                        {
                            return 1;
                        }
                    case 1:
                        {
                            if (m_achievementState[i].isRewarded[level-1] == false)
                            {
                                return 1;
                            }
                            else
                            {
                                return 3;
                            }
                        }
                    case 2:
                        {
                            if (m_achievementState[i].isRewarded[level - 2] == false && m_achievementState[i].isRewarded[level - 1] == false)
                            {
                                return 4;
                            }
                            if (m_achievementState[i].isRewarded[level - 2] == true && m_achievementState[i].isRewarded[level - 1] == false)
                            {
                                return 3;
                            }
                            if (m_achievementState[i].isRewarded[level - 2] == true && m_achievementState[i].isRewarded[level - 1] == true)
                            {
                                return 5;
                            }
                            // A flag combination with no matching test leaves the switch by break,
                            // keeps scanning, and ends at the final return of 1 unless a later
                            // entry has the same type.
                            break;
                        }
                    case 3:
                        {
                            if (m_achievementState[i].isRewarded[level - 1] == false && m_achievementState[i].isRewarded[level - 2] == true && m_achievementState[i].isRewarded[level - 3] == true)
                            {
                                return 5;
                            }
                            if (m_achievementState[i].isRewarded[level - 3] == false && m_achievementState[i].isRewarded[level - 2] == false)
                            {
                                return 9;
                            }
                            if(m_achievementState[i].isRewarded[level-3] == true && m_achievementState[i].isRewarded[level-2] == false)
                            {
                                return 8;
                            }

                        }
                        break;
                }
            }
        }
        return 1;
    }

    /// <summary>
    /// Gem amount for the lowest unclaimed tier, whatever the current level: the first false index
    /// in isRewarded picks 1, 3 or 5 for indices 0, 1 or 2. If every flag is set, the stored level
    /// is used instead, so level 3 gives 5.
    /// </summary>
    public int CaculateRewareGemNumL(int type)
    {
        for (int i = 0; i < m_achievementState.Count; ++i)
        {
            if (m_achievementState[i].m_missionType.m_value == type)
            {
                int level = m_achievementState[i].level;

                // This scan overrides the level read above; the stored level survives only when no
                // flag is false.
                for(int j =0;j<m_achievementState[i].isRewarded.Length; j++)
                {
                    if(m_achievementState[i].isRewarded[j] == false)
                    {
                        level = j;
                        break;
                    }
                }

                switch (level)
                {
                    case 0:
                        {
                            return 1;
                        }
                    case 1:
                        {
                            return 3;
                        }
                    case 2:
                        {
                           return 5;
                        }
                    case 3:
                        {
                            return 5;

                        }
                }
            }
        }
        return 1;
    }

    /// <summary>
    /// Claims every open tier up to the current level in one call and announces the gems. The count
    /// is computed before any flag is set, because CaculateRewareGemNum reads the same flags and
    /// would return a different number afterwards.
    /// </summary>
    public void GetReward(int type)
    {
        for (int i = 0; i < m_achievementState.Count; ++i)
        {
            if (m_achievementState[i].m_missionType.m_value == type)
            {
                int level = m_achievementState[i].level;
                // Stays 0 unless the level is 1, 2 or 3, so a level 0 entry sends a reward of zero
                // gems and changes no flag.
                int count = 0;

                if (level == 1)
                {
                    count = CaculateRewareGemNum(type);
                    m_achievementState[i].isRewarded[level - 1] = true;
                }
                if (level == 2)
                {
                    count = CaculateRewareGemNum(type);
                    // With both tiers open, both are marked; otherwise only tier 2 is marked if it
                    // is open. With tier 1 open and tier 2 claimed, no flag changes.
                    if (m_achievementState[i].isRewarded[level - 2] == false && m_achievementState[i].isRewarded[level - 1] == false)
                    {
                        m_achievementState[i].isRewarded[level - 2] = true;
                        m_achievementState[i].isRewarded[level - 1] = true;
                    }
                    else if (m_achievementState[i].isRewarded[level - 1] == false)
                    {
                        m_achievementState[i].isRewarded[level - 1] = true;
                    }
                }

                if (level == 3)
                {
                    count = CaculateRewareGemNum(type);
                    // Marks the open run that ends at tier 3: all three tiers, tiers 2 and 3, or
                    // tier 3 alone; any other combination changes no flag.
                    if (m_achievementState[i].isRewarded[level - 1] == false && m_achievementState[i].isRewarded[level - 2] == false && m_achievementState[i].isRewarded[level - 3] == false)
                    {
                        m_achievementState[i].isRewarded[level - 1] = true;
                        m_achievementState[i].isRewarded[level - 2] = true;
                        m_achievementState[i].isRewarded[level - 3] = true;
                    }
                    else if (m_achievementState[i].isRewarded[level - 1] == false && m_achievementState[i].isRewarded[level - 2] == false)
                    {
                        m_achievementState[i].isRewarded[level - 2] = true;
                        m_achievementState[i].isRewarded[level - 1] = true;
                    }
                    else if (m_achievementState[i].isRewarded[level - 1] == false)
                    {
                        m_achievementState[i].isRewarded[level - 1] = true;
                    }
                }
                RewardVO rewardGemVO = new RewardVO();

                rewardGemVO.m_rewardType = RewardVO.TYPE_GEM;
                rewardGemVO.m_count = count;

                // The reward goes out as a one-element RewardVO array with the type name
                // Achievement. A second notification carries an AchievementFetchReward event whose
                // body is type_count, such as 3_9 for type 3 and nine gems.
                SendNotification("07-02", new RewardVO[] { rewardGemVO }, "Achievement");
                SendNotification("17-01", new EventsInfo("AchievementFetchReward", type.ToString() + "_" + count.ToString()));
                // Returns after the first matching entry, so a type with duplicate entries is
                // rewarded once per call.
                return;
            }
        }
    }

    /// <summary>
    /// Claims a single tier, the lowest unclaimed one, whatever the level. The gem count comes from
    /// CaculateRewareGemNumL, which repeats this scan and must run before the flag is set.
    /// </summary>
    public void GetRewardL(int type)
    {
        for (int i = 0; i < m_achievementState.Count; ++i)
        {
            if (m_achievementState[i].m_missionType.m_value == type)
            {
                int level = m_achievementState[i].level;

                for (int j = 0; j < m_achievementState[i].isRewarded.Length; j++)
                {
                    if (m_achievementState[i].isRewarded[j] == false)
                    {
                        // The index j, not the stored level, now chooses the flag set below.
                        level = j;
                        break;
                    }
                }

                int count = 0;
                count = CaculateRewareGemNumL(type);
                m_achievementState[i].isRewarded[level] = true;

                RewardVO rewardGemVO = new RewardVO();

                rewardGemVO.m_rewardType = RewardVO.TYPE_GEM;
                rewardGemVO.m_count = count;

                SendNotification("07-02", new RewardVO[] { rewardGemVO }, "Achievement");
                SendNotification("17-01", new EventsInfo("AchievementFetchReward", type.ToString() + "_" + count.ToString()));
                return;
            }
        }
    }

    /// <summary>
    /// Adds num to the counter, then tries up to three tier-ups, each checked against the new
    /// level's threshold, so one large gain can climb several tiers. Example: thresholds {10, 50,
    /// 100}, level 0, counter 0 and num 120 reach level 3 after three passes, each sending its own
    /// 24-01 notification.
    /// </summary>
    public void ProcessAchievement(string id, int num)
    {
        // Fetched up front because each tier-up sets m_newAchievement on the shared save data;
        // nothing here writes the save to storage.
        SaveDataProxy saveDataProxy = Facade.RetrieveProxy("proxy_save_data") as SaveDataProxy;
        AddAchievementStatusCountNum(id, num);

        // Three passes match the three tiers; once CheckIfCanGetAchievement returns false, the
        // remaining passes do nothing.
        for (int i = 0; i < 3; ++i)
        {
            if (CheckIfCanGetAchievement(id))
            {
                AddAchievementStatusLevel(id);
                SendNotification("24-01", GetAchievementType(id));
                saveDataProxy.m_allSavedata.m_newAchievement = true;
            }
        }
    }

    /// <summary>
    /// Type-keyed version that also unlocks the platform achievement for each tier reached.
    /// </summary>
    public void ProcessAchievement(int achievementType, int num)
    {
        SaveDataProxy saveDataProxy = Facade.RetrieveProxy("proxy_save_data") as SaveDataProxy; 
        AddAchievementStatusCountNum(achievementType, num);

        for (int i = 0; i < 3; ++i)
        {
            if (CheckIfCanGetAchievement(achievementType))
            {
                AddAchievementStatusLevel(achievementType);
                SendNotification("24-01", achievementType);
                saveDataProxy.m_allSavedata.m_newAchievement = true;
                // The level is read after the increment; the tier just reached is index level - 1.
                int level = GetAchievementStatusLevel(achievementType);
                // With the mapping in GetPlayServiceAchievementId, tiers 1, 2 and 3 read
                // m_googleplayID at indices 0, 1 and 2; an empty id skips the unlock.
                string id = GetPlayServiceAchievementId(achievementType, level - 1);
                if (string.IsNullOrEmpty(id) == false)
                {
                    GameServiceMgr.Instance.UnlockAchievement(id);
                }
            }
        }
    }

    /// <summary>
    /// Platform id for the given level: levels 0, 1 and 2 read indices 0, 1 and 2, and level 3 is
    /// clamped to index 2. Any other level or an unknown id gives an empty string.
    /// </summary>
    public string GetAchievementIdOfGC(string id, int level)
    {
        for (int i = 0; i < m_achievementSettings.Count; ++i)
        {
            if (m_achievementSettings[i].m_id == id)
            {
                if (level == 0)
                {
                    return m_achievementSettings[i].m_gamecenterID[0];
                }
                else if (level > 0 && level < 3)
                {
                    return m_achievementSettings[i].m_gamecenterID[level];
                }
                else if (level == 3)
                {
                    return m_achievementSettings[i].m_gamecenterID[level - 1];
                }
                else
                {
                    return "";
                } 
            }
        }
        return "";
    }

    /// <summary>
    /// Type-keyed twin with the same level-to-index rule.
    /// </summary>
    public string GetAchievementIdOfGC(int achievementType, int level)
    {
        for (int i = 0; i < m_achievementSettings.Count; ++i)
        {
            if (m_achievementSettings[i].m_missionType.m_value == achievementType)
            {
                if (level == 0)
                {
                    return m_achievementSettings[i].m_gamecenterID[0];
                }
                else if (level > 0 && level < 3)
                {
                    return m_achievementSettings[i].m_gamecenterID[level];
                }
                else if (level == 3)
                {
                    return m_achievementSettings[i].m_gamecenterID[level - 1];
                }
                else
                {
                    return "";
                }
            }
        }
        return "";
    }

    /// <summary>
    /// Walks the definitions rather than the status list, so a type with no status entry counts as
    /// having nothing to claim; returns true at the first claimable type.
    /// </summary>
    public bool CheckIfCanGetGem()
    {
        for (int i = 0; i < AchievementSettings.Count; ++i)
        {
            if ( CheckIfCanGetReward(AchievementSettings[i].m_missionType.m_value) )
            {
                return true;
            }
        }
        return false;
    }


    /// <summary>
    /// Builds one zeroed entry per definition only when the status list is missing or empty. A
    /// non-empty list is left as it is, so definitions added later get no entry here.
    /// </summary>
    public void InitAchievementStatus()
    {
        if (m_achievementState == null || m_achievementState.Count == 0)
        {
            // A null list means nothing came from the save, so a new list is made and handed to
            // the save data as well; without that, the new entries would never reach the saved
            // state.
            if (m_achievementState == null)
            {
                m_achievementState = new List<AchievementVO>();
                SaveDataProxy saveDataProxy = Facade.RetrieveProxy("proxy_save_data") as SaveDataProxy;
                saveDataProxy.m_allSavedata.m_achievementStatus = m_achievementState;
            }
            for (int i = 0; i < m_achievementSettings.Count; ++i)
            {
                AchievementVO achievementVO = new AchievementVO();
                achievementVO.countNum = 0;
                achievementVO.level = 0;
                achievementVO.m_id = m_achievementSettings[i].m_id;
                // Copying the mission type from the definition keeps the type lookups on both
                // lists in step.
                achievementVO.m_missionType = m_achievementSettings[i].m_missionType;
                m_achievementState.Add(achievementVO);
            }
        }
    }

    /// <summary>
    /// Rebuilds type 9 progress from the number of unlocked story nodes: the level and counter are
    /// zeroed and ProcessAchievement replays the whole count. Claim flags are not reset, and each
    /// tier reached again re-sends its 24-01 notification and platform unlock.
    /// </summary>
    public void FixStroyNodeAchievement()
    {
        TimelineProxy timelineProxy = Facade.RetrieveProxy("proxy_timeline") as TimelineProxy;
        for (int i = 0; i < m_achievementState.Count; ++i)
        {
            if(m_achievementState[i].m_missionType.m_value == 9)
            {
                m_achievementState[i].level = 0;
                m_achievementState[i].countNum = 0;

                int rightCount = timelineProxy.UNLOCKED_STORY_NODE.Count;
                ProcessAchievement(9, rightCount);
            }
        }
    }

    /// <summary>
    /// Raises the counters for types 4, 5, 6, 9, 10, 11 and 12 to values taken from other proxies,
    /// passing only a positive difference to ProcessAchievement, so counters never go down here.
    /// Ends with the one call to Save in this class.
    /// </summary>
    public void CheckAchievementData()
    {
        DoctorProxy doctorProxy = Facade.RetrieveProxy("proxy_doctor") as DoctorProxy;
        TimelineProxy timelineProxy = Facade.RetrieveProxy("proxy_timeline") as TimelineProxy;
        SickroomProxy sickroomProxy = Facade.RetrieveProxy("proxy_sickroom") as SickroomProxy;
        SaveDataProxy saveDataProxy = Facade.RetrieveProxy("proxy_save_data") as SaveDataProxy;

        for (int i = 0; i < m_achievementState.Count; ++i)
        {
            int num = 0;
            if (m_achievementState[i].m_missionType.m_value == 4)
            {
                // Example: 7 hired doctors against a counter of 5 passes 2, which leaves the
                // counter at 7 and re-checks the tiers.
                num = doctorProxy.HIRED_DOCTORS.Count;
                if (num > m_achievementState[i].countNum)
                {
                    ProcessAchievement(4, num - m_achievementState[i].countNum);
                }
            }
            else if (m_achievementState[i].m_missionType.m_value == 5)
            {
                num = doctorProxy.ORANGE_DOCTORS_COUNT;
                if (num > m_achievementState[i].countNum)
                {
                    ProcessAchievement(5, num - m_achievementState[i].countNum);
                }
            }
            else if (m_achievementState[i].m_missionType.m_value == 6)
            {
                num = doctorProxy.PURPLE_DOCTORS_COUNT;
                if (num > m_achievementState[i].countNum)
                {
                    ProcessAchievement(6, num - m_achievementState[i].countNum);
                }
            }
            else if (m_achievementState[i].m_missionType.m_value == 9)
            {
                num = timelineProxy.UNLOCKED_STORY_NODE.Count;
                if (num > m_achievementState[i].countNum)
                {
                    ProcessAchievement(9, num - m_achievementState[i].countNum);
                }
            }
            else if (m_achievementState[i].m_missionType.m_value == 10)
            {
                num = 0;
                // Type 10 counts the sickrooms where a VIP was found.
                for (int j = 0; j < sickroomProxy.SICKROOM_STATUS_LIST.Count; ++j)
                {
                    if (sickroomProxy.SICKROOM_STATUS_LIST[j].m_foundVIP == true)
                    {
                        ++num;
                    }
                }

                if (num > m_achievementState[i].countNum)
                {
                    ProcessAchievement(10, num - m_achievementState[i].countNum);
                }
            }
            else if (m_achievementState[i].m_missionType.m_value == 11)
            {
                num = 0;
                // Type 11 counts the sickrooms whose m_status is not 0.
                foreach ( SickroomStatusVO status in sickroomProxy.SICKROOM_STATUS_LIST)
                {
                    if(status.m_status!=0)
                    {
                        ++num;
                    }
                }

                if (num > m_achievementState[i].countNum)
                {
                    ProcessAchievement(11, num - m_achievementState[i].countNum);
                }
            }
            else if (m_achievementState[i].m_missionType.m_value == 12)
            {
                num = 0;
                // Type 12 needs both a non-zero status and a star rating of 3 from
                // GetSickroomStar.
                for (int j = 0; j < sickroomProxy.SICKROOM_STATUS_LIST.Count; ++j)
                {
                    if (sickroomProxy.SICKROOM_STATUS_LIST[j].m_status != 0 && sickroomProxy.GetSickroomStar(sickroomProxy.SICKROOM_STATUS_LIST[j].m_id) == 3)
                    {
                        ++num;
                    }
                }

                if (num > m_achievementState[i].countNum)
                {
                    ProcessAchievement(12, num - m_achievementState[i].countNum);
                }
            }
        }
        // Saved once after the loop, so all tier-ups and the m_newAchievement flag are written
        // together.
        saveDataProxy.Save();
    }

    /// <summary>
    /// Recomputes every level from scratch: each entry is zeroed and then replayed through
    /// ProcessAchievement with its source value, so levels follow the current thresholds. Claim
    /// flags stay as they are, and nothing is saved here.
    /// </summary>
    public void CheckOldAchievement()
    {
        ProfileProxy profileProxy = Facade.RetrieveProxy("proxy_profile") as ProfileProxy;
        DoctorProxy doctorProxy = Facade.RetrieveProxy("proxy_doctor") as DoctorProxy;
        TimelineProxy timelineProxy = Facade.RetrieveProxy("proxy_timeline") as TimelineProxy;
        SickroomProxy sickroomProxy = Facade.RetrieveProxy("proxy_sickroom") as SickroomProxy;

        for (int i = 0; i < m_achievementState.Count; ++i)
        {
            int num = 0;
            if (m_achievementState[i].m_missionType.m_value == 0)
            {
                m_achievementState[i].level = 0;
                m_achievementState[i].countNum = 0;

                // The coin and research point values are cast to int before being used as
                // counters.
                num = (int)profileProxy.PROFILE_VO.m_coin;
                ProcessAchievement(0, num);
            }
            else if (m_achievementState[i].m_missionType.m_value == 1)
            {
                m_achievementState[i].level = 0;
                m_achievementState[i].countNum = 0;

                num = (int)profileProxy.PROFILE_VO.m_researchPoint;
                ProcessAchievement(1, num);
            }
            else if (m_achievementState[i].m_missionType.m_value == 4)
            {
                m_achievementState[i].level = 0;
                m_achievementState[i].countNum = 0;

                num = doctorProxy.HIRED_DOCTORS.Count;
                ProcessAchievement(4, num);
            }
            else if (m_achievementState[i].m_missionType.m_value == 5)
            {
                m_achievementState[i].level = 0;
                m_achievementState[i].countNum = 0;

                num = doctorProxy.ORANGE_DOCTORS_COUNT;
                ProcessAchievement(5, num);
            }
            else if (m_achievementState[i].m_missionType.m_value == 6)
            {
                m_achievementState[i].level = 0;
                m_achievementState[i].countNum = 0;

                num = doctorProxy.PURPLE_DOCTORS_COUNT;
                ProcessAchievement(6, num);
            }
            else if (m_achievementState[i].m_missionType.m_value == 9)
            {
                m_achievementState[i].level = 0;
                m_achievementState[i].countNum = 0;

                num = timelineProxy.UNLOCKED_STORY_NODE.Count;
                ProcessAchievement(9, num);
            }
            else if (m_achievementState[i].m_missionType.m_value == 10)
            {
                m_achievementState[i].level = 0;
                m_achievementState[i].countNum = 0;

                num = 0;
                foreach( SickroomStatusVO status in sickroomProxy.SICKROOM_STATUS_LIST)
                {
                    if(status.m_foundVIP == true)
                    {
                        ++num;
                    }
                }

                ProcessAchievement(10, num);
            }
            else if (m_achievementState[i].m_missionType.m_value == 11)
            {
                m_achievementState[i].level = 0;
                m_achievementState[i].countNum = 0;

                num = 0;
                foreach (SickroomStatusVO status in sickroomProxy.SICKROOM_STATUS_LIST)
                {
                    if (status.m_status != 0 )
                    {
                        ++num;
                    }
                }
                ProcessAchievement(11, num);
            }
            else if(m_achievementState[i].m_missionType.m_value == 12)
            {
                m_achievementState[i].level = 0;
                m_achievementState[i].countNum = 0;
                num = 0;
                foreach(SickroomStatusVO status in sickroomProxy.SICKROOM_STATUS_LIST)
                {
                    if(status.m_status!=0 && sickroomProxy.GetSickroomStar(status.m_id)==3)
                    {
                        ++num;
                    }
                }
                ProcessAchievement(12, num);
            }
            else if (m_achievementState[i].m_missionType.m_value == 15)
            {
                // Type 15 keeps its level and counter untouched.
                continue;
            }
            else
            {
                // The counter is read before it is zeroed; swapping these lines would replay 0 and
                // drop all progress for that type.
                num = m_achievementState[i].countNum;
                m_achievementState[i].level = 0;
                m_achievementState[i].countNum = 0;

                // Replays the entry's own former counter; ProcessAchievement matches by type, so
                // every entry sharing the type receives the amount.
                ProcessAchievement(m_achievementState[i].m_missionType.m_value, num);
            }
        }
    }

    /// <summary>
    /// Calls the reporter for tier indices 0, 1 and 2 of every status entry.
    /// </summary>
    public void SyncAchievementsToGC()
    {
        for (int i = 0; i < m_achievementState.Count; ++i)
        {
            for (int j = 0; j < 3; ++j)
            {
                ReportAchievementPecentToGC(m_achievementState[i].m_missionType.m_value, j);
            }
        }
    }

    public void ReportAchievementPecentToGC(int achievementType ,  int level)
    {
    }

    /// <summary>
    /// Same level-to-index rule as GetAchievementIdOfGC, applied to m_googleplayID; the initial
    /// empty string is what an unknown type returns.
    /// </summary>
    public string GetPlayServiceAchievementId(int achievementType, int level)
    {
        string id = "";
        for (int i = 0; i < m_achievementSettings.Count; ++i)
        {
            if (m_achievementSettings[i].m_missionType.m_value == achievementType)
            {
                if (level == 0)
                {
                    return m_achievementSettings[i].m_googleplayID[0];
                }
                else if (level > 0 && level < 3)
                {
                    return m_achievementSettings[i].m_googleplayID[level];
                }
                else if (level == 3)
                {
                    return m_achievementSettings[i].m_googleplayID[level - 1];
                }
                else
                {
                    return "";
                }
            }
        }
        return id;
    }
}
