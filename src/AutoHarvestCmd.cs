using System;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// "06-19" (type: "true"), from HudUIMediator: starts the automatic harvest.
/// </summary>
public class AutoHarvestCmd : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        SickroomProxy sickroomProxy = Facade.RetrieveProxy("proxy_sickroom") as SickroomProxy;
        // Every sleeping (full) room is harvested as a tap on it would; the HUD button then hides.
        foreach (SickroomStatusVO status in sickroomProxy.SICKROOM_STATUS_LIST.ToArray())
        {
            if (status.m_status != SickroomStatusVO.Status.Sleep)
                continue;
            sickroomProxy.HarvestSickroom(status.m_id);
            sickroomProxy.RefreshSickroomStar(status.m_id);
        }
        SendNotification("06-21");
    }
}
