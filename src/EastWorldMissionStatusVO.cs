using System;
using System.Collections.Generic;

/// <summary>
/// A running East-world mission in a city: its mission and level, status (EastWorldMissionStatus),
/// the car trip and cure start times, the sent doctors' ids plus an optional NPC doctor, and
/// whether the special patient was found.
/// </summary>
[Serializable]
public class EastWorldMissionStatusVO
{
	public string m_cityId;
	public string m_cityIcon;
	public string m_missionId;
	public string m_missionLevel;
	public int m_status;
	public double m_startTime;
	public float m_carTime;
	public string m_carName;
	public double m_startCureTime;
	public List<string> m_doctorInfoStr = new List<string>();
	public DoctorVO m_npcDoctor;
	public bool m_bSpecialPtFound;
}
