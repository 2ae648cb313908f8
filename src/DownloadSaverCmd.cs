using System;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// "20-03" (NotificationName.APPLY_DATA_IMPORT; type: save code), from LockedGameMediator:
/// downloads the save.
/// </summary>
public class DownloadSaverCmd : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        throw new NotImplementedException();
    }
}
