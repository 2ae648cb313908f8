using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;

/// <summary>
/// Shows a QR code. NotifysConst.ANNOUNCE_SHOW_QR_VIEW (body: the doctor or story node, type: the
/// content) opens it. Content that starts with CODE_ONLY_PREFIX is a short code, not a payload.
/// </summary>
public class QRShowMediator : BaseMediator
{
    public new const string NAME = "QRShow";

    public const string CODE_ONLY_PREFIX = "CODE_ONLY:";

    public QRShowMediator(GameObject viewComponent) : base(NAME, viewComponent)
    {
        m_viewObject = viewComponent;
    }

    public override IList<string> ListNotificationInterests()
    {
        return new List<string> { NotifysConst.ANNOUNCE_SHOW_QR_VIEW };
    }

    public override void HandleNotification(INotification notification)
    {
        throw new NotImplementedException();
    }
}
