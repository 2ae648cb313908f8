using System;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// "03-02": sends a patient away.
/// </summary>
public class PackOffPatientCmd : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        throw new NotImplementedException();
    }
}
