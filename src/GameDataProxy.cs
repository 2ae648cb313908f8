using System;
using System.Collections.Generic;
using PureMVC.Patterns;

/// <summary>
/// The game's tables, read from src/Resources and handed to the other proxies by
/// InitGameDataCmd. Read loads the raw files, Load turns them into the lists below.
/// </summary>
public class GameDataProxy : Proxy
{
	public new const string NAME = "proxy_game_data";

	public GameDataProxy() : base(NAME)
	{
	}

	public void Read()
	{
		throw new NotImplementedException();
	}

	public void Load()
	{
		throw new NotImplementedException();
	}

	/// <summary>Reads the Resources file at path as an object of the given type.</summary>
	public object LoadSettingFile(string path, Type type)
	{
		throw new NotImplementedException();
	}

	/// <summary>Reads the Resources JSON file at path.</summary>
	public T LoadJsonSettingFile<T>(string path)
	{
		return GameUtils.DeserializeJsonFile<T>(path, false);
	}

	// hospital
	public List<SickroomVO> SICKROOMS_DATA { get; protected set; }
	public List<SickVO> SICKS_DATA { get; protected set; }
	public List<ClassificationVO> SICK_CLASSIFY_DATA { get; protected set; }
	public List<FlowerVO> FLOWERS_DATA { get; protected set; }
	public List<LeafVO> LEAFS_DATA { get; protected set; }
	public List<PatientVO> PATIENT_DATA { get; protected set; }
	public List<TimeCostVO> TIME_COST_DATA { get; protected set; }
	public List<string> EVENT_DATA { get; protected set; }
	public List<ReplaceableGarnishVO> REPLACE_CORRIDOR { get; protected set; }
	public List<ReplaceableGarnishVO> REPLACE_ROAD { get; protected set; }
	public List<ReplaceableGarnishVO> REPLACE_LAWN { get; protected set; }
	public List<ItemGarnishVO> ITEM_GATE { get; protected set; }
	public List<ItemGarnishVO> ITEM_ITEM { get; protected set; }
	// doctors
	public List<ConstellationVO> CONSTELLATIONS { get; protected set; }
	public List<TendencyVO> TENDENCIVES { get; protected set; }
	public List<TrainingVO> TRAININGS { get; protected set; }
	public List<CatPatternVO> CAT_PATTERN_DATA { get; protected set; }
	public List<ColorGroupVO> COLOR_GROUP_DATA { get; protected set; }
	public List<ClothingGroupVO> CLOTHING_GROUP_DATA { get; protected set; }
	public List<FaceAvatarVO> FACE_AVATAR_DATA { get; protected set; }
	public List<DesignerVO> DESIGNER_DATA { get; protected set; }
	public List<HireTypeVO> HIRE_TYPE_DATA { get; protected set; }
	public List<string> DOCTOR_LOCKED_DATA { get; protected set; }
	public List<string> FIRST_NAME_DATA { get; protected set; }
	public List<string> LAST_NAME_DATA { get; protected set; }
	public List<string> FORBID_NAME_DATA { get; protected set; }
	// story, missions, rewards
	public List<StoryNodeVO> STORY_NODE_DATA { get; protected set; }
	public List<StoryTimeLineVO> STORY_TIME_LINE_DATA { get; protected set; }
	public List<SickLeaderboardVO> SICK_LEADERBOARD_DATA { get; protected set; }
	public List<SatisfactionLeaderboardVO> SATISFACTION_LEADERBOARD_DATA { get; protected set; }
	public List<string> BEGGAR_DATA { get; protected set; }
	public List<GiftpackVO> GIFT_PACK_DATA { get; protected set; }
	public List<MissionBoardVO> MAINLINE_MISSION_DATA { get; protected set; }
	public List<MissionBoardVO> URGENCY_MISSION_DATA { get; protected set; }
	public List<AchievementSettingVO> ACHIEVEMENT_DATA { get; protected set; }
	public List<RedPacketVO> REDPACK_DATA { get; protected set; }
	public List<SickJokeVO> SICK_JOKE_DATA { get; protected set; }
	public List<string> PATIENT_COMPLAIN { get; protected set; }
	public List<CollectibleGiftVO> COLLECTIBLE_GIFT_DATA { get; protected set; }
	public List<DroppedGroupVO> DROPPED_GROUP_DATA { get; protected set; }
	public List<DroppedItemVO> DROPPED_ITEM_DATA { get; protected set; }
	public List<WatchSickVO> WATCH_SICK_DATA { get; protected set; }
	public List<PillVO> PILL_DATA { get; protected set; }
	public List<PillPatientVO> PILL_PATIENT_DATA { get; protected set; }
	public List<PillDiseaseVO> PILL_DISEASE_DATA { get; protected set; }
	public List<ADRewardVO> AD_REWARD_DATA { get; protected set; }
	// East world
	public List<PuzzleVO> PUZZLE_DATA { get; protected set; }
	public List<EastWorldMissionVO> EASTWORLD_MISSION_DATA { get; protected set; }
	public List<CityInfoVO> CITY_INFO_DATA { get; protected set; }
	public List<string> NPC_HOSPITAL_NAME { get; protected set; }
	public List<string> EAST_LEADERBOARD_DATA { get; protected set; }
	public List<string> CAR_INFO_DATA { get; protected set; }
	public List<CureItemVO> CURE_ITEM_DATA { get; protected set; }
	public List<EastMissionResultVO> EAST_MISSION_RESULT_DATA { get; protected set; }
	public List<AiPathVO> AI_PATH_DATA { get; protected set; }
	public List<EastShopItemVO> EAST_SHOP_DATA { get; protected set; }
	public List<StatueItemVO> STATUE_DATA { get; protected set; }
	public List<StatueItemVO> PEDESTAL_DATA { get; protected set; }
	public List<PlantsVO> PLANTS_DATA { get; protected set; }
}
