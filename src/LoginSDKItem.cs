using System;
using PELTARO;
using UnityEngine;

/// <summary>
/// A row of the settings screen for one login SDK: its name and a Bind or Unbind button, after
/// whether the signed-in account is linked to that SDK. Children: "txtName", "btnBind", "btnUnbind".
/// </summary>
public class LoginSDKItem : MonoBehaviour
{
    /// <summary>Rows are stacked 240 apart below the template's place.</summary>
    const float ROW_HEIGHT = 240f;

    GameObject Child(string path)
    {
        return transform.Find(path).gameObject;
    }

    public void InitDisplay(LoginSDKItem template, LoginSDKEnum sdk, int index)
    {
        transform.SetParent(template.transform.parent, false);
        transform.localPosition = template.transform.localPosition + new Vector3(0, -ROW_HEIGHT * index, 0);
        transform.localScale = template.transform.localScale;
        gameObject.name = "LoginSDK_" + sdk;
        var info = LoginManager.instance.GetSDKInfo(sdk);
        Child("txtName").GetComponent<UILabel>().text = info == null ? sdk.ToString() : info.PNAME;
        gameObject.SetActive(true);
    }

    public void SetButtonCallback(LoginSDKEnum sdk, Action<LoginSDKEnum> onBind, Action<LoginSDKEnum> onUnbind)
    {
        EventDelegate.Set(Child("btnBind").GetComponent<UIButton>().onClick, () => onBind?.Invoke(sdk));
        EventDelegate.Set(Child("btnUnbind").GetComponent<UIButton>().onClick, () => onUnbind?.Invoke(sdk));
    }

    public void Refresh(LoginSDKEnum sdk)
    {
        var api = LoginManager.instance.APIV1;
        var loginData = api == null ? null : api.GetLoginData() as LoginDataV1;
        bool bound = api != null && api.IsLogin() && loginData != null && loginData.IsSDKauthed(sdk);
        Child("btnBind").SetActive(!bound);
        Child("btnUnbind").SetActive(bound);
    }
}
