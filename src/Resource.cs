/// <summary>Resource names.</summary>
public static class Resource
{
	/// <summary>Screen (UI object) names; a screen's mediator is registered under its screen's name.</summary>
	public static class UI
	{
		public const string DispatchDoctorUI = "DispatchDoctorUI";
		public const string DoctorDetailUI = "DoctorDetailUI";
	}
}
