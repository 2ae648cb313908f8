using System;

/// <summary>Fills the shared doctor widgets of the doctor screens.</summary>
public static class UICommonMethod
{
	/// <summary>The doctor detail screen's information widgets.</summary>
	public static void SetDoctorInfos(BaseContainer ui, DoctorVO doctor)
	{
		throw new NotImplementedException();
	}

	/// <summary>The avatar (handbook-style) doctor's information widgets.</summary>
	public static void SetHandbookDoctorInfos(BaseContainer ui, DoctorVO doctor)
	{
		throw new NotImplementedException();
	}
}
