using System;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// "01-02", sent by InitGameDataCmd once the data is loaded (body: List<string> of load
/// exceptions). Starts the game logic.
/// </summary>
public class InitGameLogicCmd : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        BridgeProxy bridgeProxy = Facade.RetrieveProxy("proxy_bridge") as BridgeProxy;
        ProfileProxy profileProxy = Facade.RetrieveProxy("proxy_profile") as ProfileProxy;
        bridgeProxy.IS_TODAY_FIRST_PLAY = profileProxy.RefreshLoginTime();
        profileProxy.UpdateTime();
        DoctorProxy doctorProxy = Facade.RetrieveProxy("proxy_doctor") as DoctorProxy;
        // As on a resume, the doctors' day statistics roll over (the first play of a day raises the star flag).
        doctorProxy.RefreshDoctorStatisticInfos();
        // As on a resume, the Christmas event's sock of the day.
        if ((Facade.RetrieveProxy("proxy_christmas_sock") as ChristmasSockProxy).CanGetSock())
            SendNotification("18-14");

        SendNotification("01-10");
        // The full doctor list, so hired doctors are entered in the handbook.
        SendNotification("09-14");
        // The hospital is built ("02-05", then "04-01" starts the tutorial) and the HUD opens.
        SendNotification("02-05");
        SendNotification("01-03");
        // The star flag (kept in the save) shows yesterday's star doctors, once there are doctors to rank.
        if (profileProxy.PROFILE_VO.m_showDoctorStarFlag && doctorProxy.DOCTOR_LIST.Count > 0)
        {
            profileProxy.PROFILE_VO.m_showDoctorStarFlag = false;
            SendNotification(NotifyConst.NOTICE_TODAY_STAR_SHOW);
        }
        // The remote config (ads, texts, the app's minimum version) is fetched at most every two hours.
        (Facade.RetrieveProxy("proxy_remote_config") as RemoteConfigProxy).FetchCheck();
    }
}
