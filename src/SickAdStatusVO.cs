using System;
using System.Collections.Generic;

/// <summary>
/// Saved illness-ad state: the running ads and the illnesses that have had their first ad.
/// </summary>
[Serializable]
public class SickAdStatusVO
{
	public List<SickAdVO> m_curSickAds = new List<SickAdVO>();
	public List<string> m_firstSickAd = new List<string>();
	public bool m_firstShareAd = true;
}
