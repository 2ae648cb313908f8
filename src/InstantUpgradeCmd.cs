using System;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// "06-14" (type: sickroom id): finishes the upgrade at once.
/// </summary>
public class InstantUpgradeCmd : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        throw new NotImplementedException();
    }
}
