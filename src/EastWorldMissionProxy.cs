/*
 * Holds the East world's static tables from SetData and SetPuzzleData, and binds to the save in
 * LoadSaveData; after that most methods read or write EASTWORLDSAVE, MaterialDropped or
 * PuzzleGeted. Missions start at status 0, and UpdateMissionState moves Send to Complete and
 * Complete to Throught by time. Mission outcomes are seeded by each mission's start time so
 * repeated checks agree, while cars, AI paths and puzzle pieces use Unity's random. Tables must be
 * set before LoadSaveData, which sizes the initial rank and the puzzle entries from them.
 */
using System;
using System.Collections.Generic;
using PureMVC.Patterns;

/// <summary>
/// The East world: cities and their missions, constructions, materials, puzzles, the shop and the
/// East leaderboard rank.
/// </summary>
public class EastWorldMissionProxy : Proxy
{
	public new const string NAME = "proxy_eastworld_mission";

	/// <summary>Set while the player is in the East world.</summary>
	public bool m_isInEastWorld;

	protected List<EastWorldMissionVO> m_missions = new List<EastWorldMissionVO>();
	protected List<CityInfoVO> m_cities = new List<CityInfoVO>();
	protected List<string> m_npcHospitalNames = new List<string>();
	/// <summary>
	/// These are NPC points as strings, paired by index with m_npcHospitalNames and parsed with
	/// int.Parse wherever they are read.
	/// </summary>
	protected List<string> m_leaderboard = new List<string>();
	protected List<string> m_cars = new List<string>();
	protected List<EastMissionResultVO> m_missionResults = new List<EastMissionResultVO>();
	protected List<AiPathVO> m_aiPaths = new List<AiPathVO>();
	protected List<EastShopItemVO> m_shopItems = new List<EastShopItemVO>();

	public EastWorldMissionProxy() : base(NAME)
	{
	}

	public void SetPuzzleData(List<PuzzleVO> puzzles)
	{
		PuzzleList = puzzles;
	}

	/// <summary>
	/// The lists are kept by reference, not copied; call this before LoadSaveData so a new save
	/// gets the real leaderboard size.
	/// </summary>
	public void SetData(List<EastWorldMissionVO> missions, List<CityInfoVO> cities, List<string> npcHospitalNames,
		List<string> leaderboard, List<string> cars, List<CureItemVO> cureItems, List<EastMissionResultVO> missionResults,
		List<AiPathVO> aiPaths, List<EastShopItemVO> shopItems)
	{
		m_missions = missions;
		m_cities = cities;
		m_npcHospitalNames = npcHospitalNames;
		m_leaderboard = leaderboard;
		m_cars = cars;
		CureItemList = cureItems;
		m_missionResults = missionResults;
		m_aiPaths = aiPaths;
		m_shopItems = shopItems;
	}

	/// <summary>
	/// Puzzle index i here matches PuzzleGeted[i]; LoadSaveData pads the save to at least this many
	/// entries.
	/// </summary>
	public List<PuzzleVO> PuzzleList { get; protected set; } = new List<PuzzleVO>();
	public List<CureItemVO> CureItemList { get; protected set; } = new List<CureItemVO>();
	// the saved state, set by LoadSaveData
	public EastWorldSaveVO EASTWORLDSAVE { get; protected set; }
	public MaterialDroppedVO MaterialDropped { get; protected set; }
	public List<PuzzleGetedVO> PuzzleGeted { get; protected set; }

	public CityInfoVO GetCityById(string id)
	{
		return m_cities.Find(x => x.m_ID == id);
	}

	public EastWorldMissionVO GetMissionInfoById(string id)
	{
		return m_missions.Find(x => x.m_ID == id);
	}

	public EastMissionResultVO GetMissionResultByID(int id)
	{
		return m_missionResults.Find(x => x.m_id == id);
	}

	public AiPathVO GetAipathByName(string name)
	{
		return m_aiPaths.Find(x => x.m_Name == name);
	}

	/// <summary>The save this proxy restores from and writes into.</summary>
	protected AllSaveData m_allSaveData;

