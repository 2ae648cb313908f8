using System;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// "09-02" (NotifyConst.NOTICE_TRAINING_APPLY; body: TrainingVO, type: doctor id), from
/// TrainingMediator: trains the doctor.
/// </summary>
public class TrainingDoctorCmd : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        throw new NotImplementedException();
    }
}
