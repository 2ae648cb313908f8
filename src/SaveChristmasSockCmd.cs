using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// NotifysConst.ANNOUNCE_SAVE_CHRISTMAS_SOCK, from GetChristmasSockCmd: today's sock is kept.
/// </summary>
public class SaveChristmasSockCmd : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        (Facade.RetrieveProxy(ChristmasSockProxy.NAME) as ChristmasSockProxy).SaveSock();
    }
}
