using System;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// "18-06" (body: DateTime net time, type: code), from BossRoomMediator and TimelineMediator:
/// unlocks the story node of the code.
/// </summary>
public class RecognizeStoryNodeQRCmd : SimpleCommand
{
    /// <summary>The story node of the code is unlocked (one scan a day, BossRoomMediator checks); a code that does
    /// not read, or names no node, shows text_342; a node already unlocked shows text_339. "18-12" ends the scan.</summary>
    public override void Execute(INotification notification)
    {
        ProfileProxy profileProxy = Facade.RetrieveProxy("proxy_profile") as ProfileProxy;
        TimelineProxy timelineProxy = Facade.RetrieveProxy("proxy_timeline") as TimelineProxy;
        SwapStoryNodeVO info = SwapStoryNodeVO.CreateFromText(notification.Type);
        if (info == null || !timelineProxy.HasStoryNode(info.m_storyNodeId))
        {
            SendNotification("11-17", new MsgBoxInfo(Localization.Get("text_225"), Localization.Get("text_342")));
            SendNotification("18-12", null, "true");
            return;
        }
        if (timelineProxy.HasStoryUnlocked(info.m_storyNodeId))
            SendNotification("11-17", new MsgBoxInfo(Localization.Get("text_225"), Localization.Get("text_339")));
        else
        {
            timelineProxy.UnlockStoryNode(info.m_storyNodeId);
            profileProxy.PROFILE_VO.m_lastScanStoryNodeTime = profileProxy.PROFILE_VO.m_time;
        }
        SendNotification("18-12", null, "true");
    }
}
