using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// "15-01" (type: IAP sku), from ShopMediator, EastShopMediator and DiscountMediator: buys the
/// item through the store. A paid deal is granted once (IAPProxy.DeliverDeals); an unpaid or failed
/// one sends "15-02" (and, out of the shop, tells the user). Purchase limits (AntiAddictionMgr.CanIAP) are checked
/// first: a guest's refusal offers the real-name check (the box's auth button).
/// </summary>
public class PurchaseItemCmd : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        IAPProxy iapProxy = Facade.RetrieveProxy(IAPProxy.NAME) as IAPProxy;
        IapItemVO item = iapProxy.GetItemBySku(notification.Type);
        if (item == null)
            return;
        if (!iapProxy.IsIAPAvailable())
            iapProxy.FetchItemPrice();
        eAntiAddictionNoIAPReason reason = AntiAddictionMgr.Instance.CanIAP((float)item.m_priceValue);
        if (reason != eAntiAddictionNoIAPReason.none)
        {
            string[] texts = { "", AntiAddictionTextDef.WARN_TEXT_7, AntiAddictionTextDef.WARN_TEXT_8, AntiAddictionTextDef.WARN_TEXT_9, AntiAddictionTextDef.WARN_TEXT_10 };
            SendNotification("11-17", new MsgBoxInfo(AntiAddictionTextDef.ANTI_ADDICTION_SYSTEM, texts[(int)reason], null, null, false, reason == eAntiAddictionNoIAPReason.guestNoIap));
            return;
        }
        SendNotification("11-44");
        PELTARO.IAPManager.instance.PurchaseItem(item.m_sku, "", item.m_sku, (result, userId, deals, processed) =>
        {
            SendNotification("11-45");
            if (!iapProxy.DeliverDeals(result, deals))
            {
                // The shop tells it while open; a purchase started elsewhere (gift packs, money window,
                // discount) is told here.
                SendNotification("15-02");
                if (!(Facade.RetrieveMediator("ShopUI") as BaseMediator).IS_SHOW)
                    SendNotification("11-17", new MsgBoxInfo(Localization.Get("text_225"), Localization.Get("text_228"), null, null, false, false));
                return;
            }
            AntiAddictionMgr.Instance.AccuIAP((float)item.m_priceValue);
        }, null);
    }
}
