/// <summary>
/// Notification names of the commands and of the timeline, training and today's-star screens. A
/// name that other code sends or listens to as a literal has that literal's value.
/// </summary>
public class NotifyConst
{
    public const string NOTICE_UI_SCAN_QR_SHOW = "11-42";
    /// <summary>
    /// Equal to NotiConst.HOSPITAL_ENTER_GAME, so both names reach the same listeners.
    /// </summary>
    public const string NOTIFY_MAP_INTO_ONOFF = "02-05";
    public const string NOTIFY_MAP_INTO_SICKROOM = "02-04";
    public const string NOTIFY_DROP_COIN = "06-10";
    public const string NOTIFY_SHOW_NEW_STORY_NODE = "06-12";
    public const string NOTIFY_REWARD_PICK = "07-02";
    public const string NOTICE_TRAINING_APPLY = "09-02";
    /// <summary>
    /// FireDoctorCmd sends this value as a literal, with the emptied room's id as the type.
    /// </summary>
    public const string NOTIFY_ROOM_STATUS_REFRESH = "10-03";
    public const string NOTIFY_SINGLE_WAITING_LINE = "01-19";
    /// <summary>
    /// This and NOTIFY_POPUP_MESSAGE both equal NotiConst.SHOW_MSGBOX, which JobFairMediator sends
    /// with a MsgBoxInfo body.
    /// </summary>
    public const string NOTICE_MSGBOX_SHOW = "11-17";
    public const string NOTIFY_POPUP_MESSAGE = "11-17";
    /// <summary>
    /// Taken from NotiConst, so changing NotiConst.SHOW_DOCTOR_TRAINING_UI changes this name too.
    /// </summary>
    public const string NOTICE_UI_TRAINING_SHOW = NotiConst.SHOW_DOCTOR_TRAINING_UI;
    public const string NOTICE_UI_TRAINING_RETURN = "11-22";
    /// <summary>
    /// GameMenuMediator's timeline button sends this after sending the menu back.
    /// </summary>
    public const string NOTICE_UI_TIMELINE_INIT = "11-23";
    /// <summary>
    /// Shares "11-34" with NOTIFY_SELECT_SHOP below.
    /// </summary>
    public const string NOTIFY_OPEN_SHOP = "11-34";
    public const string NOTICE_UI_STORY_NODE_OPEN = "11-74";
    public const string NOTIFY_BUBBLES_SHOW = "11-100";
    public const string NOTIFY_POPUP_MISSION_PRIORITY = "11-102";
    public const string NOTIFY_POPUP_DESIGNER = "11-108";
    public const string NOTIFY_REMOTE_EVENT = "17-01";
    public const string NOTICE_PROCESS_DOCTOR_QR_CODE = "18-04";
    public const string NOTICE_PROCESS_STORY_NODE_CODE = "18-06";
    /// <summary>
    /// Equal to NotiConst.MISSION_TRIGGER_MISSION.
    /// </summary>
    public const string NOTIFY_CHECK_MISSION = "22-01";
    public const string NOTIFY_MISSION_REFRESH = "22-08";
    /// <summary>
    /// Equal to NotiConst.TO_BACK_UI.
    /// </summary>
    public const string UNI_NOTICE_NG_ANALY = "25-02";
    /// <summary>
    /// From here on, except NOTIFY_HAPPY, each value is the constant's own name.
    /// </summary>
    public const string NOTICE_TODAY_STAR_RETURN = "NOTICE_TODAY_STAR_RETURN";
    public const string NOTICE_TODAY_STAR_SHOW = "NOTICE_TODAY_STAR_SHOW";
    public const string NOTICE_TRAINING_DONE = "NOTICE_TRAINING_DONE";
    public const string NOTICE_UI_WELCOME_UNI_SHOW = "NOTICE_UI_WELCOME_UNI_SHOW";
    public const string NOTIFY_EFFECT_OPEN = "NOTIFY_EFFECT_OPEN";
    public const string NOTIFY_HAPPY = "13-09"; // a built or upgraded ward cleaned (ClickSickroomCmd): the tutorial goes on
    public const string NOTIFY_MISSION_REFRESH_BOARD = "NOTIFY_MISSION_REFRESH_BOARD";
    public const string NOTIFY_MISSION_SUP_COMPLETE = "NOTIFY_MISSION_SUP_COMPLETE";
    public const string NOTIFY_SELECT_SHOP = "11-34";
}
