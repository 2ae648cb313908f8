using System;

/// <summary>
/// Game-wide definitions: the currency names (string table keys of the same name), the doctor
/// sort names, the time origin and the QR switch.
/// </summary>
public class GameDefines
{
    /// <summary>The origin of the game's second counts (profile times, timestamps).</summary>
    public static readonly DateTime STANDARD_TIME = new DateTime(1970, 1, 1);

    /// <summary>Whether codes are shared as QR codes (on the phones, which have a camera); otherwise as short typed codes.</summary>
    public static readonly bool CAN_USE_QRCODE = UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android
        || UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer;

    /// <summary>String table keys of the doctor sort types, indexed by Constant.SORT_INDEX.</summary>
    public static readonly string[] SORT_FUNC_NAME = new string[]
    {
        "SORT_RARE", "SORT_ABILITY", "SORT_SKILL", "SORT_FREE", "SORT_POPULAR", "SORT_INTELLECT", "SORT_STRENGTH",
        "SORT_TIRED", "SORT_STAR", "SORT_RARE_FREE", "SORT_POPULAR_FREE", "SORT_INTELLECT_FREE", "SORT_STRENGTH_FREE"
    };

    public static string COIN_NAME
    {
        get { return Localization.Get("COIN_NAME"); }
    }

    public static string GEM_NAME
    {
        get { return Localization.Get("GEM_NAME"); }
    }

    public static string GEM_UNIT_NAME
    {
        get { return Localization.Get("GEM_UNIT_NAME"); }
    }

    public static string BUTTER_NAME
    {
        get { return Localization.Get("BUTTER_NAME"); }
    }

    public static string BUTTER_UNIT_NAME
    {
        get { return Localization.Get("BUTTER_UNIT_NAME"); }
    }
}
