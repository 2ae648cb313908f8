using System;

/// <summary>
/// Saved state of one sickroom: its status code (m_status), level, doctor, the running patient
/// and work timers, unharvested income and the comfort switches.
/// </summary>
[Serializable]
public class SickroomStatusVO
{
	/// <summary>Status codes as m_status holds them.</summary>
	public enum SickroomStatus
	{
		CONSTRUCTING = 2,
		WORKING = 3,
		WAITING = 4,
		UPGRADING = 5,
		WAITING_CLEANING = 6,
		WAITING_UPGRADE_CLEANING = 7,
		LOW_HEALTH = 8,
		HARVESTING = 9,
	}

	/// <summary>Status codes compared with m_status as plain ints.</summary>
	public static class Status
	{
		public const int LOCK = 0;
		public const int COMPLETED = 1;
		public const int BUILDING = 2;
		public const int Sleep = 4;
	}

	public string m_id;
	public int m_status;
	public int m_level;
	public string m_doctor;
	public bool m_newUnlock;
	public bool m_foundVIP;
	public double m_unlockTime;
	public float m_processTime;
	public float m_patientProcessTime;
	public float m_patientNeedTime;
	public int m_sickmanFinish;
	public int m_unharvestSickman;
	public float m_unharvestCoin;
	public float m_unharvestButter;
	public float m_maintenanceCost;
	public float m_perPatientMaintenanceCost;
	public float m_misdiagnosisRate;
	public int m_satisfaction;
	public bool m_airconditionOn;
	public bool m_greenPlantsOn;
	public bool m_musicOn;
}
