/*
 * Sickroom unlock condition parsed from text of the form number-id.
 */
using System;

[Serializable]
public class SickroomUnlockVO
{
	public int m_unlockType;
	public string m_leafId;
	public string m_eventId;

	/// <summary>
	/// Input that is null, empty or under three characters gives a null result and true. Otherwise
	/// it must be number-text: type 1 stores the text as a leaf id and any other type as an event
	/// id, e.g. "2-ev" sets m_eventId to ev.
	/// </summary>
	public static bool TryParse(string s, out SickroomUnlockVO result)
	{
		if (string.IsNullOrEmpty(s) || s.Length < 3)
		{
			result = null;
			return true;
		}
		string[] array = s.Split('-');
		int num = int.Parse(array[0]);
		string text = array[1];
		SickroomUnlockVO sickroomUnlockVO = new SickroomUnlockVO();
		sickroomUnlockVO.m_unlockType = num;
		if (num == 1)
		{
			sickroomUnlockVO.m_leafId = text;
		}
		else
		{
			sickroomUnlockVO.m_eventId = text;
		}
		result = sickroomUnlockVO;
		return true;
	}
}
