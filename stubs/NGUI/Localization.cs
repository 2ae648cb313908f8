// Stand-in for NGUI's Localization, UILocalize, ByteReader and BetterList.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// The string table: a CSV ("KEY,English,PRC,..." then one row per key) loaded from Resources "Localization" (or
/// through loadFunction), or a key-value dictionary given to Set. Get returns the current language's text, the key
/// itself where there is none.
/// </summary>
public static class Localization
{
	/// <summary>
	/// This stub has no Format method, unlike NGUI's Localization.
	/// </summary>
	public delegate byte[] LoadFunction(string path);
	public delegate void OnLocalizeNotification();

	public static LoadFunction loadFunction;
	public static OnLocalizeNotification onLocalize;
	public static bool localizationHasBeenSet;

	static string[] mLanguages;
	static Dictionary<string, string> mOldDictionary = new Dictionary<string, string>();
	static Dictionary<string, string[]> mDictionary = new Dictionary<string, string[]>();
	static int mLanguageIndex = -1;
	static string mLanguage;

	/// <summary>Every key with its text in each language of knownLanguages.</summary>
	public static Dictionary<string, string[]> dictionary
	{
		get { if (!localizationHasBeenSet) LoadDictionary(PlayerPrefs.GetString("Language", "English")); return mDictionary; }
		set { localizationHasBeenSet = value != null; mDictionary = value ?? new Dictionary<string, string[]>(); }
	}

	public static string[] knownLanguages
	{
		get { if (!localizationHasBeenSet) LoadDictionary(PlayerPrefs.GetString("Language", "English")); return mLanguages; }
	}

	/// <summary>The current language; setting it loads the table if needed and selects that column.</summary>
	public static string language
	{
		get
		{
			if (string.IsNullOrEmpty(mLanguage))
			{
				mLanguage = PlayerPrefs.GetString("Language", "English");
				LoadAndSelect(mLanguage);
			}
			return mLanguage;
		}
		set
		{
			if (mLanguage == value) return;
			mLanguage = value;
			LoadAndSelect(value);
		}
	}

	static bool LoadDictionary(string value)
	{
		byte[] bytes = null;
		if (!localizationHasBeenSet)
		{
			bytes = Load("Localization");
			localizationHasBeenSet = true;
		}
		if (LoadCSV(bytes)) return true;
		if (string.IsNullOrEmpty(value)) value = mLanguage;
		if (string.IsNullOrEmpty(value)) return false;
		bytes = Load(value);
		if (bytes == null) return false;
		Set(value, new ByteReader(bytes).ReadDictionary());
		return true;
	}

	static byte[] Load(string path)
	{
		if (loadFunction != null) return loadFunction(path);
		TextAsset asset = Resources.Load<TextAsset>(path);
		return asset != null ? asset.bytes : null;
	}

	static bool LoadAndSelect(string value)
	{
		if (!string.IsNullOrEmpty(value))
		{
			if (mDictionary.Count == 0 && !LoadDictionary(value)) return false;
			if (SelectLanguage(value)) return true;
		}
		if (mOldDictionary.Count > 0) return true;
		mOldDictionary.Clear();
		mDictionary.Clear();
		if (string.IsNullOrEmpty(value)) PlayerPrefs.DeleteKey("Language");
		return false;
	}

	/// <summary>Loads a CSV table (header "KEY,lang1,lang2..."); merge keeps the keys already loaded.</summary>
	public static bool LoadCSV(byte[] bytes, bool merge = false)
	{
		if (bytes == null) return false;
		ByteReader reader = new ByteReader(bytes);
		BetterList<string> header = reader.ReadCSV();
		if (header == null || header.size < 2) return false;
		string[] languages = new string[header.size - 1];
		for (int i = 1; i < header.size; ++i) languages[i - 1] = header[i];
		if (!merge) mDictionary.Clear();
		mLanguages = languages;
		localizationHasBeenSet = true;
		for (BetterList<string> row = reader.ReadCSV(); row != null; row = reader.ReadCSV())
		{
			if (row.size < 2 || string.IsNullOrEmpty(row[0])) continue;
			string[] texts = new string[languages.Length];
			for (int i = 1; i < row.size && i <= texts.Length; ++i) texts[i - 1] = row[i];
			mDictionary[row[0]] = texts;
		}
		mLanguageIndex = -1;
		if (!string.IsNullOrEmpty(mLanguage)) SelectLanguage(mLanguage);
		return true;
	}

