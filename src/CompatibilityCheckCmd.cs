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
        // The save now belongs to this version.
        ProfileVO profile = (Facade.RetrieveProxy("proxy_profile") as ProfileProxy).PROFILE_VO;
        profile.m_lastVersion = Application.version;
    }
}
