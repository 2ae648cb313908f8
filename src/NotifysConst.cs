/// <summary>
/// Notification names sent by the reward, harvest, sock and QR commands. A name that other code
/// sends or listens to as a literal has that literal's value.
/// </summary>
public class NotifysConst
{
    public const string ANNOUNCE_DROP_COIN = "06-10";
    public const string ANNOUNCE_GET_REWARD = "07-02";
    public const string ANNOUNCE_SHOW_MSGBOX_VIEW = "11-17";
    public const string ANNOUNCE_SHOW_LOADING = "11-44";
    public const string ANNOUNCE_HIDE_LOADING = "11-45";
    public const string ANNOUNCE_TAPPOINT_CHECK = "17-01";
    public const string ANNOUNCE_MISSION_TRIGGER = "22-01";
    public const string ANNOUNCE_CRECAR_SPAWN = "ANNOUNCE_CRECAR_SPAWN";
    public const string ANNOUNCE_DO_SICROOM_TALK = "ANNOUNCE_DO_SICROOM_TALK";
    public const string ANNOUNCE_HTAR_NOTIFY_UPGRADE = "ANNOUNCE_HTAR_NOTIFY_UPGRADE";
    public const string ANNOUNCE_PROXY_SAVE = "13-05";
    public const string ANNOUNCE_SAVE_CHRISTMAS_SOCK = "ANNOUNCE_SAVE_CHRISTMAS_SOCK";
    public const string ANNOUNCE_SHOW_QR_VIEW = "ANNOUNCE_SHOW_QR_VIEW";
}
