/// <summary>
/// Screen (UI object) names, passed as the origin of a screen that returns to them.
/// </summary>
public class ResConst
{
    public const string DispatchDoctorUI = "DispatchDoctorUI";
    public const string EastMissionStateUI = "EastMissionStateUI";
    public const string JobFairUI = "JobFairUI";
}
