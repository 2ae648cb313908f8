using System;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// "06-04" (type: sickroom id): finishes the working time at once.
/// </summary>
public class InstantWorkingCmd : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        SickroomProxy sickroomProxy = Facade.RetrieveProxy("proxy_sickroom") as SickroomProxy;
        ProfileProxy profileProxy = Facade.RetrieveProxy("proxy_profile") as ProfileProxy;
        string id = notification.Type;
        SickroomStatusVO status = sickroomProxy.GetSickroomStatusById(id);
        if (status.m_status != 3)
            return;
        // With a video ad to watch (the panel's free speed-up flag, ad type 1) the speed-up is the
        // ad's reward and free: it comes back with body "AD".
        AdProxy adProxy = Facade.RetrieveProxy("proxy_ad") as AdProxy;
        if (notification.Body == null && adProxy.CanWatchVideoAd(1, true, "OperateSpeedUp"))
        {
            adProxy.ShowVideoAd(delegate { SendNotification("17-01", new EventsInfo("AD=>InstantFinishWork", id)); SendNotification("06-04", "AD", id); });
            return;
        }
        // Gems by the time left (ProfileProxy.GetTimeCost), none after the ad; short of gems goes to "01-12".
        Price price = new Price(notification.Body != null ? 0 : profileProxy.GetTimeCost(sickroomProxy.GetTheoryWorkingTime(id) - status.m_processTime), 1);
        if (GameUtils.CheckIfMoneyInsufficient(profileProxy, price, new MsgBoxInfo(Localization.Get("text_192"), Localization.Get("text_193"))))
            return;
        profileProxy.SpendMoney(price);
        // The working time is spent: the room's tick ends the work.
        status.m_processTime = sickroomProxy.GetTheoryWorkingTime(id);
        SendNotification("10-03", null, id);
    }
}
