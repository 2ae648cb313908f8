using System;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// "18-04" (body: DateTime net time, type: QR text), from BossRoomMediator and TimelineMediator:
/// adds the friend's doctor from the code.
/// </summary>
public class RecognizeAvatarQRCmd : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        throw new NotImplementedException();
    }
}
