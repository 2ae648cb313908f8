/*
 * Holds the recruit types, the player's recruit progress and which doctors are still locked.
 * SetHireTypeData has to run before LoadSaveData, because LoadSaveData derives the locking set
 * from the list given there: all locked doctors minus those the save marks as unlocked. The
 * recruit status object belongs to the save data, so every change made here is persisted with it.
 * A hire type counts as unlocked if the player has unlocked it, if its unlock rule is Normal, or
 * if today is its weekday.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PureMVC.Patterns;

public class RecruitProxy : Proxy {
    public new const string NAME = "proxy_recruit";


    protected List<HireTypeVO> m_hireTypeList;

    protected RecruitStatusVO m_recruitStatusVO;

    protected Dictionary<string, HireTypeVO> m_hireTypeDic;

    protected HashSet<string> m_unlockedHireType;

    /// <summary>
    /// Ordered list of locked doctor ids from static data; UnlockDoctor addresses it with a 1-based
    /// index.
    /// </summary>
    protected List<string> m_lockDoctors;
    protected List<string> m_unlockedDoctors;
    /// <summary>
    /// Doctors still locked right now, which is m_lockDoctors minus m_unlockedDoctors, kept up to
    /// date by UnlockDoctor.
    /// </summary>
    protected HashSet<string> m_lockingDoctors;

    protected Dictionary<string, string> m_dicDoctorSystemHire;

    public RecruitProxy() : base("proxy_recruit")
    {
 
    }

    public void SetHireTypeData(List<HireTypeVO> hireTypeData, List<string> doctorLockedList) {
        m_hireTypeList = hireTypeData;

        m_hireTypeDic = new Dictionary<string, HireTypeVO>();

        foreach (HireTypeVO data in m_hireTypeList) {
            // Hire type ids must be unique, or Add throws.
            m_hireTypeDic.Add(data.m_id, data);
        }

        m_lockDoctors = doctorLockedList;
    }

    public void LoadSaveData(AllSaveData saveData)
    {
        if(saveData.m_recruitStatus == null)
        {
            saveData.m_recruitStatus = new RecruitStatusVO();
        }

        m_recruitStatusVO = saveData.m_recruitStatus;

        m_unlockedHireType = new HashSet<string>();
        foreach (string hid in m_recruitStatusVO.m_unlockedRecruitType)
        {
            m_unlockedHireType.Add(hid);
        }

        // Same list object as in the save, so UnlockDoctor's additions are persisted.
        m_unlockedDoctors = saveData.m_unlockedDoctors;

        m_lockingDoctors = new HashSet<string>();
        foreach(string drUid in m_lockDoctors)
        {
            m_lockingDoctors.Add(drUid);
        }

        foreach(string drUid in m_unlockedDoctors)
        {
            m_lockingDoctors.Remove(drUid);
        }

        // Fixed map from four specific doctor ids to their system hire ids, read by
        // GetDoctorSystemHireID.
        m_dicDoctorSystemHire = new Dictionary<string, string>();
        m_dicDoctorSystemHire.Add("DoctorTuiTu1_0_0", "ew_107");
        m_dicDoctorSystemHire.Add("DoctorTuiTu1_0_1", "ew_101");
        m_dicDoctorSystemHire.Add("DoctorTuiTu1_0_2", "ew_107");
        m_dicDoctorSystemHire.Add("DoctorTuiTu1_0_3", "ew_101");
    }

    public RecruitStatusVO RECRUIT_STATUS
    {
        get { return m_recruitStatusVO; }
    }

    public bool UseRecruitTicket
    {
        get { return m_recruitStatusVO.m_useRecruitTicket; }
        set { m_recruitStatusVO.m_useRecruitTicket = value; }
    }

    public List<DoctorVO> APPLICANT {
        get { return m_recruitStatusVO.m_applicant; } 
    }

    public bool InRecruit()
    {
        // The recruit stays active while the profile clock is within 1800 of its start: a start of
        // 1000 is active up to a time of 2800 and ends at 2801.
        return (Facade.RetrieveProxy("proxy_profile") as ProfileProxy).PROFILE_VO.m_time <= m_recruitStatusVO.m_recruitStartTime + 1800d;
    }

    public bool IsFirstTimeRecruit()
    {
        // Read-and-clear: returns true at most once, and after that always false.
        bool result = m_recruitStatusVO.m_firstTimeHire;
        m_recruitStatusVO.m_firstTimeHire = false;

        return result;
    }

    public HireTypeVO GetHireTypeVoById(string id) {
        // An unknown id throws KeyNotFoundException, which IsLockedRecruit passes on for ids that
        // are not unlocked.
        return m_hireTypeDic[id];
    }

    public bool IsLockedRecruit(string id)
    {
        if (m_unlockedHireType.Contains(id))
            return false;

        HireTypeVO hireVO = GetHireTypeVoById(id);
        if (hireVO.m_unlockFunction.m_value == (int)EnumUnlockFunction.Normal)
            return false;
        // Weekday rules use the device's local date, so changing the clock changes the answer.
        DateTime timeNow = DateTime.Now;
        if (hireVO.m_unlockFunction.m_value == (int)EnumUnlockFunction.Sun2)
            return timeNow.DayOfWeek != DayOfWeek.Sunday;
        else if(hireVO.m_unlockFunction.m_value == (int)EnumUnlockFunction.Mon2)
            return timeNow.DayOfWeek != DayOfWeek.Monday;
        else if (hireVO.m_unlockFunction.m_value == (int)EnumUnlockFunction.Tue2)
            return timeNow.DayOfWeek != DayOfWeek.Tuesday;
        else if (hireVO.m_unlockFunction.m_value == (int)EnumUnlockFunction.Wed2)
            return timeNow.DayOfWeek != DayOfWeek.Wednesday;
        else if (hireVO.m_unlockFunction.m_value == (int)EnumUnlockFunction.Thu2)
            return timeNow.DayOfWeek != DayOfWeek.Thursday;
        else if (hireVO.m_unlockFunction.m_value == (int)EnumUnlockFunction.Fri2)
            return timeNow.DayOfWeek != DayOfWeek.Friday;
        else if (hireVO.m_unlockFunction.m_value == (int)EnumUnlockFunction.Sat2)
            return timeNow.DayOfWeek != DayOfWeek.Saturday;

        // Any unlock rule not handled above leaves the type locked.
        return true;
    }
    public bool UnlockHireType(string hireTypeId)
    {
        if (m_hireTypeDic.ContainsKey(hireTypeId))
        {
            // The saved list is not checked for duplicates, so unlocking the same id twice stores
            // it twice, while the set stays unique.
            m_recruitStatusVO.m_unlockedRecruitType.Add(hireTypeId);
            m_unlockedHireType.Add(hireTypeId);

            return true;
        }
        else
        {
            return false;
        }

    }

    public List<HireTypeVO> RECRUIT_TYPE {
        get { return m_hireTypeList; }
    }
    /// <summary>
    /// Replaces the current recruit entirely, and the new start time restarts InRecruit's window.
    /// </summary>
    public void StartRecruit(string recruitType, double time, List<DoctorVO> applicant) {
        m_recruitStatusVO.m_curRecruitId = recruitType;
        m_recruitStatusVO.m_recruitStartTime = time;
        m_recruitStatusVO.m_applicant = applicant;
    }
    

    public HashSet<string> LockingDoctors
    {
        get { return m_lockingDoctors; }
    }
    public string UnlockDoctor(int unlockDoctorIndex)
    {
        // The index is 1-based, so index 1 unlocks the first locked doctor; 0 or a value past the
        // end throws.
        string unlockDoctorUid = m_lockDoctors[unlockDoctorIndex - 1];

        if(!m_unlockedDoctors.Contains(unlockDoctorUid))
            m_unlockedDoctors.Add(unlockDoctorUid);

        if (m_lockingDoctors.Contains(unlockDoctorUid))
        {
            m_lockingDoctors.Remove(unlockDoctorUid);
        }

        return unlockDoctorUid;
    }

    public bool IsDoctorLocked(DoctorVO drVO)
    {
        return m_lockingDoctors.Contains(drVO.m_uniqueID);
    }

    /// <summary>
    /// Returns null both for a null doctor and for a doctor outside the fixed table.
    /// </summary>
    public string GetDoctorSystemHireID(DoctorVO drVO)
    {
        if(null == drVO)
        {
            return null;
        }

        if(m_dicDoctorSystemHire.ContainsKey(drVO.m_uniqueID))
        {
            return m_dicDoctorSystemHire[drVO.m_uniqueID];
        }

        return null;
    }
}
