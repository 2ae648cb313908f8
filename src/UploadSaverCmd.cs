using System;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// "20-01", from InitGameDataCmd: uploads the save.
/// </summary>
public class UploadSaverCmd : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        throw new NotImplementedException();
    }
}
