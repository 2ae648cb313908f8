/*
 * Drives a shared input canvas named "InputMgr" for a UIInput passed as the notification body. On
 * open, the UIInput's value and character limit are copied into a Unity InputField. Pressing OK
 * writes the edited text back and closes the canvas. The notification type "false" selects
 * single-line input, and any other value, including none, selects multi-line. onReturn acts only
 * while the canvas is active. It hides the canvas, turns multi-touch on, passes the value to the
 * bridge's ON_INPUT_DONE callback when one is set, and returns the UI.
 */
using PureMVC.Interfaces;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using InputField = UnityEngine.UI.InputField;

public class MobileInputMediator : BaseMediator
{
    protected UIInput m_input;

    public MobileInputMediator(GameObject viewComponent)
        : base("MobileInputUI", viewComponent)
    {
        m_viewObject = viewComponent;
    }

    public override IList<string> ListNotificationInterests()
    {
        return new List<string>()
        {
            NotiConst.SHOW_UI_MOBILEINPUT,
            NotiConst.INTERFACE_PIC_GUIDE
        };
    }

    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            case NotiConst.SHOW_UI_MOBILEINPUT:
                showUI();
                 // The UIInput is kept so onReturn can report its value to ON_INPUT_DONE.
                 m_input = notification.Body as UIInput;
                 // A null type becomes an empty string, so the Equals call in initCanvasUI has a
                 // string to work on; an empty string means multi-line.
                 initCanvasUI(m_input, (notification.Type == null)?"":notification.Type);
                break;

            case NotiConst.INTERFACE_PIC_GUIDE:
                onReturn();
                break;
        }
    }

    public override void OnRegister()
    {
        initUI();
        initProxy();
    }

    protected void onReturn()
    {
        var canvas=GameFacade.Instance.GetUI("InputMgr");
        if(canvas.activeSelf)
        {
            canvas.SetActive(false);
            canvas.transform.Find("MobileInput").gameObject.SetActive(false);
            UnityEngine.Input.multiTouchEnabled = true;
            if (m_pxBridge.ON_INPUT_DONE != null)
                m_pxBridge.ON_INPUT_DONE(m_input.value);
            returnUI(NotiConst.UI_RETURN_STATIC_TEXT, true);
        } 
    }

    protected void initCanvasUI( UIInput _uiInput,string ismulti)
    {
        GameObject mCanvas=GameFacade.Instance.GetUI("InputMgr");
        mCanvas.SetActive(true);
        mCanvas.transform.Find("MobileInput").gameObject.SetActive(true);
        mCanvas.transform.Find("MobileInput/MobileInputOk/Text").GetComponent<Text>().text = Localization.Get("lzl_inputok");
        InputField minput = mCanvas.transform.Find("MobileInput/MobileInputCon").GetComponent<InputField>();
        minput.lineType = (ismulti.Equals("false") ? InputField.LineType.SingleLine : InputField.LineType.MultiLineNewline);
        minput.text = "";
        minput.characterLimit = _uiInput.characterLimit;
        // The canvas is shared and reused, so old listeners are removed first. Otherwise handlers
        // bound to earlier UIInputs would keep firing.
        minput.onValueChanged.RemoveAllListeners();
        minput.onValueChanged.AddListener(delegate (string a)
        {
            // With a positive limit, text past it is cut off and the counter shows the characters
            // left. For example, a limit of 10 and 12 typed characters trims to 10 and shows 0.
            if(_uiInput.characterLimit > 0 && minput.text.Length>_uiInput.characterLimit)
            {
                minput.text = minput.text.Substring(0, _uiInput.characterLimit);
            }
            mCanvas.transform.Find("MobileInput/Txtnum").GetComponent<Text>().text = string.Format(Localization.Get("lzl_23"),_uiInput.characterLimit-minput.text.Length);
        });
        mCanvas.transform.Find("MobileInput/MobileInputOk").GetComponent<Button>().onClick.RemoveAllListeners();
        mCanvas.transform.Find("MobileInput/MobileInputOk").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            // Single-line input has Environment.NewLine sequences stripped before the text is
            // copied back to the UIInput.
            if (!minput.multiLine)
            {
                minput.text = minput.text.Replace(System.Environment.NewLine, "");
            }
            _uiInput.value = minput.text;
            onReturn();
        });
        // The field is cleared first and filled from the UIInput last, after the listeners are
        // attached.
        minput.text = _uiInput.value;
    }
}