	public void LoadSaveData(AllSaveData saveData)
	{
		m_allSaveData = saveData;
		if (saveData.m_eastWorldSaveVO == null)
		{
			saveData.m_eastWorldSaveVO = new EastWorldSaveVO();
			// A new save starts at the worst possible rank, so with 20 NPC rows it stores 21.
			// Every place gained from there counts toward the rank reward.
			saveData.m_eastWorldSaveVO.m_rankRewarded = m_leaderboard.Count + 1;
		}
		EASTWORLDSAVE = saveData.m_eastWorldSaveVO;
		if (saveData.m_materialDroppedVO == null)
			saveData.m_materialDroppedVO = new MaterialDroppedVO();
		MaterialDropped = saveData.m_materialDroppedVO;
		if (saveData.m_puzzleGeted == null)
			saveData.m_puzzleGeted = new List<PuzzleGetedVO>();
		// Padding gives every puzzle index a progress entry; saved entries beyond the puzzle count
		// are kept.
		while (saveData.m_puzzleGeted.Count < PuzzleList.Count)
			saveData.m_puzzleGeted.Add(new PuzzleGetedVO());
		PuzzleGeted = saveData.m_puzzleGeted;
	}

	protected int Roll(EastWorldMissionStatusVO mission)
	{
		// The same start time gives the same seed and the same number from 0 to 99, so every check
		// on one mission sees one roll.
		return new Random((int)mission.m_startTime).Next(100);
	}

	protected double Now
	{
		// This reads the profile's time, not the device clock, and it stamps build starts and
		// build cooldowns.
		get { return (Facade.RetrieveProxy("proxy_profile") as ProfileProxy).PROFILE_VO.m_time; }
	}

	/// <summary>Every construction of the city is built (a city with none is open).</summary>
	protected bool IsCityOpen(CityInfoVO city)
	{
		return city.m_Construction == null || Array.TrueForAll(city.m_Construction, c => EASTWORLDSAVE.m_roadStatus.Contains(c));
	}

	public int CurEastRank
	{
		// The rank is one plus the NPCs with strictly more points, so ties go to the player; 500
		// points against NPCs at 800, 500 and 300 gives rank 2.
		get { return 1 + m_leaderboard.FindAll(x => int.Parse(x) > EASTWORLDSAVE.m_eastPoint).Count; }
	}

	public int KilledClusu
	{
		get { return EASTWORLDSAVE.m_killedClusu; }
	}

	/// <summary>The East world opens once the player has an avatar doctor, who applies for its free constructions.</summary>
	public bool isOpen()
	{
		return EASTWORLDSAVE != null && (Facade.RetrieveProxy("proxy_profile") as ProfileProxy).HasCreatedAvatar();
	}

	public bool isNewDay()
	{
		// This compares local dates as yyyy-MM-dd text, the same format LogToday stores, so the
		// day changes at local midnight.
		return EASTWORLDSAVE.m_lastDay != DateTime.Now.ToString("yyyy-MM-dd");
	}

	public void LogToday()
	{
		EASTWORLDSAVE.m_lastDay = DateTime.Now.ToString("yyyy-MM-dd");
	}

	/// <summary>A city mission waits in its first state (the big-map button flashes).</summary>
	public bool isNewMission()
	{
		return EASTWORLDSAVE != null && EASTWORLDSAVE.m_missionStauts.Exists(m => m.m_status == 0);
	}

	public bool IsShowCity(string buildName)
	{
		CityInfoVO city = GetCityByName(buildName);
		int index = m_cities.IndexOf(city);
		// The first city is always shown; any other city is shown when it is unlocked or when the
		// previous city in table order has all its constructions built.
		return index == 0 || EASTWORLDSAVE.m_unlockCities.Contains(city.m_ID) || index > 0 && IsCityOpen(m_cities[index - 1]);
	}

	public CityInfoVO GetCityByName(string buildName)
	{
		return m_cities.Find(x => x.m_IconName == buildName);
	}

	public string GetOtherBridgeById(string cityId)
	{
		CityInfoVO city = GetCityById(cityId);
		// This finds another city that shares at least one construction with this one and has a
		// build status, and returns an empty string when there is none.
		CityInfoVO other = m_cities.Find(x => x != city && x.m_Construction != null && city.m_Construction != null
			&& Array.Exists(x.m_Construction, c => Array.IndexOf(city.m_Construction, c) >= 0) && isBuildStatus(x.m_ID));
		return other == null ? "" : other.m_ID;
	}

	public void AddCityUnlock(string cityId)
	{
		if (!EASTWORLDSAVE.m_unlockCities.Contains(cityId)) EASTWORLDSAVE.m_unlockCities.Add(cityId);
	}

