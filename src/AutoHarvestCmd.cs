using System;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// "06-19" (type: "true"), from HudUIMediator: starts the automatic harvest.
/// </summary>
public class AutoHarvestCmd : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        throw new NotImplementedException();
    }
}
