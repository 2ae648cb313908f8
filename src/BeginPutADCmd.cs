using System;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// "09-15" (body: SickVO), from PromotionProxy: starts an advert campaign for the illness.
/// </summary>
public class BeginPutADCmd : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        throw new NotImplementedException();
    }
}
