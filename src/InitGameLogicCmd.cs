using System;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// "01-02", sent by InitGameDataCmd once the data is loaded (body: List<string> of load
/// exceptions). Starts the game logic.
/// </summary>
public class InitGameLogicCmd : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        throw new NotImplementedException();
    }
}
