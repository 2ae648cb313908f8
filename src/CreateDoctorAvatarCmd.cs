using System;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// "09-06": creates a doctor avatar.
/// </summary>
public class CreateDoctorAvatarCmd : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        throw new NotImplementedException();
    }
}
