using System;
using System.Collections.Generic;
using PureMVC.Interfaces;

/// <summary>
/// Game events. Nothing in the game sends it a notification, so it lists none and handles none.
/// </summary>
public class GameEventMediator : BaseMediator
{
    public new const string NAME = "mediator_game_event";

    public GameEventMediator() : base(NAME)
    {
    }
}
