using System;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// "01-24", sent by GameFacade on every resume: a clock turned back while the game was away is met at once, before
/// the game plays on (ProfileProxy.UpdateTime locks saving).
/// </summary>
public class PunishCmd : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        (Facade.RetrieveProxy("proxy_profile") as ProfileProxy).UpdateTime();
    }
}
