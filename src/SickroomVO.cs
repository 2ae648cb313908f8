/*
 * Serializable sickroom config: names, working and therapy times, build and repair cost and time,
 * four upgrade steps, per-patient coin and RP income, damage probability, three missions, maximum
 * satisfaction, small icon and an unlock function.
 */
using System;

[Serializable]
public class SickroomVO
{
	public string m_id;

	public string m_sickName;

	public LabelString m_displayName;

	public float m_workingTime;

	public float m_minTherapyTime;

	public float m_baseMaxTherapyTime;

	public float m_growMaxTherapyTime;

	public int m_buildingCoin;

	public float m_buildingTime;

	public int m_repairCoin;

	public float m_repairTime;

	/// <summary>
	/// Upgrade cost N is read together with upgrade time N below, for steps 1 to 4.
	/// </summary>
	public int m_upgradeCost1;

	public int m_upgradeCost2;

	public int m_upgradeCost3;

	public int m_upgradeCost4;

	public float m_upgradeTime1;

	public float m_upgradeTime2;

	public float m_upgradeTime3;

	public float m_upgradeTime4;

	public float m_sickmanIncomeCoin;

	public float m_sickmanIncomeRP;

	public float m_damageProbability;

	/// <summary>
	/// Missions A to C hold a type and value in the text form that SickroomMissionVO.TryParse
	/// reads.
	/// </summary>
	public SickroomMissionVO m_missionA;

	public SickroomMissionVO m_missionB;

	public SickroomMissionVO m_missionC;

	public int m_maxSatisfaction;

	public string m_iconSmall;

	public GameEnums m_unlockFunction;
}
