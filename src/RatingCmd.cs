using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// "17-02" (type: the place it was asked from), from SettingsMediator: opens the store's rating page
/// for the game and logs the answer.
/// </summary>
public class RatingCmd : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        string from = notification.Type;
        PELTARO.PELTAROSupply.Rating.LaunchPlatformRating(UnityEngine.Application.identifier, PELTARO.RatingPlatform.GooglePlay,
            status => SendNotification("17-01", new EventsInfo("Rating", from + status)));
    }
}
