/*
 * Reward record of a type code, a count and a LabelString target, with parsing from config text
 * and display helpers. TryParse reads a type-count or type-target string: types that name a
 * specific thing keep the second part as m_target, and the rest read it as m_count. GetIcon looks
 * the type up in RewardTextHelper.AtlasAndSprite, so that table's indices must match these TYPE_
 * codes. GetNameString gives a localized label, with a {0} placeholder where the type shows a
 * count. GetUsageString either fills that placeholder with m_count or returns a shared usage text.
 */
using System;
using UnityEngine;

[Serializable]
public class RewardVO
{
	/// <summary>
	/// Reward types (m_rewardType), matched to the icon table (RewardTextHelper), the name texts of
	/// GetNameString and the types that take a target (TryParse).
	/// </summary>
	public const int TYPE_NA = 0;
	public const int TYPE_COIN = 1;
	public const int TYPE_BUTTER = 2;
	public const int TYPE_GEM = 3;
	public const int TYPE_SICKROOM = 5;
	public const int TYPE_TRAINING = 6;
	public const int TYPE_DOCTOR_ID = 7;
	public const int TYPE_DOCTOR_SLOT = 8;
	public const int TYPE_RECRUIT_TYPE = 9;
	public const int TYPE_RECRUIT_TICKET = 10;
	public const int TYPE_SHORT_SLEEP_TICKET = 11;
	public const int TYPE_LONG_SLEEP_TICKET = 12;
	public const int TYPE_SHORT_HARVEST_TICKET = 13;
	public const int TYPE_LONG_HARVEST_TICKET = 14;
	public const int TYPE_EXP_DOC_LIMIT_TICKET = 15;
	public const int TYPE_BEGGAR_TICKET = 16;
	public const int TYPE_NO_AD = 17;
	public const int TYPE_SPECIAL_DOC = 19;
	public const int TYPE_UPGRADE_SCANNER = 20;
	public const int TYPE_UNLOCK_DEAL = 21;
	public const int TYPE_UNLOCK_SPYDOG = 22;
	public const int TYPE_UNLOCK_TIMELINE = 23;
	public const int TYPE_UNLOCK_URGENCYMISSION = 24;
	public const int TYPE_UPGRADE_AREA = 25;
	public const int TYPE_DOCTOR_GEN_LEVEL_DOC = 26;
	public const int TYPE_DOCTOR_RESEET = 27;
	public const int TYPE_DOCTOR_REANME = 28;
	public const int TYPE_IAP_PACK = 29;
	public const int TYPE_UNLOCK_CLOTHING_GROUP = 30;
	public const int TYPE_UNLOCK_FACE_CONFIG = 31;
	public const int TYPE_UNLOCK_ITEM = 32;
	public const int TYPE_POPULAR_DOCTOR_GIFT = 33;
	public const int TYPE_TICKET_STUB = 34;
	public const int TYPE_POPULAR_BOOK_S = 35;
	public const int TYPE_POPULAR_BOOK_M = 36;
	public const int TYPE_POPULAR_BOOK_L = 37;
	public const int TYPE_INTELLECT_BOOK_S = 38;
	public const int TYPE_INTELLECT_BOOK_M = 39;
	public const int TYPE_INTELLECT_BOOK_L = 40;
	public const int TYPE_STRENGTH_BOOK_S = 41;
	public const int TYPE_STRENGTH_BOOK_M = 42;
	public const int TYPE_STRENGTH_BOOK_L = 43;
	public const int TYPE_POPULAR_FRUIT = 44;
	public const int TYPE_INTELLECT_FRUIT = 45;
	public const int TYPE_STRENGTH_FRUIT = 46;
	public const int TYPE_CLOTHING_DOCTOR_TICKET = 47;
	public const int TYPE_PATIENT_GIFT = 48;
	public const int TYPE_UNLOCK_BEGGAR_PIECE = 49;
	public const int TYPE_POPULAR_MOONCAKE = 50;
	public const int TYPE_INTELLECT_MOONCAKE = 51;
	public const int TYPE_STRENGTH_MOONCAKE = 52;
	public const int TYPE_CITY_PUZZLE_PIECE = 53;
	public const int TYPE_CITY_PUZZLE_PIECE_ALTER = 54;
	public const int TYPE_CITY_UNLOCK = 55;
	public const int TYPE_CITY_UNLOCK_DOCTOR = 56;
	public const int TYPE_VOLUNTEER_TICKET_SMALL = 57;
	public const int TYPE_VOLUNTEER_TICKET_MIDDLE = 58;
	public const int TYPE_VOLUNTEER_TICKET_BIG = 59;
	public const int TYPE_MATERIAL_NUM_BLUEPRINTPIECE1 = 60;
	public const int TYPE_MATERIAL_NUM_BLUEPRINTPIECE2 = 61;
	public const int TYPE_MATERIAL_NUM_BLUEPRINTPIECE3 = 62;
	public const int TYPE_MATERIAL_NUM_BLUEPRINTPIECE4 = 63;
	public const int TYPE_MATERIAL_NUM_BLUEPRINTPIECE5 = 64;
	public const int TYPE_MATERIAL_NUM_BLUEPRINTPIECE6 = 65;
	public const int TYPE_MATERIAL_NUM_ROCK = 66;
	public const int TYPE_MATERIAL_NUM_WOOD = 67;
	public const int TYPE_MATERIAL_NUM_METAL = 68;
	public const int TYPE_MATERIAL_NUM_JADE = 69;
	public const int TYPE_MATERIAL_NUM_NANMU = 70;
	public const int TYPE_MATERIAL_NUM_JEWEL = 71;
	public const int TYPE_MATERIAL_NUM_SUCKER = 72;
	public const int TYPE_MATERIAL_NUM_HAIR = 73;
	public const int TYPE_MATERIAL_NUM_FLUID = 74;
	public const int TYPE_MATERIAL_NUM_COLORFULGLASS = 75;
	public const int TYPE_MATERIAL_NUM_PAINTWHITE = 76;
	public const int TYPE_MATERIAL_NUM_PAINTBLACK = 77;
	public const int TYPE_MATERIAL_NUM_PAINTRED = 78;
	public const int TYPE_MATERIAL_NUM_PAINTYELLOW = 79;
	public const int TYPE_MATERIAL_NUM_PAINTBLUE = 80;
	public const int TYPE_POPULAR_CHRISTMAS = 81;
	public const int TYPE_INTELLECT_CHRISTMAS = 82;
	public const int TYPE_STRENGTH_CHRISTMAS = 83;
	public const int TYPE_CHRISTMAS_SOCK = 84;
	public const int TYPE_POPULAR_CHOCOLATE = 86;

