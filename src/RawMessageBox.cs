/*
 * Fills and opens a message panel whose layout depends on which callbacks the MsgBoxInfo holds: no
 * callbacks gives a frame without buttons, an ok callback alone gives one button, and a cancel
 * callback gives two. The info is kept until onOk or onCancel hides the panel and runs the
 * matching callback.
 */
using UnityEngine;

public class RawMessageBox : MonoBehaviour
{
    //消息窗方框
    public GameObject buttonBg;
    public GameObject noButtonBg;

    //标题文本
    public UILabel txtTitle;
    //消息文本
    public UILabel txtInfo;

    //双按钮
    public GameObject twoButtonGroup;
    //单按钮
    public GameObject oneButton;

    //确认按钮文本
    public UILabel txtOkButton;
    public UILabel txtOk2Button;
    //取消按钮文本
    public UILabel txtCancelButton;

    //消息窗信息
    private MsgBoxInfo m_msgBoxInfo;
    public void Show(MsgBoxInfo mbi)
    {
        m_msgBoxInfo = mbi;

        // With neither callback set, no button can run anything, so both button layouts are
        // hidden.
        if (mbi.m_okCallback == null && mbi.m_cancelCallback == null)
        {
            buttonBg.SetActive(false);
            noButtonBg.SetActive(true);
            twoButtonGroup.SetActive(false);
            oneButton.SetActive(false);
        }
        else
        {
            buttonBg.SetActive(true);
            noButtonBg.SetActive(false);
            //设置确认按钮文本
            txtOkButton.text = mbi.m_txtOk;
            txtOk2Button.text = mbi.m_txtOk;

            // Only the cancel callback decides between one and two buttons; a set cancel with a
            // null ok still shows two buttons.
            if (mbi.m_cancelCallback == null)
            {
                twoButtonGroup.SetActive(false);
                oneButton.SetActive(true);
            }
            else
            {
                twoButtonGroup.SetActive(true);
                oneButton.SetActive(false);

                txtCancelButton.text = mbi.m_txtCancel;
            }
        }

        txtTitle.text = mbi.m_title;
        txtInfo.text = mbi.m_info;
        gameObject.SetActive(true);
    }
    public void onOk()
    {
        // Hiding first lets the callback call Show again to open a follow-up message without it
        // being hidden afterwards.
        gameObject.SetActive(false);
        if (m_msgBoxInfo.m_okCallback != null)
        {
            m_msgBoxInfo.m_okCallback();
        }
    }
    public void onCancel()
    {
        gameObject.SetActive(false);
        if (m_msgBoxInfo.m_cancelCallback != null)
        {
            m_msgBoxInfo.m_cancelCallback();
        }
    }
}
