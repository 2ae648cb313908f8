using System;

/// <summary>String splitting on a separator string (empty parts kept).</summary>
public static class FastSplit
{
	public static string[] StringSplit(this string text, string separator)
	{
		return text.Split(new string[] { separator }, StringSplitOptions.None);
	}
}
