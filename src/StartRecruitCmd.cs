using System;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// "19-01": starts a recruit at the job fair.
/// </summary>
public class StartRecruitCmd : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        throw new NotImplementedException();
    }
}
