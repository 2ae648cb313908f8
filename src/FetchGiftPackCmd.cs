using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// "18-10" (type: gift pack id), from MoneyWindowMediator and the gift pack screen: buys a pack on
/// sale ("15-01" with its sku) or claims a bought one ("07-02"; a reusable pack goes back on sale).
/// </summary>
public class FetchGiftPackCmd : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        GiftPackProxy giftPackProxy = Facade.RetrieveProxy(GiftPackProxy.NAME) as GiftPackProxy;
        GiftpackVO pack = giftPackProxy.GetGiftPackById(notification.Type);
        if (pack == null)
            return;
        int status = giftPackProxy.GetGiftPackStatus(pack.m_id);
        if (status == 1)
        {
            SendNotification("15-01", null, pack.m_idIAP);
        }
        else if (status == 2)
        {
            giftPackProxy.SetGiftPackStatus(pack.m_id, pack.m_reusable ? 1 : 3);
            SendNotification("07-02", pack.m_rewards, "GiftPack");
            SendNotification("17-01", new EventsInfo("FetchGiftPack", pack.m_id));
            giftPackProxy.RefreshGiftPack();
        }
    }
}