	static bool SelectLanguage(string language)
	{
		mLanguageIndex = -1;
		if (mLanguages == null || mDictionary.Count == 0) return false;
		int index = System.Array.IndexOf(mLanguages, language);
		if (index < 0) return false;
		mOldDictionary.Clear();
		mLanguageIndex = index;
		mLanguage = language;
		PlayerPrefs.SetString("Language", mLanguage);
		Notify();
		return true;
	}

	static void Notify()
	{
		if (onLocalize != null) onLocalize();
		UIRoot.Broadcast("OnLocalize");
	}

	/// <summary>Uses a key-value table for the named language.</summary>
	public static void Set(string languageName, Dictionary<string, string> dictionary)
	{
		mLanguage = languageName;
		PlayerPrefs.SetString("Language", mLanguage);
		mOldDictionary = dictionary ?? new Dictionary<string, string>();
		localizationHasBeenSet = true;
		mLanguageIndex = -1;
		mLanguages = new string[] { languageName };
		Notify();
	}

	/// <summary>Sets (or replaces) the text of one key in the current language.</summary>
	public static void Set(string key, string value)
	{
		string[] texts;
		if (mLanguageIndex != -1 && mDictionary.TryGetValue(key, out texts)) texts[mLanguageIndex] = value;
		else mOldDictionary[key] = value;
	}

	/// <summary>The key's text in the current language; where there is none, defaultValue, or else the key.</summary>
	public static string Get(string key, string defaultValue = null)
	{
		string missing = defaultValue ?? key;
		if (string.IsNullOrEmpty(key)) return missing;
		if (!localizationHasBeenSet) LoadDictionary(PlayerPrefs.GetString("Language", "English"));
		if (mLanguages == null) return missing;
		string lang = language;
		if (mLanguageIndex == -1) mLanguageIndex = System.Array.IndexOf(mLanguages, lang);
		string[] texts;
		if (mLanguageIndex != -1 && mDictionary.TryGetValue(key, out texts))
		{
			string text = mLanguageIndex < texts.Length ? texts[mLanguageIndex] : null;
			if (string.IsNullOrEmpty(text) && texts.Length > 0) text = texts[0];
			return text ?? missing;
		}
		string value;
		return mOldDictionary.TryGetValue(key, out value) ? value : missing;
	}

	public static bool Exists(string key)
	{
		if (!localizationHasBeenSet) LoadDictionary(PlayerPrefs.GetString("Language", "English"));
		return key != null && (mDictionary.ContainsKey(key) || mOldDictionary.ContainsKey(key));
	}
}

/// <summary>Shows the localized text of `key` on its label (or the sprite of that name on its sprite).</summary>
public class UILocalize : MonoBehaviour
{
	public string key;
	bool mStarted;

	public string value
	{
		set
		{
			if (string.IsNullOrEmpty(value)) return;
			UIWidget[] widgets = GetComponents<UIWidget>();
			UIWidget widget = widgets.Length > 0 ? widgets[0] : GetComponent<UILabel>();
			UILabel label = widget as UILabel;
			UISprite sprite = widget as UISprite;
			if (label != null) label.text = value;
			else if (sprite != null) { sprite.spriteName = value; sprite.MakePixelPerfect(); }
		}
	}

	protected virtual void OnEnable() { if (mStarted) OnLocalize(); }

	protected virtual void Start() { mStarted = true; OnLocalize(); }

	protected virtual void OnLocalize()
	{
		if (string.IsNullOrEmpty(key))
		{
			UILabel[] labels = GetComponents<UILabel>();
			if (labels.Length > 0) key = labels[0].text;
		}
		if (!string.IsNullOrEmpty(key)) value = Localization.Get(key);
	}
}

