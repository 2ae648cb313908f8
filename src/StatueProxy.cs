/*
 * Keeps per-statue build progress (built flag, unlocked flag and level) in the save data and finds
 * each statue's current and next rows in the raw statue table. SetData must run before
 * LoadSaveData, because LoadSaveData pads the saved lists to the length of the one-row-per-statue
 * list that SetData builds. Every lookup first walks that list to find the statue's position i,
 * then reads index i of the saved lists, so the list order and the saved lists must stay aligned.
 * Rows for a given level are then found by scanning the raw table for a matching avatar and level.
 */
using System;
using System.Collections.Generic;
using PureMVC.Patterns;
using PureMVC.Interfaces;
using UnityEngine;
using LeanCloud;

public class StatueProxy : Proxy
{
    // 所有的雕像数据，排列顺序是回合Avatar, Level制定的
    List<StatueItemVO> m_rawStauteLis;
    public List<StatueItemVO> m_StatueLis;
    List<StatueItemVO> m_PedestalLis;
    List<PlantsVO> m_PlantsLis;

    private int m_numStatue;
    private EastStatuesBuildVO m_StatuesBuildData;

    protected AllSaveData m_allSaveData;

    public StatueProxy() : base("proxy_statue")
    {
    }
    public void LoadSaveData(AllSaveData allSaveData)
    {
        m_allSaveData = allSaveData;
        if (allSaveData.m_eastStatuesBuildVO == null)
        {
            allSaveData.m_eastStatuesBuildVO = new EastStatuesBuildVO();
        }
        m_StatuesBuildData = allSaveData.m_eastStatuesBuildVO;
        // Only pads the lists. Statues added to the table since the save get a not-built,
        // unlocked, level 0 entry, and existing entries are left untouched.
        if (m_StatuesBuildData.m_listStatueUnlocked.Count < m_StatueLis.Count)
        {
            for (int i = m_StatuesBuildData.m_listStatueUnlocked.Count; i < m_StatueLis.Count; i++)
            {
                m_StatuesBuildData.m_listStatueBuilded.Add(false);
                m_StatuesBuildData.m_listStatueUnlocked.Add(true);
                m_StatuesBuildData.m_listStatueLevel.Add(0);
            }
        }
    }

    public void SetData(List<StatueItemVO> _statue, List<StatueItemVO> _pedestal, List<PlantsVO> _plants)
    {
        m_rawStauteLis = _statue;
        m_PedestalLis = _pedestal;
        m_PlantsLis = _plants;

        m_StatueLis = new List<StatueItemVO>();
        string avatar = "";
        // Keeps the first raw row of each run of equal avatars. With rows ordered by avatar then
        // level (A1, A2, B1), the list becomes A1, B1. If rows of one avatar were not adjacent,
        // that statue would appear twice.
        for (int i = 0; i < m_rawStauteLis.Count; i++)
        {
            if (m_rawStauteLis[i].m_StatueAvatar != avatar)
            {
                avatar = m_rawStauteLis[i].m_StatueAvatar;
                m_StatueLis.Add(m_rawStauteLis[i]);
            }
        }
    }

    public StatueItemVO GetCurStatueItemVOByID(string statueID)
    {
        for (int i = 0; i < m_StatueLis.Count; i++)
        {
            if (m_StatueLis[i].m_StatueAvatar == statueID)
            {
                int iLevel = m_StatuesBuildData.m_listStatueLevel[i];
                // Level 0 means not yet built, so the level 1 row is returned instead.
                if (iLevel == 0)
                    iLevel = 1;
                for (int q = 0; q < m_rawStauteLis.Count; q++)
                {
                    StatueItemVO item = m_rawStauteLis[q];
                    if (item.m_StatueAvatar == statueID && item.m_Level == iLevel)
                    {
                        return item;
                    }
                }
            }
        }
        return null;
    }
    public StatueItemVO GetNextStatueItemVOByID(string statueID)
    {
        for (int i = 0; i < m_StatueLis.Count; i++)
        {
            if (m_StatueLis[i].m_StatueAvatar == statueID)
            {
                int iLevel = m_StatuesBuildData.m_listStatueLevel[i];
                // At max level the current row is returned instead of a missing one. For example,
                // with max 3, level 1 gives the level 2 row and level 3 gives the level 3 row.
                if (iLevel == m_StatueLis[i].m_MaxLevel)
                    iLevel = m_StatueLis[i].m_MaxLevel - 1;
                for (int q = 0; q < m_rawStauteLis.Count; q++)
                {
                    StatueItemVO item = m_rawStauteLis[q];
                    if (item.m_StatueAvatar == statueID && item.m_Level == iLevel + 1)
                    {
                        return item;
                    }
                }
            }
        }
        return null;
    }
    public bool IsStatueBuildUnlocked(string statueID)
    {
        for (int i = 0; i < m_StatueLis.Count; i++)
        {
            if (m_StatueLis[i].m_StatueAvatar == statueID)
            {
                return m_StatuesBuildData.m_listStatueUnlocked[i];
            }
        }
        // Unknown IDs count as unlocked.
        return true;
    }

    public int GetStatueLevel(string statueID)
    {
        for (int i = 0; i < m_StatueLis.Count; i++)
        {
            if (m_StatueLis[i].m_StatueAvatar == statueID)
            {
                return m_StatuesBuildData.m_listStatueLevel[i];
            }
        }
        return -1;
    }

    public Color GetStatueColor(string statueID)
    {
        // Unbuilt statues and unknown IDs (level -1) are drawn black.
        if (GetStatueLevel(statueID) <= 0)
        {
            return Color.black;
        }
        StatueItemVO item = GetCurStatueItemVOByID(statueID);
        Color itemColor = Color.white;
        if (item != null)
        {
            // Only the first three entries of m_StatueColor are used, each cast to a byte, with
            // alpha fixed at 255. White is kept when no row matches the level.
            itemColor = new Color32((byte)item.m_StatueColor[0], (byte)item.m_StatueColor[1], (byte)item.m_StatueColor[2], 255);
        }
        return itemColor;
    }

    public bool UpgradeStatue(string statueID)
    {
        for (int i = 0; i < m_StatueLis.Count; i++)
        {
            if (m_StatueLis[i].m_StatueAvatar == statueID)
            {
                // Writes straight into the save data's level list. Returns false at max level or
                // for an unknown ID.
                if (m_StatuesBuildData.m_listStatueLevel[i] >= m_StatueLis[i].m_MaxLevel)
                {
                    return false;
                }
                m_StatuesBuildData.m_listStatueLevel[i]++;
                return true;
            }
        }
        return false;
    }
}
