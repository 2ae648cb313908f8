/*
 * Describes one analytics event as a category, action, label, numeric value and extra string
 * parameters, and formats it as a single line. The constructors that take an action look the
 * category up in a fixed table of action names, so callers supply only the action. Names missing
 * from the table fall under "Other".
 */
using System.Collections.Generic;
using UnityEngine;

public class EventsInfo
{
    public string m_category;
    public string m_action;
    public string m_label;
    /// <summary>
    /// The first two constructors set this to 1. Only the three-argument constructor supplies
    /// another value, widening its int to long.
    /// </summary>
    public long m_value;

    /// <summary>
    /// Each instance starts with an empty map that callers fill directly. ToString appends its
    /// entries after the main fields.
    /// </summary>
    public Dictionary<string, string> m_param = new Dictionary<string, string>();

    public EventsInfo()
    {
        // The default event skips the table lookup, and its action and label are empty strings
        // rather than null.
        m_category = "Other";
        m_action = "";
        m_label = "";
        m_value = 1;
    }

    public EventsInfo(string action, string label = "")
    {
        m_action = action;
        // The category is derived from the action: "Login" gives "Account" and an unlisted "Foo"
        // gives "Other". A null action throws ArgumentNullException from the dictionary lookup.
        m_category = GetCategoryByName(action);
        m_label = label;
        m_value = 1;
    }

    public EventsInfo(string action, string label, int value)
    {
        m_action = action;
        m_category = GetCategoryByName(action);
        m_label = label;
        m_value = value;
    }

    public override string ToString()
    {
        // Trace: new EventsInfo("Login", "x") gives "Account - Login: x [1]", and after
        // m_param["k"] = "v" it gives "Account - Login: x [1] , [k]v". Parameters follow the
        // dictionary's enumeration order, which Dictionary does not guarantee.
        string info = string.Format("{0} - {1}: {2} [{3}]", m_category, m_action, m_label, m_value);
        foreach (string key in m_param.Keys)
        {
            info += string.Format(" , [{0}]{1}", key, m_param[key]);
        }
        return info;
    }

