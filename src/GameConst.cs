/// <summary>
/// Screen names, the login notification, the hospital map modes and the sickroom statuses.
/// </summary>
public class GameConst
{
    public const string NAME_UI_TIMELINE = "TimelineUI";
    public const string NAME_UI_TODAY_STAR = "TodayStarUI";
    public const string NAME_UI_TRAINING = "TrainingUI";

    /// <summary>Closes the timeline and today's-star screens, as the back key does.</summary>
    public const string NOTICE_LOGIN = "01-08";

    /// <summary>SickroomStatusVO.m_status values: locked, working, treatment done, chest found, chest.</summary>
    public const int SICKROOM_STATUS_LOCKED = 0;
    public const int SICKROOM_STATUS_AVAILABLE = 3;
    public const int SICKROOM_STATUS_FULL = 4;
    public const int SICKROOM_STATUS_FIND = 6;
    public const int SICKROOM_STATUS_CLOCKING = 7;

    /// <summary>HospitalProxy.MAP_MODE values: the whole map, inside a sickroom, and map taps off.</summary>
    public class MapMode
    {
        public const int normal = 0;
        public const int handOff = 2;
        public const int handOn = 3;
    }
}