	public bool IsUpLevel(string cityIcon)
	{
		CityInfoVO city = GetCityByName(cityIcon);
		EastWorldMissionStatusVO mission = GetMissionByCityName(cityIcon);
		// A mission can rise while its level is below its mission entry's drop group count; with 3
		// groups, levels 1 and 2 can rise and level 3 is the top.
		return mission != null && int.Parse(mission.m_missionLevel) < GetMissionInfoById(mission.m_missionId).m_RandomDrop.Length;
	}

	public bool RefreshMissionPoint()
	{
		bool created = false;
		foreach (CityInfoVO city in m_cities)
		{
			// A city gets a mission only when it is shown, fully built and has none yet;
			// CreateMissionByCityId repeats the last two checks.
			if (IsShowCity(city.m_IconName) && IsCityOpen(city) && GetMissionStatusByCity(city.m_IconName) == null)
			{
				CreateMissionByCityId(city.m_ID);
				created = true;
			}
		}
		return created;
	}

	public void UpdateMissionState(double time)
	{
		// Only one step happens per call: a sent mission past both its arrival and cure times
		// becomes Complete now and Throught on the next call.
		foreach (EastWorldMissionStatusVO mission in EASTWORLDSAVE.m_missionStauts)
		{
			// The cure starts at the arrival time, not at the call time, so a late check still
			// times the cure from the car's arrival.
			if (mission.m_status == (int)EastWorldMissionStatus.Send && time >= mission.m_startTime + mission.m_carTime)
				StartCure(mission, mission.m_startTime + mission.m_carTime);
			// The car has arrived (Complete) and cures until the cure time is through (Throught: results wait).
			else if (mission.m_status == (int)EastWorldMissionStatus.Complete && time >= mission.m_startCureTime + GetTotalCureTime(mission))
				mission.m_status = (int)EastWorldMissionStatus.Throught;
		}
	}

	public void CreateMissionByCityId(string cityId)
	{
		CityInfoVO city = GetCityById(cityId);
		if (city == null || !IsCityOpen(city) || EASTWORLDSAVE.m_missionStauts.Exists(m => m.m_cityId == cityId))
			return;
		EastWorldMissionStatusVO mission = new EastWorldMissionStatusVO();
		mission.m_cityId = cityId;
		mission.m_cityIcon = city.m_IconName;
		// The mission id is the city id; every new mission starts at level 1, which
		// MissionComplete then overwrites.
		mission.m_missionId = cityId;
		mission.m_missionLevel = "1";
		EASTWORLDSAVE.m_missionStauts.Add(mission);
	}

	public bool IsMissionByCityName(string buildName)
	{
		EastWorldMissionStatusVO mission = GetMissionByCityName(buildName);
		// Status 0 is the waiting state, the same one counted by isNewMission and
		// GetMissionInfoNum.
		return mission != null && mission.m_status == 0;
	}

	public EastWorldMissionStatusVO GetMissionByCityName(string buildName)
	{
		return EASTWORLDSAVE.m_missionStauts.Find(m => m.m_cityIcon == buildName);
	}

	public EastWorldMissionStatusVO GetMissionStatusByCity(string buildName)
	{
		return GetMissionByCityName(buildName);
	}

	public void GetMissionInfoNum(out int initMissionNum, out int completeMissionNum, out int specialPatientNum)
	{
		List<EastWorldMissionStatusVO> missions = EASTWORLDSAVE.m_missionStauts;
		initMissionNum = missions.FindAll(m => m.m_status == 0).Count;
		completeMissionNum = missions.FindAll(m => m.m_status == (int)EastWorldMissionStatus.Throught).Count;
		specialPatientNum = missions.FindAll(m => m.m_bSpecialPtFound).Count;
	}

	/// <summary>Whether the doctor is among those sent on a running East mission.</summary>
	public bool isOutWorkInEast(string doctorId)
	{
		// m_doctorInfoStr holds the sent doctors' ids, and missions of any status are searched.
		return EASTWORLDSAVE != null && !string.IsNullOrEmpty(doctorId)
			&& EASTWORLDSAVE.m_missionStauts.Exists(m => m.m_doctorInfoStr.Contains(doctorId));
	}

	public void ClearScanDoctor()
	{
		foreach (EastWorldMissionStatusVO mission in EASTWORLDSAVE.m_missionStauts)
			if (mission.m_status == 0)
				mission.m_npcDoctor = null;
	}

