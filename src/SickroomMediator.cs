using System;
using PureMVC.Interfaces;
using UnityEngine;

/// <summary>
/// One sickroom on the map, registered as "mediator_sickroom_" plus the room id.
/// </summary>
public class SickroomMediator : BaseMediator
{
    public new const string NAME = "mediator_sickroom_";

    protected string m_sickroomId;

    protected bool m_isCurrentPatientVIP;

    protected int m_sickroomCenterX;

    protected int m_sickroomCenterY;

    public SickroomMediator(string sickroomId, GameObject viewComponent) : base(NAME + sickroomId, viewComponent)
    {
        m_sickroomId = sickroomId;
        m_viewObject = viewComponent;
    }

    /// <summary>
    /// Whether the room's current patient is the VIP.
    /// </summary>
    public bool IsCurrentPatientVIP
    {
        get { return m_isCurrentPatientVIP; }
    }

    /// <summary>
    /// The map grid cell at the centre of the room.
    /// </summary>
    public int SICKROOM_CENTER_X
    {
        get { return m_sickroomCenterX; }
    }

    public int SICKROOM_CENTER_Y
    {
        get { return m_sickroomCenterY; }
    }

    /// <summary>The room's centre is the middle cell of its item on the map; a tap on the item enters the
    /// room and harvests it ("02-01").</summary>
    public override void OnRegister()
    {
        initProxy("proxy_hospital", "proxy_sickroom");
        StaticItemVO item = m_pxHospital.TILE_MAP.m_tileMapVO.m_staticItems.Find(x => x.m_roomID == m_sickroomId);
        m_sickroomCenterX = item.m_x + item.m_width / 2;
        m_sickroomCenterY = item.m_y + item.m_height / 2;
        foreach (MapRegion region in m_pxHospital.TILE_MAP.m_mapRegions)
            foreach (IStaticMapItem mapItem in region.m_staticItems)
                if (mapItem.STATIC_ITEM_VO == item)
                    mapItem.CLICK_CALLBACK = () => SendNotification("02-01", true, m_sickroomId);
    }

    public override void HandleNotification(INotification notification)
    {
        throw new NotImplementedException();
    }
}
