/*
 * Registers the panel hidden with the profile and eastworld mission proxies, and only shows or
 * hides it; it keeps no state of its own.
 */
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Interfaces;

/// <summary>
/// Zodiac panel. "32-25" opens it, and "33-23" or the back key "01-08" closes it with "32-26".
/// </summary>
public class ShioMediator : BaseMediator
{
    public ShioMediator(GameObject viewComponent) : base("ShioUI", viewComponent)
    {
        this.m_viewObject = viewComponent;
    }

    public override IList<string> ListNotificationInterests()
    {
        return new List<string>
        {
            "32-25",
            "01-08",
            "33-23"
        };
    }

    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            case "32-25":
                this.showUI(true, true);
                // Applied on every show. The two-argument Vector3 sets z to 0.
                this.m_ui.transform.localScale = new Vector3(0.9f, 0.9f);
                break;
            case "01-08":
            case "33-23":
                // The m_isShow check keeps a back key or "33-23" from sending "32-26" while the
                // panel is hidden.
                if (this.m_isShow)
                {
                    this.returnUI("32-26", true);
                }
                break;
        }
    }

    public override void OnRegister()
    {
        this.initUI(false, true);
        this.initProxy(new string[]
        {
            "proxy_profile",
            "proxy_eastworld_mission"
        });
    }
}