    /// <summary>
    /// Keys match exactly and by case, so "login" falls under "Other". The initializer calls Add
    /// for each pair, so a repeated key would throw when the class is first used. Many actions
    /// share one category.
    /// </summary>
    static Dictionary<string, string> m_categoryTable = new Dictionary<string, string>{
{"Regist", "Account"},
{"Login", "Account"},
{"GamePause", "Account"},
{"StartNewGame", "Account"},
{"UploadSave", "Account"},
{"FinishDownloadSave", "Account"},
{"GameOpen", "Account"},
{"GameStartInit", "Account"},
{"GameFinishInit", "Account"},
{"GameStart", "Account"},
{"FirstTimeOpenGame", "Account"},
{"FirstTimeMovieStart", "Account"},
{"FirstTimeMovieEnd", "Account"},
{"FirstTimeLoadMapDone", "Account"},
{"BUTTER=>GEM", "BeggarDeal"},
{"BUTTER=>COIN", "BeggarDeal"},
{"GEM=>BUTTER", "BeggarDeal"},
{"GEM=>COIN", "BeggarDeal"},
{"COIN=>BUTTER", "BeggarDeal"},
{"COIN=>GEM", "BeggarDeal"},
{"UseGem=>BeggarGetButter", "Currency"},
{"UseGem=>BeggarGetCoin", "Currency"},
{"UseGem=>Sleep", "Currency"},
{"UseGem=>AutoHarvest", "Currency"},
{"UseGem=>ExpandHireLimit", "Currency"},
{"UseGem=>ExpandDoctorLimit", "Currency"},
{"UseGem=>InstantBuild", "Currency"},
{"UseGem=>InstantUpgrade", "Currency"},
{"UseGem=>InstantFinishWork", "Currency"},
{"UseGem=>InstantTraining", "Currency"},
{"UseGem=>CallBeggar", "Currency"},
{"UseGem=>Recruit", "Currency"},
{"UseGem=>Training", "Currency"},
{"UseGem=>UpgradeSickroom", "Currency"},
{"UseGem=>EndRecruit", "Currency"},
{"UseGem=>InstantShowMission", "Currency"},
{"UseGem=>RenameMyDoctor", "Currency"},
{"UseGem=>ResetMyDoctor", "Currency"},
{"UseGem=>BuyDoctorFace", "Currency"},
{"UseGem=>BuyClothing", "Currency"},
{"UseGem=>BuyGarnish", "Currency"},
{"ShowDiscount", "Discount"},
{"StartDiscount", "Discount"},
{"EndDiscount", "Discount"},
{"CreatePlayerDoctor", "Doctor"},
{"FireDoctor", "Doctor"},
{"HireDoctor", "Doctor"},
{"ScanFriendsDoctor", "Doctor"},
{"StartRecruit", "Doctor"},
{"Training", "Doctor"},
{"ChangeMyAvatar", "Doctor"},
{"EnhanceDoctorEXP", "Doctor"},
{"DoctorLimitUpgrade", "Doctor"},
{"FetchGiftPack", "GiftPack"},
{"ShowGiftPack", "GiftPack"},
{"FetchDaliyBonus", "Other"},
{"Rating", "Other"},
{"Redeem", "Other"},
{"AddGem", "Other"},
{"BigGemEvent", "Other"},
{"ShowBBS", "Other"},
{"StartMedicalTrouble", "Other"},
{"MedicalTroubleSuccessful", "Other"},
{"MedicalTroubleFail", "Other"},
{"id_wes_001", "Other"},
{"GetTimeSpeedTest", "Other"},
{"GetTimeSuccessTest", "Other"},
{"FetchMissionReward", "Mission"},
{"FinishMission", "Mission"},
{"StartMission", "Mission"},
{"Tutorial", "Mission"},
{"ShareHandbillBegin", "Share"},
{"ShareHandbillSuccess", "Share"},
{"ShareHandbillPunish", "Share"},
{"SharePhotoStart", "Share"},
{"SharePhotoSuccess", "Share"},
{"ShareDoctorQRSuccess", "Share"},
{"ShareStoryQRSuccess", "Share"},
{"UnlockStoryNode", "Story"},
{"ScanStoryNode", "Story"},
{"AD=>InstantBuild", "AD"},
{"AD=>InstantUpgrade", "AD"},
{"AD=>InstantFinishWork", "AD"},
{"AD=>InstantTraining", "AD"},
{"AD=>ResetRecruit", "AD"},
{"AD=>ResetBeggar", "AD"},
{"AD=>ResetLottery", "AD"},
{"AD=>DoubleLottery", "AD"},
{"VedioAdsFinish", "AD"},
{"VideoAdStart", "AD"},
{"VideoAdSuccess", "AD"},
{"CheckVideoAdStatus", "AD"},
{"ShowVideoBtnFrom", "AD"},
{"VideoAdSuccRate", "AD"},
{"VideoAdConfirmedStart", "AD"},
{"ShowShop", "Shop"},
{"ClickItem", "Shop"},
{"BuildSickroom", "Sickroom"},
{"UpgradeSickroom", "Sickroom"},
{"SetMapGarnish", "Sickroom"},
{"UseTicket=>Sleep", "Ticket"},
{"UseTicket=>AutoHarvest", "Ticket"},
{"UseTicket=>ExpandDoctorLimit", "Ticket"},
{"UseTicket=>CallBeggar", "Ticket"},
{"UseTicket=>Recruit", "Ticket"},
{"UseTicket=>RenameMyDoctor", "Ticket"},
{"UseTicket=>ResetMyDoctor", "Ticket"},
{"TimeCheatLock", "Cheat"},
{"TimeCheatUnlock", "Cheat"},
{"CheatAddGem", "Cheat"},
{"ObscuredCheat", "Cheat"},
{"SpeedHackCheat", "Cheat"},
{"MusicSetting", "Setting"},
{"SoundSetting", "Setting"},
{"PushChange", "Setting"},
{"ChangeMusic", "Setting"},
{"GetPatientGift", "PatientGIft"},
{"OpenPatientGift", "PatientGIft"},
{"AchievementFinish", "Achievement"},
{"AchievementFetchReward", "Achievement"},
{"AD=>EastWorld", "EastWorld"},
{"EastMission", "EastWorld"},
{"SpecialPatientShow", "EastWorld"},
{"SpecialPatientSuccess", "EastWorld"},
{"EastMissionComplete", "EastWorld"},
{"EastRank", "EastWorld"},
{"EastBuild", "EastWorld"},
{"EastPuzzle", "EastWorld"},
{"SandBoxInfo", "Cheat"}
};

    static string GetCategoryByName(string eventName)
    {
        // On a miss TryGetValue leaves category null, so the "Other" fallback has to come from the
        // separate return below.
        string category = "";
        if (m_categoryTable.TryGetValue(eventName, out category))
            return category;

        return "Other";
    }
}
