using System;
using UnityEngine;

/// <summary>
/// The login scene's behaviour: its message box (a text with OK and, when a cancel action is given,
/// Cancel), the login button, and the code of a locked save. The scene objects are its children
/// "MessageBox" (with "Label", "BtnOK", "BtnCancel"), "BtnLogin", "BtnGuest" and "SaverCode" (with "Label").
/// </summary>
public class Login : MonoBehaviour
{
    public static Login Instance { get; private set; }

    Action m_onOk;
    Action m_onCancel;

    void Awake()
    {
        Instance = this;
        EventDelegate.Set(Child("MessageBox/BtnOK").GetComponent<UIButton>().onClick, () => CloseMessageBox(m_onOk));
        EventDelegate.Set(Child("MessageBox/BtnCancel").GetComponent<UIButton>().onClick, () => CloseMessageBox(m_onCancel));
        EventDelegate.Set(Child("BtnLogin").GetComponent<UIButton>().onClick, () => LoginMgr.instance.OnLogin());
        // Guest mode; the scene's button calls it by name (its direct calls are compiled only with MSDK).
        EventDelegate.Set(Child("BtnGuest").GetComponent<UIButton>().onClick, () => LoginMgr.instance.SendMessage("LoginInOfflineMode"));
        Child("MessageBox").SetActive(false);
        Child("SaverCode").SetActive(false);
    }

    void Start()
    {
        if (!LoginMgr.instance.m_inited)
            LoginMgr.instance.Init();
    }

    void OnDestroy()
    {
        if (Instance == this)
            Instance = null;
    }

    GameObject Child(string path)
    {
        return transform.Find(path).gameObject;
    }

    /// <summary>Shows msg; OK runs onOk, Cancel (shown only when onCancel is given) runs onCancel.</summary>
    public void MessageBox(string msg, Action onOk, Action onCancel = null)
    {
        m_onOk = onOk;
        m_onCancel = onCancel;
        Child("MessageBox/Label").GetComponent<UILabel>().text = msg;
        Child("MessageBox/BtnCancel").SetActive(onCancel != null);
        Child("MessageBox").SetActive(true);
    }

    void CloseMessageBox(Action action)
    {
        m_onOk = null;
        m_onCancel = null;
        Child("MessageBox").SetActive(false);
        action?.Invoke();
    }

    public void SetLoginButtonState(bool enable)
    {
        Child("BtnLogin").SetActive(enable);
        Child("BtnGuest").SetActive(enable);
    }

    /// <summary>Shows the code with which the locked save can be taken to another device.</summary>
    public void SetSaverUploadCode(string code)
    {
        Child("SaverCode/Label").GetComponent<UILabel>().text = code;
        Child("SaverCode").SetActive(true);
    }

    /// <summary>Leaves the login scene for the game scene, loaded beside it: a locked save's code is still
    /// shown here (InitGameDataCmd).</summary>
    public void startLoad()
    {
        SetLoginButtonState(false);
        UnityEngine.SceneManagement.SceneManager.LoadScene("Game", UnityEngine.SceneManagement.LoadSceneMode.Additive);
    }
}
