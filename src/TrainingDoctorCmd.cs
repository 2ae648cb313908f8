using System;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// "09-02" (NotifyConst.NOTICE_TRAINING_APPLY; body: TrainingVO, type: doctor id), from
/// TrainingMediator: trains the doctor.
/// </summary>
public class TrainingDoctorCmd : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        DoctorProxy doctorProxy = Facade.RetrieveProxy("proxy_doctor") as DoctorProxy;
        ProfileProxy profileProxy = Facade.RetrieveProxy("proxy_profile") as ProfileProxy;
        BridgeProxy bridgeProxy = Facade.RetrieveProxy("proxy_bridge") as BridgeProxy;
        TrainingVO training = notification.Body as TrainingVO;
        DoctorVO doctor = doctorProxy.GetDoctorById(notification.Type);
        Price price = training.m_costGem > 0 ? new Price(training.m_costGem, 1) : new Price(training.m_costCoin, 0);
        if (GameUtils.CheckIfMoneyInsufficient(profileProxy, price,
            new MsgBoxInfo(Localization.Get("text_192"), Localization.Get("text_193"))))
        {
            return;
        }
        profileProxy.SpendMoney(price);
        // One training in ten is a big success and doubles the gains; each property stays between
        // 0 and its cap.
        bridgeProxy.TRANING_BIG_SUCCESS = UnityEngine.Random.Range(0, 10) == 0;
        int times = bridgeProxy.TRANING_BIG_SUCCESS ? 2 : 1;
        bridgeProxy.POPULARITY_INC = Gain(ref doctor.m_popular, training.m_upgradePopularity * times, doctor.GetFinalPopular());
        bridgeProxy.INTELLECT_INC = Gain(ref doctor.m_intellect, training.m_upgradeIntellect * times, doctor.GetFinalIntellect());
        bridgeProxy.STRENGTH_INC = Gain(ref doctor.m_strength, training.m_upgradeStrength * times, doctor.GetFinalStrength());
        bridgeProxy.TRAINING_TEXT = string.Format((string)training.m_trainingString, doctor.GetDisplayName());
        doctor.m_lastTrainingTime = profileProxy.PROFILE_VO.m_time;
        SendNotification(NotifyConst.NOTICE_TRAINING_DONE, null, doctor.m_id);
        SendNotification("10-06");
        (Facade.RetrieveProxy("proxy_save_data") as SaveDataProxy).Save();
    }

    static int Gain(ref int value, int add, int cap)
    {
        int old = value;
        value = Math.Max(0, Math.Min(cap, value + add));
        return value - old;
    }
}
