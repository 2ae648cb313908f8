/*
 * Runs the locked-game window, where the player can copy their own transfer code, enter another
 * code to import, or start a new game. Opening resets the panels and m_changedCode, then refreshUI
 * rewires every button and shows the code and version. Imports send NOTIF_APP_SAVING followed by
 * APPLY_DATA_IMPORT carrying the code. Importing the player's own code or starting over first asks
 * for confirmation, while an edited code is imported directly. On application quit the window is
 * hidden behind a confirmation toast and resumed from its callback.
 */
using PureMVC.Interfaces;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LockedGameMediator : BaseMediator
{
    /// <summary>
    /// Set by any edit to the downloaded-code input and reset each time the window opens; it
    /// decides which code onDownloadSaver imports.
    /// </summary>
    protected bool m_changedCode;

    public LockedGameMediator(GameObject viewComponent)
        : base("LockedGameUI", viewComponent)

    {
        m_viewObject = viewComponent;
    }

    public override IList<string> ListNotificationInterests()
    {
        return new List<string>()
        {
            NotificationName.UI_LOCKED_GAME_OPEN,
            NotificationName.APPLICATION_QUIT,
        };
    }

    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            case NotificationName.UI_LOCKED_GAME_OPEN:
                showUI();
                // Opening always starts on the LockGame panel, with the Download panel and the
                // copy tip hidden.
                m_ui.GetWidget("LockGame").SetEnable(true);
                m_ui.GetWidget<Transform>("tips").gameObject.SetActive(false);
                m_ui.GetWidget("Download").SetEnable(false);
                m_changedCode = false;

                refreshUI();
                break;
            case NotificationName.APPLICATION_QUIT:
                // Only acts while the window is visible. The quit message comes from the
                // notification's Type, and the toast's callback brings the window back through
                // resumeUI.
                if (m_isShow)
                {
                    hideUI();

                    SendNotification(NotificationName.TOAST_SELECT, new MsgBoxInfo(
                                      Localization.Get("text_225"),
                                      notification.Type,
                                      () => resumeUI()));
                }
                break;
        }
    }

    public override void OnRegister()
    {
        initUI();
        initProxy(
              ProxyName.SAVER_TRANSFER, ProxyName.REMOTE_CONFIG, ProxyName.SAVE_DATA, ProxyName.PROFILE
        );
    }

    //---------------------------------------------------------------
    protected void onReturn()
    {
        returnUI("11-51", true);
    }

    protected void refreshUI()
    {
        // Callbacks are set again on every open; the two lambdas below switch between the LockGame
        // and Download panels.
        m_ui.GetWidget("btnDownloadSaver").SetButtonCallback(onDownloadSaver);
        m_ui.GetWidget("btnNewGame").SetButtonCallback(onNewGame);
        m_ui.GetWidget("btnWantDownloadOld").SetButtonCallback(onUnlockSaver);
        m_ui.GetWidget("btnWantDownloadNew").SetButtonCallback(() =>
        {
            m_ui.GetWidget("LockGame").SetEnable(false);
            m_ui.GetWidget("Download").SetEnable(true);
        });
        m_ui.GetWidget("btnDownloadCancel").SetButtonCallback(() =>
        {
            m_ui.GetWidget("LockGame").SetEnable(true);
            m_ui.GetWidget("Download").SetEnable(false);
        });
        m_ui.GetWidget("btnCopy").SetButtonCallback(() =>
        {
            // copy code to paste board
            UniPasteBoard.SetClipBoardString(m_pxSaverTransfer.CODE);
            // The copy tip is run as a coroutine through GameFacade.Instance.
            GameFacade.Instance.StartCoroutine(showTips());
        });


        // use code to replace the old
        UIInput codeInput = m_ui.GetWidget<UIInput>("txtDownloadedSaverCode");
        // Handlers are cleared before onChange is added, so reopening the window does not stack
        // duplicate handlers.
        codeInput.onChange.Clear();
        codeInput.onChange.Add(new EventDelegate(onChange));

        // show code info
        m_ui.GetWidget("txtSaverCode").SetValue(m_pxSaverTransfer.CODE);
        m_ui.GetWidget("txtDownloadedSaverCode").SetValue(m_pxSaverTransfer.CODE);

        // version info
        string channelMark = " [" + GameChannelMgr.SharedInstance.ChannelMark + "]";
        // The version text is the app version followed by the channel mark in brackets; version V
        // on channel mark M shows as "V [M]".
        m_ui.GetWidget("txtMyVersion").SetValue(Application.version  + channelMark);
        m_ui.GetWidget("txtDownloadVersion").SetValue(string.Format(Localization.Get("leo_285"), Application.version));
    }

    protected void onUnlockSaver()
    {
        // Asks the player to confirm importing their own code. On confirm the code is read again
        // from the proxy, and an empty code stops the import; the cancel callback only clears the
        // local.
        string code = null;

        SendNotification(NotificationName.TOAST_SELECT,
            new MsgBoxInfo(Localization.Get("text_225"),
                            string.Format(Localization.Get("leo_267"), m_pxSaverTransfer.CODE),
                            () =>
                            {
                                code = m_pxSaverTransfer.CODE;
                                if (string.IsNullOrEmpty(code))
                                {
                                    // can't pass
                                    return;
                                }

                                // load code

                                SendNotification(NotificationName.NOTIF_APP_SAVING);
                                SendNotification(NotificationName.APPLY_DATA_IMPORT, null, code);
                            }, () => { code = null; }).SetButtonsText(Localization.Get("text_63"), Localization.Get("text_62")));
    }

    protected void onDownloadSaver()
    {
        // judge local code or downladed code

        string code = null;

        // An edited code field is imported straight away without confirmation, and an empty field
        // aborts.
        if (m_changedCode)
        {
            // downloaded code
            code = m_ui.GetWidget<UILabel>("txtDownloadedSaverCode").text;
            if (string.IsNullOrEmpty(code))
            {
                // can't pass
                return;
            }

            // load code

            SendNotification(NotificationName.NOTIF_APP_SAVING);
            SendNotification(NotificationName.APPLY_DATA_IMPORT, null, code);

            return;
        }


        // Otherwise the same confirmation as in onUnlockSaver imports the player's own code.
        SendNotification(NotificationName.TOAST_SELECT,
            new MsgBoxInfo(Localization.Get("text_225"),
                         string.Format(Localization.Get("leo_267"), m_pxSaverTransfer.CODE),
                         () =>
                         {
                             code = m_pxSaverTransfer.CODE;
                             if (string.IsNullOrEmpty(code))
                             {
                                 // can't pass
                                 return;
                             }

                             // load code

                             SendNotification(NotificationName.NOTIF_APP_SAVING);
                             SendNotification(NotificationName.APPLY_DATA_IMPORT, null, code);
                         }, () => { code = null; })
                        .SetButtonsText(Localization.Get("text_63"), Localization.Get("text_62")));
    }

    protected void onNewGame()
    {
        SendNotification(NotificationName.TOAST_SELECT,
            new MsgBoxInfo(Localization.Get("text_225"),
                            Localization.Get("text_503"),
                            () =>
                            {
                                // The new game starts only after the player confirms; cancelling
                                // does nothing.
                                SendNotification(NotificationName.NOTIFY_FUNCTION_NEW_GAME);
                            }, () => { }));
    }

    protected void onChange()
    {
        m_changedCode = true;
    }


    private bool inTips;
    /// <summary>
    /// Shows the copy tip by fading it in over 0.25s and keeping it until 0.75s after the start. It
    /// then fades out over 0.25s and is deactivated, about one second in all. inTips makes further
    /// clicks during that time do nothing.
    /// </summary>
    IEnumerator showTips()
    {
        if (inTips)
            yield break;

        inTips = true;
        GameObject obj = m_ui.GetWidget<Transform>("tips").gameObject;
        obj.SetActive(true);
        TweenAlpha tween = TweenAlpha.Begin(obj, 0.25f, 1);
        // from is set to 0 so the fade always starts fully transparent.
        tween.from = 0;
        yield return new WaitForSeconds(0.75f);
        TweenAlpha.Begin(obj, 0.25f, 0);
        yield return new WaitForSeconds(0.25f);
        obj.SetActive(false);

        inTips = false;
    }
}
