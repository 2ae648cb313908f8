using System;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// "09-09": raises the hire limit.
/// </summary>
public class ExpandHireLimitCmd : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        throw new NotImplementedException();
    }
}
