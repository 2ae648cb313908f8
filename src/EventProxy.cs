using System;
using System.Collections.Generic;
using PureMVC.Patterns;

/// <summary>
/// Game events triggered by name (EventsConstances) with a parameter.
/// </summary>
public class EventProxy : Proxy
{
	public new const string NAME = "proxy_event";

	protected List<string> m_events = new List<string>();

	public EventProxy() : base(NAME)
	{
	}

	public void SetEvents(List<string> events)
	{
		m_events = events;
	}

	/// <summary>The save this proxy restores from and writes into.</summary>
	protected AllSaveData m_allSaveData;

	public void LoadSaveData(AllSaveData saveData)
	{
		m_allSaveData = saveData;
	}

	/// <summary>The event is logged with its parameter ("17-01", as the game logs its other events).</summary>
	public void TriggerEvent(string eventName, string param)
	{
		SendNotification("17-01", new EventsInfo(eventName, param));
	}
}
