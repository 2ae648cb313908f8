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

    public override void HandleNotification(INotification notification)
    {
        throw new NotImplementedException();
    }
}
