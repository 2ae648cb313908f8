/*
 * Holds serializable counters for real-name play time, guest play time and purchase amount, each
 * paired with the tick stamp of its last reset. Each Update method adds to its total, or, when
 * cleanOld is set, first zeroes it and stores the new tick, so the caller decides when a period
 * rolls over.
 */
using System;
using UnityEngine;

[Serializable]
public class AntiAddictionVO: IAntiAddictionSaver
{
    public bool m_authed;   // 是否实名验证

    public string m_name;   // 姓名

    public string m_id; // 身份证

    public float m_playTime;    // 游玩时间(秒)

    public Int64 m_playDateTime;    // 游玩时间刷新时间

    public float m_guestPlayTime;   // 游客游玩时间(秒)

    public Int64 m_guestPlayDateTime;   // 游客游玩刷新时间

    public float m_iapCount;   // 充值金额

    public Int64 m_iapDateTime;    // 充值刷新时间

    /// <summary>
    /// Stamps start at tick 0, so the DateTime getters return DateTime.MinValue until the first
    /// reset.
    /// </summary>
    public AntiAddictionVO()
    {
        m_authed = false;
        m_playTime = 0;
        m_guestPlayTime = 0;
        m_playDateTime = 0;
        m_guestPlayDateTime = 0;
        m_iapCount = 0;
        m_iapDateTime = 0;
    }

    public float GetPlayTime()
    {
        return m_playTime;
    }

    public float GetGuestPlayTime()
    {
        return m_guestPlayTime;
    }

    /// <summary>
    /// The reset runs before the add: cleanOld with time 5 leaves 5, not the old total plus 5.
    /// </summary>
    public void UpdatePlayTime(float time, bool cleanOld, Int64 newDateTimeTick)
    {
        if (cleanOld)
        {
            m_playTime = 0;
            m_playDateTime = newDateTimeTick;
        }
        m_playTime += time;
    }

    public DateTime GetPlayDateTime()
    {
        // The stored value is read as DateTime ticks.
        return new DateTime(m_playDateTime);
    }

    public DateTime GetGuestPlayDateTime()
    {
        return new DateTime(m_guestPlayDateTime);
    }

    public void UpdateGuestPlayTime(float time, bool cleanOld, Int64 newDateTimeTick)
    {
        if (cleanOld)
        {
            m_guestPlayTime = 0;
            m_guestPlayDateTime = newDateTimeTick;
        }
        m_guestPlayTime += time;
    }

    public float GetIAPCount()
    {
        return m_iapCount;
    }

    public DateTime GetIAPDateTime()
    {
        return new DateTime(m_iapDateTime);
    }

    /// <summary>
    /// This follows the same reset-then-add rule as the play time methods.
    /// </summary>
    public void UpdateIAPCount(float count, bool cleanOld, Int64 newDateTimeTick)
    {
        if (cleanOld)
        {
            m_iapCount = 0;
            m_iapDateTime = newDateTimeTick;
        }
        m_iapCount += count;
    }
}
