using System;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// "22-04" (NotiConst.MISSION_START_NEXT_URGENCY_MISSION), from MissionBoardMediator: starts the
/// next urgency mission at once.
/// </summary>
public class InstantShowMissionCmd : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        throw new NotImplementedException();
    }
}
