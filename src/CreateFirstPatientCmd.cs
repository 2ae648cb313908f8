using System;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// "05-05": creates the first patient.
/// </summary>
public class CreateFirstPatientCmd : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        throw new NotImplementedException();
    }
}
