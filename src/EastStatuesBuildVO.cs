using System;
using System.Collections.Generic;

/// <summary>
/// Saved East-world statue state, one entry per statue.
/// </summary>
[Serializable]
public class EastStatuesBuildVO
{
	public List<bool> m_listStatueUnlocked = new List<bool>();
	public List<bool> m_listStatueBuilded = new List<bool>();
	public List<int> m_listStatueLevel = new List<int>();
}
