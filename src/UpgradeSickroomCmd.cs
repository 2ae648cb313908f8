using System;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// "06-08" (type: sickroom id), from SickroomListMediator and SickroomOptionMediator: upgrades the
/// sickroom.
/// </summary>
public class UpgradeSickroomCmd : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        SickroomProxy sickroomProxy = Facade.RetrieveProxy("proxy_sickroom") as SickroomProxy;
        ProfileProxy profileProxy = Facade.RetrieveProxy("proxy_profile") as ProfileProxy;
        string id = notification.Type;
        SickroomStatusVO status = sickroomProxy.GetSickroomStatusById(id);
        Price price = sickroomProxy.GetLevelUpCost(id);
        // Only a working or waiting room below the top level upgrades.
        if ((status.m_status != 3 && status.m_status != 4) || price._value <= 0)
            return;
        if (GameUtils.CheckIfMoneyInsufficient(profileProxy, price, new MsgBoxInfo(Localization.Get("text_192"), Localization.Get("text_193"))))
            return;
        profileProxy.SpendMoney(price);
        // The level rises when the upgrade time is spent (status 7, then a tap opens the room).
        status.m_processTime = 0;
        sickroomProxy.ChangeSickroomStatus(id, 5);
    }
}
