using System;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// "06-08" (type: sickroom id), from SickroomListMediator and SickroomOptionMediator: upgrades the
/// sickroom.
/// </summary>
public class UpgradeSickroomCmd : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        throw new NotImplementedException();
    }
}
