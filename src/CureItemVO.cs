/// <summary>
/// East-world cure choice: its name, its picture under Images/VipCure, the patient prefab and
/// the drop group it rewards.
/// </summary>
public class CureItemVO
{
	public LabelString m_cureName;
	public string m_curePath;
	public string m_patientPath;
	public string m_dropGroup;
}
