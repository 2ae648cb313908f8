using System;
using System.Collections.Generic;
using PureMVC.Patterns;

/// <summary>
/// The sickrooms: their table rows (SICKROOM_LIST) and their saved states (SICKROOM_STATUS_LIST,
/// one per row, kept in AllSaveData.m_sickroomStatus).
/// </summary>
public class SickroomProxy : Proxy
{
	public new const string NAME = "proxy_sickroom";

	protected List<SickroomVO> m_sickrooms = new List<SickroomVO>();
	protected List<SickroomStatusVO> m_statusList = new List<SickroomStatusVO>();

	public SickroomProxy() : base(NAME)
	{
	}

	public void SetSickroomData(List<SickroomVO> sickrooms)
	{
		m_sickrooms = sickrooms;
	}

	/// <summary>
	/// Keeps the save's own list, adding a locked state for every table row that has none.
	/// </summary>
	public void LoadSaveData(AllSaveData saveData)
	{
		if (saveData.m_sickroomStatus == null)
			saveData.m_sickroomStatus = new List<SickroomStatusVO>();
		m_statusList = saveData.m_sickroomStatus;
		foreach (SickroomVO room in m_sickrooms)
		{
			if (m_statusList.Find(x => x.m_id == room.m_id) == null)
			{
				SickroomStatusVO status = new SickroomStatusVO();
				status.m_id = room.m_id;
				m_statusList.Add(status);
			}
		}
	}

	public List<SickroomVO> SICKROOM_LIST { get { return m_sickrooms; } }

	public List<SickroomStatusVO> SICKROOM_STATUS_LIST { get { return m_statusList; } }

	/// <summary>Ids of the rooms that are not locked, in table order.</summary>
	public List<string> UNLOCKED_SICKROOMS
	{
		get
		{
			List<string> ids = new List<string>();
			foreach (SickroomVO room in m_sickrooms)
			{
				SickroomStatusVO status = GetSickroomStatusById(room.m_id);
				if (status != null && status.m_status != SickroomStatusVO.Status.LOCK) ids.Add(room.m_id);
			}
			return ids;
		}
	}

	/// <summary>The last unlocked room in table order, or "" when none is.</summary>
	public string LAST_UNLOCK_SICKROOM_ID
	{
		get
		{
			List<string> ids = UNLOCKED_SICKROOMS;
			return ids.Count > 0 ? ids[ids.Count - 1] : "";
		}
	}

	/// <summary>Sum of the rooms' satisfaction.</summary>
	public int ALL_SATISFACTION
	{
		get
		{
			int sum = 0;
			foreach (SickroomStatusVO status in m_statusList) sum += status.m_satisfaction;
			return sum;
		}
	}

	public SickroomVO GetSickroomById(string id)
	{
		return m_sickrooms.Find(x => x.m_id == id);
	}

	public SickroomVO GetSickroomBySickId(string sickId)
	{
		return m_sickrooms.Find(x => x.m_sickName == sickId);
	}

	public SickroomStatusVO GetSickroomStatusById(string id)
	{
		return m_statusList.Find(x => x.m_id == id);
	}

	public bool HasDoctor(string id)
	{
		return !string.IsNullOrEmpty(GetSickroomStatusById(id).m_doctor);
	}

	public bool HasNewSickroom()
	{
		return m_statusList.Exists(x => x.m_newUnlock);
	}

	public void CleanNewSickroomFlag(string id)
	{
		GetSickroomStatusById(id).m_newUnlock = false;
	}

	/// <summary>Sets the room's status; a locked room that opens is marked new and dated. "10-03" refreshes its views.</summary>
	public void ChangeSickroomStatus(string id, int status)
	{
		SickroomStatusVO vo = GetSickroomStatusById(id);
		if (vo.m_status == SickroomStatusVO.Status.LOCK && status != SickroomStatusVO.Status.LOCK)
		{
			vo.m_newUnlock = true;
			vo.m_unlockTime = (Facade.RetrieveProxy("proxy_profile") as ProfileProxy).PROFILE_VO.m_time;
		}
		vo.m_status = status;
		(Facade.RetrieveProxy("proxy_achievement") as AchievementProxy).CheckAchievementData();
		SendNotification("10-03", null, id);
	}

