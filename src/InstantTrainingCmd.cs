using System;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// "09-16" (NotiConst.SHOW_QUICK_COOLDOWN_UI; type: doctor id), from DoctorDetailMediator: ends the
/// training cooldown at once for the gems its rest time costs, or for a video ad.
/// </summary>
public class InstantTrainingCmd : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        DoctorProxy doctorProxy = Facade.RetrieveProxy("proxy_doctor") as DoctorProxy;
        ProfileProxy profileProxy = Facade.RetrieveProxy("proxy_profile") as ProfileProxy;
        DoctorVO doctor = doctorProxy.GetDoctorById(notification.Type);
        float rest = doctorProxy.GetRestTrainingCooldownTime(doctor.m_id);
        // With a video ad to watch (the doctor screen's free speed-up flag) the reset is the ad's reward
        // and free: it comes back with body "AD"; an ad not watched brings the doctor screen back.
        AdProxy adProxy = Facade.RetrieveProxy("proxy_ad") as AdProxy;
        if (rest > 0 && notification.Body == null && adProxy.CanWatchVideoAd(AdProxy.AD_TYPE_VIDEO_REWARD_TRAIN, true, "ResetTraining"))
        {
            adProxy.ShowVideoAd(delegate { SendNotification("17-01", new EventsInfo("AD=>InstantTraining", doctor.m_id)); SendNotification(NotiConst.SHOW_QUICK_COOLDOWN_UI, "AD", doctor.m_id); },
                delegate { SendNotification(NotifyConst.NOTICE_UI_TRAINING_RETURN); });
            return;
        }
        if (rest > 0)
        {
            Price price = new Price(notification.Body != null ? 0 : profileProxy.GetTimeCost(rest), 1);
            if (GameUtils.CheckIfMoneyInsufficient(profileProxy, price,
                new MsgBoxInfo(Localization.Get("text_192"), Localization.Get("text_193"))))
            {
                return;
            }
            profileProxy.SpendMoney(price);
            doctor.m_lastTrainingTime = profileProxy.PROFILE_VO.m_time - doctorProxy.GetTrainingCooldown(doctor.m_id);
            (Facade.RetrieveProxy("proxy_save_data") as SaveDataProxy).Save();
        }
        // The doctor screen hid itself for this and comes back on the training return.
        SendNotification(NotifyConst.NOTICE_UI_TRAINING_RETURN);
    }
}
