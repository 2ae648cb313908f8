using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;

/// <summary>
/// The illness scanner (life tree). "11-01" from the HUD opens it.
/// </summary>
public class ScanerMediator : BaseMediator
{
    public new const string NAME = "ScanerUI";

    public ScanerMediator(GameObject viewComponent) : base(NAME, viewComponent)
    {
        m_viewObject = viewComponent;
    }

    public override IList<string> ListNotificationInterests()
    {
        return new List<string> { "11-01" };
    }

    public override void OnRegister()
    {
        initUI();
        initProxy("proxy_map_region");
    }

    /// <summary>Opens on "11-01": the research bar, and btnScan ("07-01") once the next illness is researched.</summary>
    public override void HandleNotification(INotification notification)
    {
        showUI(true, true);
        float progress = m_pxMapRegion.RESEARCH_PROGRESS;
        m_ui.GetWidget<UISlider>("progressRP").value = progress;
        m_ui.GetWidget("btnScan").SetEnable(progress >= 1 && m_pxMapRegion.IsNextScannableSickOpen());
        m_ui.GetWidget("btnScan").SetButtonCallback(() =>
        {
            returnUI("11-02", false);
            SendNotification("07-01");
        });
        m_ui.GetWidget("btnClose").SetButtonCallback(() => returnUI("11-02"));
    }
}