	/// <summary>Collects the room's cured patients: their pending income goes through "06-05" (HarvestIncomeCmd)
	/// with the count harvested, and a full room opens again.</summary>
	public void HarvestSickroom(string id)
	{
		SickroomStatusVO status = GetSickroomStatusById(id);
		int sickman = status.m_unharvestSickman;
		status.m_unharvestSickman = 0;
		if (status.m_status == GameConst.SICKROOM_STATUS_FULL)
		{
			status.m_processTime = 0;
			ChangeSickroomStatus(id, GameConst.SICKROOM_STATUS_AVAILABLE);
		}
		SendNotification("06-05", sickman, id);
	}

	/// <summary>Share of the illnesses found: the rooms open out of all rooms (0..1).</summary>
	public float GetCollectPercent()
	{
		return m_sickrooms.Count == 0 ? 0 : UNLOCKED_SICKROOMS.Count / (float)m_sickrooms.Count;
	}

	/// <summary>Coins a minute the rooms at work (open, with a doctor) earn: per-patient income times the
	/// patients cured in a minute at the average therapy time.</summary>
	public float GetHospitalForecastIncome()
	{
		float income = 0;
		foreach (SickroomStatusVO status in m_statusList)
		{
			if (status.m_status == SickroomStatusVO.Status.LOCK || string.IsNullOrEmpty(status.m_doctor))
				continue;
			float averageTime = (GetPerPatientMinTherapyTime(status.m_id) + GetPerPatientMaxTherapyTime(status.m_id)) * 0.5f;
			income += GetPerPatientIncome(status.m_id) * 60f / averageTime;
		}
		return income;
	}

	/// <summary>Coins from the room's level to the next (cost 1 from level 0); 0 from level 4, the top.</summary>
	public Price GetLevelUpCost(string id)
	{
		SickroomVO room = GetSickroomById(id);
		int[] costs = { room.m_upgradeCost1, room.m_upgradeCost2, room.m_upgradeCost3, room.m_upgradeCost4 };
		int level = GetSickroomStatusById(id).m_level;
		return new Price(level < costs.Length ? costs[level] : 0, 0);
	}

	/// <summary>Seconds the upgrade from the room's level takes (time 1 from level 0).</summary>
	public float GetUpgradeTime(SickroomVO sickroom, SickroomStatusVO status)
	{
		float[] times = { sickroom.m_upgradeTime1, sickroom.m_upgradeTime2, sickroom.m_upgradeTime3, sickroom.m_upgradeTime4 };
		return status.m_level < times.Length ? times[status.m_level] : 0;
	}

	/// <summary>Share done (0..1) of the building (status 2) or upgrade (status 5): m_processTime is the time spent.</summary>
	public float GetSickroomProgress(string id)
	{
		SickroomStatusVO status = GetSickroomStatusById(id);
		SickroomVO room = GetSickroomById(id);
		float total = status.m_status == 2 ? room.m_buildingTime : status.m_status == 5 ? GetUpgradeTime(room, status) : 0;
		return total > 0 ? Math.Min(1f, status.m_processTime / total) : 0;
	}

	/// <summary>The room's stars: one for each of its three missions done.</summary>
	public int GetSickroomStar(string id)
	{
		int star = 0;
		for (int i = 0; i < 3; i++)
			if (IsMissionDone(id, i)) star++;
		return star;
	}

	/// <summary>After a harvest or a VIP found: the room's views redraw its stars ("10-03").</summary>
	public void RefreshSickroomStar(string id)
	{
		(Facade.RetrieveProxy("proxy_achievement") as AchievementProxy).CheckAchievementData();
		SendNotification("10-03", null, id);
	}

	/// <summary>Mission A, B or C (0..2) of the room, by type (the labels of OperateSickroomMediator.setMissionLabel):
	/// 0 a doctor works there, 1 the room at level m_value (shown 1-based), 2 its VIP found, 3 satisfaction
	/// m_value, 4 m_value patients cured.</summary>
	public bool IsMissionDone(string id, int missionIndex)
	{
		SickroomVO room = GetSickroomById(id);
		SickroomStatusVO status = GetSickroomStatusById(id);
		SickroomMissionVO mission = missionIndex == 0 ? room.m_missionA : missionIndex == 1 ? room.m_missionB : room.m_missionC;
		if (mission == null || status.m_status == SickroomStatusVO.Status.LOCK)
			return false;
		switch (mission.m_missionType)
		{
			case 0: return !string.IsNullOrEmpty(status.m_doctor);
			case 1: return status.m_level + 1 >= mission.m_value;
			case 2: return status.m_foundVIP;
			case 3: return status.m_satisfaction >= mission.m_value;
			case 4: return status.m_sickmanFinish >= mission.m_value;
		}
		return false;
	}

