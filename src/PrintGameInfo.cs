/// <summary>Game analytics: events go to the analytics command ("17-01").</summary>
public static class PrintGameInfo
{
	public static void SendTempEvent(EventsInfo info)
	{
		GameFacade.Instance.SendNotification("17-01", info);
	}
}
