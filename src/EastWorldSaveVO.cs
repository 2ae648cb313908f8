using System;
using System.Collections.Generic;

/// <summary>
/// East-world progress: tutorial step, built roads and bridges, running constructions and the
/// build cooldown, and the running city missions.
/// </summary>
[Serializable]
public class EastWorldSaveVO
{
	public string m_tutorailStep = "0";
	public List<string> m_roadStatus = new List<string>();
	public List<EastWorldBuildStatusVO> m_buildStatus = new List<EastWorldBuildStatusVO>();
	public EastWorldBuildStatusVO m_buildWaitCD;
	public List<EastWorldMissionStatusVO> m_missionStauts = new List<EastWorldMissionStatusVO>();
	/// <summary>Cities unlocked by reward, the East rank points, the best rank whose reward was taken, the
	/// Clusu kills, when the next special event comes and the last day logged.</summary>
	public List<string> m_unlockCities = new List<string>();
	public int m_eastPoint;
	public int m_rankRewarded;
	public int m_killedClusu;
	public double m_nextSpecialEventTime;
	public string m_lastDay = "";
	public List<int> m_shownResults = new List<int>();
}
