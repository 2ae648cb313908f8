using System;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// "09-12" (type: name), from BossRoomMediator: creates the player's avatar doctor.
/// </summary>
public class CreatePlayerAvatarCmd : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        throw new NotImplementedException();
    }
}
