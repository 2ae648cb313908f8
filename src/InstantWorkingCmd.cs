using System;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// "06-04" (type: sickroom id): finishes the working time at once.
/// </summary>
public class InstantWorkingCmd : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        throw new NotImplementedException();
    }
}
