using System;
using System.Collections.Generic;
using PureMVC.Interfaces;

/// <summary>
/// The KTPlay community. Nothing in the game sends it a notification, so it lists none and handles none.
/// </summary>
public class KTPlayMediator : BaseMediator
{
    public new const string NAME = "mediator_ktplay";

    public KTPlayMediator() : base(NAME)
    {
    }
}
