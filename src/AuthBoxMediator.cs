/*
 * Mediator for a real-name verification box. It opens or closes its view on notifications. On the
 * HuaWei channel, "11-126" hands verification to AntiAddictionMgr instead of opening the form.
 * Confirming a filled form sends "11-44" and starts a coroutine that waits two seconds, checks the
 * ID number and name, and on success saves them as authed and refreshes AntiAddictionMgr. Either
 * way the coroutine closes the view and sends "11-45"; failure also shows a message box.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PureMVC.Interfaces;

/// <summary>
/// 实名认证
/// </summary>
public class AuthBoxMediator : BaseMediator
{
    public AuthBoxMediator() : base("mediator_auth_box")
    {
    }
    public AuthBoxMediator(GameObject viewComponent) : base("mediator_auth_box", viewComponent)
    {
        m_viewObject = viewComponent;
    }

    /// <summary>
    /// 感兴趣的通知消息集
    /// </summary>
    /// <returns></returns>
    public override IList<string> ListNotificationInterests()
    {
        return new List<string>
        {
            "01-25",//打开认证界面
            "01-17",//打开界面成功
            "11-126",//华为打开快速认证界面
        };
    }

    public override void HandleNotification(INotification notification)
    {
        string _name = notification.Name;

        switch (_name)
        {
            case "11-126":
                {
                    // On HuaWei, "11-127" is sent only from the manager's callback; other channels
                    // show the form with both inputs cleared.
                    if (GameChannelMgr.SharedInstance.CurrentChannelId == "HuaWei")
                    {
                        AntiAddictionMgr.Instance.AuthHuaWei(
                            () =>
                            {
                                SendNotification("11-127");
                            });
                    }
                    else
                    {
                        showUI(true, true);

                        m_ui.GetWidget<UIInput>("inputName").value = "";
                        m_ui.GetWidget<UIInput>("inputId").value = "";
                    }
                }
                break;

            case "01-25":
                {
                    returnUI("11-127", true);
                }
                break;
        }
    }

    public override void OnRegister()
    {
        initUI(false, true);
        initProxy("proxy_profile", "proxy_save_data", "proxy_bridge");

        m_ui.GetWidget("btnOk").SetButtonCallback(onAuth);
    }

    private void onAuth()
    {
        string _name = m_ui.GetWidget<UIInput>("inputName").value;
        string _addr = m_ui.GetWidget<UIInput>("inputId").value;

        // If either field is empty, nothing happens: no notification is sent and no coroutine
        // starts.
        if (false == string.IsNullOrEmpty(_name) &&
            false == string.IsNullOrEmpty(_addr))
        {
            SendNotification("11-44");
            GameFacade.Instance.StartCoroutine(onAuthing(_name, _addr));
        }
    }

    IEnumerator onAuthing(string name, string id)
    {
        yield return new WaitForSeconds(2.0f);
        // Saving happens only when the ID parses as valid and the name passes the manager's
        // Chinese-character check.
        if (ChinaIDVerifier.ExplodeIDNumber(id).valid && AntiAddictionMgr.Instance.CheckStringChineseUn(name))
        {
            SaveDataProxy _profile = Facade.RetrieveProxy("proxy_save_data") as SaveDataProxy;
            _profile.m_allSavedata.m_antiAddictionVO.m_name = name;
            _profile.m_allSavedata.m_antiAddictionVO.m_id = id;
            _profile.m_allSavedata.m_antiAddictionVO.m_authed = true;
            _profile.Save();

            // Refresh gets the saved record, a true flag, and the age computed from the same ID
            // string.
            AntiAddictionMgr.Instance.Refresh(_profile.m_allSavedata.m_antiAddictionVO, true, ChinaIDVerifier.CalcAge(id));

            returnUI("11-127", true);
        }
        else
        {
            // Both branches close with returnUI; only failure adds a localized message box.
            returnUI("11-127", true);
            SendNotification("11-17", new MsgBoxInfo(Localization.Get("text_225"), "实名认证失败，请检查认证信息。", null));
        }

        // Sent after either branch, pairing with the "11-44" sent in onAuth.
        SendNotification("11-45");
    }
}
