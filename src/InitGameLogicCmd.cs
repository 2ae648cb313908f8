using System;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// "01-02", sent by InitGameDataCmd once the data is loaded (body: List<string> of load
/// exceptions). Starts the game logic.
/// </summary>
public class InitGameLogicCmd : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        BridgeProxy bridgeProxy = Facade.RetrieveProxy("proxy_bridge") as BridgeProxy;
        ProfileProxy profileProxy = Facade.RetrieveProxy("proxy_profile") as ProfileProxy;
        bridgeProxy.IS_TODAY_FIRST_PLAY = profileProxy.RefreshLoginTime();
        profileProxy.UpdateTime();

        SendNotification("01-10");
        // The hospital is built ("02-05", then "04-01" starts the tutorial) and the HUD opens.
        SendNotification("02-05");
        SendNotification("01-03");
    }
}
