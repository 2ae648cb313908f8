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

	public void LoadSaveData(AllSaveData saveData)
	{
		throw new NotImplementedException();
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