	/// <summary>Reward types by their meaning: a text-only item (the target is its text), gems, coins.</summary>
	public enum RewardType
	{
		/// <summary>
		/// Enum values are the TYPE_ codes themselves, so casting a RewardType to int gives a valid
		/// m_rewardType, e.g. GEM is 3.
		/// </summary>
		CASH = TYPE_COIN,
		GEM = TYPE_GEM,
		ALIEN_ITEM = TYPE_DOCTOR_ID
	}

	/// <summary>
	/// Index into RewardTextHelper.AtlasAndSprite and the switch key of GetNameString and
	/// GetUsageString; a value at or past the table length shows the unknown icon.
	/// </summary>
	public int m_rewardType;

	/// <summary>
	/// Amount substituted for {0}; TryParse leaves it 0 for types that take a target.
	/// </summary>
	public int m_count;

	/// <summary>
	/// Set by TryParse only for types that take a target; a string converts to LabelString
	/// implicitly when assigned.
	/// </summary>
	public LabelString m_target;

	public RewardVO()
	{
	}

	/// <summary>
	/// Target defaults to null, so count-only rewards need just type and count, e.g. new
	/// RewardVO(TYPE_GEM, 10).
	/// </summary>
	public RewardVO(int type, int count, string target = null)
	{
		m_rewardType = type;
		m_count = count;
		m_target = target;
	}