	public void GetDoctorValue(EastWorldMissionStatusVO mission, out int value, out int successRate)
	{
		// Each doctor's popularity and intellect add up; every 10 points give 1% (a mission of level n needs 100 n).
		value = 0;
		DoctorProxy doctors = Facade.RetrieveProxy("proxy_doctor") as DoctorProxy;
		foreach (string id in mission.m_doctorInfoStr)
		{
			DoctorVO doctor = doctors.GetDoctorById(id);
			if (doctor != null)
				value += doctor.m_popular + doctor.m_intellect;
		}
		if (mission.m_npcDoctor != null)
			value += mission.m_npcDoctor.m_popular + mission.m_npcDoctor.m_intellect;
		// Integer division rounds down. For example, level 2 with doctors summing 150 gives 50 +
		// 7500/200 = 87%, and a sum of 200 or more gives 100%.
		successRate = Math.Min(100, 50 + 50 * value / (100 * int.Parse(mission.m_missionLevel)));
	}

	public void StartCure(EastWorldMissionStatusVO mission, double startTime)
	{
		mission.m_status = (int)EastWorldMissionStatus.Complete;
		// The special-patient flip below is seeded with start time plus one, a different seed from
		// Roll's that stays fixed for the mission.
		mission.m_startCureTime = startTime;
		// Every other mission finds a special patient among those it cures (a roll of its own, seeded by its start),
		// once the hospital has the three sickrooms whose cures his game offers.
		mission.m_bSpecialPtFound = (Facade.RetrieveProxy("proxy_sickroom") as SickroomProxy).UNLOCKED_SICKROOMS.Count >= 3
			&& new Random((int)mission.m_startTime + 1).Next(2) == 0;
	}

	public float GetTotalCureTime(EastWorldMissionStatusVO mission)
	{
		// The cure takes 600 per level in the units of the times passed to UpdateMissionState;
		// level 3 gives 1800.
		return 600f * int.Parse(mission.m_missionLevel);
	}

	public int GetMissionCurePatientNum(EastWorldMissionStatusVO mission, bool success)
	{
		int value, rate;
		GetDoctorValue(mission, out value, out rate);
		// Success rounds target × rate up to a whole patient, and failure takes half, rounded
		// down. Level 2 (target 20) at 87% cures 18 on success and 8 on failure.
		return success ? (GetMissionCurePatientTargetNum(mission) * rate + 99) / 100 : GetMissionCurePatientTargetNum(mission) * rate / 200;
	}

	public int GetMissionCurePatientTargetNum(EastWorldMissionStatusVO mission)
	{
		return 10 * int.Parse(mission.m_missionLevel);
	}

	public bool GetMissionResultSuccess(EastWorldMissionStatusVO mission)
	{
		// One roll per mission (seeded by its start), so every look at the result agrees.
		int value, rate;
		GetDoctorValue(mission, out value, out rate);
		// Roll is always below 100, so a 100% rate always succeeds.
		return Roll(mission) < rate;
	}

	public bool GetMissionBigSuccess(EastWorldMissionStatusVO mission)
	{
		int value, rate;
		GetDoctorValue(mission, out value, out rate);
		// A big success needs a roll below half the rate; a rate of 87 needs a roll under 43, so
		// every big success is also a success.
		return Roll(mission) < rate / 2;
	}

	public EastMissionResultVO GetRandomMissionResult(EastWorldMissionStatusVO mission, bool success)
	{
		// Types 0 and 1 are the mission photos (refreshMissionResult reads them); the others are shown by their id.
		List<EastMissionResultVO> results = m_missionResults.FindAll(r => r.m_resultType <= 1 && r.m_resultSuccess == (success ? 1 : 0));
		// The pick uses the same roll, so the chosen result stays the same for the mission; the
		// method returns null when no result matches.
		return results.Count == 0 ? null : results[Roll(mission) % results.Count];
	}

	public bool IsResultNeedToShowed(EastMissionResultVO result)
	{
		// A result of type 1 is shown once.
		return result != null && (result.m_resultType != 1 || !EASTWORLDSAVE.m_shownResults.Contains(result.m_id));
	}

	public void RecordMissionResult(EastMissionResultVO result)
	{
		if (result != null && !EASTWORLDSAVE.m_shownResults.Contains(result.m_id))
			EASTWORLDSAVE.m_shownResults.Add(result.m_id);
	}

