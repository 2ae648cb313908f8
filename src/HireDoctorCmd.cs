/*
 * Handles a hire request whose notification body is the applicant DoctorVO. If the profile's coin
 * covers m_hirePrice, the doctor leaves the recruit applicant list, is tagged with where it came
 * from, joins the idle doctors, the price is deducted and follow-up notifications are sent.
 * Otherwise only an exception is logged. Either way the save data is saved at the end.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;
using System;

public class HireDoctorCmd : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        DoctorProxy doctorProxy = Facade.RetrieveProxy("proxy_doctor") as DoctorProxy;
        ProfileProxy profileProxy = Facade.RetrieveProxy("proxy_profile") as ProfileProxy;
        SaveDataProxy saveDataProxy = Facade.RetrieveProxy("proxy_save_data") as SaveDataProxy;
        RecruitProxy recruitProxy = Facade.RetrieveProxy("proxy_recruit") as RecruitProxy;
        BridgeProxy bridgeProxy = Facade.RetrieveProxy("proxy_bridge") as BridgeProxy;

        DoctorVO target = notification.Body as DoctorVO;
        // Equal amounts are enough: a price of 100 with 100 coins hires the doctor and leaves 0.
        if (target.m_hirePrice <= profileProxy.PROFILE_VO.m_coin)
        {
            //hire success
            recruitProxy.APPLICANT.Remove(target);
            string doctorSystemHireID = recruitProxy.GetDoctorSystemHireID(target);
            // With no system hire ID, m_comeFrom is 0 and the notification's Type string becomes
            // the source ID. Otherwise m_comeFrom is 5 and the returned ID is stored.
            if (String.IsNullOrEmpty(doctorSystemHireID))
            {
                target.m_comeFrom = 0;
                target.m_comeFromID = notification.Type;
            }
            else
            {
                target.m_comeFrom = 5;
                target.m_comeFromID = doctorSystemHireID;
            }

            if (target.m_rare == 4)
            {
                target.m_isLock = true;
            }

            doctorProxy.AddIdleDoctor(target, target.m_uniqueID, true, false);
            bridgeProxy.HIRE_DOCTOR_SUCCESS = true;
            profileProxy.UpdateCoin(-target.m_hirePrice);
            SendNotification("10-06");
            SendNotification("10-14");
            SendNotification("17-01", new EventsInfo("HireDoctor", target.m_rare.ToString()));
            SendNotification("22-01", new MissionTriggerVO(4, target.m_id));
        }
        else
        {
            UnityEngine.Debug.LogException(new Exception("[HireDoctorCmd]: no enough money. "));
        }

        // Save also runs on the failure branch, where this method has changed nothing.
        saveDataProxy.Save();
    }
}
