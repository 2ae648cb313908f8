using System;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// "01-10": checks the save for compatibility with this version.
/// </summary>
public class CompatibilityCheckCmd : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        throw new NotImplementedException();
    }
}