	public int GetRewardNum(EastWorldMissionStatusVO mission, int rewardType, bool bSuccess)
	{
		// Coins (1) and butter (2) grow with the mission level and the patients cured.
		int cured = GetMissionCurePatientNum(mission, bSuccess);
		// At level 2 with 87% on success, 18 cured gives 1800 coins or 90 butter; any other reward
		// type gives 0.
		return rewardType == RewardVO.TYPE_COIN ? 100 * cured : rewardType == RewardVO.TYPE_BUTTER ? 5 * cured : 0;
	}

	public void SpecialPatientGameResult(EastWorldMissionStatusVO mission, bool bSuccess)
	{
		// The special patient is used up whatever the outcome, and only a win adds 50 points.
		mission.m_bSpecialPtFound = false;
		if (bSuccess)
			EASTWORLDSAVE.m_eastPoint += 50;
	}

	public void MissionComplete(EastWorldMissionStatusVO mission, bool success)
	{
		// The doctors come home and the rank points are counted; the city gets its next mission (a level
		// higher on success, up to its drop groups) when the mission points refresh.
		int level = int.Parse(mission.m_missionLevel);
		if (success && IsUpLevel(mission.m_cityIcon))
			level++;
		// The mission is removed before CreateMissionByCityId, whose check for an existing mission
		// on this city would otherwise create nothing.
		EASTWORLDSAVE.m_missionStauts.Remove(mission);
		// The cure count is still computed from the removed entry; for example, 18 cured adds 180
		// points.
		EASTWORLDSAVE.m_eastPoint += GetMissionCurePatientNum(mission, success) * 10;
		CreateMissionByCityId(mission.m_cityId);
		// The new entry is created at level 1, so its level is set afterwards to the kept or
		// raised level.
		GetMissionByCityName(mission.m_cityIcon).m_missionLevel = level.ToString();
	}

	public bool IsSpecialEventAppear(double time)
	{
		return time >= EASTWORLDSAVE.m_nextSpecialEventTime;
	}

	public void OnClusuDead(double time)
	{
		EASTWORLDSAVE.m_killedClusu++;
		// The next special event time is the kill time plus 24 × 60 × 60 = 86400.
		EASTWORLDSAVE.m_nextSpecialEventTime = time + 24 * 60 * 60;
	}

	/// <summary>The NPC hospitals of the East leaderboard and their points.</summary>
	public List<KeyValuePair<string, int>> GetEastLeaderboard()
	{
		List<KeyValuePair<string, int>> rows = new List<KeyValuePair<string, int>>();
		for (int i = 0; i < m_leaderboard.Count; i++)
			rows.Add(new KeyValuePair<string, int>(Localization.Get(m_npcHospitalNames[i]), int.Parse(m_leaderboard[i])));
		return rows;
	}

	/// <summary>Takes the rank reward: the places gained since the last one (0 when none).</summary>
	public int FetchRankReward()
	{
		// If the stored rank is 21 and the current rank is 18, 3 places are paid and 18 is stored.
		// A worse rank later pays nothing and keeps 18.
		int gained = Math.Max(0, EASTWORLDSAVE.m_rankRewarded - CurEastRank);
		EASTWORLDSAVE.m_rankRewarded = Math.Min(EASTWORLDSAVE.m_rankRewarded, CurEastRank);
		return gained;
	}

	public bool HasRankReward()
	{
		return CurEastRank < EASTWORLDSAVE.m_rankRewarded;
	}

	public string GetRandomCar()
	{
		// The int overload of Random.Range excludes the upper bound, so the index always falls
		// within a non-empty list.
		return m_cars[UnityEngine.Random.Range(0, m_cars.Count)];
	}

	public string GetRandomAiPath()
	{
		return m_aiPaths[UnityEngine.Random.Range(0, m_aiPaths.Count)].m_Name;
	}

	public EastShopItemVO[] GetEastShopList(int count)
	{
		// This takes the first count entries in table order, or fewer when the table is shorter.
		return m_shopItems.GetRange(0, Math.Min(count, m_shopItems.Count)).ToArray();
	}

	public bool isBuildStatus(string cityId)
	{
		return EASTWORLDSAVE.m_buildStatus.Exists(b => b.m_cityID == cityId);
	}

	public EastWorldBuildStatusVO GetBuildStatusById(string cityId)
	{
		return EASTWORLDSAVE.m_buildStatus.Find(b => b.m_cityID == cityId);
	}

	public void StartBuildStatus(string cityId)
	{
		EastWorldBuildStatusVO build = new EastWorldBuildStatusVO();
		build.m_cityID = cityId;
		build.m_startTime = Now;
		EASTWORLDSAVE.m_buildStatus.Add(build);
	}

