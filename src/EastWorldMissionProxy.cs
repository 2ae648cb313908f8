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
	}

	public int CurEastRank
	{
		get { throw new NotImplementedException(); }
	}

	public int KilledClusu
	{
		get { throw new NotImplementedException(); }
	}

	/// <summary>The East world is open once it has its save.</summary>
	public bool isOpen()
	{
		return EASTWORLDSAVE != null;
	}

	public bool isNewDay()
	{
		throw new NotImplementedException();
	}

	public void LogToday()
	{
		throw new NotImplementedException();
	}

	/// <summary>A city mission waits in its first state (the big-map button flashes).</summary>
	public bool isNewMission()
	{
		return EASTWORLDSAVE != null && EASTWORLDSAVE.m_missionStauts.Exists(m => m.m_status == 0);
	}

	public bool IsShowCity(string buildName)
	{
		throw new NotImplementedException();
	}

	public CityInfoVO GetCityByName(string buildName)
	{
		throw new NotImplementedException();
	}

	public string GetOtherBridgeById(string cityId)
	{
		throw new NotImplementedException();
	}

	public void AddCityUnlock(string cityId)
	{
		throw new NotImplementedException();
	}

	public bool IsUpLevel(string cityIcon)
	{
		throw new NotImplementedException();
	}

	public bool RefreshMissionPoint()
	{
		throw new NotImplementedException();
	}

	public void UpdateMissionState(double time)
	{
		throw new NotImplementedException();
	}

	public void CreateMissionByCityId(string cityId)
	{
		throw new NotImplementedException();
	}

	public bool IsMissionByCityName(string buildName)
	{
		throw new NotImplementedException();
	}

	public EastWorldMissionStatusVO GetMissionByCityName(string buildName)
	{
		throw new NotImplementedException();
	}

	public EastWorldMissionStatusVO GetMissionStatusByCity(string buildName)
	{
		throw new NotImplementedException();
	}

	public void GetMissionInfoNum(out int initMissionNum, out int completeMissionNum, out int specialPatientNum)
	{
		throw new NotImplementedException();
	}

	/// <summary>Whether the doctor is among those sent on a running East mission.</summary>
	public bool isOutWorkInEast(string doctorId)
	{
		return EASTWORLDSAVE != null && !string.IsNullOrEmpty(doctorId)
			&& EASTWORLDSAVE.m_missionStauts.Exists(m => m.m_doctorInfoStr.Contains(doctorId));
	}

	public void ClearScanDoctor()
	{
		throw new NotImplementedException();
	}

	public void GetDoctorValue(EastWorldMissionStatusVO mission, out int value, out int successRate)
	{
		throw new NotImplementedException();
	}

	public void StartCure(EastWorldMissionStatusVO mission, double startTime)
	{
		throw new NotImplementedException();
	}

	public float GetTotalCureTime(EastWorldMissionStatusVO mission)
	{
		throw new NotImplementedException();
	}

	public int GetMissionCurePatientNum(EastWorldMissionStatusVO mission, bool success)
	{
		throw new NotImplementedException();
	}

	public int GetMissionCurePatientTargetNum(EastWorldMissionStatusVO mission)
	{
		throw new NotImplementedException();
	}

	public bool GetMissionResultSuccess(EastWorldMissionStatusVO mission)
	{
		throw new NotImplementedException();
	}

	public bool GetMissionBigSuccess(EastWorldMissionStatusVO mission)
	{
		throw new NotImplementedException();
	}

	public EastMissionResultVO GetRandomMissionResult(EastWorldMissionStatusVO mission, bool success)
	{
		throw new NotImplementedException();
	}

	public bool IsResultNeedToShowed(EastMissionResultVO result)
	{
		throw new NotImplementedException();
	}

	public void RecordMissionResult(EastMissionResultVO result)
	{
		throw new NotImplementedException();
	}

	public int GetRewardNum(EastWorldMissionStatusVO mission, int rewardType, bool bSuccess)
	{
		throw new NotImplementedException();
	}

	public void SpecialPatientGameResult(EastWorldMissionStatusVO mission, bool bSuccess)
	{
		throw new NotImplementedException();
	}

	public void MissionComplete(EastWorldMissionStatusVO mission, bool success)
	{
		throw new NotImplementedException();
	}

	public bool IsSpecialEventAppear(double time)
	{
		throw new NotImplementedException();
	}

	public void OnClusuDead(double time)
	{
		throw new NotImplementedException();
	}

	public bool HasRankReward()
	{
		throw new NotImplementedException();
	}

	public string GetRandomCar()
	{
		throw new NotImplementedException();
	}

	public string GetRandomAiPath()
	{
		throw new NotImplementedException();
	}

	public EastShopItemVO[] GetEastShopList(int count)
	{
		throw new NotImplementedException();
	}

	public bool isBuildStatus(string cityId)
	{
		throw new NotImplementedException();
	}

	public EastWorldBuildStatusVO GetBuildStatusById(string cityId)
	{
		throw new NotImplementedException();
	}

	public void StartBuildStatus(string cityId)
	{
		throw new NotImplementedException();
	}

	public bool isBuildCD()
	{
		throw new NotImplementedException();
	}

	public EastWorldBuildStatusVO GetBuildCD()
	{
		throw new NotImplementedException();
	}

	public void StartBuildCD()
	{
		throw new NotImplementedException();
	}

	public int GeneratePuzzlePiece(int cityId, out int puzzleCityId)
	{
		throw new NotImplementedException();
	}

	public void CollectNewPuzzlePiece(int cityId, int pieceId)
	{
		throw new NotImplementedException();
	}

	public List<int> GetOrderedPuzzleIndex()
	{
		throw new NotImplementedException();
	}

	public bool GetPuzzleCollectAll(int puzzleIndex)
	{
		throw new NotImplementedException();
	}

	public int GetPuzzleCollectedCount(int puzzleIndex)
	{
		throw new NotImplementedException();
	}

	public bool GetPuzzleDone(int puzzleIndex)
	{
		throw new NotImplementedException();
	}

	public void SetPuzzleDone(int puzzleIndex)
	{
		throw new NotImplementedException();
	}

	public int GetPuzzleGiftState(int puzzleIndex, int giftIndex)
	{
		throw new NotImplementedException();
	}

	public bool GetPuzzleHasGift(int puzzleIndex)
	{
		// No puzzle piece has been collected before the East world opens.
		if (PuzzleGeted == null)
			return false;
		throw new NotImplementedException();
	}

	public bool GetPuzzleHasNewPiece(int puzzleIndex)
	{
		throw new NotImplementedException();
	}

	public void NewPieceChecked(int puzzleIndex)
	{
		throw new NotImplementedException();
	}
}
