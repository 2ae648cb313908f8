using System;
using System.Collections.Generic;
using PureMVC.Patterns;

/// <summary>
/// Mainline and urgency missions (from the tables), their progress and rewards.
/// </summary>
public class MissionProxy : Proxy
{
	public new const string NAME = "proxy_mission";

	protected List<MissionBoardVO> m_mainlineMissions = new List<MissionBoardVO>();
	protected List<MissionBoardVO> m_urgencyMissions = new List<MissionBoardVO>();

	/// <summary>The mission and sub-mission CheckMissionCmd last pointed at.</summary>
	public string m_lastMission;
	public int m_lastSubMission;

	public MissionProxy() : base(NAME)
	{
	}

	public void SetMissionData(List<MissionBoardVO> mainlineMissions, List<MissionBoardVO> urgencyMissions)
	{
		m_mainlineMissions = mainlineMissions;
		m_urgencyMissions = urgencyMissions;
	}

	/// <summary>The save this proxy restores from and writes into.</summary>
	protected AllSaveData m_allSaveData;

	public void LoadSaveData(AllSaveData saveData)
	{
		m_allSaveData = saveData;
	}

	/// <summary>"" until CheckMissionCmd sets the mission id plus sub-mission index.</summary>
	public string CUR_ONLY_MISSION { get; set; } = "";

	/// <summary>The mainline and urgency mission in progress, kept in the save; "" while none is given.</summary>
	public string CUR_MAINLINE_MISSION { get { return m_allSaveData.m_curMainlineMission ?? ""; } }

	public string CUR_URGENCY_MISSION { get { return m_allSaveData.m_curUrgencyMission ?? ""; } }

	public string NEXT_URGENCY_MISSION { get { throw new NotImplementedException(); } }

	/// <summary>A mainline or urgency mission by id.</summary>
	public MissionBoardVO GetMissionById(string id)
	{
		MissionBoardVO mission = m_mainlineMissions.Find(x => x.m_id == id);
		return mission != null ? mission : m_urgencyMissions.Find(x => x.m_id == id);
	}

	public void TriggerMission(MissionTriggerVO trigger)
	{
		throw new NotImplementedException();
	}

	/// <summary>Tells the mission board to show the missions' progress again.</summary>
	public void RefreshMissionStatus()
	{
		SendNotification(NotifyConst.NOTIFY_MISSION_REFRESH_BOARD);
	}

	public void RefreshUrgencyMission()
	{
		throw new NotImplementedException();
	}

	public void UnlockUrgencyMission()
	{
		throw new NotImplementedException();
	}

	public bool IsMissionFinish(string id)
	{
		throw new NotImplementedException();
	}

	public bool IsSubMissionFinish(MissionBoardVO mission, int index)
	{
		throw new NotImplementedException();
	}

	public bool IsBoolSubMission(MissionBoardVO mission, int index)
	{
		throw new NotImplementedException();
	}

	public string GetSubMissionName(MissionBoardVO mission, int index)
	{
		throw new NotImplementedException();
	}

	public int GetSubMissionProgress(MissionBoardVO mission, int index)
	{
		throw new NotImplementedException();
	}

	public int GetProgressMissionAim(MissionBoardVO mission, int index)
	{
		throw new NotImplementedException();
	}

	public bool GetMissionSkip(MissionBoardVO mission, int index)
	{
		throw new NotImplementedException();
	}

	public bool isMissionCanSkip(int type)
	{
		throw new NotImplementedException();
	}

	public void SetSkipCurSubMission(bool isMainline, int subMissionIndex)
	{
		throw new NotImplementedException();
	}

	public float GetSkipCooldownTime()
	{
		throw new NotImplementedException();
	}

	public float GetUrgencyMissionRestTime()
	{
		throw new NotImplementedException();
	}

	public float GetNextUrgencyMissionRestTime()
	{
		throw new NotImplementedException();
	}

	public bool IsInHireHintMode()
	{
		throw new NotImplementedException();
	}

	public bool hasUnfinishedMissionOfType(MissionType type)
	{
		throw new NotImplementedException();
	}

	public void FetchMissionReward(string id, string panel)
	{
		throw new NotImplementedException();
	}
}
