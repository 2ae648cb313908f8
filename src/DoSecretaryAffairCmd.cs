using System;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// "04-02" (body: SecretaryVO), from BossRoomMediator: carries out a secretary affair.
/// </summary>
public class DoSecretaryAffairCmd : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        ProfileProxy profileProxy = Facade.RetrieveProxy("proxy_profile") as ProfileProxy;
        ProfileVO profile = profileProxy.PROFILE_VO;
        SecretaryVO affair = notification.Body as SecretaryVO;
        // The affair's ticket pays when there is one (the boss room checked the gems otherwise).
        switch (affair.m_ticketIndex)
        {
            case 0: if (profile.m_shortSleepTicket > 0) { profile.m_shortSleepTicket--; affair = null; } break;
            case 1: if (profile.m_longSleepTicket > 0) { profile.m_longSleepTicket--; affair = null; } break;
            case 2: if (profile.m_shortHarvestTicket > 0) { profile.m_shortHarvestTicket--; affair = null; } break;
            case 3: if (profile.m_longHarvestTicket > 0) { profile.m_longHarvestTicket--; affair = null; } break;
        }
        if (affair != null) profileProxy.SpendMoney(affair.m_price);
        affair = notification.Body as SecretaryVO;
        if (affair.m_affair == 0)
        {
            // Sleep: the rooms run the slept seconds at once (SickroomMediator).
            profileProxy.AddSleepTime(affair.m_affairParam);
            (Facade.RetrieveProxy("proxy_bridge") as BridgeProxy).LAST_SLEEP_TIME = profile.m_time;
            SendNotification("01-06", affair.m_affairParam, "sleep");
        }
        else
        {
            // Harvest: the rooms are harvested by themselves for the time; the HUD hides its button.
            profileProxy.StartAutoHarvest(affair.m_affairParam);
            SendNotification("06-21");
        }
        SendNotification("17-01", new EventsInfo("SecretaryAffair", affair.m_affair + "-" + affair.m_ticketIndex));
        (Facade.RetrieveProxy("proxy_save_data") as SaveDataProxy).Save();
    }
}
