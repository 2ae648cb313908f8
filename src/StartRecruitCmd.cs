using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// "19-01" (body: HireTypeVO), from JobFairMediator: starts a recruit of that type at the job fair.
/// A recruit ticket (when chosen) or the type's price pays for it; the applicants are drawn from
/// the type's doctor group, leaving out doctors already hired and locked ones.
/// </summary>
public class StartRecruitCmd : SimpleCommand
{
    public const int APPLICANT_COUNT = 3;

    public override void Execute(INotification notification)
    {
        RecruitProxy recruitProxy = Facade.RetrieveProxy("proxy_recruit") as RecruitProxy;
        ProfileProxy profileProxy = Facade.RetrieveProxy("proxy_profile") as ProfileProxy;
        DoctorProxy doctorProxy = Facade.RetrieveProxy("proxy_doctor") as DoctorProxy;
        GameDataProxy gameDataProxy = Facade.RetrieveProxy("proxy_game_data") as GameDataProxy;
        HireTypeVO hireType = notification.Body as HireTypeVO;
        if (recruitProxy.IsLockedRecruit(hireType.m_id)) return;
        if (recruitProxy.UseRecruitTicket && profileProxy.PROFILE_VO.m_recruitTicket > 0)
        {
            profileProxy.PROFILE_VO.m_recruitTicket--;
        }
        else
        {
            // Money type 0 is coins, any other the gem cost (as the recruit card shows).
            Price price = hireType.m_hireMoneyType == 0 ? new Price(hireType.m_hireCoinCost, 0) : new Price(hireType.m_hireGemCost, 1);
            if (GameUtils.CheckIfMoneyInsufficient(profileProxy, price,
                new MsgBoxInfo(Localization.Get("text_192"), Localization.Get("text_193"))))
            {
                return;
            }
            profileProxy.SpendMoney(price);
        }
        List<DoctorVO> group = gameDataProxy.LoadSettingFile("Settings/" + hireType.m_doctorGroup, typeof(List<DoctorVO>)) as List<DoctorVO>;
        group.RemoveAll(d => doctorProxy.HasHiredDoctor(d.m_uniqueID) || recruitProxy.IsDoctorLocked(d));
        List<DoctorVO> applicants = new List<DoctorVO>();
        while (applicants.Count < APPLICANT_COUNT && group.Count > 0)
        {
            DoctorVO doctor = group[UnityEngine.Random.Range(0, group.Count)];
            group.Remove(doctor);
            doctor.m_newDoctor = true;
            applicants.Add(doctor);
        }
        recruitProxy.StartRecruit(hireType.m_id, profileProxy.PROFILE_VO.m_time, applicants);
        SendNotification("17-01", new EventsInfo("StartRecruit", hireType.m_id));
        (Facade.RetrieveProxy("proxy_save_data") as SaveDataProxy).Save();
    }
}
