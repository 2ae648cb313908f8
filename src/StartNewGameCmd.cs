using System;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// "01-15" (NotificationName.NOTIFY_FUNCTION_NEW_GAME), from the locked-game screen: starts a new
/// game.
/// </summary>
public class StartNewGameCmd : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        SaveDataProxy saveDataProxy = Facade.RetrieveProxy("proxy_save_data") as SaveDataProxy;
        // The locked save is dropped; the game restarts on an empty one.
        saveDataProxy.Save(null);
        saveDataProxy.SAVE_DISABLE = true;
        AccountMgr.Inst.ClearSaverSyncData();
        SendNotification("01-16");
    }
}
