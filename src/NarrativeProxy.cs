using System;
using System.Collections.Generic;
using PureMVC.Patterns;

/// <summary>
/// Texts shown around the hospital: illness jokes and patient complaints (broadcasts), from the
/// tables plus the extra ones remote config adds.
/// </summary>
public class NarrativeProxy : Proxy
{
	public new const string NAME = "proxy_narrative";

	public NarrativeProxy() : base(NAME)
	{
	}

	public List<SickJokeVO> SICK_JOKES { get; protected set; } = new List<SickJokeVO>();
	public List<string> BOARDCAST { get; protected set; } = new List<string>();
	public List<ExSickJokeVO> EX_SICK_JOKES { get; protected set; } = new List<ExSickJokeVO>();
	public List<LocalizeText> EX_BOARDCAST { get; protected set; } = new List<LocalizeText>();

	public void SetData(List<SickJokeVO> sickJokes, List<string> patientComplains)
	{
		SICK_JOKES = sickJokes;
		BOARDCAST = patientComplains;
	}

	/// <summary>Downloads the extra jokes file when its md5 changed.</summary>
	public void UpdateExJoke(string url, string md5)
	{
		download(url, md5, "ExJoke.csv", group => EX_SICK_JOKES = group.KEY_LIST.ConvertAll(key =>
			new ExSickJokeVO(key) { m_joke = new LocalizeText { KEY = key, LOCALIZE_GROUP = group } }));
	}

	/// <summary>Downloads the extra broadcasts file when its md5 changed.</summary>
	public void UpdateExBoardcast(string url, string md5)
	{
		download(url, md5, "ExBoardcast.csv", group => EX_BOARDCAST = group.KEY_LIST.ConvertAll(key =>
			new LocalizeText { KEY = key, LOCALIZE_GROUP = group }));
	}

	/// <summary>A text table (key, then a column per language) kept in the data folder; fetched again when its md5
	/// differs; an empty url does nothing.</summary>
	protected void download(string url, string md5, string file, Action<LocalizeTextGroup> apply)
	{
		if (string.IsNullOrEmpty(url))
			return;
		string path = System.IO.Path.Combine(UnityEngine.Application.persistentDataPath, file);
		Action<byte[]> load = bytes =>
		{
			LocalizeTextGroup group = new LocalizeTextGroup();
			group.Load(bytes);
			apply(group);
		};
		if (System.IO.File.Exists(path) && MD5Tool.GetMD5(System.IO.File.ReadAllBytes(path)) == md5)
		{
			load(System.IO.File.ReadAllBytes(path));
			return;
		}
		GameFacade.Instance.DownloadFile(url, www =>
		{
			if (!string.IsNullOrEmpty(www.error) || www.bytes == null || MD5Tool.GetMD5(www.bytes) != md5)
				return;
			System.IO.File.WriteAllBytes(path, www.bytes);
			load(www.bytes);
		});
	}
}
