/// <summary>
/// Event names passed to EventProxy.TriggerEvent.
/// </summary>
public class EventsConstances
{
    public const string HOSPITAL_UPGRADE = "HOSPITAL_UPGRADE";
    public const string SICKROOM_COINCOLLECT = "SICKROOM_COINCOLLECT";
}
