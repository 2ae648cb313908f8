using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hands notifications from worker threads to the main thread: SendNotification queues them, and
/// they are sent through the facade on the next frame, in order.
/// </summary>
public class ThreadMgr : MonoBehaviour
{
	protected static ThreadMgr s_instance;

	protected Queue<object[]> m_notifications = new Queue<object[]>();

	public static ThreadMgr SharedInstance
	{
		get
		{
			if (s_instance == null)
			{
				GameObject go = new GameObject("ThreadMgr");
				Object.DontDestroyOnLoad(go);
				s_instance = go.AddComponent<ThreadMgr>();
			}
			return s_instance;
		}
	}

	public void SendNotification(string notificationName, object body = null, string type = null)
	{
		lock (m_notifications)
		{
			m_notifications.Enqueue(new object[] { notificationName, body, type });
		}
	}

	protected void Update()
	{
		while (true)
		{
			object[] notification;
			lock (m_notifications)
			{
				if (m_notifications.Count == 0)
				{
					return;
				}
				notification = m_notifications.Dequeue();
			}
			GameFacade.Instance.SendNotification((string)notification[0], notification[1], (string)notification[2]);
		}
	}
}
