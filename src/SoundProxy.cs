using System;
using PureMVC.Patterns;

/// <summary>
/// Music and sound switches applied to the audio manager.
/// </summary>
public class SoundProxy : Proxy
{
	public new const string NAME = "proxy_sound";

	public SoundProxy() : base(NAME)
	{
	}

	public void LoadSaveData(AllSaveData saveData)
	{
		throw new NotImplementedException();
	}

	public void SetBgmEnable(bool enable)
	{
		throw new NotImplementedException();
	}

	public void SetSoundEnable(bool enable)
	{
		throw new NotImplementedException();
	}
}
