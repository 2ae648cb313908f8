using System;
using PureMVC.Patterns;

/// <summary>
/// Local phone notifications (room done, mission start, ...) as the settings switch them on.
/// </summary>
public class NotificationProxy : Proxy
{
	public new const string NAME = "proxy_notification";

	public NotificationProxy() : base(NAME)
	{
	}

	public void Regist()
	{
		throw new NotImplementedException();
	}

	/// <summary>On pause: schedules the phone notifications the settings switch on; none without the phone's permission.</summary>
	public void SetOnNotifications()
	{
		if (!PELTARO.PELTAROSupply.LocalNotification.HasLocalNotificationPermission())
			return;
		throw new NotImplementedException();
	}

	public void CleanNotifications()
	{
		throw new NotImplementedException();
	}

	public bool IsIosNotificationAvailable()
	{
		throw new NotImplementedException();
	}
}