	public float GetPerPatientIncome(string id)
	{
		return GetSickroomById(id).m_sickmanIncomeCoin;
	}

	/// <summary>The doctor's popularity adds 0.05 coin a patient a point (TrainingMediator's "+g*5/100").</summary>
	public float GetPerPatientIncomeWithDoctor(string id, string doctorId)
	{
		DoctorVO doctor = GetDoctor(doctorId);
		return GetPerPatientIncome(id) + (doctor != null ? doctor.m_popular * 0.05f : 0f);
	}

	public float GetPerPatientButter(string id)
	{
		return GetSickroomById(id).m_sickmanIncomeRP;
	}

	/// <summary>The doctor's intellect adds 0.005 butter a patient a point (TrainingMediator's "+g*5/1000").</summary>
	public float GetPerPatientButterWithDoctor(string id, string doctorId)
	{
		DoctorVO doctor = GetDoctor(doctorId);
		return GetPerPatientButter(id) + (doctor != null ? doctor.m_intellect * 0.005f : 0f);
	}

	DoctorVO GetDoctor(string doctorId)
	{
		return (Facade.RetrieveProxy("proxy_doctor") as DoctorProxy).GetDoctorById(doctorId);
	}

	public float GetPerPatientMinTherapyTime(string id)
	{
		return GetSickroomById(id).m_minTherapyTime;
	}

	/// <summary>A doctor familiar with the room's illness takes 10% off, an adept 20%, a specialist 30%
	/// (the tiers of DispatchDoctorCmd.CalculateMisdiagnosisRate).</summary>
	public float GetPerPatientMinTherapyTimeWithDoctor(string id, string doctorId)
	{
		float time = GetPerPatientMinTherapyTime(id);
		DoctorVO doctor = GetDoctor(doctorId);
		SickVO sick = (Facade.RetrieveProxy("proxy_sick") as SickProxy).GetSickById(GetSickroomById(id).m_sickName);
		int exp;
		if (doctor == null || sick == null || !doctor.m_sickExp.TryGetValue(sick.m_id, out exp)) return time;
		if (exp >= sick.m_skillExpSpecialist) return time * 0.7f;
		if (exp >= sick.m_skillExpAdept) return time * 0.8f;
		if (exp >= sick.m_skillExpFamiliar) return time * 0.9f;
		return time;
	}

	/// <summary>The table's longest therapy less what the room's levels took off.</summary>
	public float GetPerPatientMaxTherapyTime(string id)
	{
		SickroomVO room = GetSickroomById(id);
		return GetPerPatientOriginalMaxTherapyTime(room) - GetPerPatientGrowMaxTherapyTime(room, GetSickroomStatusById(id));
	}

	public float GetPerPatientOriginalMaxTherapyTime(SickroomVO sickroom)
	{
		return sickroom.m_baseMaxTherapyTime;
	}

	/// <summary>Seconds the room's levels take off the longest therapy: m_growMaxTherapyTime a level.</summary>
	public float GetPerPatientGrowMaxTherapyTime(SickroomVO sickroom, SickroomStatusVO status)
	{
		return sickroom.m_growMaxTherapyTime * status.m_level;
	}

	/// <summary>Seconds a working room (status 3, with its doctor) works before it sleeps full (status 4).</summary>
	public float GetTheoryWorkingTime(string id)
	{
		return GetSickroomById(id).m_workingTime;
	}

	/// <summary>Each point of the doctor's strength adds 1% (TrainingMediator's "+g%").</summary>
	public float GetTheoryWorkingTimeWithDoctor(string id, string doctorId)
	{
		DoctorVO doctor = GetDoctor(doctorId);
		return GetTheoryWorkingTime(id) * (1f + (doctor != null ? doctor.m_strength * 0.01f : 0f));
	}
}
