using UnityEngine;

/// <summary>
/// A doctor's card in the dispatch list: avatar, name and properties, the experience with the
/// room's illness, and the marks for "in training" and "the room's current doctor".
/// </summary>
public class DoctorCardItem : MonoBehaviour
{
	public DoctorUI doctorUI;
	public UILabel txtName;
	public UILabel txtPopular;
	public UILabel txtIntellect;
	public UILabel txtStrength;
	public GameObject skillNode;
	public UILabel txtSkillExp;
	public GameObject skilledMark;
	public GameObject trainingMark;
	public GameObject curDoctorMark;

	public string m_doctorId;

	/// <summary>The data index the card shows, set by the list that binds it.</summary>
	public int ITEM_INDEX { get; set; }

	public void SetDoctor(DoctorVO doctor)
	{
		m_doctorId = doctor.m_id;
		doctorUI.SetAvatar(doctor);
		txtName.text = doctor.GetDisplayName();
		txtPopular.text = doctor.m_popular.ToString();
		txtIntellect.text = doctor.m_intellect.ToString();
		txtStrength.text = doctor.m_strength.ToString();
	}

	/// <summary>Shows (or hides) the doctor's experience with the illness; hasSkilled marks a doctor skilled in any illness.</summary>
	public void SetSkillExp(bool show, int exp, SickVO sick, bool hasSkilled)
	{
		skillNode.SetActive(show);
		txtSkillExp.text = (sick != null ? sick.m_displayName + " " : "") + exp;
		skilledMark.SetActive(hasSkilled);
	}

	public void SetTraining(bool training)
	{
		trainingMark.SetActive(training);
	}

	public void SetCurDoctor(bool current)
	{
		curDoctorMark.SetActive(current);
	}
}
