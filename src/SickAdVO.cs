using System;

/// <summary>
/// A running ad for an illness: m_count patients still to come at m_rate a second, shown for
/// m_displayTime seconds out of m_time.
/// </summary>
[Serializable]
public class SickAdVO
{
	public string m_sickId;
	public double m_time;
	public double m_displayTime;
	public float m_rate;
	public double m_count;

	public SickAdVO()
	{
	}

	public SickAdVO(string sickId, double time, float rate, double count)
	{
		m_sickId = sickId;
		m_time = time;
		m_displayTime = time;
		m_rate = rate;
		m_count = count;
	}
}
