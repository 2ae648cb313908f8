using System;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// "06-03" (type: sickroom id): finishes the building at once.
/// </summary>
public class InstantBuildingCmd : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        throw new NotImplementedException();
    }
}
