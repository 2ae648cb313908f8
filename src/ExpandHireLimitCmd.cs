using System;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// "09-09" (type: the expansion's index in DoctorProxy's hire-limit prices): raises the doctor limit
/// by one for an expansion ticket, or for that price.
/// </summary>
public class ExpandHireLimitCmd : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        ProfileProxy profileProxy = Facade.RetrieveProxy("proxy_profile") as ProfileProxy;
        DoctorProxy doctorProxy = Facade.RetrieveProxy("proxy_doctor") as DoctorProxy;
        if (profileProxy.PROFILE_VO.m_expandDoctorLimitTicket > 0)
        {
            profileProxy.PROFILE_VO.m_expandDoctorLimitTicket--;
        }
        else
        {
            Price price = doctorProxy.GetHireLimitPrice(int.Parse(notification.Type));
            if (GameUtils.CheckIfMoneyInsufficient(profileProxy, price,
                new MsgBoxInfo(Localization.Get("text_192"), Localization.Get("text_193"))))
            {
                return;
            }
            profileProxy.SpendMoney(price);
        }
        profileProxy.UpdateDoctorLimitation(1);
        (Facade.RetrieveProxy("proxy_save_data") as SaveDataProxy).Save();
    }
}
