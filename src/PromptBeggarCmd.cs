using System;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// "18-08", from FindBeggarMediator: calls Old Peter back with a beggar ticket, else for gems; he brings three
/// new offers, which open ("11-38").
/// </summary>
public class PromptBeggarCmd : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        ProfileProxy profileProxy = Facade.RetrieveProxy("proxy_profile") as ProfileProxy;
        DealProxy dealProxy = Facade.RetrieveProxy("proxy_deal") as DealProxy;
        if (profileProxy.PROFILE_VO.m_beggarTicket > 0)
        {
            profileProxy.PROFILE_VO.m_beggarTicket--;
            SendNotification("17-01", new EventsInfo("UseTicket=>CallBeggar"));
        }
        else
        {
            Price price = new Price(DealProxy.CALL_PRICE, 1);
            if (GameUtils.CheckIfMoneyInsufficient(profileProxy, price, new MsgBoxInfo(Localization.Get("text_192"), Localization.Get("text_193"))))
                return;
            profileProxy.SpendMoney(price);
            SendNotification("17-01", new EventsInfo("UseGem=>CallBeggar"));
        }
        dealProxy.StartNewDeal(true);
        (Facade.RetrieveProxy("proxy_save_data") as SaveDataProxy).Save();
        SendNotification("11-38");
    }
}
