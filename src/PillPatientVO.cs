/// <summary>
/// Weighted record of patient ids, disease ids, severity range and drop group id.
/// </summary>
public class PillPatientVO
{
	public string m_id;

	public string[] m_patientID;

	public int m_weight;

	public string[] m_pillDiseaseID;

	public int m_minSeverity;

	public int m_maxSeverity;

	public string m_dropGroupID;
}
