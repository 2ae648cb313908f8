using UnityEngine;

/// <summary>The illnesses a doctor is skilled in, one label each (unused labels hidden).</summary>
public class SkilledField : MonoBehaviour
{
	public UILabel[] txtSkills;
	public GameObject noSkill;

	/// <summary>Each skilled illness with the doctor's experience of it.</summary>
	public void SetDoctorSkill(DoctorVO doctor)
	{
		SetHandBookDoctorSkill2(doctor, true);
	}

	/// <summary>Each skilled illness, with the experience only when showExp.</summary>
	public void SetHandBookDoctorSkill2(DoctorVO doctor, bool showExp)
	{
		SickProxy sickProxy = GameFacade.Instance.RetrieveProxy("proxy_sick") as SickProxy;
		for (int i = 0; i < txtSkills.Length; i++)
		{
			bool used = i < doctor.m_skilledSick.Count;
			txtSkills[i].gameObject.SetActive(used);
			if (!used)
			{
				continue;
			}
			string sickId = doctor.m_skilledSick[i];
			SickVO sick = sickProxy.GetSickById(sickId);
			string text = (sick != null) ? (string)sick.m_displayName : sickId;
			int exp;
			if (showExp && doctor.m_sickExp.TryGetValue(sickId, out exp))
			{
				text += " " + exp;
			}
			txtSkills[i].text = text;
		}
		noSkill.SetActive(doctor.m_skilledSick.Count == 0);
	}
}
