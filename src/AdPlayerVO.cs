/*
 * Serializable record of ad watch and fetch counts plus a start time.
 */
using UnityEngine;
using System;

[System.Serializable]
public class AdPlayerVO {
	public int m_watchedCount = 0;
	public double m_startTime = 0;
	public int m_fetchedCount = 0;		// 广告拉取成功数
}
