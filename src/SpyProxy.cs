using System;
using PureMVC.Patterns;

/// <summary>
/// The spy dog (thief) that appears in the hospital.
/// </summary>
public class SpyProxy : Proxy
{
	public new const string NAME = "proxy_spy";

	public SpyProxy() : base(NAME)
	{
	}

	/// <summary>The save this proxy restores from and writes into.</summary>
	protected AllSaveData m_allSaveData;

	public void LoadSaveData(AllSaveData saveData)
	{
		m_allSaveData = saveData;
	}

	public void UnlockSpyDog()
	{
		throw new NotImplementedException();
	}

	public void RestartSpyDog(bool start)
	{
		throw new NotImplementedException();
	}
}
