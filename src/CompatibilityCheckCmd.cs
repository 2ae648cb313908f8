using System;
using PureMVC.Interfaces;
using UnityEngine;
using PureMVC.Patterns;

/// <summary>
/// "01-10": checks the save for compatibility with this version.
/// </summary>
public class CompatibilityCheckCmd : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        // Nothing to convert: the save is stamped with this version when written (SaveDataProxy.SyncSavedata).
        // ProfileVO.m_lastVersion is the rating's new-version flag, kept until the rating is opened (SettingsMediator).
    }
}
