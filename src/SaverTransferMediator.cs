using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;

/// <summary>
/// The save transfer screen. "11-48" from the settings opens it; it returns with "11-49".
/// </summary>
public class SaverTransferMediator : BaseMediator
{
    public new const string NAME = "SaverTransferUI";

    public SaverTransferMediator(GameObject viewComponent) : base(NAME, viewComponent)
    {
        m_viewObject = viewComponent;
    }

    public override IList<string> ListNotificationInterests()
    {
        return new List<string> { "11-48" };
    }

    public override void HandleNotification(INotification notification)
    {
        showUI();
        m_ui.GetWidget<UIInput>("txtCode").value = "";
        m_ui.GetWidget("btnClose").SetButtonCallback(() => returnUI("11-49", true));
        // Upload: the save goes to the account under a code and this copy locks (the player confirms first).
        m_ui.GetWidget("btnUpload").SetButtonCallback(() =>
        {
            SendNotification("11-17", new MsgBoxInfo(Localization.Get("text_225"), Localization.Get("leo_286"), () =>
            {
                hideUI();
                SendNotification("20-01");
            }, () => { }));
        });
        // Download: the save uploaded under the typed code replaces this one.
        m_ui.GetWidget("btnDownload").SetButtonCallback(() =>
        {
            string code = m_ui.GetWidget<UIInput>("txtCode").value;
            if (string.IsNullOrEmpty(code))
                return;
            SendNotification("11-44");
            SendNotification("20-03", null, code.Trim());
        });
    }

    public override void OnRegister()
    {
        initUI();
        initProxy("proxy_saver_transfer");
    }
}
