using System;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// "04-02" (body: SecretaryVO), from BossRoomMediator: carries out a secretary affair.
/// </summary>
public class DoSecretaryAffairCmd : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        throw new NotImplementedException();
    }
}
