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

	/// <summary>Asks the phone for the right to notify (iOS asks the player; elsewhere nothing to do).</summary>
	public void Regist()
	{
		PELTARO.PELTAROSupply.LocalNotification.RegisteNotification();
	}

	/// <summary>On pause: schedules the phone notifications the settings switch on; none without the phone's permission.</summary>
	public void SetOnNotifications()
	{
		if (!PELTARO.PELTAROSupply.LocalNotification.HasLocalNotificationPermission())
			return;
		SettingsVO settings = (Facade.RetrieveProxy("proxy_setting") as SettingProxy).SETTINGS_VO;
		MissionProxy missions = Facade.RetrieveProxy("proxy_mission") as MissionProxy;
		ProfileProxy profile = Facade.RetrieveProxy("proxy_profile") as ProfileProxy;
		if (settings.m_pushUrgencyMissionStartOn && String.IsNullOrEmpty(missions.CUR_URGENCY_MISSION) && !String.IsNullOrEmpty(missions.NEXT_URGENCY_MISSION))
			schedule(missions.GetNextUrgencyMissionRestTime(), "push_urgency_start");
		if (settings.m_pushUrgencyMissionExpireOn && !String.IsNullOrEmpty(missions.CUR_URGENCY_MISSION) && !missions.IsMissionFinish(missions.CUR_URGENCY_MISSION))
			schedule(missions.GetUrgencyMissionRestTime(), "push_urgency_expire");
		// The patrol's end is kept in seconds since GameDefines.STANDARD_TIME.
		double patrolLeft = profile.PROFILE_VO.m_autoHavestTime - DateTime.Now.Subtract(GameDefines.STANDARD_TIME).TotalSeconds;
		if (settings.m_pushAutoDoneOn)
			schedule((float)patrolLeft, "push_patrol_done");
	}

	protected void schedule(float delay, string textKey)
	{
		if (delay > 0)
			PELTARO.PELTAROSupply.LocalNotification.ScheduleNotification((int)delay, Localization.Get("text_225"), Localization.Get(textKey));
	}

	public void CleanNotifications()
	{
		PELTARO.PELTAROSupply.LocalNotification.CleanAllNotifications();
	}

	/// <summary>The push switches are offered only where the phone lets the game notify.</summary>
	public bool IsIosNotificationAvailable()
	{
		return PELTARO.PELTAROSupply.LocalNotification.HasLocalNotificationPermission();
	}
}
