using System;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// "17-02", from SettingsMediator: rates the game.
/// </summary>
public class RatingCmd : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        throw new NotImplementedException();
    }
}
