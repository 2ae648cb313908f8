using System;
using System.Collections.Generic;

/// <summary>
/// Saved pill-shop state: "id:count" pill counts, "id:formula" formulas, pill patient entries and
/// the research and next-patient times.
/// </summary>
[Serializable]
public class PillStatuesVO
{
	public List<string> m_PillCountList = new List<string>();
	public List<string> m_FormulaList = new List<string>();
	public List<string> m_PillPatients = new List<string>();
	public double m_lastPillTime;
	public double m_nextPatientTime;
}
