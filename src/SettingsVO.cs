using System;

/// <summary>
/// The player's settings: music, sound, which phone notifications are on, and the ad speed-up
/// option (0, 1 or 2).
/// </summary>
[Serializable]
public class SettingsVO
{
	public bool m_musicOn = true;
	public bool m_soundOn = true;
	public bool m_pushFirstRoomOn = true;
	public bool m_pushAllRoomOn = true;
	public bool m_pushAutoDoneOn = true;
	public bool m_pushBuildingDoneOn = true;
	public bool m_pushOldPeterAppearOn = true;
	public bool m_pushUpgradeDoneOn = true;
	public bool m_pushUrgencyMissionStartOn = true;
	public bool m_pushUrgencyMissionExpireOn = true;
	public bool m_pushEastWorld = true;
	public int m_adSpeedupOption;
}
