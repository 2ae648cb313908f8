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
        SickroomProxy sickroomProxy = Facade.RetrieveProxy("proxy_sickroom") as SickroomProxy;
        DoctorProxy doctorProxy = Facade.RetrieveProxy("proxy_doctor") as DoctorProxy;
        DoctorVO doctor = notification.Body as DoctorVO;
        SickroomStatusVO status = sickroomProxy.GetSickroomStatusById(notification.Type);
        // The room's doctor goes back to idle; a doctor sent from another room leaves that room.
        DoctorVO old = doctorProxy.GetDoctorById(status.m_doctor);
        if (old != null) old.m_workingStatues = 0;
        status.m_doctor = null;
        if (doctor != null)
        {
            foreach (SickroomStatusVO other in sickroomProxy.SICKROOM_STATUS_LIST)
            {
                if (other.m_doctor == doctor.m_id)
                {
                    other.m_doctor = null;
                    other.m_misdiagnosisRate = CalculateMisdiagnosisRate(null, sickroomProxy.GetSickroomById(other.m_id).m_sickName);
                    SendNotification("10-03", null, other.m_id);
                }
            }
            status.m_doctor = doctor.m_id;
            doctor.m_workingStatues = 1;
        }
        status.m_misdiagnosisRate = CalculateMisdiagnosisRate(status.m_doctor, sickroomProxy.GetSickroomById(status.m_id).m_sickName);
        SendNotification("10-03", null, status.m_id);
        SendNotification("10-06");
        (Facade.RetrieveProxy("proxy_save_data") as SaveDataProxy).Save();
    }

    /// <summary>
    /// The misdiagnosis rate of the doctor on the illness: the illness's rate times the hospital's
    /// factor; a doctor familiar with it halves it, an adept quarters it, a specialist makes none.
    /// </summary>
    public static float CalculateMisdiagnosisRate(string doctorId, string sickId)
    {
        SickVO sick = (GameFacade.Instance.RetrieveProxy("proxy_sick") as SickProxy).GetSickById(sickId);
        if (sick == null) return 0f;
        float rate = sick.m_misdiagnosisRate * (GameFacade.Instance.RetrieveProxy("proxy_profile") as ProfileProxy).PROFILE_VO.m_misdiagnosisRateFactor;
        DoctorVO doctor = (GameFacade.Instance.RetrieveProxy("proxy_doctor") as DoctorProxy).GetDoctorById(doctorId);
        int exp;
        if (doctor == null || !doctor.m_sickExp.TryGetValue(sickId, out exp)) return rate;
        if (exp >= sick.m_skillExpSpecialist) return 0f;
        if (exp >= sick.m_skillExpAdept) return rate / 4f;
        if (exp >= sick.m_skillExpFamiliar) return rate / 2f;
        return rate;
    }
}