/// <summary>Reads UTF-8 text lines, CSV rows and "key = value" dictionaries from bytes.</summary>
public class ByteReader
{
	readonly string mText;
	int mOffset;

	public ByteReader(byte[] bytes)
	{
		mText = bytes == null ? "" : Encoding.UTF8.GetString(bytes);
		if (mText.Length > 0 && mText[0] == '\uFEFF') mOffset = 1;
	}

	public ByteReader(TextAsset asset) : this(asset != null ? asset.bytes : null) { }

	public bool canRead { get { return mOffset < mText.Length; } }

	public string ReadLine() { return ReadLine(true); }

	public string ReadLine(bool skipEmptyLines)
	{
		while (canRead)
		{
			int end = mText.IndexOf('\n', mOffset);
			if (end < 0) end = mText.Length;
			string line = mText.Substring(mOffset, end - mOffset).TrimEnd('\r');
			mOffset = end + 1;
			if (!skipEmptyLines || line.Length > 0) return line;
		}
		return null;
	}

	/// <summary>Reads "key = value" lines ("//" comments skipped), as NGUI's legacy language files.</summary>
	public Dictionary<string, string> ReadDictionary()
	{
		Dictionary<string, string> dict = new Dictionary<string, string>();
		for (string line = ReadLine(); line != null; line = ReadLine())
		{
			if (line.StartsWith("//")) continue;
			int split = line.IndexOf('=');
			if (split <= 0) continue;
			dict[line.Substring(0, split).Trim()] = line.Substring(split + 1).Trim().Replace("\\n", "\n");
		}
		return dict;
	}

	/// <summary>Reads one CSV row (quoted cells may hold commas, doubled quotes and line breaks); null at the end.</summary>
	public BetterList<string> ReadCSV()
	{
		BetterList<string> row = new BetterList<string>();
		string line = "";
		bool insideQuotes = false;
		int wordStart = 0;
		while (canRead)
		{
			if (insideQuotes)
			{
				string s = ReadLine(false);
				if (s == null) return null;
				line += "\n" + s.Replace("\\n", "\n");
			}
			else
			{
				line = ReadLine(true);
				if (line == null) return null;
				line = line.Replace("\\n", "\n");
				wordStart = 0;
			}
			for (int i = wordStart, imax = line.Length; i < imax; ++i)
			{
				char ch = line[i];
				if (ch == ',')
				{
					if (!insideQuotes) { row.Add(line.Substring(wordStart, i - wordStart)); wordStart = i + 1; }
				}
				else if (ch == '"')
				{
					if (insideQuotes)
					{
						if (i + 1 >= imax)
						{
							row.Add(line.Substring(wordStart, i - wordStart).Replace("\"\"", "\""));
							return row;
						}
						if (line[i + 1] != '"')
						{
							row.Add(line.Substring(wordStart, i - wordStart).Replace("\"\"", "\""));
							insideQuotes = false;
							if (line[i + 1] == ',') { ++i; wordStart = i + 1; }
						}
						else ++i;
					}
					else { wordStart = i + 1; insideQuotes = true; }
				}
			}
			if (wordStart < line.Length)
			{
				if (insideQuotes) continue;
				row.Add(line.Substring(wordStart, line.Length - wordStart));
			}
			return row;
		}
		return null;
	}
}

/// <summary>NGUI's list with a public size.</summary>
public class BetterList<T>
{
	/// <summary>
	/// Only Add, Clear and the indexer exist here; NGUI's BetterList also has Remove, Insert,
	/// ToArray, Sort and enumeration.
	/// </summary>
	public T[] buffer = new T[0];
	public int size;

	public T this[int i] { get { return buffer[i]; } set { buffer[i] = value; } }

	public void Add(T item)
	{
		if (size == buffer.Length) System.Array.Resize(ref buffer, System.Math.Max(32, buffer.Length * 2));
		buffer[size++] = item;
	}

	public void Clear() { size = 0; }
}
