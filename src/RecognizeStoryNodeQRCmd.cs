using System;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// "18-06" (body: DateTime net time, type: code), from BossRoomMediator and TimelineMediator:
/// unlocks the story node of the code.
/// </summary>
public class RecognizeStoryNodeQRCmd : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        throw new NotImplementedException();
    }
}
