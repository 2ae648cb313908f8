using System;

/// <summary>
/// Saved state of the companion watch hospital.
/// </summary>
[Serializable]
public class WatchSaveVO
{
	public string m_watchId;
	public int m_unlockRoom;
	public int m_saveApple;
	public int m_roomCount;
	public bool[] m_roomBuild;
	public string m_roomSave;
	public int[] m_newBuildList;
}
