/// <summary>
/// Story node record with a type, preconditions, weight and localized title and text. It maps the
/// type's m_value to icon and prefab names. Both methods cover the same twelve values 0 to 11 and
/// return an empty string for any other.
/// </summary>
public class StoryNodeVO
{
	public string m_id;

	public LabelString m_displayName;

	public GameEnums m_type;

	public StoryPreConditionVO[] m_preConditions;

	public int m_weight;

	public LabelString m_title;

	public LabelString m_text;

	/// <summary>
	/// Values 0, 1, 2, 4, 6 and 7 switch to a "-eng" icon unless Localization.language is exactly
	/// "PRC"; values 3, 5, 8, 9, 10 and 11 use one name for all languages, e.g. 6 gives
	/// IconBirthFile-eng in English.
	/// </summary>
	public string GetIconName()
	{
		switch (m_type.m_value)
		{
		case 6:
			if (!(Localization.language == "PRC"))
			{
				return "IconBirthFile-eng";
			}
			return "IconBirthFile";
		case 7:
			if (!(Localization.language == "PRC"))
			{
				return "IconDeathFile-eng";
			}
			return "IconDeathFile";
		case 8:
			return "IconDiary";
		case 0:
			if (!(Localization.language == "PRC"))
			{
				return "IconFile-eng";
			}
			return "IconFile";
		case 4:
			if (!(Localization.language == "PRC"))
			{
				return "IconLoveLetter-eng";
			}
			return "IconLoveLetter";
		case 3:
			return "IconLetter";
		case 1:
			if (!(Localization.language == "PRC"))
			{
				return "IconMarriageFile-eng";
			}
			return "IconMarriageFile";
		case 2:
			if (!(Localization.language == "PRC"))
			{
				return "IconMedicalFile-eng";
			}
			return "IconMedicalFile";
		case 11:
			return "IconMemory";
		case 5:
			return "IconNewspaper";
		case 9:
			return "IconPhone";
		case 10:
			return "IconPhoto";
		default:
			return "";
		}
	}

	/// <summary>
	/// Always the base name, matching GetIconName under "PRC", e.g. 6 gives IconBirthFile.
	/// </summary>
	public string GetPrefabName()
	{
		switch (m_type.m_value)
		{
		case 6:
			return "IconBirthFile";
		case 7:
			return "IconDeathFile";
		case 8:
			return "IconDiary";
		case 0:
			return "IconFile";
		case 4:
			return "IconLoveLetter";
		case 3:
			return "IconLetter";
		case 1:
			return "IconMarriageFile";
		case 2:
			return "IconMedicalFile";
		case 11:
			return "IconMemory";
		case 5:
			return "IconNewspaper";
		case 9:
			return "IconPhone";
		case 10:
			return "IconPhoto";
		default:
			return "";
		}
	}
}
