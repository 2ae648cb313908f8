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

	/// <summary>Mutes or unmutes the music source (the first one AudioMgr adds).</summary>
	public void SetBgmEnable(bool enable)
	{
		UnityEngine.AudioSource[] sources = AudioMgr.SharedInstance.GetComponents<UnityEngine.AudioSource>();
		if (sources.Length > 0)
			sources[0].mute = !enable;
	}

	/// <summary>Mutes or unmutes the other sources (records, replays, one-shots).</summary>
	public void SetSoundEnable(bool enable)
	{
		UnityEngine.AudioSource[] sources = AudioMgr.SharedInstance.GetComponents<UnityEngine.AudioSource>();
		for (int i = 1; i < sources.Length; i++)
			sources[i].mute = !enable;
	}
}
