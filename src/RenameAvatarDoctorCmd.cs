using System;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// "09-21" (type: new name), from BossRoomMediator: renames the avatar doctor.
/// </summary>
public class RenameAvatarDoctorCmd : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        throw new NotImplementedException();
    }
}
