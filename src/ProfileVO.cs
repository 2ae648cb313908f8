using System;
using System.Collections.Generic;

/// <summary>
/// The player's saved profile: money, tickets, items, timers and flags. Times are seconds since
/// GameDefines.STANDARD_TIME.
/// </summary>
[Serializable]
public class ProfileVO
{
	public float m_coin;
	public float m_gem;
	public float m_safetyBelt;
	public float m_researchPoint;
	public double m_allIncome;
	public double m_time;
	public float m_gameTime;
	public double m_lastLoginTime;
	public double m_lastSleepTime;
	public double m_todaySleepDuration;
	public float m_autoHavestTime;
	public double m_lastScanAvatarTime;
	public double m_lastScanStoryNodeTime;
	public double m_lastSyncPlayersAvatarTime;
	public double m_lastShowSickJokeTime;
	public double m_lastBillBoardTime;
	public double m_troubleAppearTime;
	public double m_troubleDisAppearTime;
	public double m_wukongAppearTime;
	public DateTime m_lastAddGemTime;
	public int m_lastAddGemCount;
	public int m_warningAddGemTimes;
	public List<DateTime> m_uploadSaverTime = new List<DateTime>();
	public float m_purchaseGemCount;
	public float m_useGemCount;
	public int m_payDesire;
	public float m_misdiagnoseNum;
	public float m_misdiagnosisRateFactor = 1f;
	// A new hospital has the two free slots of DoctorProxy's hire-limit prices.
	public int m_maxDoctor = 2;
	public int m_clickMoodPatient;
	public int m_todayGiftnum;
	public int m_noworder;
	public string m_hospitalName;
	public string m_avatarDoctor;
	public string m_deviceID;
	public string m_clientId;
	public string m_cloudSaverCode;
	public string m_lastVersion;
	public string m_lastimageUrl;
	public string m_marketUrl;
	public string m_moneyPointId = "";
	public string m_moneyPointOrder = "";
	public string m_lastShowSickJokeID;
	public string m_lastShowSickJokeTalk;
	public string[] m_dealIds;
	public List<string> m_iapTransactionIds = new List<string>();
	public List<int> m_tutorialSetFinish = new List<int>();
	public bool m_firstFetchDoctor = true;
	public bool m_iAmCheater;
	public bool m_learnt3StarTutorial;
	public bool m_needUploadAvatar;
	public bool m_noAd;
	public bool m_showDoctorStarFlag;
	public bool m_timelineAvailable;
	// item and ticket counts
	public int m_beggarTicket;
	public int m_christmasSock;
	public int m_clothingDoctorTicket;
	public int m_expandDoctorLimitTicket;
	public int m_recruitTicket;
	public int m_renameDoctorTicket;
	public int m_resetDoctorTiekct;
	public int m_ticketStub;
	public int m_longHarvestTicket;
	public int m_shortHarvestTicket;
	public int m_longSleepTicket;
	public int m_shortSleepTicket;
	public int m_volunteerTicketBig;
	public int m_volunteerTicketMiddle;
	public int m_volunteerTicketSmall;
	public int m_intellectBookBig;
	public int m_intellectBookMid;
	public int m_intellectBookSmall;
	public int m_intellectChristmas;
	public int m_intellectFruit;
	public int m_intellectMooncake;
	public int m_popularBookBig;
	public int m_popularBookMid;
	public int m_popularBookSmall;
	public int m_popularChocolate;
	public int m_popularChristmas;
	public int m_popularFruit;
	public int m_popularMooncake;
	public int m_strengthBookBig;
	public int m_strengthBookMid;
	public int m_strengthBookSmall;
	public int m_strengthChristmas;
	public int m_strengthFruit;
	public int m_strengthMooncake;

	/// <summary>
	/// Gems held. Screens pass display true and purchase checks false; both read the same count.
	/// </summary>
	public float getGemNum(bool display = false)
	{
		return m_gem;
	}
}
