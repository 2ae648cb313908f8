using System;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// "18-08": prompts the beggar.
/// </summary>
public class PromptBeggarCmd : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        throw new NotImplementedException();
    }
}