	/// <summary>
	/// Null or empty input means no reward: result null, return true. Otherwise the text is split
	/// on '-', and the first part goes through GameEnums.TryParse; its m_value becomes the type,
	/// and false is returned when that parse fails.
	/// </summary>
	public static bool TryParse(string s, out RewardVO result)
	{
		if (string.IsNullOrEmpty(s))
		{
			result = null;
			return true;
		}
		string[] array = s.Split('-');
		result = new RewardVO();
		GameEnums outResult;
		if (GameEnums.TryParse(array[0], out outResult))
		{
			result.m_rewardType = outResult.m_value;
			// A single part leaves count 0 and target null; parts after the second are ignored.
			if (array.Length >= 2)
			{
				// Sickroom, doctor id, training, recruit type, special doctor, clothing group,
				// face config, item, IAP pack and patient gift rewards name a thing, so their
				// second part is kept as text.
				if (result.m_rewardType == TYPE_SICKROOM || result.m_rewardType == TYPE_DOCTOR_ID || result.m_rewardType == TYPE_TRAINING || result.m_rewardType == TYPE_RECRUIT_TYPE || result.m_rewardType == TYPE_SPECIAL_DOC || result.m_rewardType == TYPE_UNLOCK_CLOTHING_GROUP || result.m_rewardType == TYPE_UNLOCK_FACE_CONFIG || result.m_rewardType == TYPE_UNLOCK_ITEM || result.m_rewardType == TYPE_IAP_PACK || result.m_rewardType == TYPE_PATIENT_GIFT)
				{
					result.m_target = array[1];
				}
				else
				{
					// Every other type reads a count, and int.Parse throws on a non-numeric part,
					// e.g. type 1 with "100" gives m_count 100.
					result.m_count = int.Parse(array[1]);
				}
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Both outputs start empty and are then always set: a valid entry yields its atlas and sprite,
	/// and anything else yields the UIAtlas atlas with an "unknown reward type N" sprite name.
	/// </summary>
	public void GetIcon(out string sprite, out string atlas)
	{
		atlas = "";
		sprite = "";
		// Types at or past the table's 87 entries take the fallback instead of indexing past the
		// end.
		if (m_rewardType >= RewardTextHelper.AtlasAndSprite.Length)
		{
			atlas = "UIAtlas";
			sprite = "unknown reward type " + m_rewardType;
			return;
		}
		// Entries are atlas:sprite, e.g. type 3 gives atlas UIAtlas and sprite can.
		string[] array = RewardTextHelper.AtlasAndSprite[m_rewardType].Split(':');
		// An empty entry splits into one part, e.g. type 4, so it falls back too.
		if (array.Length != 2)
		{
			atlas = "UIAtlas";
			sprite = "unknown reward type " + m_rewardType;
		}
		else
		{
			atlas = array[0];
			sprite = array[1];
		}
	}

	/// <summary>
	/// Returns a format string, not final text. Currency types put {0} before the name, and
	/// stat-item types append "+{0}" after their localized name. Tickets and a few others return
	/// plain localized text, and unknown types return "UnknowItem +{0}".
	/// </summary>
	public string GetNameString()
	{
		// Separator between a stat item's name and its "+{0}": one space normally, none in East
		// Asian languages.
		string text = " ";
		if (LocalizeMgr.SharedInstance.IsEastAsiaLanguage)
		{
			text = "";
		}
		switch (m_rewardType)
		{
		// Count first, then the name, with a space between outside East Asian languages, e.g. "{0}
		// " and then the coin name; in East Asian languages butter and gems also put a unit name
		// before the name.
		case 1:
			if (LocalizeMgr.SharedInstance.IsEastAsiaLanguage)
			{
				return "{0}" + GameDefines.COIN_NAME;
			}
			return "{0} " + GameDefines.COIN_NAME;
		case 2:
			if (LocalizeMgr.SharedInstance.IsEastAsiaLanguage)
			{
				return "{0}" + GameDefines.BUTTER_UNIT_NAME + GameDefines.BUTTER_NAME;
			}
			return "{0} " + GameDefines.BUTTER_NAME;
		case 3:
			if (LocalizeMgr.SharedInstance.IsEastAsiaLanguage)
			{
				return "{0}" + GameDefines.GEM_UNIT_NAME + GameDefines.GEM_NAME;
			}
			return "{0} " + GameDefines.GEM_NAME;
		// From here through types 16, 27, 28 and 47 the text has no {0}, so string.Format in
		// GetUsageString returns it unchanged.
		case 10:
			return Localization.Get("text_521");
		case 11:
			return Localization.Get("text_525");
		case 12:
			return Localization.Get("text_526");
		case 13:
			return Localization.Get("text_527");
		case 14:
			return Localization.Get("text_528");
		case 15:
			return Localization.Get("text_530");
		case 16:
			return Localization.Get("text_533");
		case 27:
			return Localization.Get("text_634");
		case 28:
			return Localization.Get("text_635");
		case 47:
			return Localization.Get("text_634");
		// Types 53 to 56 below also return plain text without {0}.
		case 34:
			return Localization.Get("text_665") + text + "+{0}";
		case 35:
			return Localization.Get("item_popular_1") + text + "+{0}";
		case 36:
			return Localization.Get("item_popular_2") + text + "+{0}";
		case 37:
			return Localization.Get("item_popular_3") + text + "+{0}";
		case 38:
			return Localization.Get("item_intellect_1") + text + "+{0}";
		case 39:
			return Localization.Get("item_intellect_2") + text + "+{0}";
		case 40:
			return Localization.Get("item_intellect_3") + text + "+{0}";
		case 41:
			return Localization.Get("item_strength_1") + text + "+{0}";
		case 42:
			return Localization.Get("item_strength_2") + text + "+{0}";
		case 43:
			return Localization.Get("item_strength_3") + text + "+{0}";
		case 44:
			return Localization.Get("item_popular_fruit") + text + "+{0}";
		case 45:
			return Localization.Get("item_intellect_fruit") + text + "+{0}";
		case 46:
			return Localization.Get("item_strength_fruit") + text + "+{0}";
		case 50:
			return Localization.Get("item_popular_mooncake") + text + "+{0}";
		case 51:
			return Localization.Get("item_intellect_mooncake") + text + "+{0}";
		case 52:
			return Localization.Get("item_strength_mooncake") + text + "+{0}";
		case 54:
			return Localization.Get("rw_054");
		case 53:
			return Localization.Get("rw_053");
		case 55:
			return Localization.Get("rw_055");
		case 56:
			return Localization.Get("rw_056");
		case 57:
			return Localization.Get("rw_057") + text + "+{0}";
		case 58:
			return Localization.Get("rw_058") + text + "+{0}";
		case 59:
			return Localization.Get("rw_059") + text + "+{0}";
		case 60:
			return Localization.Get("rw_060") + text + "+{0}";
		case 61:
			return Localization.Get("rw_061") + text + "+{0}";
		case 62:
			return Localization.Get("rw_062") + text + "+{0}";
		case 65:
			return Localization.Get("rw_063") + text + "+{0}";
		case 64:
			return Localization.Get("rw_064") + text + "+{0}";
		case 63:
			return Localization.Get("rw_065") + text + "+{0}";
		case 66:
			return Localization.Get("rw_066") + text + "+{0}";
		case 67:
			return Localization.Get("rw_067") + text + "+{0}";
		case 68:
			return Localization.Get("rw_068") + text + "+{0}";
		case 69:
			return Localization.Get("rw_069") + text + "+{0}";
		case 70:
			return Localization.Get("rw_070") + text + "+{0}";
		case 71:
			return Localization.Get("rw_071") + text + "+{0}";
		case 72:
			return Localization.Get("rw_072") + text + "+{0}";
		case 73:
			return Localization.Get("rw_073") + text + "+{0}";
		case 74:
			return Localization.Get("rw_074") + text + "+{0}";
		case 75:
			return Localization.Get("rw_075") + text + "+{0}";
		case 76:
			return Localization.Get("rw_076") + text + "+{0}";
		case 77:
			return Localization.Get("rw_077") + text + "+{0}";
		case 78:
			return Localization.Get("rw_078") + text + "+{0}";
		case 79:
			return Localization.Get("rw_079") + text + "+{0}";
		case 80:
			return Localization.Get("rw_080") + text + "+{0}";
		case 81:
			return Localization.Get("item_popular_christmas") + text + "+{0}";
		case 82:
			return Localization.Get("item_intellect_christmas") + text + "+{0}";
		case 83:
			return Localization.Get("item_strength_christmas") + text + "+{0}";
		case 86:
			return Localization.Get("item_popular_chocolate") + text + "+{0}";
		// Any unlisted type, such as sickroom or doctor rewards, lands here.
		default:
			return "UnknowItem +{0}";
		}
	}

	/// <summary>
	/// Types 1–3, 10–16, 27, 28 and 47 format GetNameString with m_count. Stat items share the
	/// usage_001 text. Every other type returns "UnknowItem", including 34 and the material types,
	/// which do have a name.
	/// </summary>
	public string GetUsageString()
	{
		int rewardType = m_rewardType;
		switch (rewardType)
		{
		case 1:
		case 2:
		case 3:
		case 10:
		case 11:
		case 12:
		case 13:
		case 14:
		case 15:
		case 16:
		case 27:
		case 28:
		case 47:
			// E.g. 50 coins outside East Asian languages give "50 " and then the coin name; ticket
			// types come back as their plain name.
			return string.Format(GetNameString(), m_count);
		case 35:
		case 36:
		case 37:
		case 38:
		case 39:
		case 40:
		case 41:
		case 42:
		case 43:
		case 44:
		case 45:
		case 46:
		case 50:
		case 51:
		case 52:
		case 81:
		case 82:
		case 83:
		case 86:
			return Localization.Get("usage_001");
		default:
			return "UnknowItem";
		}
	}
}
