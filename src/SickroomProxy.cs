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

	public void ChangeSickroomStatus(string id, int status)
	{
		throw new NotImplementedException();
	}

	public void HarvestSickroom(string id)
	{
		throw new NotImplementedException();
	}

	public float GetCollectPercent()
	{
		throw new NotImplementedException();
	}

	public float GetHospitalForecastIncome()
	{
		throw new NotImplementedException();
	}

	public Price GetLevelUpCost(string id)
	{
		throw new NotImplementedException();
	}

	public float GetUpgradeTime(SickroomVO sickroom, SickroomStatusVO status)
	{
		throw new NotImplementedException();
	}

	public float GetSickroomProgress(string id)
	{
		throw new NotImplementedException();
	}

	public int GetSickroomStar(string id)
	{
		throw new NotImplementedException();
	}

	public void RefreshSickroomStar(string id)
	{
		throw new NotImplementedException();
	}

	public bool IsMissionDone(string id, int missionIndex)
	{
		throw new NotImplementedException();
	}

	public float GetPerPatientIncome(string id)
	{
		throw new NotImplementedException();
	}

	public float GetPerPatientIncomeWithDoctor(string id, string doctorId)
	{
		throw new NotImplementedException();
	}

	public float GetPerPatientButter(string id)
	{
		throw new NotImplementedException();
	}

	public float GetPerPatientButterWithDoctor(string id, string doctorId)
	{
		throw new NotImplementedException();
	}

	public float GetPerPatientMinTherapyTime(string id)
	{
		throw new NotImplementedException();
	}

	public float GetPerPatientMinTherapyTimeWithDoctor(string id, string doctorId)
	{
		throw new NotImplementedException();
	}

	public float GetPerPatientMaxTherapyTime(string id)
	{
		throw new NotImplementedException();
	}

	public float GetPerPatientOriginalMaxTherapyTime(SickroomVO sickroom)
	{
		throw new NotImplementedException();
	}

	public float GetPerPatientGrowMaxTherapyTime(SickroomVO sickroom, SickroomStatusVO status)
	{
		throw new NotImplementedException();
	}

	public float GetTheoryWorkingTime(string id)
	{
		throw new NotImplementedException();
	}

	public float GetTheoryWorkingTimeWithDoctor(string id, string doctorId)
	{
		throw new NotImplementedException();
	}
}
