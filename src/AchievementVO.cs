/*
 * Serializable achievement progress record; the constructor starts it with an empty id, level 0,
 * count 0 and three false reward flags.
 */
using System;

[Serializable]
public class AchievementVO
{
	public string m_id;
	public GameEnums m_missionType;
	public int level;
	public int countNum;
	public bool[] isRewarded;

	public AchievementVO()
	{
		m_id = "";
		level = 0;
		countNum = 0;
		isRewarded = new bool[3];
	}
}
