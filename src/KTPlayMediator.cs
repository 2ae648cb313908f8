using System;
using System.Collections.Generic;
using PureMVC.Interfaces;

/// <summary>
/// The KTPlay community.
/// </summary>
public class KTPlayMediator : BaseMediator
{
    public new const string NAME = "mediator_ktplay";

    public KTPlayMediator() : base(NAME)
    {
    }

    public override void HandleNotification(INotification notification)
    {
        throw new NotImplementedException();
    }
}
