/*
 * Loads the game's XML tables in two steps that must run in order. Read pulls the text of every
 * name in TABLES from Resources into m_texts, and Load then deserializes each text with
 * XmlSerializer into its public property. Every table but HospitalMap becomes a List of its VO
 * type; HospitalMap becomes one TileMapVO. After each parse, fillEmpty walks the result by
 * reflection and turns missing public array and List fields into empty ones, so readers of a row's
 * collections don't meet null there. LoadSettingFile and LoadJsonSettingFile read single files on
 * demand, outside the Read/Load cache.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using PureMVC.Patterns;
using UnityEngine;

/// <summary>
/// The game's tables, read from src/Resources and handed to the other proxies by
/// InitGameDataCmd. Read loads the raw files, Load turns them into the lists below.
/// Each table is Resources/Settings/&lt;name&gt;.xml, an XmlSerializer List&lt;VO&gt; (ArrayOfXxxVO, one
/// element per public field; LabelString and GameEnums as the element's text), as the save is.
/// </summary>
public class GameDataProxy : Proxy
{
	/// <summary>
	/// Passed to the base constructor as this proxy's name; declaring it with new hides Proxy.NAME,
	/// so GameDataProxy.NAME and Proxy.NAME are separate constants.
	/// </summary>
	public new const string NAME = "proxy_game_data";

	public GameDataProxy() : base(NAME)
	{
	}

	/// <summary>
	/// Each entry is both the file name under Resources/Settings and the key Load uses in m_texts.
	/// A name Load asks for that is missing here makes the dictionary lookup throw, and a listed
	/// file that is absent makes Read throw.
	/// </summary>
	protected static readonly string[] TABLES = {
		"Sickrooms", "Sicks", "SickClassify", "Flowers", "Leafs", "Patients", "TimeCosts", "Events",
		"Corridors", "Roads", "Lawns", "Gates", "MapItems", "HospitalMap",
		"Constellations", "Tendencies", "Trainings", "CatPatterns", "ColorGroups", "ClothingGroups", "FaceAvatars",
		"Designers", "HireTypes", "DoctorLocked", "FirstNames", "LastNames", "ForbidNames",
		"StoryNodes", "StoryTimeLines", "SickLeaderboard", "SatisfactionLeaderboard", "Beggar", "Giftpacks",
		"MainlineMissions", "UrgencyMissions", "Achievements", "RedPackets", "SickJokes", "PatientComplains",
		"CollectibleGifts", "DroppedGroups", "DroppedItems", "WatchSicks", "Pills", "PillPatients", "PillDiseases",
		"AdRewards", "Puzzles", "EastWorldMissions", "CityInfos", "NpcHospitalNames", "EastLeaderboard", "CarInfos",
		"CureItems", "EastMissionResults", "AiPaths", "EastShop", "Statues", "Pedestals", "Plants" };

	/// <summary>
	/// Raw XML per table name, kept between Read and Load; Load only parses what Read stored, so
	/// Load without an earlier Read fails on its first lookup.
	/// </summary>
	protected Dictionary<string, string> m_texts = new Dictionary<string, string>();

	/// <summary>Reads the text of every table file; a missing file throws.</summary>
	public void Read()
	{
		// Cleared first so a second Read starts empty; if it then throws, only the tables listed
		// before the missing one remain.
		m_texts.Clear();
		foreach (string table in TABLES)
		{
			// The path is relative to a Resources folder and has no extension, so "Settings/Sicks"
			// finds Settings/Sicks.xml.
			TextAsset ta = Resources.Load<TextAsset>("Settings/" + table);
			if (ta == null)
			{
				throw new FileNotFoundException("missing table Settings/" + table);
			}
			// Indexer assignment, so a name listed twice stores its text again instead of throwing
			// as Add would.
			m_texts[table] = ta.text;
		}
	}

	/// <summary>
	/// Needs Read first. Every property gets a new object, so a second Load replaces each list
	/// while code still holding an old list keeps the old rows.
	/// </summary>
	public void Load()
	{
		SICKROOMS_DATA = table<SickroomVO>("Sickrooms");
		SICKS_DATA = table<SickVO>("Sicks");
		SICK_CLASSIFY_DATA = table<ClassificationVO>("SickClassify");
		FLOWERS_DATA = table<FlowerVO>("Flowers");
		LEAFS_DATA = table<LeafVO>("Leafs");
		PATIENT_DATA = table<PatientVO>("Patients");
		TIME_COST_DATA = table<TimeCostVO>("TimeCosts");
		// A string table is an ArrayOfString document whose string elements become the entries in
		// file order.
		EVENT_DATA = table<string>("Events");
		REPLACE_CORRIDOR = table<ReplaceableGarnishVO>("Corridors");
		REPLACE_ROAD = table<ReplaceableGarnishVO>("Roads");
		REPLACE_LAWN = table<ReplaceableGarnishVO>("Lawns");
		ITEM_GATE = table<ItemGarnishVO>("Gates");
		ITEM_ITEM = table<ItemGarnishVO>("MapItems");
		// This file holds a single object, so it skips table<T> and goes to deserialize with
		// TileMapVO as the type.
		HOSPITAL_MAP = deserialize(m_texts["HospitalMap"], typeof(TileMapVO)) as TileMapVO;
		CONSTELLATIONS = table<ConstellationVO>("Constellations");
		TENDENCIVES = table<TendencyVO>("Tendencies");
		TRAININGS = table<TrainingVO>("Trainings");
		CAT_PATTERN_DATA = table<CatPatternVO>("CatPatterns");
		COLOR_GROUP_DATA = table<ColorGroupVO>("ColorGroups");
		CLOTHING_GROUP_DATA = table<ClothingGroupVO>("ClothingGroups");
		FACE_AVATAR_DATA = table<FaceAvatarVO>("FaceAvatars");
		DESIGNER_DATA = table<DesignerVO>("Designers");
		HIRE_TYPE_DATA = table<HireTypeVO>("HireTypes");
		DOCTOR_LOCKED_DATA = table<string>("DoctorLocked");
		FIRST_NAME_DATA = table<string>("FirstNames");
		LAST_NAME_DATA = table<string>("LastNames");
		FORBID_NAME_DATA = table<string>("ForbidNames");
		STORY_NODE_DATA = table<StoryNodeVO>("StoryNodes");
		STORY_TIME_LINE_DATA = table<StoryTimeLineVO>("StoryTimeLines");
		SICK_LEADERBOARD_DATA = table<SickLeaderboardVO>("SickLeaderboard");
		SATISFACTION_LEADERBOARD_DATA = table<SatisfactionLeaderboardVO>("SatisfactionLeaderboard");
		BEGGAR_DATA = table<BeggarDealVO>("Beggar");
		GIFT_PACK_DATA = table<GiftpackVO>("Giftpacks");
		MAINLINE_MISSION_DATA = table<MissionBoardVO>("MainlineMissions");
		URGENCY_MISSION_DATA = table<MissionBoardVO>("UrgencyMissions");
		ACHIEVEMENT_DATA = table<AchievementSettingVO>("Achievements");
		REDPACK_DATA = table<RedPacketVO>("RedPackets");
		SICK_JOKE_DATA = table<SickJokeVO>("SickJokes");
		PATIENT_COMPLAIN = table<string>("PatientComplains");
		COLLECTIBLE_GIFT_DATA = table<CollectibleGiftVO>("CollectibleGifts");
		DROPPED_GROUP_DATA = table<DroppedGroupVO>("DroppedGroups");
		DROPPED_ITEM_DATA = table<DroppedItemVO>("DroppedItems");
		WATCH_SICK_DATA = table<WatchSickVO>("WatchSicks");
		PILL_DATA = table<PillVO>("Pills");
		PILL_PATIENT_DATA = table<PillPatientVO>("PillPatients");
		PILL_DISEASE_DATA = table<PillDiseaseVO>("PillDiseases");
		AD_REWARD_DATA = table<ADRewardVO>("AdRewards");
		PUZZLE_DATA = table<PuzzleVO>("Puzzles");
		EASTWORLD_MISSION_DATA = table<EastWorldMissionVO>("EastWorldMissions");
		CITY_INFO_DATA = table<CityInfoVO>("CityInfos");
		NPC_HOSPITAL_NAME = table<string>("NpcHospitalNames");
		EAST_LEADERBOARD_DATA = table<string>("EastLeaderboard");
		CAR_INFO_DATA = table<string>("CarInfos");
		CURE_ITEM_DATA = table<CureItemVO>("CureItems");
		EAST_MISSION_RESULT_DATA = table<EastMissionResultVO>("EastMissionResults");
		AI_PATH_DATA = table<AiPathVO>("AiPaths");
		EAST_SHOP_DATA = table<EastShopItemVO>("EastShop");
		STATUE_DATA = table<StatueItemVO>("Statues");
		// Pedestals share StatueItemVO with Statues, so both files have the same row layout.
		PEDESTAL_DATA = table<StatueItemVO>("Pedestals");
		PLANTS_DATA = table<PlantsVO>("Plants");
	}

	/// <summary>Reads the Resources file at path as an object of the given type (XmlSerializer); null when there is no such file.</summary>
	public object LoadSettingFile(string path, Type type)
	{
		// Goes through ResourceCache instead of Resources.Load and bypasses m_texts, so it works
		// without Read.
		TextAsset ta = ResourceCache.Load<TextAsset>(path);
		return ta == null ? null : deserialize(ta.text, type);
	}

	protected List<T> table<T>(string name)
	{
		// Parses one stored text as List<T>; the document's root and elements must match T, or
		// XmlSerializer throws.
		return deserialize(m_texts[name], typeof(List<T>)) as List<T>;
	}

	protected static object deserialize(string text, Type type)
	{
		// The reader is disposed when the block ends, whether deserializing returns or throws.
		using (StringReader reader = new StringReader(text))
		{
			// A new XmlSerializer is built on each call, and its result passes through fillEmpty
			// before being returned.
			return fillEmpty(new XmlSerializer(type).Deserialize(reader));
		}
	}

	/// <summary>As the engine's serializer: an array or list that a row leaves out is empty, not null (in nested rows too).</summary>
	protected static object fillEmpty(object value)
	{
		// Arrays implement IList too, so arrays and lists at any depth have each element walked; a
		// null element stays null.
		if (value is System.Collections.IList list)
		{
			foreach (object item in list) fillEmpty(item);
		}
		else if (value != null && !(value is string) && !value.GetType().IsValueType)
		{
			// Only public fields are visited: properties and non-public fields keep what the
			// serializer left, and strings and value types are not walked.
			foreach (System.Reflection.FieldInfo field in value.GetType().GetFields())
			{
				Type t = field.FieldType;
				// Static and readonly fields are never written or walked, and value-typed fields
				// can't be null, so all three are skipped.
				if (field.IsStatic || field.IsInitOnly || t.IsValueType) continue;
				object v = field.GetValue(value);
				// A null array becomes zero-length and a null List<T> a new empty list (next
				// branch); any other null field stays null, and a non-null one is walked in turn.
				// Example: a row whose int[] field was absent from the XML ends with an array of
				// Length 0.
				if (v == null && t.IsArray) field.SetValue(value, Array.CreateInstance(t.GetElementType(), 0));
				else if (v == null && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) field.SetValue(value, Activator.CreateInstance(t));
				else fillEmpty(v);
			}
		}
		// The same object comes back, changed in place, and deserialize returns it as the parsed
		// value.
		return value;
	}

	/// <summary>Reads the Resources JSON file at path.</summary>
	public T LoadJsonSettingFile<T>(string path)
	{
		// Unlike the XML loaders this goes through GameUtils, and fillEmpty is not run on its
		// result.
		return GameUtils.DeserializeJsonFile<T>(path, false);
	}

	// hospital
	public List<SickroomVO> SICKROOMS_DATA { get; protected set; }
	/// <summary>
	/// These properties stay null until Load runs; the protected setters leave writing them to this
	/// class and its subclasses.
	/// </summary>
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
	/// <summary>The hospital's tile map (tiles, walls, static items, regions).</summary>
	public TileMapVO HOSPITAL_MAP { get; protected set; }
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
	public List<BeggarDealVO> BEGGAR_DATA { get; protected set; }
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
	/// <summary>
	/// Same element type as STATUE_DATA, but filled from Pedestals.
	/// </summary>
	public List<StatueItemVO> PEDESTAL_DATA { get; protected set; }
	public List<PlantsVO> PLANTS_DATA { get; protected set; }
}
