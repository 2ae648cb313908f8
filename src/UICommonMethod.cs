using System;

/// <summary>Fills the shared doctor widgets of the doctor screens.</summary>
public static class UICommonMethod
{
	/// <summary>The doctor detail screen's information widgets.</summary>
	public static void SetDoctorInfos(BaseContainer ui, DoctorVO doctor)
	{
		SetHandbookDoctorInfos(ui, doctor);
		ui.GetWidget("lockDoctor").SetEnable(!doctor.m_isLock);
		ui.GetWidget("unlockDoctor").SetEnable(doctor.m_isLock);
	}

	/// <summary>The avatar (handbook-style) doctor's information widgets.</summary>
	public static void SetHandbookDoctorInfos(BaseContainer ui, DoctorVO doctor)
	{
		ui.GetWidget("txtName").SetValue(doctor.GetDisplayName());
		ui.GetWidget("txtIntroduce").SetValue(Localization.Get(doctor.m_introduce ?? ""));
		ui.GetWidget("txtConstellation").SetValue(Localization.Get(doctor.m_constellation ?? ""));
		ui.GetWidget("txtTendency").SetValue(Localization.Get(doctor.m_tendency ?? ""));
		ui.GetWidget("iconRare").SetValue("rare_" + doctor.m_rare);
	}
}
