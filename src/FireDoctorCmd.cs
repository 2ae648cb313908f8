/*
 * Dismisses the doctor whose id is the notification type. Each sickroom status naming that doctor
 * is emptied, given the misdiagnosis rate for no doctor, and announced with "10-03" carrying the
 * room id. Then the doctor is removed, "10-06" is sent and the save is written.
 */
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
        DoctorProxy doctorProxy = Facade.RetrieveProxy("proxy_doctor") as DoctorProxy;
        SickroomProxy sickroomProxy = Facade.RetrieveProxy("proxy_sickroom") as SickroomProxy;
        string doctorId = notification.Type;
        // An unknown id ends here, before any room, notification or save is touched.
        if (doctorProxy.GetDoctorById(doctorId) == null) return;
        // The doctor's room is left without a doctor.
        foreach (SickroomStatusVO status in sickroomProxy.SICKROOM_STATUS_LIST)
        {
            if (status.m_doctor == doctorId)
            {
                status.m_doctor = null;
                status.m_misdiagnosisRate = DispatchDoctorCmd.CalculateMisdiagnosisRate(null, sickroomProxy.GetSickroomById(status.m_id).m_sickName);
                SendNotification("10-03", null, status.m_id);
            }
        }
        doctorProxy.RemoveDoctor(doctorId);
        SendNotification("10-06");
        (Facade.RetrieveProxy("proxy_save_data") as SaveDataProxy).Save();
    }
}
