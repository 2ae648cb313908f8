/*
 * Serializable record with four name strings, build and upgrade costs, work times, coin rate, can
 * and apple drop settings, an animation id and income display values.
 */
using System;

[Serializable]
public class WatchSickVO
{
	public string m_id;
	public string m_namePrc;
	public string m_nameRoc;
	public string m_nameEng;
	public string m_nameJp;
	public int m_buildCost;
	public int[] m_upgradeCost;
	public int[] m_workTime;
	public float m_coinPerSecond;
	public float m_dropCanByCoinCount;
	public float m_canDropProbability;
	public float m_dropAppleByCoinCount;
	public float m_appleDropProbability;
	public int m_animationID;
	public int[] m_showIncome;
}
