/*
 * Sickroom mission parsed from text of the form type-value.
 */
using System;

[Serializable]
public class SickroomMissionVO
{
	public int m_missionType;
	public int m_value;

	/// <summary>
	/// Empty input succeeds with a null result. A missing value gives 0, while a non-numeric value
	/// makes int.Parse throw. The method fails only when GameEnums.TryParse rejects the type.
	/// </summary>
	public static bool TryParse(string s, out SickroomMissionVO result)
	{
		if (string.IsNullOrEmpty(s))
		{
			result = null;
			return true;
		}
		result = new SickroomMissionVO();
		string[] array = s.Split('-');
		string s2 = array[0];
		if (array.Length >= 2)
		{
			result.m_value = int.Parse(array[1]);
		}
		else
		{
			result.m_value = 0;
		}
		GameEnums outResult;
		if (GameEnums.TryParse(s2, out outResult))
		{
			result.m_missionType = outResult.m_value;
			return true;
		}
		return false;
	}
}
