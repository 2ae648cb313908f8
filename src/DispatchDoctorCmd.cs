using System;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// "09-05" (NotiConst.SICKROOM_DISPATCH_DOCTOR; body: DoctorVO or null, type: sickroom id), from
/// DispatchDoctorMediator: puts the doctor in the room, or takes the room's doctor out with null.
/// </summary>
public class DispatchDoctorCmd : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// The misdiagnosis rate of the doctor on the illness.
    /// </summary>
    public static float CalculateMisdiagnosisRate(string doctorId, string sickId)
    {
        throw new NotImplementedException();
    }
}
