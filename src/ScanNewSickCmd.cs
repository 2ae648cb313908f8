using System;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// "07-01": scans for a new illness.
/// </summary>
public class ScanNewSickCmd : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        throw new NotImplementedException();
    }
}
