using System;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// "06-02" (type: sickroom id), from OperateSickroomMediator: starts building the sickroom.
/// </summary>
public class BuildingSickroomCmd : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        throw new NotImplementedException();
    }
}
