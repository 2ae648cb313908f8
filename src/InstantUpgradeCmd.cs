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
        // Gems by the time left (ProfileProxy.GetTimeCost); short of gems goes to "01-12".
        Price price = new Price(profileProxy.GetTimeCost(sickroomProxy.GetUpgradeTime(sickroomProxy.GetSickroomById(id), status) - status.m_processTime), 1);
        if (GameUtils.CheckIfMoneyInsufficient(profileProxy, price, new MsgBoxInfo(Localization.Get("text_192"), Localization.Get("text_193"))))
            return;
        profileProxy.SpendMoney(price);
        status.m_processTime = 0;
        status.m_level++;
        sickroomProxy.ChangeSickroomStatus(id, 7);
    }
}
