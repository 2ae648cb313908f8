using System;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// "20-05" (type: url), from SettingsMediator: applies the downloaded save.
/// </summary>
public class ApplyDownloadSaverCmd : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        SaveDataProxy saveDataProxy = Facade.RetrieveProxy("proxy_save_data") as SaveDataProxy;
        SendNotification("11-44");
        AccountMgr.Inst.DownloadSave(notification.Type, (url, error, save) =>
        {
            SendNotification("11-45");
            string invalid = null;
            if (error != null || !AccountMgr.Inst.VerifySaveValid(save, out invalid))
            {
                SendNotification("11-17", new MsgBoxInfo(Localization.Get("text_225"), invalid ?? Localization.Get("text_703")));
                return;
            }
            // The running game must not write over the save it is replaced by: the game restarts on it.
            // This device takes the cloud save's lock anew on its next upload.
            AccountMgr.Inst.SetProfileToken("");
            AccountMgr.Inst.ApplySave(save, PELTARO.LoginManager.instance.AccountID);
            saveDataProxy.SAVE_DISABLE = true;
            SendNotification("01-16");
        });
    }
}
