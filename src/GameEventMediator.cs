using System;
using System.Collections.Generic;
using PureMVC.Interfaces;

/// <summary>
/// Game events.
/// </summary>
public class GameEventMediator : BaseMediator
{
    public new const string NAME = "mediator_game_event";

    public GameEventMediator() : base(NAME)
    {
    }

    public override void HandleNotification(INotification notification)
    {
        throw new NotImplementedException();
    }
}
