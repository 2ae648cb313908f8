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
}
