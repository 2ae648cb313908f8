/*
 * Decides when a medical trouble appears and tracks its cooldown, using the misdiagnosis counter
 * and timestamps in the player profile. CheckTroubleAppear rolls a chance keyed by the
 * misdiagnosis count; on success it stamps the current time and sets haveappear. cooldownCheck
 * reports whether that stamp lies within the last hour. GetRandomSpot reserves an area registered
 * through AddSpot, and RestartTrouble frees it and schedules the next appearance. LoadSaveData
 * must run first because it fetches the profile and the proxies used here.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using PureMVC.Patterns;
using PureMVC.Interfaces;
using UnityEngine;

public class TroubleProxy : Proxy
{
    protected List<WaittingArea> m_appearSpot;
    protected WaittingArea m_area;
    protected ProfileVO m_profileVO;
    protected RemoteConfigProxy m_pxRemoteConfig;
    protected MissionProxy m_pxMission;

    protected int misdiagnoseNum;
    
    public bool haveappear;

    public TroubleProxy() : base("proxy_trouble")
    {
        m_appearSpot = new List<WaittingArea>();
    }

    public void AddSpot(WaittingArea wa)
    {
        m_appearSpot.Add(wa);
    }

    public void LoadSaveData(AllSaveData saveData)
    {
        m_profileVO = saveData.m_profileVO;
        m_pxRemoteConfig = Facade.RetrieveProxy("proxy_remote_config") as RemoteConfigProxy;
        m_pxMission = Facade.RetrieveProxy("proxy_mission") as MissionProxy;
        haveappear = false;
    }

    /// <summary>
    /// 检查离上次的故障消失是否过了一个小时
    /// </summary>
    /// <returns></returns>
    public bool cooldownCheck(bool ischange = true)
    {
        double MEDICAL_TROUBLE_COOLDOWN = 3600;  // 1个小时
        // Before anything has appeared, returns true while under an hour has passed since the
        // stored time, and sets haveappear unless ischange is false. Once haveappear is set it
        // always returns false, sending "06-24" after the hour has passed.
        if (!haveappear)
        {
            if (m_profileVO.m_time - m_profileVO.m_troubleDisAppearTime <= MEDICAL_TROUBLE_COOLDOWN)
            {
                if (ischange)
                {
                    haveappear = true;
                }
                return true;
            }
            else
            {
                return false;
            }
        }

        if (m_profileVO.m_time - m_profileVO.m_troubleDisAppearTime > MEDICAL_TROUBLE_COOLDOWN)
        {
            SendNotification("06-24");
        }
        return false;
    }

    /// <summary>
    /// 太复杂的版计算是否出现故障
    /// </summary>
    public bool CheckTroubleAppear()
    {
        List<int> numlist = new List<int>();
        List<float> presentlist = new List<float>();
        bool haveExtraChange = m_pxMission.hasUnfinishedMissionOfType(MissionType.DiagnoseError);
        // Each comma-separated entry is a misdiagnosis count and a probability joined by "_". An
        // unfinished DiagnoseError mission doubles every probability, so 0.6 becomes 1.2 and
        // always passes the roll.
        string chance = m_pxRemoteConfig.GetRemoteText("MedicalTroubleProbability", "50_0,100_0,150_0,200_0,250_0,300_0,350_0,400_0,450_0,500_0");
        string[] chancelist = chance.StringSplit(",");
        foreach (string element in chancelist)
        {
            string[] time = element.StringSplit("_");
            numlist.Add(int.Parse(time[0]));
            
            float p = float.Parse(time[1], CultureInfo.InvariantCulture);
            if (haveExtraChange)
            {
                p *= 2; 
            }
            presentlist.Add(p);
        }
        int now_misdiagnoseNum = (int)m_profileVO.m_misdiagnoseNum;
        int index = numlist.IndexOf(now_misdiagnoseNum);
        // An exact count match rolls that entry's probability. A passing roll always resets the
        // counter, but the trouble only appears once m_troubleAppearTime has been reached.
        if (index != -1)
        {
            if (UnityEngine.Random.value <= presentlist[index])
            {
                if (m_profileVO.m_troubleAppearTime <= m_profileVO.m_time)
                {
                    m_profileVO.m_misdiagnoseNum = 0;
                    haveappear = true;
                    m_profileVO.m_troubleDisAppearTime = m_profileVO.m_time;
                    return true;
                }
                else
                {
                    m_profileVO.m_misdiagnoseNum = 0;
                    return false;
                }
                
            }
            else
            {
                return false;
            }
        }
        else
        {
            // Counts at or past the table's last entry roll its probability only at multiples of
            // 50. With the default table, 550 rolls, while 575 and 75 do not. A miss leaves the
            // counter unchanged.
            int i = numlist.Count - 1;
            if (m_profileVO.m_misdiagnoseNum >= numlist[i] && m_profileVO.m_misdiagnoseNum % 50 == 0)
            {
                if (UnityEngine.Random.value <= presentlist[i] && m_profileVO.m_troubleAppearTime <= m_profileVO.m_time)
                {
                    m_profileVO.m_misdiagnoseNum = 0;
                    haveappear = true;
                    m_profileVO.m_troubleDisAppearTime = m_profileVO.m_time;
                    return true;
                }
            }
        }
        
        return false;
    }

    public void GetRandomSpot(out int x, out int y)
    {
        // The chosen area is kept in m_area so RestartTrouble can release it.
        int index = GameUtils.GetRandomIdleWaittingArea(m_appearSpot);
        m_area = m_appearSpot[index];
        m_area._inUse = true;
        x = m_area._x;
        y = m_area._y;
    }

    public void RestartTrouble(bool immediately = false)
    {
        haveappear = false;
        // MinValue makes the elapsed time huge, so cooldownCheck returns false until a new
        // appearance stamps a time.
        m_profileVO.m_troubleDisAppearTime = double.MinValue;
        if (immediately)
        {
            m_profileVO.m_troubleAppearTime = m_profileVO.m_time;
        }
        else
        {
            // The delay comes from remote config, defaulting to 20 * 60 * 60 = 72000, and is added
            // to the current profile time.
            int time = m_pxRemoteConfig.GetNumParam1ToInt("MedicalTroubleCooldown", 20 * 60 * 60);
            m_profileVO.m_troubleAppearTime = m_profileVO.m_time + time;
        }
        if (m_area != null)
        {
            m_area._inUse = false;
        }
    }
}
