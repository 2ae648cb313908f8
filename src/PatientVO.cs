/*
 * Serializable patient record: prefab and four animation names, default face, localized texts, VIP
 * probability, machine name, two head images and a collectible gift id.
 */
using System;
using UnityEngine;

[Serializable]
public class PatientVO
{
	public string m_id;
	public string m_prefabName;
	public string m_animIdleDown;
	public string m_animIdleUp;
	public string m_animWalkDown;
	public string m_animWalkUp;

	public int m_defaultFace;

	public LabelString m_displayName;
	public LabelString m_starInfo;
	public LabelString m_raceInfo;
	public LabelString m_describe;
	public float m_vipProbability;
	public string m_machineName;

	public string m_liteHead;
	public string m_liteHeadVIP;

	public string m_collectibleGiftID;
}
