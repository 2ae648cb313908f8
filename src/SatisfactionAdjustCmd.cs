using System;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// "06-16" (type: sickroom id), from SickroomOptionMediator: applies the comfort switches of the
/// room.
/// </summary>
public class SatisfactionAdjustCmd : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        SickroomProxy sickroomProxy = Facade.RetrieveProxy("proxy_sickroom") as SickroomProxy;
        ProfileProxy profileProxy = Facade.RetrieveProxy("proxy_profile") as ProfileProxy;
        string id = notification.Type;
        SickroomStatusVO status = sickroomProxy.GetSickroomStatusById(id);
        // Each switch on costs 1 coin a patient (m_perPatientMaintenanceCost counts them) and gives 1
        // satisfaction, up to the room's maximum; a point gained costs 5 coins at once.
        int on = (status.m_greenPlantsOn ? 1 : 0) + (status.m_musicOn ? 1 : 0) + (status.m_airconditionOn ? 1 : 0);
        int before = status.m_satisfaction;
        status.m_satisfaction = Math.Max(0, Math.Min(sickroomProxy.GetSickroomById(id).m_maxSatisfaction,
            before + on - (int)status.m_perPatientMaintenanceCost));
        status.m_perPatientMaintenanceCost = on;
        if (status.m_satisfaction > before)
            profileProxy.SpendMoney(new Price(5 * (status.m_satisfaction - before), 0));
        SendNotification("10-03", null, id);
    }
}
