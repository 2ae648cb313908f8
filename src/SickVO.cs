/*
 * Serializable sickness record: texts, patient id, three skill experience values, misdiagnosis
 * rate, day and night AD range arrays and a per-second reduction.
 */
using System;

[Serializable]
public class SickVO
{
	public string m_id;
	public LabelString m_displayName;
	public LabelString m_describe;
	public string m_patientID;
	public LabelString m_initTalk;
	public int m_skillExpFamiliar;
	public int m_skillExpAdept;
	public int m_skillExpSpecialist;
	public float m_misdiagnosisRate;

	public float[] m_dayADRange;
	public float[] m_nightADRange;
	public float m_adReducePresecond;
}
