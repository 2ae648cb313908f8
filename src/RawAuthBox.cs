/*
 * Shows a name and ID entry panel whose Show clears both fields and stores a callback; onAuth
 * passes the trimmed values to that callback.
 */
using System;
using UnityEngine;

public class RawAuthBox : MonoBehaviour
{
    private Action<string, string> m_callback;
    //姓名
    public UIInput txtName;
    //身份证
    public UIInput txtId;
    public void Show(Action<string, string> callback)
    {
        m_callback = callback;
        txtName.value = "";
        txtId.value = "";
        gameObject.SetActive(true);
    }
    public void onAuth()
    {
        string name = txtName.value.Trim();
        string id = txtId.value.Trim();

        // Blank input or no callback leaves the panel open and does nothing, so the user can
        // correct it.
        if (m_callback != null
            && !string.IsNullOrEmpty(name)
            && !string.IsNullOrEmpty(id))
        {
            gameObject.SetActive(false);
            m_callback(name, id);
        }
    }
}
