using System;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using PELTARO;

/// <summary>
/// "20-03" (NotificationName.APPLY_DATA_IMPORT; type: save code), from LockedGameMediator:
/// downloads the save.
/// </summary>
public class DownloadSaverCmd : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        string code = notification.Type;
        Action<string> fail = text =>
        {
            SendNotification("11-45");
            SendNotification("11-17", new MsgBoxInfo(Localization.Get("text_225"), Localization.Get(text)));
        };
        // The code names the account the save was uploaded under: this device signs in to it and takes its save.
        if (!LoginManager.instance.IsLogined())
        {
            fail("login_16");
            return;
        }
        LoginManager.instance.LinkApply(code, (result, info, transfer) =>
        {
            if (result != 0 || string.IsNullOrEmpty(transfer))
            {
                fail("text_342");
                return;
            }
            ClientProtocol.Instance.API_SigninTranscode(LoginManager.instance.DeviceId, transfer, (signin, data) =>
            {
                if (signin != 0)
                {
                    fail("text_342");
                    return;
                }
                // The sign-in answers with the session only: the account it belongs to is asked with it.
                ClientProtocol.Instance.API_GetAccounts((found, accountInfo, account) =>
                {
                    PELTARO.Login.LoginData me = account as PELTARO.Login.LoginData;
                    if (found != 0 || me == null)
                    {
                        fail("text_342");
                        return;
                    }
                    data["userId"] = me.userId;
                    LoginManager.instance.APIV1.SetSignedIn(data);
                    AccountMgr.Inst.GetProfile(me.userId, (succeed, error, profile, message) =>
                    {
                        if (!succeed || profile == null || string.IsNullOrEmpty(profile.S3_Uni_URL))
                        {
                            fail("text_703");
                            return;
                        }
                        SendNotification("20-05", null, profile.S3_Uni_URL);
                    });
                }, data["sessionKey"]);
            });
        }, null);
    }
}
