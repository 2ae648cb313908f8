using System;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// "09-15" (body: SickVO), from PromotionProxy: starts an advert campaign for the illness. The ad screen
/// ("11-70", ShowAdMediator) counts the people reached and registers the ad with PromotionProxy.
/// </summary>
public class BeginPutADCmd : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        SendNotification("11-70", notification.Body);
    }
}
