using UnityEngine;

/// <summary>
/// Plays the game's sounds: one source for the background music, one for broadcast records, one
/// for replayable sounds, and one-shots for the rest. Created on first use and kept across scenes.
/// </summary>
public class AudioMgr : MonoBehaviour
{
	protected static AudioMgr s_instance;

	protected AudioSource m_musicSource;

	protected AudioSource m_recordSource;

	protected AudioSource m_replaySource;

	protected AudioSource m_soundSource;

	public static AudioMgr SharedInstance
	{
		get
		{
			if (s_instance == null)
			{
				GameObject go = new GameObject("AudioMgr");
				Object.DontDestroyOnLoad(go);
				s_instance = go.AddComponent<AudioMgr>();
			}
			return s_instance;
		}
	}

	protected void Awake()
	{
		s_instance = this;
		m_musicSource = gameObject.AddComponent<AudioSource>();
		m_musicSource.loop = true;
		m_recordSource = gameObject.AddComponent<AudioSource>();
		m_replaySource = gameObject.AddComponent<AudioSource>();
		m_soundSource = gameObject.AddComponent<AudioSource>();
	}

	/// <summary>Loops the named track from Sounds/BGM, replacing the one playing.</summary>
	public void PlayMusic(string name)
	{
		AudioClip clip = ResourceCache.Load<AudioClip>("Sounds/BGM/" + name, true);
		m_musicSource.Stop();
		m_musicSource.clip = clip;
		if (clip != null)
		{
			m_musicSource.Play();
		}
	}

	/// <summary>Plays a broadcast record; a new one cuts off the one playing.</summary>
	public void PlayRecord(AudioClip clip)
	{
		m_recordSource.Stop();
		m_recordSource.clip = clip;
		if (clip != null)
		{
			m_recordSource.Play();
		}
	}

	public void PlaySound(AudioClip clip, float volume = 1f, float pitch = 1f)
	{
		if (clip == null)
		{
			return;
		}
		m_soundSource.pitch = pitch;
		m_soundSource.PlayOneShot(clip, volume);
	}

	/// <summary>Plays the clip from its start, stopping it first if it is still playing.</summary>
	public void ReplaySound(AudioClip clip, float volume = 1f)
	{
		m_replaySource.Stop();
		m_replaySource.clip = clip;
		m_replaySource.volume = volume;
		if (clip != null)
		{
			m_replaySource.Play();
		}
	}

	public void PlayButtonClickSE()
	{
		PlaySound(ResourceCache.Load<AudioClip>("Sounds/btn_click", true), 0.5f);
	}

	public void PlayButtonCancelSE()
	{
		PlaySound(ResourceCache.Load<AudioClip>("Sounds/btn_cancel", true), 0.5f);
	}

	public void PlayButtonGetCoinSE()
	{
		PlaySound(ResourceCache.Load<AudioClip>("Sounds/get_coin", true), 0.8f);
	}

	public void PlayButtonHintSE()
	{
		PlaySound(ResourceCache.Load<AudioClip>("Sounds/Di", true), 0.5f);
	}

	public void PlayButtonKillSpySE()
	{
		PlaySound(ResourceCache.Load<AudioClip>("Sounds/kill_spy", true), 0.65f);
	}
}
