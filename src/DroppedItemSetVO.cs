/*
 * Item id with a count, parsed from text of the form id:count.
 */
using System;

public class DroppedItemSetVO
{
	public string m_droppedItemId;

	public int m_count;

	/// <summary>
	/// Null or empty input succeeds with a null result; input that does not split into exactly two
	/// parts on ':' fails, and a non-integer count fails, e.g. "gem:5" gives id gem, count 5.
	/// </summary>
	public static bool TryParse(string s, out DroppedItemSetVO result)
	{
		if (string.IsNullOrEmpty(s))
		{
			result = null;
			return true;
		}
		string[] array = s.Split(':');
		if (array == null || array.Length != 2)
		{
			result = null;
			return false;
		}
		result = new DroppedItemSetVO();
		result.m_droppedItemId = array[0];
		int result2 = 0;
		if (int.TryParse(array[1], out result2))
		{
			result.m_count = result2;
			return true;
		}
		return false;
	}
}
