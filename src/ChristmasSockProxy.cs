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

	/// <summary>The day whose sock was given, kept in the save's temporary data.</summary>
	public const string SOCK_DAY = "ChristmasSockDay";

	/// <summary>While the Christmas event is on (remote switch "ChristmasStocking"), a sock a day: true while
	/// today's is still to give ("18-14").</summary>
	public bool CanGetSock()
	{
		return (Facade.RetrieveProxy("proxy_remote_config") as RemoteConfigProxy).IsEnable("ChristmasStocking", false)
			&& (Facade.RetrieveProxy("proxy_temp_data") as TempDataProxy).GetTmpData(SOCK_DAY) != DateTime.Now.ToString("yyyy-MM-dd");
	}

	/// <summary>Today's sock is given (ANNOUNCE_SAVE_CHRISTMAS_SOCK): the day is kept and the game saved.</summary>
	public void SaveSock()
	{
		(Facade.RetrieveProxy("proxy_temp_data") as TempDataProxy).SaveTmpData(SOCK_DAY, DateTime.Now.ToString("yyyy-MM-dd"));
		(Facade.RetrieveProxy("proxy_save_data") as SaveDataProxy).Save();
	}
}
