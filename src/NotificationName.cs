/// <summary>
/// Notification names of the leaderboard and locked-game screens. A name that other code sends or
/// listens to as a literal has that literal's value.
/// </summary>
public class NotificationName
{
    public const string NOTIFY_APPLICATION_RUNNING = "01-08";
    public const string NOTIFY_FUNCTION_NEW_GAME = "01-15";
    public const string DIALOGUE_BOX_CLOSE = "01-21";
    public const string UI_NOTICE_NEW = "10-14";
    public const string TOAST_SELECT = "11-17";
    public const string UI_LEADERBOARD_OPEN = "11-36";
    public const string NOTIF_APP_SAVING = "11-44";
    public const string UI_FUNCTION_NEED_TEXTINPUT_REANAME = "11-86";
    public const string NOTIFY_REANAME_HOSPITAL = "11-87";
    public const string UI_LOCKED_GAME_OPEN_INFO = "11-88";
    public const string NOTIFY_NEED_MARQUEE_MESSAGE = "17-04";
    public const string APPLY_DATA_IMPORT = "20-03";
    public const string UI_OPEN_NOTICE = "25-02";
    public const string APPLICATION_QUIT = "APPLICATION_QUIT";
    public const string NOTIFY_RANK_REWARD = "10-13";
    public const string NOTIFY_SATISFACTION_REWARD = "10-12";
    public const string UI_LOCKED_GAME_OPEN = "UI_LOCKED_GAME_OPEN";
}
