using System;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// "06-14" (type: sickroom id): finishes the upgrade at once.
/// </summary>
public class InstantUpgradeCmd : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        SickroomProxy sickroomProxy = Facade.RetrieveProxy("proxy_sickroom") as SickroomProxy;
        ProfileProxy profileProxy = Facade.RetrieveProxy("proxy_profile") as ProfileProxy;
        string id = notification.Type;
        SickroomStatusVO status = sickroomProxy.GetSickroomStatusById(id);
        if (status.m_status != 5)
            return;
        // With a video ad to watch (the panel's free speed-up flag, ad type 1) the speed-up is the
        // ad's reward and free: it comes back with body "AD".
        AdProxy adProxy = Facade.RetrieveProxy("proxy_ad") as AdProxy;
        if (notification.Body == null && adProxy.CanWatchVideoAd(1, true, "OperateSpeedUp"))
        {
            adProxy.ShowVideoAd(delegate { SendNotification("17-01", new EventsInfo("AD=>InstantUpgrade", id)); SendNotification("06-14", "AD", id); });
            return;
        }
        // Gems by the time left (ProfileProxy.GetTimeCost), none after the ad; short of gems goes to "01-12".
        Price price = new Price(notification.Body != null ? 0 : profileProxy.GetTimeCost(sickroomProxy.GetUpgradeTime(sickroomProxy.GetSickroomById(id), status) - status.m_processTime), 1);
        if (GameUtils.CheckIfMoneyInsufficient(profileProxy, price, new MsgBoxInfo(Localization.Get("text_192"), Localization.Get("text_193"))))
            return;
        profileProxy.SpendMoney(price);
        status.m_processTime = 0;
        status.m_level++;
        sickroomProxy.ChangeSickroomStatus(id, 7);
    }
}
