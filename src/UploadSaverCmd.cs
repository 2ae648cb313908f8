using System;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using PELTARO;

/// <summary>
/// "20-01", from InitGameDataCmd: uploads the save.
/// </summary>
public class UploadSaverCmd : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        SaveDataProxy saveDataProxy = Facade.RetrieveProxy("proxy_save_data") as SaveDataProxy;
        SaverTransferProxy saverTransferProxy = Facade.RetrieveProxy("proxy_saver_transfer") as SaverTransferProxy;
        // Sent at the start instead of "01-02": the game starts when the upload fails.
        bool atStart = SaveDataProxy.UPLOAD_SAVER;
        SaveDataProxy.UPLOAD_SAVER = false;
        Action<string> fail = info =>
        {
            SendNotification("11-45");
            SendNotification("11-17", new MsgBoxInfo(Localization.Get("text_225"), Localization.Get("login_16") + " " + info));
            if (atStart)
                SendNotification("01-02", new System.Collections.Generic.List<string>());
        };
        // The save goes up under the logged-in account; another device takes that account with the code.
        if (!LoginManager.instance.IsLogined())
        {
            fail("");
            return;
        }
        SendNotification("11-44");
        byte[] save = saveDataProxy.SyncSavedata();
        SaveVerify verify = new SaveVerify(save);
        AccountMgr.Inst.UploadProfile(LoginManager.instance.AccountID, BZip2CompressTool.Compress(save, 4), verify.serial, verify.deviceId, (info, url) =>
        {
            if (info != "success")
            {
                fail(info);
                return;
            }
            LoginManager.instance.LinkCreate((code, msg, linkCode) =>
            {
                if (code != 0 || string.IsNullOrEmpty(linkCode))
                {
                    fail(code.ToString());
                    return;
                }
                SendNotification("11-45");
                // This copy is locked under the code from now on.
                saverTransferProxy.SetCode(linkCode);
                saveDataProxy.Save();
                SendNotification(NotificationName.UI_LOCKED_GAME_OPEN);
            }, null);
        });
    }
}
