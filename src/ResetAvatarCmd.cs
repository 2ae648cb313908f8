using System;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// "09-19", from BossRoomMediator: resets the player's avatar doctor.
/// </summary>
public class ResetAvatarCmd : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        throw new NotImplementedException();
    }
}
