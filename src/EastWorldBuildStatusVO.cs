using System;

/// <summary>
/// A city construction in progress and when it started.
/// </summary>
[Serializable]
public class EastWorldBuildStatusVO
{
	public string m_cityID;
	public double m_startTime;
}
