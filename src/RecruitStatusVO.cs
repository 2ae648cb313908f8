using System;
using System.Collections.Generic;

/// <summary>
/// Saved job-fair state: the running recruit, its applicants and the unlocked recruit types.
/// </summary>
[Serializable]
public class RecruitStatusVO
{
	public string m_curRecruitId;
	public double m_recruitStartTime;
	public List<DoctorVO> m_applicant = new List<DoctorVO>();
	public List<string> m_unlockedRecruitType = new List<string>();
	public bool m_firstTimeHire = true;
	public bool m_useRecruitTicket;
}
