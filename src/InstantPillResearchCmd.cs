using System;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// "05-15", from PillBoxMediator's rest button: ends the pill research cooldown at once for the
/// gems its rest time costs or for a video ad, then brings the hidden pill box back ("05-17").
/// </summary>
public class InstantPillResearchCmd : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        PillProxy pillProxy = Facade.RetrieveProxy("proxy_pill") as PillProxy;
        ProfileProxy profileProxy = Facade.RetrieveProxy("proxy_profile") as ProfileProxy;
        RemoteConfigProxy remoteConfig = Facade.RetrieveProxy("proxy_remote_config") as RemoteConfigProxy;
        int cooldown = remoteConfig.GetNumParam1ToInt("PillColldown", 7200);
        double rest = cooldown - (profileProxy.PROFILE_VO.m_time - pillProxy.GetResearchTime());
        // With a video ad to watch (the pill box's free speed-up flag) the reset is the ad's reward and
        // free: it comes back with body "AD"; an ad not watched brings the pill box back.
        AdProxy adProxy = Facade.RetrieveProxy("proxy_ad") as AdProxy;
        if (rest > 0 && notification.Body == null && adProxy.CanWatchVideoAd(AdProxy.AD_TYPE_VIDEO_REWARD_TRAIN, true, "ResetTraining"))
        {
            adProxy.ShowVideoAd(delegate { SendNotification("05-15", "AD"); }, delegate { SendNotification("05-17"); });
            return;
        }
        if (rest > 0)
        {
            Price price = new Price(notification.Body != null ? 0 : profileProxy.GetTimeCost((float)rest), 1);
            if (GameUtils.CheckIfMoneyInsufficient(profileProxy, price,
                new MsgBoxInfo(Localization.Get("text_192"), Localization.Get("text_193"))))
            {
                return;
            }
            profileProxy.SpendMoney(price);
            pillProxy.SetResearchTime(profileProxy.PROFILE_VO.m_time - cooldown);
            (Facade.RetrieveProxy("proxy_save_data") as SaveDataProxy).Save();
        }
        SendNotification("05-17");
    }
}
