using System;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// "05-08": starts a pill research.
/// </summary>
public class ResearchPillCmd : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        throw new NotImplementedException();
    }
}
