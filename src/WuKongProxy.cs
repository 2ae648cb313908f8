/*
 * Schedules appearances of a timed event and picks its spot and red-packet reward. The next
 * appearance time is stored in the profile save and compared with the profile's current time. A
 * negative time makes Refresh schedule an immediate appearance. Spots come from AddSpot;
 * GetRandomSpot marks the chosen one as in use, and RestartWuKong frees it.
 */
using UnityEngine;
using PureMVC.Patterns;
using System.Collections.Generic;

public class WuKongProxy : Proxy
{
    protected ProfileVO m_profileVO;
    protected List<RedPacketVO> m_redpackData;
    protected List<WaittingArea> m_appearSpot;
    /// <summary>
    /// The last spot given out by GetRandomSpot; it is the one RestartWuKong frees.
    /// </summary>
    protected WaittingArea m_area;

    public WuKongProxy() : base("proxy_wukong")
    {
        m_appearSpot = new List<WaittingArea>();
    }

    public override void OnRegister()
    {
    }

    public void SetData(List<RedPacketVO> data)
    {
        m_redpackData = data;
    }

    public void LoadSaveData(AllSaveData saveData)
    {
        m_profileVO = saveData.m_profileVO;
    }

    public void AddSpot(WaittingArea wa)
    {
        m_appearSpot.Add(wa);
    }

    public void Refresh()
    {
        // A negative appearance time counts as unset and is replaced by the current time.
        if (m_profileVO.m_wukongAppearTime < 0)
        {
            RestartWuKong(true);
        }
    }

    public RewardVO GetRandomRedpack()
    {
        List<int> weights = new List<int>();
        foreach (RedPacketVO red in m_redpackData)
        {
            weights.Add(red.m_weight);
        }
        // Weights are collected in list order, so the returned index points back to the same red
        // packet.
        int index = GameUtils.GetRandomIndexByWeights(weights);
        return m_redpackData[index].m_reward;
    }
    
    /// <summary>
    /// 过了conftime, 开启游戏
    /// </summary>
    public bool IsWuKongAppear()
    {
        var proxy = (Facade.RetrieveProxy("proxy_remote_config") as RemoteConfigProxy);
        // With the remote "WuKong" switch off (the default is false), the event never appears.
        if (!proxy.IsEnable("WuKong", false))
        {
            return false;
        }
        return m_profileVO.m_wukongAppearTime <= m_profileVO.m_time;
    }

    /// <summary>
    /// 开启WuKong
    /// </summary>
    public void RestartWuKong(bool instant = false)
    {
        if (instant)
        {
            m_profileVO.m_wukongAppearTime = m_profileVO.m_time;
        }
        else
        {
            // Unity's integer Random.Range excludes its upper bound, so 900 to 1799 is added to
            // the profile time.
            m_profileVO.m_wukongAppearTime = m_profileVO.m_time + Random.Range(900, 1800);
        }

        if (m_area != null)
        {
            m_area._inUse = false;
        }
    }

    public void GetRandomSpot(out int x, out int y)
    {
        // The chosen spot replaces m_area, so only the most recent spot is freed later.
        int index = GameUtils.GetRandomIdleWaittingArea(m_appearSpot);
        m_area = m_appearSpot[index];
        m_area._inUse = true;
        x = m_area._x;
        y = m_area._y;
    }
}
