/// <summary>
/// Proxy names, as GameFacade registers the proxies and the rest of the code retrieves them.
/// </summary>
public class ProxyConst
{
    public const string BRIDGE = "proxy_bridge";
    public const string MISSION = "proxy_mission";
    public const string PROFILE = "proxy_profile";
    public const string PROXY_DOCTOR = "proxy_doctor";
    public const string PROXY_PROFILE = "proxy_profile";
    public const string PROXY_TIMELINE = "proxy_timeline";
}
