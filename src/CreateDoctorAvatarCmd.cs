using System;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// "09-06" (body: DoctorVO, type: clothing group id or empty): gives the doctor a new random make-up,
/// looks and properties, in that outfit when one is named.
/// </summary>
public class CreateDoctorAvatarCmd : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        GameUtils.CreateRandomDoctor(notification.Body as DoctorVO, -1, "", notification.Type ?? "");
    }
}
