using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;

/// <summary>
/// The QR scanner. NotifyConst.NOTICE_UI_SCAN_QR_SHOW opens it; the result goes to
/// BridgeProxy.LAST_QR_TEXT with "11-43" or "18-12".
/// </summary>
public class QRScanMediator : BaseMediator
{
    public new const string NAME = "QRScan";

    public QRScanMediator(GameObject viewComponent) : base(NAME, viewComponent)
    {
        m_viewObject = viewComponent;
    }

    public override IList<string> ListNotificationInterests()
    {
        return new List<string> { NotifyConst.NOTICE_UI_SCAN_QR_SHOW };
    }

    public override void HandleNotification(INotification notification)
    {
        throw new NotImplementedException();
    }
}
