using System;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// "09-24" (body: display name, type: appearance info), from DoctorProxy: uploads the avatar
/// appearance.
/// </summary>
public class UploadAvatarAppearanceCmd : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        throw new NotImplementedException();
    }
}
