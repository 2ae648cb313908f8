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

	/// <summary>Game time at which the dog shows next (0: not unlocked).</summary>
	protected double m_nextSpyTime;

	/// <summary>The dog is unlocked (reward TYPE_UNLOCK_SPYDOG); kept in the saved temp data.</summary>
	public void UnlockSpyDog()
	{
		(Facade.RetrieveProxy("proxy_temp_data") as TempDataProxy).SaveTmpData("SpyDog", "1");
	}

	/// <summary>The unlocked dog's visit is due (unscheduled since the app started: at once); it stays on the map
	/// until caught ("14-03" schedules the next).</summary>
	public bool IsSpyDogTime()
	{
		return (Facade.RetrieveProxy("proxy_temp_data") as TempDataProxy).GetTmpData("SpyDog") == "1"
			&& (Facade.RetrieveProxy("proxy_profile") as ProfileProxy).PROFILE_VO.m_time >= m_nextSpyTime;
	}

	/// <summary>Schedules the unlocked dog's next visit: at once on start, else 10 to 30 minutes after a catch.</summary>
	public void RestartSpyDog(bool start)
	{
		if ((Facade.RetrieveProxy("proxy_temp_data") as TempDataProxy).GetTmpData("SpyDog") != "1")
			return;
		double now = (Facade.RetrieveProxy("proxy_profile") as ProfileProxy).PROFILE_VO.m_time;
		m_nextSpyTime = now + (start ? 0 : UnityEngine.Random.Range(600, 1800));
	}
}
