using System;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// "05-10" (body: PillVO): makes a pill.
/// </summary>
public class MakePillCmd : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        throw new NotImplementedException();
    }
}
