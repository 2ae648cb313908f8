/// <summary>
/// Notification names of the doctor, dispatch, mission board and text input screens. A name that
/// other code sends or listens to as a literal has that literal's value.
/// </summary>
public class NotiConst
{
    /// <summary>
    /// UPDATE_COUNTER and UPDATE share "01-05", so they are one notification and a listener for
    /// either receives both.
    /// </summary>
    public const string UPDATE_COUNTER = "01-05";
    public const string UPDATE = "01-05";
    /// <summary>
    /// Shares "01-08" with INTERFACE_PIC_GUIDE; JobFairMediator closes on either name.
    /// </summary>
    public const string HIDE_UI = "01-08";
    public const string INTERFACE_PIC_GUIDE = "01-08";
    /// <summary>
    /// Same value as NotifyConst.NOTIFY_MAP_INTO_ONOFF.
    /// </summary>
    public const string HOSPITAL_ENTER_GAME = "02-05";
    public const string SHOW_JOB_FAIR_UI = "02-09";
    public const string SICKROOM_DISPATCH_DOCTOR = "09-05";
    /// <summary>
    /// FireDoctorCmd reads the doctor id from the notification type, not the body.
    /// </summary>
    public const string DOCTOR_FIRE = "09-03";
    /// <summary>
    /// FireDoctorCmd sends this value as a literal after each dismissal.
    /// </summary>
    public const string REFRESH_DOCTOR_CARD = "10-06";
    public const string SHOW_DISPATCH_DOCTOR_UI = "11-09";
    /// <summary>
    /// JobFairMediator returns to this screen when it closes.
    /// </summary>
    public const string SHOW_HOSPITAL_MAP_UI = "11-10";
    /// <summary>
    /// NotifyConst.NOTICE_MSGBOX_SHOW and NOTIFY_POPUP_MESSAGE hold this same value.
    /// </summary>
    public const string SHOW_MSGBOX = "11-17";
    public const string REFRESH_BY_TEXT_CHANGE = "11-18";
    public const string SHOW_DOCTOR_TRAINING_UI = "11-21";
    public const string SHOW_DOCTOR_UI = "11-56";
    public const string RESUME_UI = "11-57";
    public const string SHOW_UI_MISSION_BOARD = "11-66";
    public const string UI_RETURN_MISSION_BOARD = "11-67";
    public const string SHOW_UI_MOBILEINPUT = "11-86";
    public const string UI_RETURN_STATIC_TEXT = "11-87";
    public const string SHOW_CLOTHING_UI = "11-114";
    public const string REFRESH_BY_CLOTHING = "11-115";
    public const string SHOW_SKILLBOOK_CONFIRM_UI = "11-116";
    public const string REFRESH_BY_SKILLBOOK = "11-117";
    /// <summary>
    /// Same value as NotifyConst.NOTIFY_CHECK_MISSION.
    /// </summary>
    public const string MISSION_TRIGGER_MISSION = "22-01";
    public const string MISSION_START_NEXT_URGENCY_MISSION = "22-04";
    public const string MISSION_PROGRESS = "22-07";
    /// <summary>
    /// Same value as NotifyConst.UNI_NOTICE_NG_ANALY.
    /// </summary>
    public const string TO_BACK_UI = "25-02";
    /// <summary>
    /// From here on most values are the constant's own name; SHOW_QUICK_COOLDOWN_UI is the one
    /// numbered code among them.
    /// </summary>
    public const string REFRESH_DISPATCH_DOCTOR_UI = "REFRESH_DISPATCH_DOCTOR_UI";
    public const string REFRESH_SUBINFO = "REFRESH_SUBINFO";
    public const string SHOW_HIRE_NEW_CARD = "SHOW_HIRE_NEW_CARD";
    public const string SHOW_QUICK_COOLDOWN_UI = "09-16";
    public const string SHOW_DOCTOR_HANDBOOK_UI = "SHOW_DOCTOR_HANDBOOK_UI";
    public const string SHOW_DOCTOR_HANDBOOK_DETAIL_UI = "SHOW_DOCTOR_HANDBOOK_DETAIL_UI";
    public const string UPDATE_MISSION = "UPDATE_MISSION";
    public const string UPDATE_SEEN_STATE = "UPDATE_SEEN_STATE";
}
