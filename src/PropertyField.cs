using UnityEngine;

/// <summary>A doctor's three properties (popularity, intellect, strength): value / limit, and a bar each.</summary>
public class PropertyField : MonoBehaviour
{
	public UILabel txtPopular;
	public UILabel txtIntellect;
	public UILabel txtStrength;
	public UIProgressBar barPopular;
	public UIProgressBar barIntellect;
	public UIProgressBar barStrength;

	public void SetDoctorProperty(DoctorVO doctor)
	{
		SetProperty(txtPopular, barPopular, doctor.m_popular, doctor.m_popularSlationary + doctor.m_popularAdd);
		SetProperty(txtIntellect, barIntellect, doctor.m_intellect, doctor.m_intellectSlationary + doctor.m_intellectAdd);
		SetProperty(txtStrength, barStrength, doctor.m_strength, doctor.m_strengthSlationary + doctor.m_strengthAdd);
	}

	protected void SetProperty(UILabel label, UIProgressBar bar, int value, int limit)
	{
		label.text = value + " / " + limit;
		bar.value = (limit > 0) ? Mathf.Clamp01((float)value / limit) : 0f;
	}
}
