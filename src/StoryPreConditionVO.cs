/*
 * Story precondition parsed from text of the form type-nodeId.
 */
using System;

public class StoryPreConditionVO
{
	public int m_preConditionType;

	public string m_conditionNodeID;

	/// <summary>
	/// Empty input succeeds with a null result, and a missing node part gives "". The method fails
	/// only when GameEnums.TryParse rejects the type.
	/// </summary>
	public static bool TryParse(string s, out StoryPreConditionVO result)
	{
		if (string.IsNullOrEmpty(s))
		{
			result = null;
			return true;
		}
		result = new StoryPreConditionVO();
		string[] array = s.Split('-');
		string s2 = array[0];
		if (array.Length >= 2)
		{
			result.m_conditionNodeID = array[1];
		}
		else
		{
			result.m_conditionNodeID = "";
		}
		GameEnums outResult;
		if (GameEnums.TryParse(s2, out outResult))
		{
			result.m_preConditionType = outResult.m_value;
			return true;
		}
		return false;
	}
}