	public bool isBuildCD()
	{
		// A non-null wait entry marks a running build cooldown.
		return EASTWORLDSAVE.m_buildWaitCD != null;
	}

	public EastWorldBuildStatusVO GetBuildCD()
	{
		return EASTWORLDSAVE.m_buildWaitCD;
	}

	public void StartBuildCD()
	{
		EASTWORLDSAVE.m_buildWaitCD = new EastWorldBuildStatusVO();
		EASTWORLDSAVE.m_buildWaitCD.m_startTime = Now;
	}

	public int GeneratePuzzlePiece(int cityId, out int puzzleCityId)
	{
		// A piece of that puzzle the player lacks, or -1 when all are held.
		puzzleCityId = cityId;
		List<int> missing = new List<int>();
		// Bit i of the long m_piecesState marks piece i as held; with 4 pieces and state 0b0101,
		// pieces 1 and 3 are missing.
		for (int i = 0; i < PuzzleList[cityId].m_numPiece; i++)
			if ((PuzzleGeted[cityId].m_piecesState & (1L << i)) == 0)
				missing.Add(i);
		return missing.Count == 0 ? -1 : missing[UnityEngine.Random.Range(0, missing.Count)];
	}

	public void CollectNewPuzzlePiece(int cityId, int pieceId)
	{
		PuzzleGetedVO geted = PuzzleGeted[cityId];
		// m_hasNew is set only for a piece not held before; collecting the same piece again
		// changes nothing.
		if ((geted.m_piecesState & (1L << pieceId)) == 0)
			geted.m_hasNew = true;
		geted.m_piecesState |= 1L << pieceId;
	}

	public List<int> GetOrderedPuzzleIndex()
	{
		return PuzzleList.ConvertAll(p => p.m_index);
	}

	public bool GetPuzzleCollectAll(int puzzleIndex)
	{
		return GetPuzzleCollectedCount(puzzleIndex) >= PuzzleList[puzzleIndex].m_numPiece;
	}

	public int GetPuzzleCollectedCount(int puzzleIndex)
	{
		int count = 0;
		// Each pass clears the lowest set bit, so 0b1011 takes three passes and counts 3.
		for (long state = PuzzleGeted[puzzleIndex].m_piecesState; state != 0; state &= state - 1)
			count++;
		return count;
	}

	public bool GetPuzzleDone(int puzzleIndex)
	{
		return PuzzleGeted[puzzleIndex].m_done;
	}

	public void SetPuzzleDone(int puzzleIndex)
	{
		PuzzleGeted[puzzleIndex].m_done = true;
	}

	public int GetPuzzleGiftState(int puzzleIndex, int giftIndex)
	{
		// giftIndex runs from 1 to 3 and maps to m_rewardGeted[0] to m_rewardGeted[2].
		PuzzleVO puzzle = PuzzleList[puzzleIndex];
		// Gifts 1-3: at the two reward piece counts and the full puzzle.
		if (PuzzleGeted[puzzleIndex].m_rewardGeted[giftIndex - 1])
			return (int)PuzzleGiftState.Geted;
		int need = giftIndex == 1 ? puzzle.m_rewardPiece1 : giftIndex == 2 ? puzzle.m_rewardPiece2 : puzzle.m_numPiece;
		// With reward pieces at 3 and 6 of 9 and 5 pieces held, gift 1 can be taken, while gifts 2
		// and 3 stay empty.
		return GetPuzzleCollectedCount(puzzleIndex) >= need ? (int)PuzzleGiftState.CanGet : (int)PuzzleGiftState.Empty;
	}

	/// <summary>
	/// Every puzzle is looped over even when one index is asked for; the test skips the others, and
	/// the method returns true at the first gift that can be taken.
	/// </summary>
	public bool GetPuzzleHasGift(int puzzleIndex)
	{
		// -1 asks about every puzzle.
		for (int i = 0; i < PuzzleList.Count; i++)
			for (int g = 1; g <= 3; g++)
				if ((puzzleIndex == -1 || puzzleIndex == i) && GetPuzzleGiftState(i, g) == (int)PuzzleGiftState.CanGet)
					return true;
		return false;
	}

	public bool GetPuzzleHasNewPiece(int puzzleIndex)
	{
		return PuzzleGeted[puzzleIndex].m_hasNew;
	}

	public void NewPieceChecked(int puzzleIndex)
	{
		PuzzleGeted[puzzleIndex].m_hasNew = false;
	}
}
