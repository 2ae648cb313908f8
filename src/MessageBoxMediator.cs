/*
 * Shows message boxes one at a time. Each "11-17" notification carries a MsgBoxInfo, which is
 * displayed at once if no box is open and queued otherwise. Every button handler closes the
 * current box, then checkPendingMsgBox shows the oldest queued one, so boxes appear in arrival
 * order. Button callbacks are bound once on first display and read m_msgBoxInfo, the box now on
 * screen.
 */
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Interfaces;

public class MessageBoxMediator : BaseMediator
{
    /// <summary>
    /// Set after the first init so the button callbacks are not bound twice.
    /// </summary>
    protected bool m_isInit;
    protected MsgBoxInfo m_msgBoxInfo;
    protected List<MsgBoxInfo> m_msgBoxArray;

    public MessageBoxMediator(GameObject viewComponent) : base("MessageBoxUI", viewComponent)
    {
        m_viewObject = viewComponent;
    }

    public override IList<string> ListNotificationInterests()
    {
        return new List<string>()
        {
            "11-17"
        };
    }

    public override void HandleNotification(INotification notification)
    {
        string name = notification.Name;

        if (name == "11-17")
        {
            MsgBoxInfo mbi = notification.Body as MsgBoxInfo;
            showMsgBox(mbi);
        }
    }

    public override void OnRegister()
    {
        initUI(false, true);
        initProxy();

        m_isInit = false;

        m_msgBoxArray = new List<MsgBoxInfo>();
    }

    /// <summary>
    /// Counts only queued boxes, not the one on screen.
    /// </summary>
    public int PENDING_MSGBOX_COUNT
    {
        get { return m_msgBoxArray.Count; }
    }

    protected void init()
    {
        if (m_isInit)
        {
            return;
        }

        m_ui.GetWidget("btnOk").SetButtonCallback(onOk);
        m_ui.GetWidget("btn2Ok").SetButtonCallback(onOk);
        m_ui.GetWidget("btnCancel").SetButtonCallback(onCancel);
        m_ui.GetWidget("btnMoreGem").SetButtonCallback(onMoreGem);
        m_ui.GetWidget("btnAuth").SetButtonCallback(onAuth);
        m_isInit = true;
    }

    private void onAuth()
    {
        Debug.Log("Real name auth.");
        returnUI("11-18");
        checkPendingMsgBox();
        SendNotification("11-126");
    }

    protected void showMsgBox(MsgBoxInfo mbi)
    {
        // A box arriving while one is open waits at the end of the queue instead of overwriting
        // m_msgBoxInfo.
        if (m_isShow)
        {
            // need to put it to pending array
            m_msgBoxArray.Add(mbi);
        }
        else
        {
            showUI(true, true);

            init();
            m_msgBoxInfo = mbi;

            setMessageBox(m_msgBoxInfo);
        }
    }

    protected void setMessageBox(MsgBoxInfo mbi)
    {
        m_ui.GetWidget("txtTitle").SetValue(mbi.m_title);
        m_ui.GetWidget("txtInfo").SetValue(mbi.m_info);
        m_ui.GetWidget("txtOk2Text").SetValue(mbi.m_txtOk);
        m_ui.GetWidget("txtOkText").SetValue(mbi.m_txtOk);
        m_ui.GetWidget("txtCancelText").SetValue(mbi.m_txtCancel);
        m_ui.GetWidget("btnMoreGem").SetEnable(mbi.m_moreGemBtn);
        m_ui.GetWidget("btnAuth").SetEnable(mbi.m_authBtn);
        // With no cancel callback only the single OK button shows; with one, the two-button layout
        // with btn2Ok and btnCancel is shown.
        if (mbi.m_cancelCallback == null)
        {
            m_ui.GetWidget("btnOk").SetEnable(true);
            m_ui.GetWidget("TwoButtons").SetEnable(false);
        }
        else
        {
            m_ui.GetWidget("btnOk").SetEnable(false);
            m_ui.GetWidget("TwoButtons").SetEnable(true);
        }
    }

    protected void onOk()
    {
        // The callback runs before returnUI closes the box.
        if (m_msgBoxInfo.m_okCallback != null)
        {
            m_msgBoxInfo.m_okCallback();
        }

        returnUI("11-18");

        // check pending messgae box
        checkPendingMsgBox();
    }

    protected void onCancel()
    {
        if (m_msgBoxInfo.m_cancelCallback != null)
        {
            m_msgBoxInfo.m_cancelCallback();
        }

        returnUI("11-18", false);

        // check pending messgae box
        checkPendingMsgBox();
    }

    protected void onMoreGem()
    {
        returnUI("11-18");

        // check pending messgae box        
        checkPendingMsgBox();

        // Sent after the queue check, so the next queued box may already be open when this
        // notification goes out.
        SendNotification("11-15");
    }

    protected void checkPendingMsgBox()
    {
        // Takes the oldest queued box only when none is open; showMsgBox then makes it the current
        // box.
        if (m_msgBoxArray.Count > 0 && !m_isShow)
        {
            MsgBoxInfo mbi = m_msgBoxArray[0];
            m_msgBoxArray.RemoveAt(0);

            showMsgBox(mbi);
        }
    }
}
