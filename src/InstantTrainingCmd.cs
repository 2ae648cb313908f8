using System;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// "09-16": ends the training cooldown at once.
/// </summary>
public class InstantTrainingCmd : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        throw new NotImplementedException();
    }
}
