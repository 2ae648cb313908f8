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
        // Gems by the time left (ProfileProxy.GetTimeCost); short of gems goes to "01-12".
        Price price = new Price(profileProxy.GetTimeCost(sickroomProxy.GetTheoryWorkingTime(id) - status.m_processTime), 1);
        if (GameUtils.CheckIfMoneyInsufficient(profileProxy, price, new MsgBoxInfo(Localization.Get("text_192"), Localization.Get("text_193"))))
            return;
        profileProxy.SpendMoney(price);
        // The working time is spent: the room's tick ends the work.
        status.m_processTime = sickroomProxy.GetTheoryWorkingTime(id);
        SendNotification("10-03", null, id);
    }
}
