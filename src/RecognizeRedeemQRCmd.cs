using System;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// "18-07" (type: redeem code), from BossRoomMediator and SettingsMediator: redeems the code.
/// </summary>
public class RecognizeRedeemQRCmd : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        throw new NotImplementedException();
    }
}
