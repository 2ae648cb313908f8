using System;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// "09-07": raises the doctor limit.
/// </summary>
public class ExpandMaxDoctorCmd : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        throw new NotImplementedException();
    }
}
