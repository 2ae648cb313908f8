/*
 * Serializable joke record with an id and a localized joke text.
 */
using System;

[Serializable]
public class ExSickJokeVO
{
	public string m_id;
	public LocalizeText m_joke;

	public ExSickJokeVO()
	{
	}

	public ExSickJokeVO(string id)
	{
		m_id = id;
	}
}
