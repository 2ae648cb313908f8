using System;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// "20-05" (type: url), from SettingsMediator: applies the downloaded save.
/// </summary>
public class ApplyDownloadSaverCmd : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        throw new NotImplementedException();
    }
}
