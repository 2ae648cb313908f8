using System;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// "06-03" (type: sickroom id): finishes the building at once.
/// </summary>
public class InstantBuildingCmd : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        SickroomProxy sickroomProxy = Facade.RetrieveProxy("proxy_sickroom") as SickroomProxy;
        ProfileProxy profileProxy = Facade.RetrieveProxy("proxy_profile") as ProfileProxy;
        string id = notification.Type;
        SickroomStatusVO status = sickroomProxy.GetSickroomStatusById(id);
        if (status.m_status != 2)
            return;
        // Gems by the time left (ProfileProxy.GetTimeCost); short of gems goes to "01-12".
        Price price = new Price(profileProxy.GetTimeCost(sickroomProxy.GetSickroomById(id).m_buildingTime - status.m_processTime), 1);
        if (GameUtils.CheckIfMoneyInsufficient(profileProxy, price, new MsgBoxInfo(Localization.Get("text_192"), Localization.Get("text_193"))))
            return;
        profileProxy.SpendMoney(price);
        status.m_processTime = 0;
        sickroomProxy.ChangeSickroomStatus(id, 6);
    }
}
