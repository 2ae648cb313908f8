using System;
using System.Collections.Generic;
using PureMVC.Patterns;

/// <summary>
/// Name tables: given names and family names for new doctors, and the forbidden words that
/// player-typed names are filtered against.
/// </summary>
public class NameProxy : Proxy
{
	public new const string NAME = "proxy_name";

	protected List<string> m_firstNames = new List<string>();
	protected List<string> m_lastNames = new List<string>();
	protected List<string> m_forbidNames = new List<string>();

	public NameProxy() : base(NAME)
	{
	}

	public void SetNameData(List<string> firstNames, List<string> lastNames, List<string> forbidNames)
	{
		m_firstNames = firstNames;
		m_lastNames = lastNames;
		m_forbidNames = forbidNames;
	}

	public string GetRandomFirstName()
	{
		return m_firstNames[UnityEngine.Random.Range(0, m_firstNames.Count)];
	}

	public string GetRandomLastName()
	{
		return m_lastNames[UnityEngine.Random.Range(0, m_lastNames.Count)];
	}

	/// <summary>The text with forbidden words masked.</summary>
	public string FilterString(string text)
	{
		if (string.IsNullOrEmpty(text)) return text;
		foreach (string word in m_forbidNames)
		{
			if (!string.IsNullOrEmpty(word))
				text = text.Replace(word, new string('*', word.Length));
		}
		return text;
	}
}
