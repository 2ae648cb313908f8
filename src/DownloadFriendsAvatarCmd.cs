using System;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// "09-25", from DoctorProxy: downloads the friends' avatar doctors.
/// </summary>
public class DownloadFriendsAvatarCmd : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        throw new NotImplementedException();
    }
}
