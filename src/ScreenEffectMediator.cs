using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;

/// <summary>
/// Screen effects. NotifyConst.NOTIFY_EFFECT_OPEN (body: WaittingArea, type: effect prefab path)
/// plays one.
/// </summary>
public class ScreenEffectMediator : BaseMediator
{
    public new const string NAME = "mediator_screen_effect";

    public ScreenEffectMediator(GameObject viewComponent) : base(NAME, viewComponent)
    {
        m_viewObject = viewComponent;
    }

    public override IList<string> ListNotificationInterests()
    {
        return new List<string> { NotifyConst.NOTIFY_EFFECT_OPEN };
    }

    /// <summary>The effect plays on the hospital map at the grid cell, as DropItemMediator's tap effect does.</summary>
    public override void HandleNotification(INotification notification)
    {
        WaittingArea area = notification.Body as WaittingArea;
        TileMap map = (Facade.RetrieveProxy("proxy_hospital") as HospitalProxy).TILE_MAP;
        float x, y;
        map.GridToCoordinate(area._x, area._y, out x, out y);
        GameObject effect = ObjectPool.SharedInstance.CreateGO(notification.Type, "Hospital");
        effect.transform.parent = map.transform;
        effect.transform.localScale = Vector3.one;
        effect.transform.localPosition = new Vector3(x + area._offsetX, y + area._offsetY, 0f);
    }
}
