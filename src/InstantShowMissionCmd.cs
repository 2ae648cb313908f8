using System;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// "22-04" (NotiConst.MISSION_START_NEXT_URGENCY_MISSION), from MissionBoardMediator: starts the
/// next urgency mission at once.
/// </summary>
public class InstantShowMissionCmd : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        MissionProxy missionProxy = Facade.RetrieveProxy("proxy_mission") as MissionProxy;
        ProfileProxy profileProxy = Facade.RetrieveProxy("proxy_profile") as ProfileProxy;
        if (string.IsNullOrEmpty(missionProxy.NEXT_URGENCY_MISSION) || !string.IsNullOrEmpty(missionProxy.CUR_URGENCY_MISSION))
            return;
        // Gems by the wait left (text_609 showed the same cost); short of gems goes to "01-12".
        Price price = new Price(profileProxy.GetTimeCost(missionProxy.GetNextUrgencyMissionRestTime()), 1);
        if (GameUtils.CheckIfMoneyInsufficient(profileProxy, price, new MsgBoxInfo(Localization.Get("text_225"), Localization.Get("text_192"))))
            return;
        profileProxy.SpendMoney(price);
        missionProxy.StartNextUrgencyMission();
    }
}
