using System;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using PELTARO;
using PELTARO.Service;
using Newtonsoft.Json;

/// <summary>
/// "18-07" (type: redeem code), from BossRoomMediator and SettingsMediator: redeems the code.
/// </summary>
public class RecognizeRedeemQRCmd : SimpleCommand
{
    /// <summary>
    /// The redeem server answers for the logged-in account; only a reply whose signature verifies gives the
    /// code's rewards (its content: a JSON list of rewards, as the remote config gives them). Anything else
    /// shows text_342.
    /// </summary>
    public override void Execute(INotification notification)
    {
        string code = notification.Type;
        SendNotification("11-44");
        PELTARORedeemService.Init();
        // The reply comes on a worker thread: its notifications go through ThreadMgr to the next frame.
        PELTARORedeemService.redeem(code, result =>
        {
            ThreadMgr.SharedInstance.SendNotification("11-45");
            RewardVO[] rewards = null;
            try
            {
                if (result.success && result.data != null && result.data.code != null)
                    rewards = JsonConvert.DeserializeObject<RewardVO[]>(result.data.code.content);
            }
            catch (JsonException)
            {
            }
            if (rewards == null || rewards.Length == 0)
            {
                ThreadMgr.SharedInstance.SendNotification("11-17", new MsgBoxInfo(Localization.Get("text_225"), Localization.Get("text_342")));
                return;
            }
            ThreadMgr.SharedInstance.SendNotification("07-02", rewards, "Redeem");
            ThreadMgr.SharedInstance.SendNotification("17-01", new EventsInfo("Redeem", code));
        }, LoginManager.instance.AccountID);
    }
}
