/// <summary>The old mission manager; only its trigger types remain in use (as MissionTriggerVO types).</summary>
public class MissionManager
{
    public enum TriggerType
    {
        ChangeFace,
        ChangeClothing,
    }
}
