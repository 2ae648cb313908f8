using System;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// "09-26": builds.
/// </summary>
public class BuildCmd : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        throw new NotImplementedException();
    }
}
