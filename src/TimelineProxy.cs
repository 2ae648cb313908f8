/*
 * Tracks story progress: which story nodes are unlocked, which are still flagged as new, and which
 * timeline rewards have been collected. SetStoryNodeData indexes the configured nodes and
 * timelines by ID. LoadSaveData binds the three progress lists of the save data and mirrors each
 * one into a hash set for quick membership tests. Every mutator updates a list and its set
 * together so the two stay equal. The node-pool properties filter configured nodes against these
 * sets and against sickroom state, while unlocking and collecting send notifications and grant
 * gems.
 */
using System;
using System.Collections.Generic;
using PureMVC.Patterns;
using PureMVC.Interfaces;
using PureMVC.Core;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TimelineProxy : Proxy
{
    public new const string NAME = "proxy_timeline";
    protected List<StoryNodeVO> m_storyNodeList;
    protected List<StoryTimeLineVO> m_storyTimelineList;

    protected List<string> m_unlockedStoryNode;
    protected List<string> m_newStoryNode;
    protected List<string> m_fetchedTimeline;
    protected AllSaveData m_allSaveData;

    protected Dictionary<string, StoryNodeVO> m_storyNodeDic;
    protected Dictionary<string, StoryTimeLineVO> m_storyTimelineDic;

    protected HashSet<string> m_unlockedStoryNodeSet;
    protected HashSet<string> m_newStoryNodeSet;
    protected HashSet<string> m_fetchedTimelineSet;

    private const string BeggerID = "0";

    public TimelineProxy() : base("proxy_timeline")
    {
    }
    public void SetStoryNodeData(List<StoryNodeVO> storyNodes, List<StoryTimeLineVO> storyTimeline)
    {
        m_storyNodeList = storyNodes;
        m_storyTimelineList = storyTimeline;
        m_storyNodeDic = new Dictionary<string, StoryNodeVO>();
        m_storyTimelineDic = new Dictionary<string, StoryTimeLineVO>();
        // Dictionary.Add throws on a repeated ID, so node IDs and timeline IDs must each be
        // unique.
        for (int i = 0; i < m_storyNodeList.Count; i++)
        {
            m_storyNodeDic.Add(m_storyNodeList[i].m_id, m_storyNodeList[i]);
        }
        for (int i = 0; i < m_storyTimelineList.Count; i++)
        {
            m_storyTimelineDic.Add(m_storyTimelineList[i].m_id, m_storyTimelineList[i]);
        }
    }

    public void LoadSaveData(AllSaveData saveData)
    {
        m_allSaveData = saveData;

        // Missing lists are created on the save data itself, so later additions are saved with it.
        if (saveData.m_unlockedStoryNode == null)
        {
            saveData.m_unlockedStoryNode = new List<string>();
        }
            
        if (saveData.m_newStoryNode == null)
        {
            saveData.m_newStoryNode = new List<string>();
        }

        if (saveData.m_fetchedTimeline == null)
        {
            saveData.m_fetchedTimeline = new List<string>();
        }

        m_unlockedStoryNode = saveData.m_unlockedStoryNode;
        m_newStoryNode = saveData.m_newStoryNode;
        m_fetchedTimeline = saveData.m_fetchedTimeline;

        m_unlockedStoryNodeSet = new HashSet<string>();
        m_newStoryNodeSet = new HashSet<string>();
        m_fetchedTimelineSet = new HashSet<string>();

        foreach (string id in m_unlockedStoryNode)
        {
            m_unlockedStoryNodeSet.Add(id);
        }

        foreach (string id in m_newStoryNode)
        {
            m_newStoryNodeSet.Add(id);
        }

        for(int i = 0; i < m_fetchedTimeline.Count; i++)
        {
            m_fetchedTimelineSet.Add(m_fetchedTimeline[i]);
        }

    }

    public void UnlockTimeline()
    {
        m_allSaveData.m_profileVO.m_timelineAvailable = true;
    }

    /// <summary>
    /// Reads the profile flag set by UnlockTimeline, so LoadSaveData must have run first.
    /// </summary>
    public bool IS_TIMELINE_AVAILABLE {  get {
            return m_allSaveData.m_profileVO.m_timelineAvailable;
        } }

    public List<string> UNLOCKED_STORY_NODE {  get { return m_unlockedStoryNode; } }

    public List<StoryTimeLineVO> STORY_TIME_LINES { get { return m_storyTimelineList; } }

    public List<StoryNodeVO> AVAILABLE_STORY_NODE {
        get {
            
            // Builds a fresh list on each read: every configured node not yet unlocked, in
            // configuration order.
            List<StoryNodeVO> storyNode = new List<StoryNodeVO>();

            for(int i = 0; i < m_storyNodeList.Count; i++)
            {
                StoryNodeVO node = m_storyNodeList[i];
                if (!m_unlockedStoryNodeSet.Contains(node.m_id))
                {
                    storyNode.Add(node);
                }
            }
            return storyNode;
        }
    }
    public List<StoryNodeVO> AVAILABLE_BEGGAR_STORY_NODE {
        get {
            
            List<StoryNodeVO> storyNode = new List<StoryNodeVO>();

            for(int i = 0; i < m_storyNodeList.Count; i++)
            {
                StoryNodeVO node = m_storyNodeList[i];
                // Also requires the first precondition to point at ID "0", so every configured
                // node must have at least one precondition.
                if (!m_unlockedStoryNodeSet.Contains(node.m_id) && node.m_preConditions[0].m_conditionNodeID == BeggerID)
                {
                    storyNode.Add(node);
                }
            }
            return storyNode;
        }
    }

    // 取得当前掉落池
    public List<StoryNodeVO> CURRENT_DROPABLE_STORY_NODE {
        get {
            List<StoryNodeVO> ableStory = null;
            SickroomProxy m_sickroomProxy = Facade.RetrieveProxy("proxy_sickroom") as SickroomProxy;
            List<StoryNodeVO> storyNodelist = AVAILABLE_STORY_NODE;
                ableStory = new List<StoryNodeVO>();
                for (int i = 0; i < storyNodelist.Count; i++)
                {
                    StoryNodeVO node = storyNodelist[i];
                    bool IsAvailable = true;
                    // Every precondition must pass; one failure excludes the node, though later
                    // ones are still checked. StoryNode needs the named node unlocked, SickRoom
                    // needs that sickroom not Occupied, NodeConflict needs the named node still
                    // locked, TEST_RESULT always excludes, and other types are ignored. For
                    // example, preconditions [StoryNode A, NodeConflict B] let the node drop only
                    // after A is unlocked and while B is still locked.
                    foreach (StoryPreConditionVO preCondition in node.m_preConditions)
                    {
                        switch (preCondition.m_preConditionType)
                        {
                            case StoryNodeTypeAll.StoryNode:
                            {
                                if (!HasStoryUnlocked(preCondition.m_conditionNodeID)) IsAvailable = false;
                                break;
                            }
                            case StoryNodeTypeAll.SickRoom:
                            {
                                // Relies on the sickroom proxy being registered and returning a
                                // status for this ID.
                                SickroomStatusVO sick = m_sickroomProxy.GetSickroomStatusById(preCondition.m_conditionNodeID);
                                if (sick.m_status == SickroomStatus.Occupied) IsAvailable = false;
                                break;
                            }
                            case StoryNodeTypeAll.NodeConflict:
                            {
                                if (HasStoryUnlocked(preCondition.m_conditionNodeID)) IsAvailable = false;
                                break;
                            }
                            case StoryNodeTypeAll.TEST_RESULT:
                            {
                                IsAvailable = false;
                                break;
                            }
                            default:
                            {
                                break;
                            }
                        }
                    }

                    if (IsAvailable)
                    {
                        ableStory.Add(node);
                    }
                }
            return ableStory;
        }
    }


    public bool HasStoryUnlocked(string id)
    {
        return m_unlockedStoryNodeSet.Contains(id);
    }

    public bool HasTimelineFetched(string id)
    {
        return m_fetchedTimelineSet.Contains(id);
    }

    public void UnlockStoryNode(string id)
    {
        // Unlocking twice throws, so callers check HasStoryUnlocked first.
        if (m_unlockedStoryNodeSet.Contains(id))
        {
            throw new Exception("[TimelineProxy]: UnlockStoryNode, the story node already unlocked.");
        }
        m_unlockedStoryNode.Add(id);
        m_unlockedStoryNodeSet.Add(id);

        // A newly unlocked node is also flagged as new until CleanNewStoryNodeFlag or
        // CleanAllNewStoryNodeFlag clears it.
        m_newStoryNode.Add(id);
        m_newStoryNodeSet.Add(id);
        (Facade.RetrieveProxy("proxy_achievement") as AchievementProxy).CheckAchievementData();

        // Sent after achievements are rechecked. Both clearing methods send the same notification.
        SendNotification("10-14");
    }

    public void FetchTimelineReward(string id)
    {
        // IsTimelineCanBeFetch returns false for this ID once it is recorded here.
        m_fetchedTimeline.Add(id);
        m_fetchedTimelineSet.Add(id);

        RewardVO rewardVO = new RewardVO();
        // The gem amount comes from the timeline's configuration, which GetTimeLineById requires
        // to exist.
        rewardVO.m_count = GetTimeLineById(id).m_gemReward;
        rewardVO.m_rewardType = RewardVO.TYPE_GEM;
        SendNotification("07-02", new RewardVO[]{ rewardVO }, "Timeline");
        SendNotification("10-09", null, id);
    }

    public bool HasStoryNode(string id)
    {
        return m_storyNodeDic.ContainsKey(id);
    }

    public StoryNodeVO GetStoryNodeById(string id)
    {
        if (!m_storyNodeDic.ContainsKey(id))
        {
            // The error is only logged; the indexer below then throws KeyNotFoundException for the
            // missing ID.
            Debug.LogError("can not find node: " + id);
        }
        return m_storyNodeDic[id];
    }

    public StoryTimeLineVO GetTimeLineById(string id)
    {
        // Throws KeyNotFoundException for an unknown ID, and the fetch and visibility checks below
        // inherit this.
        return m_storyTimelineDic[id];
    }

    public bool HasNewStoryNode()
    {
        return (m_newStoryNodeSet.Count != 0);
    }

    public bool IsNewStoryNode(string node)
    {
        return m_newStoryNodeSet.Contains(node);
    }

    public void CleanNewStoryNodeFlag(string storyNodeId)
    {
        // List.Remove drops only the first occurrence of the ID. The notification is sent even
        // when the ID was not flagged.
        if (m_newStoryNode.Contains(storyNodeId))
        {
            m_newStoryNode.Remove(storyNodeId);
        }
        if (m_newStoryNodeSet.Contains(storyNodeId))
        {
            m_newStoryNodeSet.Remove(storyNodeId);
        }

        SendNotification("10-14");
    }

    public void CleanAllNewStoryNodeFlag()
    {
        m_newStoryNode.Clear();
        m_newStoryNodeSet.Clear();

        SendNotification("10-14");
    }

    public bool IsTimelineCanBeFetch(string id)
    {
        if (HasTimelineFetched(id))
            return false;

        StoryTimeLineVO timelineVO = GetTimeLineById(id);

        // A timeline is fetchable only when not yet fetched and every linked node is unlocked. One
        // with no linked nodes is fetchable right away.
        for(int i = 0; i < timelineVO.m_linkedNodes.Length; i++)
        {
            if (!HasStoryUnlocked(timelineVO.m_linkedNodes[i]))
                return false;
        }

        return true;
    }

    public bool IsTimelineVisiable(string id)
    {
        StoryTimeLineVO timelineVO = GetTimeLineById(id);

        // A timeline is visible as soon as any one linked node is unlocked. With no linked nodes
        // it is never visible.
        for (int i = 0; i < timelineVO.m_linkedNodes.Length; i++)
        {
            if (HasStoryUnlocked(timelineVO.m_linkedNodes[i]))
                return true;
        }

        return false;
    }

    /// <summary>
    /// 是否解锁了下一个Age的入院信
    /// </summary>
    public bool IsNextAge()
    {         
        // Checks the unlocked list directly, not the set, for one fixed story node ID.
        return UNLOCKED_STORY_NODE.Contains("StoryItem95");
    }

}
