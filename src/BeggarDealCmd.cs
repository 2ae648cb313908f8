using System;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// "18-01" (type: offer index), from BeggarDealMediator: makes the beggar deal. The price is paid and the
/// other currency granted ("07-02"); the offer is used up. "13-10" tells whether the deal was made.
/// </summary>
public class BeggarDealCmd : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        ProfileProxy profileProxy = Facade.RetrieveProxy("proxy_profile") as ProfileProxy;
        string[] offers = profileProxy.PROFILE_VO.m_dealIds;
        int index = int.Parse(notification.Type);
        BeggarDealVO deal = (Facade.RetrieveProxy("proxy_deal") as DealProxy).GetDeal(offers[index]);
        if (deal == null)
            return;
        Price price = new Price(deal.m_payValue, deal.m_payUnit);
        if (GameUtils.CheckIfMoneyInsufficient(profileProxy, price, new MsgBoxInfo(Localization.Get("text_192"), Localization.Get("text_193"))))
        {
            SendNotification("13-10", null, "false");
            return;
        }
        profileProxy.SpendMoney(price);
        offers[index] = null;
        int[] rewardTypes = { RewardVO.TYPE_COIN, RewardVO.TYPE_GEM, RewardVO.TYPE_BUTTER };
        SendNotification("07-02", new RewardVO[] { new RewardVO(rewardTypes[deal.m_getUnit], (int)deal.m_getValue, null) }, "BeggarDeal");
        SendNotification("17-01", new EventsInfo(DealProxy.UNIT_NAMES[deal.m_payUnit] + "=>" + DealProxy.UNIT_NAMES[deal.m_getUnit], deal.m_id));
        SendNotification("13-10", null, "true");
    }
}
