using System;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// "18-10" (type: gift pack id), from MoneyWindowMediator: fetches the gift pack.
/// </summary>
public class FetchGiftPackCmd : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        throw new NotImplementedException();
    }
}
