using System;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// "06-16" (type: sickroom id), from SickroomOptionMediator: applies the comfort switches of the
/// room.
/// </summary>
public class SatisfactionAdjustCmd : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        throw new NotImplementedException();
    }
}
