using System;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// "15-01" (type: IAP sku), from ShopMediator, EastShopMediator and DiscountMediator: buys the
/// item.
/// </summary>
public class PurchaseItemCmd : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        throw new NotImplementedException();
    }
}
