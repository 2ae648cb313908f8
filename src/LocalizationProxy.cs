using System.Collections;
using System.IO;
using System.Text;
using PureMVC.Patterns;
using UnityEngine;

/// <summary>
/// The string table: the cached copy downloaded from remote config, and its updates. Remote config
/// names two CSV files (StringTable's format) with their MD5: the full string table, which replaces
/// the game's own, and the localization text, whose rows are merged over the loaded table. Each is
/// kept in Application.persistentDataPath and downloaded again only when its MD5 changes.
/// </summary>
public class LocalizationProxy : Proxy
{
	public new const string NAME = "proxy_localization";

	public LocalizationProxy() : base(NAME)
	{
	}

	/// <summary>Loads the cached string table; false when there is none.</summary>
	public bool LoadCachedStringTable()
	{
		string path = cachePath(STRING_TABLE_FILE);
		return File.Exists(path) && Localization.LoadCSV(File.ReadAllBytes(path));
	}

	public void UpdateLocalizationText(string url, string md5)
	{
		update(LOCALIZATION_FILE, url, md5);
	}

	public void UpdateStringTableText(string url, string md5)
	{
		update(STRING_TABLE_FILE, url, md5);
	}

	protected const string STRING_TABLE_FILE = "StringTable.csv";
	protected const string LOCALIZATION_FILE = "Localization.csv";

	static string cachePath(string file)
	{
		return Path.Combine(Application.persistentDataPath, file);
	}

	/// <summary>Applies the cached file when its MD5 is md5, else downloads it from url; an empty url does nothing.</summary>
	protected void update(string file, string url, string md5)
	{
		if (string.IsNullOrEmpty(url))
		{
			return;
		}
		string path = cachePath(file);
		if (File.Exists(path) && MD5Tool.GetMD5(File.ReadAllBytes(path)) == md5)
		{
			apply(file, File.ReadAllBytes(path));
			return;
		}
		GameFacade.Instance.StartCoroutine(download(file, url, md5));
	}

	IEnumerator download(string file, string url, string md5)
	{
		WWW www = new WWW(url);
		yield return www;
		// A failed download or one whose MD5 differs from the announced one is dropped.
		if (!string.IsNullOrEmpty(www.error) || www.bytes == null || MD5Tool.GetMD5(www.bytes) != md5)
		{
			Debug.Log("[LocalizationProxy] download failed: " + url + " " + www.error);
			yield break;
		}
		File.WriteAllBytes(cachePath(file), www.bytes);
		apply(file, www.bytes);
	}

	protected void apply(string file, byte[] bytes)
	{
		if (file == STRING_TABLE_FILE)
		{
			StringTable.Load(Encoding.UTF8.GetString(bytes));
		}
		else
		{
			Localization.LoadCSV(bytes, true);
		}
	}
}
