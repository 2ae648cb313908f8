using System;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// "01-15" (NotificationName.NOTIFY_FUNCTION_NEW_GAME), from the locked-game screen: starts a new
/// game.
/// </summary>
public class StartNewGameCmd : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        throw new NotImplementedException();
    }
}
