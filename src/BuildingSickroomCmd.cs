using System;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// "06-02" (type: sickroom id), from OperateSickroomMediator: starts building the sickroom.
/// </summary>
public class BuildingSickroomCmd : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        SickroomProxy sickroomProxy = Facade.RetrieveProxy("proxy_sickroom") as SickroomProxy;
        ProfileProxy profileProxy = Facade.RetrieveProxy("proxy_profile") as ProfileProxy;
        string id = notification.Type;
        Price price = new Price(sickroomProxy.GetSickroomById(id).m_buildingCoin, 0);
        if (GameUtils.CheckIfMoneyInsufficient(profileProxy, price, new MsgBoxInfo(Localization.Get("text_192"), Localization.Get("text_193"))))
            return;
        profileProxy.SpendMoney(price);
        // m_processTime counts the building time spent; the room's tick finishes it (status 6, then a tap opens it).
        sickroomProxy.GetSickroomStatusById(id).m_processTime = 0;
        sickroomProxy.ChangeSickroomStatus(id, 2);
    }
}
