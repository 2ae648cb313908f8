/*
 * Shows the ScreenShotMask panel when "11-106" arrives and closes it on "11-107", passing an empty
 * string and false to returnUI; OnRegister starts the UI hidden and calls initProxy with no names.
 */
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Interfaces;

public class MapPlaceHolderMediator : BaseMediator
{
    protected string m_path;
    protected Texture2D m_texture;
    public MapPlaceHolderMediator(GameObject viewComponent) : base("ScreenShotMask", viewComponent)
    {
        m_viewObject = viewComponent;
    }

    public override IList<string> ListNotificationInterests()
    {
        return new List<string>()
        {
            "11-106",
            "11-107"
        };
    }

    public override void HandleNotification(INotification notification)
    {
        var name = notification.Name;

        if (name == "11-106")
        {
            showUI(true, true);
        }
        else if (name == "11-107")
        {
            returnUI("", false);
        }

    }
    public override void OnRegister()
    {
        initUI(false, false);
        initProxy();
    }
}
