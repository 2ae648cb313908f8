/// <summary>
/// Proxy names, as GameFacade registers the proxies and the rest of the code retrieves them.
/// </summary>
public class ProxyName
{
    public const string AD = "proxy_ad";
    public const string AdProxy = "proxy_ad";
    public const string DoctorProxy = "proxy_doctor";
    public const string EastWorldMissionProxy = "proxy_eastworld_mission";
    public const string HospitalProxy = "proxy_hospital";
    public const string LEADERBOARD = "proxy_leaderboard";
    public const string MissionProxy = "proxy_mission";
    public const string PROFILE = "proxy_profile";
    public const string ProfileProxy = "proxy_profile";
    public const string REMOTE_CONFIG = "proxy_remote_config";
    public const string SAVER_TRANSFER = "proxy_saver_transfer";
    public const string SAVE_DATA = "proxy_save_data";
    public const string SickProxy = "proxy_sick";
    public const string SickroomProxy = "proxy_sickroom";
}
