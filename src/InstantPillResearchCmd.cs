using System;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// "05-15": finishes the pill research at once.
/// </summary>
public class InstantPillResearchCmd : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        throw new NotImplementedException();
    }
}
