using System;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// "01-24", sent by GameFacade on every resume.
/// </summary>
public class PunishCmd : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        throw new NotImplementedException();
    }
}
