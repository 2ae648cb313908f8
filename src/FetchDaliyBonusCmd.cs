using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// "17-03" (body: RewardVO[], type: the day 1-7), from DailyBonusProxy.FetchBonus: grants the day's
/// reward and refreshes the HUD gift button.
/// </summary>
public class FetchDaliyBonusCmd : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        SendNotification("07-02", notification.Body, "DailyBonus");
        SendNotification("17-01", new EventsInfo("DailyBonus", notification.Type));
        SendNotification("10-11");
    }
}
