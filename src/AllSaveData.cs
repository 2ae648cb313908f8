using System;
using System.Collections.Generic;

/// <summary>
/// Everything the game saves, written through XmlSerializer (public fields, parameterless
/// constructor). Members that proxies read without a null check start filled.
/// </summary>
[Serializable]
public class AllSaveData
{
	public float m_version;
	public string m_gameVersion;
	public string m_deviceId;
	public ProfileVO m_profileVO;
	public int m_curMaxRegion;
	public AntiAddictionVO m_antiAddictionVO = new AntiAddictionVO();
	public List<DoctorVO> m_doctors;
	public List<string> m_storedDoctors;
	public List<string> m_workdingDoctors;
	public List<string> m_unlockedDoctors = new List<string>();
	public List<string> m_unlockedTraining;
	public List<string> m_newTraining;
	public List<string> m_doctorHaveSee;
	public List<string> m_handbookDoctors;
	public List<string> m_handbookNewDoctors;
	public List<string> m_handbookDisDoctors;
	public List<string> m_faceihave;
	public List<string> m_bodyihave;
	public List<string> m_unlockedStoryNode;
	public List<string> m_newStoryNode;
	public List<string> m_fetchedTimeline;
	public List<AchievementVO> m_achievementStatus = new List<AchievementVO>();
	public bool m_newAchievement;
	public RecruitStatusVO m_recruitStatus;
	public SickAdStatusVO m_sickADStatus;
	public DailyBonusVO m_dailyBonusVO = new DailyBonusVO();
	public BuildVO m_buildVO = new BuildVO();
	public WatchSaveVO m_watchSaveVO;
	public WechatAwardVO m_wechatAwardVO;
	public EastStatuesBuildVO m_eastStatuesBuildVO;
	public EastWorldSaveVO m_eastWorldSaveVO;
	public MaterialDroppedVO m_materialDroppedVO;
	public List<PuzzleGetedVO> m_puzzleGeted;
	public PillStatuesVO m_pillStatuesVO = new PillStatuesVO();
	public List<string> m_tmpSavedData = new List<string>();
	public string m_curMainlineMission = "";
	public string m_curUrgencyMission = "";
	/// <summary>MissionProxy: progress of each sub-task of the current mainline and urgency mission, the
	/// skipped ones, and the times in seconds since GameDefines.STANDARD_TIME (urgency: start of the current
	/// one, or when the next one comes).</summary>
	public bool m_missionStarted;
	public List<int> m_mainlineProgress = new List<int>();
	public List<int> m_urgencyProgress = new List<int>();
	public List<int> m_mainlineSkipped = new List<int>();
	public List<int> m_urgencySkipped = new List<int>();
	public bool m_urgencyUnlocked;
	public string m_nextUrgencyMission = "";
	public double m_urgencyTime;
	public double m_missionSkipTime;
	/// <summary>LeaderboardProxy: the best satisfaction counted and the bands (sick count, minimum
	/// satisfaction) whose rewards were fetched last.</summary>
	public int m_satisfaction;
	public int m_sickRewardFetched;
	public int m_satisfactionRewardFetched;
	public List<SickroomStatusVO> m_sickroomStatus;
	public SettingsVO m_settingsVO;
	public AdPlayerVO m_adPlayerVO;
	/// <summary>Gift pack states, "id=status" (GiftPackProxy).</summary>
	public List<string> m_giftPackStatus = new List<string>();
}
