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
		throw new NotImplementedException();
	}

	/// <summary>Downloads the extra broadcasts file when its md5 changed.</summary>
	public void UpdateExBoardcast(string url, string md5)
	{
		throw new NotImplementedException();
	}
}
