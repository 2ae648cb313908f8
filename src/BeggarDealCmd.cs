using System;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// "18-01": makes the beggar deal.
/// </summary>
public class BeggarDealCmd : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        throw new NotImplementedException();
    }
}
