using System;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// "05-01" (body: "GameUI", type: sickroom id), from SickHistoryMediator: creates a patient for the
/// room.
/// </summary>
public class CreatePatientCmd : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        throw new NotImplementedException();
    }
}
