using System;
using PureMVC.Patterns;

/// <summary>
/// The Christmas sock event.
/// </summary>
public class ChristmasSockProxy : Proxy
{
	public new const string NAME = "proxy_christmas_sock";

	public ChristmasSockProxy() : base(NAME)
	{
	}

	/// <summary>The save this proxy restores from and writes into.</summary>
	protected AllSaveData m_allSaveData;

	public void LoadSaveData(AllSaveData saveData)
	{
		m_allSaveData = saveData;
	}
}
