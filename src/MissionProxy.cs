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

	/// <summary>Seconds between two skips, and the wait before the next urgency mission.</summary>
	public const float SKIP_COOLDOWN = 14400f;
	public const float URGENCY_INTERVAL = 3600f;

	protected static double NOW { get { return DateTime.Now.Subtract(GameDefines.STANDARD_TIME).TotalSeconds; } }

	/// <summary>A new save starts on the first mainline mission of the table.</summary>
	public void LoadSaveData(AllSaveData saveData)
	{
		m_allSaveData = saveData;
		if (!saveData.m_missionStarted && m_mainlineMissions.Count > 0)
		{
			saveData.m_missionStarted = true;
			startMission(true, m_mainlineMissions[0].m_id);
		}
	}

	/// <summary>Makes id the current mainline or urgency mission with no progress ("" for none).</summary>
	protected void startMission(bool isMainline, string id)
	{
		MissionBoardVO mission = GetMissionById(id);
		List<int> progress = isMainline ? m_allSaveData.m_mainlineProgress : m_allSaveData.m_urgencyProgress;
		progress.Clear();
		(isMainline ? m_allSaveData.m_mainlineSkipped : m_allSaveData.m_urgencySkipped).Clear();
		for (int i = 0; mission != null && i < mission.m_missions.Length; i++)
			progress.Add(0);
		if (isMainline)
			m_allSaveData.m_curMainlineMission = mission == null ? "" : id;
		else
			m_allSaveData.m_curUrgencyMission = mission == null ? "" : id;
		if (mission != null)
			SendNotification("17-01", new EventsInfo("StartMission", id));
	}

	/// <summary>The progress and skip lists of a current mission; null for any other.</summary>
	protected List<int> progressOf(MissionBoardVO mission, bool skipped = false)
	{
		if (mission == null)
			return null;
		if (mission.m_id == CUR_MAINLINE_MISSION)
			return skipped ? m_allSaveData.m_mainlineSkipped : m_allSaveData.m_mainlineProgress;
		if (mission.m_id == CUR_URGENCY_MISSION)
			return skipped ? m_allSaveData.m_urgencySkipped : m_allSaveData.m_urgencyProgress;
		return null;
	}

	/// <summary>Picks the next urgency mission (another one than the last where the table has more) and when it comes.</summary>
	protected void scheduleNextUrgencyMission(string lastId, float delay)
	{
		List<MissionBoardVO> choices = m_urgencyMissions.FindAll(x => x.m_id != lastId);
		if (choices.Count == 0)
			choices = m_urgencyMissions;
		m_allSaveData.m_nextUrgencyMission = choices.Count == 0 ? "" : choices[UnityEngine.Random.Range(0, choices.Count)].m_id;
		m_allSaveData.m_urgencyTime = NOW + delay;
	}

	/// <summary>Starts the waiting urgency mission now (InstantShowMissionCmd, or when its time comes).</summary>
	public void StartNextUrgencyMission()
	{
		string id = NEXT_URGENCY_MISSION;
		if (String.IsNullOrEmpty(id) || !String.IsNullOrEmpty(CUR_URGENCY_MISSION))
			return;
		startMission(false, id);
		m_allSaveData.m_nextUrgencyMission = "";
		m_allSaveData.m_urgencyTime = NOW;
		SendNotification("22-05", id);
		SendNotification(NotiConst.UPDATE_MISSION);
	}

	/// <summary>"" until CheckMissionCmd sets the mission id plus sub-mission index.</summary>
	public string CUR_ONLY_MISSION { get; set; } = "";

	/// <summary>The mainline and urgency mission in progress, kept in the save; "" while none is given.</summary>
	public string CUR_MAINLINE_MISSION { get { return m_allSaveData.m_curMainlineMission ?? ""; } }

	public string CUR_URGENCY_MISSION { get { return m_allSaveData.m_curUrgencyMission ?? ""; } }

	public string NEXT_URGENCY_MISSION { get { return m_allSaveData.m_nextUrgencyMission ?? ""; } }

	/// <summary>A mainline or urgency mission by id.</summary>
	public MissionBoardVO GetMissionById(string id)
	{
		MissionBoardVO mission = m_mainlineMissions.Find(x => x.m_id == id);
		return mission != null ? mission : m_urgencyMissions.Find(x => x.m_id == id);
	}

	/// <summary>
	/// Adds the trigger's amount (m_intParam, or 1 where it carries none) to every unfinished, unskipped
	/// sub-task of its type in the current mainline and urgency mission. A sub-task that reaches its aim
	/// sends "22-02"(mission, index); any progress redraws the mission bar and board.
	/// </summary>
	public void TriggerMission(MissionTriggerVO trigger)
	{
		if (trigger == null)
			return;
		RefreshUrgencyMission();
		bool changed = false;
		foreach (string id in new string[] { CUR_MAINLINE_MISSION, CUR_URGENCY_MISSION })
		{
			MissionBoardVO mission = GetMissionById(id);
			List<int> progress = progressOf(mission);
			for (int i = 0; progress != null && i < mission.m_missions.Length && i < progress.Count; i++)
			{
				if (mission.m_missions[i].m_value != trigger.m_type || IsSubMissionFinish(mission, i))
					continue;
				progress[i] += trigger.m_intParam > 0 ? trigger.m_intParam : 1;
				changed = true;
				if (IsSubMissionFinish(mission, i))
				{
					SendNotification("22-02", mission, i.ToString());
					if (IsMissionFinish(id))
						SendNotification("17-01", new EventsInfo("FinishMission", id));
				}
			}
		}
		if (changed)
		{
			SendNotification(NotifyConst.NOTIFY_MISSION_REFRESH, null, "-1");
			RefreshMissionStatus();
		}
	}

	/// <summary>Tells the mission board to show the missions' progress again.</summary>
	public void RefreshMissionStatus()
	{
		SendNotification(NotifyConst.NOTIFY_MISSION_REFRESH_BOARD);
	}

	/// <summary>
	/// An unfinished urgency mission past its time limit ends ("22-06") and the next one is scheduled;
	/// with none running, the scheduled one starts when its time comes.
	/// </summary>
	public void RefreshUrgencyMission()
	{
		if (!m_allSaveData.m_urgencyUnlocked)
			return;
		MissionBoardVO current = GetMissionById(CUR_URGENCY_MISSION);
		if (current != null)
		{
			if (current.m_timeLimit > 0 && GetUrgencyMissionRestTime() <= 0 && !IsMissionFinish(current.m_id))
			{
				startMission(false, "");
				scheduleNextUrgencyMission(current.m_id, URGENCY_INTERVAL);
				SendNotification("22-06", current.m_id);
				SendNotification(NotiConst.UPDATE_MISSION);
			}
		}
		else if (!String.IsNullOrEmpty(NEXT_URGENCY_MISSION) && GetNextUrgencyMissionRestTime() <= 0)
		{
			StartNextUrgencyMission();
		}
	}

	/// <summary>The reward TYPE_UNLOCK_URGENCYMISSION: urgency missions start coming, the first at once.</summary>
	public void UnlockUrgencyMission()
	{
		if (m_allSaveData.m_urgencyUnlocked)
			return;
		m_allSaveData.m_urgencyUnlocked = true;
		scheduleNextUrgencyMission("", 0);
		RefreshUrgencyMission();
	}

	public bool IsMissionFinish(string id)
	{
		MissionBoardVO mission = GetMissionById(id);
		if (mission == null)
			return false;
		for (int i = 0; i < mission.m_missions.Length; i++)
			if (!IsSubMissionFinish(mission, i))
				return false;
		return true;
	}

	/// <summary>A slot past the mission's sub-tasks counts as finished (the HUD asks for three).</summary>
	public bool IsSubMissionFinish(MissionBoardVO mission, int index)
	{
		if (index >= mission.m_missions.Length)
			return true;
		return GetMissionSkip(mission, index) || GetSubMissionProgress(mission, index) >= GetProgressMissionAim(mission, index);
	}

	/// <summary>A sub-task done once (aim 1) shows no progress count.</summary>
	public bool IsBoolSubMission(MissionBoardVO mission, int index)
	{
		return GetProgressMissionAim(mission, index) <= 1;
	}

	/// <summary>The sub-task's text by its type ("mission_sub_" + type), with the aim in {0}.</summary>
	public string GetSubMissionName(MissionBoardVO mission, int index)
	{
		return String.Format(Localization.Get("mission_sub_" + mission.m_missions[index].m_value), GetProgressMissionAim(mission, index));
	}

	public int GetSubMissionProgress(MissionBoardVO mission, int index)
	{
		List<int> progress = progressOf(mission);
		return progress != null && index < progress.Count ? progress[index] : 0;
	}

	public int GetProgressMissionAim(MissionBoardVO mission, int index)
	{
		return index < mission.m_missionParams.Length ? mission.m_missionParams[index] : 1;
	}

	public bool GetMissionSkip(MissionBoardVO mission, int index)
	{
		List<int> skipped = progressOf(mission, true);
		return skipped != null && skipped.Contains(index);
	}

	/// <summary>Coins and butter to earn (13, 14) are not skipped; every task to do is.</summary>
	public bool isMissionCanSkip(int type)
	{
		return type != MissionTriggerVO.TRIGGER_COIN && type != MissionTriggerVO.TRIGGER_BUTTER;
	}

	/// <summary>Marks a sub-task of the current mission done and starts the skip cooldown.</summary>
	public void SetSkipCurSubMission(bool isMainline, int subMissionIndex)
	{
		MissionBoardVO mission = GetMissionById(isMainline ? CUR_MAINLINE_MISSION : CUR_URGENCY_MISSION);
		if (mission == null || subMissionIndex >= mission.m_missions.Length || GetSkipCooldownTime() > 0 || IsSubMissionFinish(mission, subMissionIndex))
			return;
		progressOf(mission, true).Add(subMissionIndex);
		m_allSaveData.m_missionSkipTime = NOW;
		SendNotification("22-02", mission, subMissionIndex.ToString());
		RefreshMissionStatus();
	}

	public float GetSkipCooldownTime()
	{
		return Math.Max(0f, (float)(m_allSaveData.m_missionSkipTime + SKIP_COOLDOWN - NOW));
	}

	public float GetUrgencyMissionRestTime()
	{
		MissionBoardVO mission = GetMissionById(CUR_URGENCY_MISSION);
		return mission == null ? 0f : Math.Max(0f, (float)(m_allSaveData.m_urgencyTime + mission.m_timeLimit - NOW));
	}

	public float GetNextUrgencyMissionRestTime()
	{
		return Math.Max(0f, (float)(m_allSaveData.m_urgencyTime - NOW));
	}

	/// <summary>The hire buttons flash while a current mission still wants a doctor hired (type 4).</summary>
	public bool IsInHireHintMode()
	{
		return hasUnfinishedMissionOfType((MissionType)4);
	}

	public bool hasUnfinishedMissionOfType(MissionType type)
	{
		foreach (string id in new string[] { CUR_MAINLINE_MISSION, CUR_URGENCY_MISSION })
		{
			MissionBoardVO mission = GetMissionById(id);
			for (int i = 0; mission != null && i < mission.m_missions.Length; i++)
				if (mission.m_missions[i].m_value == (int)type && !IsSubMissionFinish(mission, i))
					return true;
		}
		return false;
	}

	/// <summary>
	/// A finished current mission gives its rewards ("07-02", typed by the panel) and makes way: the
	/// mainline goes on to m_nextMission ("22-05"), the urgency slot waits for the next one.
	/// </summary>
	public void FetchMissionReward(string id, string panel)
	{
		MissionBoardVO mission = GetMissionById(id);
		if (mission == null || !IsMissionFinish(id))
			return;
		SendNotification("17-01", new EventsInfo("FetchMissionReward", id));
		bool isMainline = id == CUR_MAINLINE_MISSION;
		if (isMainline)
		{
			startMission(true, mission.m_nextMission);
		}
		else
		{
			startMission(false, "");
			scheduleNextUrgencyMission(id, URGENCY_INTERVAL);
		}
		SendNotification("07-02", mission.m_rewards, panel);
		SendNotification("22-03", null, id);
		if (isMainline && !String.IsNullOrEmpty(CUR_MAINLINE_MISSION))
			SendNotification("22-05", CUR_MAINLINE_MISSION);
		RefreshMissionStatus();
	}
}
