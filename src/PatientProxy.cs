using System.Collections.Generic;
using PureMVC.Patterns;

/// <summary>
/// Patient looks from the table, by id.
/// </summary>
public class PatientProxy : Proxy
{
	public new const string NAME = "proxy_patient";

	protected List<PatientVO> m_patients = new List<PatientVO>();

	public PatientProxy() : base(NAME)
	{
	}

	public void SetPatients(List<PatientVO> patients)
	{
		m_patients = patients;
	}

	public PatientVO GetPatientById(string id)
	{
		return m_patients.Find(x => x.m_id == id);
	}
}
