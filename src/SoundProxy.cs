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

	/// <summary>The save this proxy restores from and writes into.</summary>
	protected AllSaveData m_allSaveData;

	public void LoadSaveData(AllSaveData saveData)
	{
		m_allSaveData = saveData;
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
