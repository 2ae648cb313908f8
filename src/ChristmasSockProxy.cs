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

	public void LoadSaveData(AllSaveData saveData)
	{
		throw new NotImplementedException();
	}
}
