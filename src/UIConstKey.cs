/// <summary>
/// Keys of the mission board: notification names (NC) and reward/source tags (UIPanel).
/// </summary>
public class UIConstKey
{
    public class NC
    {
        public const string UI_POPUP_MSGBOX = "11-17";
    }

    public class UIPanel
    {
        /// <summary>The "sp" tag that CheckMissionCmd and the mission bar act on without delay.</summary>
        public const string SP = "sp";
        public const string MISSP = "missp";
    }
}
