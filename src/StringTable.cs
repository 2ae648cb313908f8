using System;

/// <summary>The full string table (all languages), loaded into NGUI's Localization.</summary>
public static class StringTable
{
	/// <summary>Loads the table from the given text, or from the game's own table when null.</summary>
	public static void Load(string text)
	{
		throw new NotImplementedException();
	}
}
