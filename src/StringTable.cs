using System.Text;
using UnityEngine;

/// <summary>
/// The full string table (all languages), loaded into NGUI's Localization. It is NGUI's CSV: a header
/// "KEY,English,PRC,ROC,..." then one row "key,text,text,..." per key (Resources/Localization.csv).
/// </summary>
public static class StringTable
{
	/// <summary>Loads the table from the given text, or from the game's own table when null.</summary>
	public static void Load(string text)
	{
		byte[] bytes;
		if (text == null)
		{
			TextAsset ta = Resources.Load<TextAsset>("Localization");
			bytes = ta != null ? ta.bytes : null;
		}
		else
		{
			bytes = Encoding.UTF8.GetBytes(text);
		}
		Localization.LoadCSV(bytes);
	}
}
