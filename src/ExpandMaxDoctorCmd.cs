using System;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// "09-07" (type: how many, 1 when empty): raises the doctor limit, as a reward does.
/// </summary>
public class ExpandMaxDoctorCmd : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        int count;
        if (!int.TryParse(notification.Type, out count)) count = 1;
        (Facade.RetrieveProxy("proxy_profile") as ProfileProxy).UpdateDoctorLimitation(count);
        (Facade.RetrieveProxy("proxy_save_data") as SaveDataProxy).Save();
    }
}
