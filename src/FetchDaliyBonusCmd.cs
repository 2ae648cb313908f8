using System;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// "17-03": fetches the daily bonus.
/// </summary>
public class FetchDaliyBonusCmd : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        throw new NotImplementedException();
    }
}
