using System;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// "09-03" (NotiConst.DOCTOR_FIRE; type: doctor id), from DoctorDetailMediator: dismisses the
/// doctor.
/// </summary>
public class FireDoctorCmd : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        throw new NotImplementedException();
    }
}
