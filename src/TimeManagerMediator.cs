using System;
using System.Collections.Generic;
using PureMVC.Interfaces;

/// <summary>
/// Time services: "01-07" runs a DelayActionInfo after its delay; "01-22" asks for the network
/// time, answered with "01-23".
/// </summary>
public class TimeManagerMediator : BaseMediator
{
    public new const string NAME = "mediator_time_manager";

    public TimeManagerMediator() : base(NAME)
    {
    }

    public override IList<string> ListNotificationInterests()
    {
        return new List<string> { "01-07", "01-22" };
    }

    public override void HandleNotification(INotification notification)
    {
        throw new NotImplementedException();
    }
}
