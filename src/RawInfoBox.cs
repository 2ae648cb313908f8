/*
 * Shows a notice text in a scrolling panel until onRead hides it; OnEnable scrolls back to the top
 * each time the panel opens.
 */
using UnityEngine;

public class RawInfoBox : MonoBehaviour
{
    //滚动页
    public UIScrollView scrollView;
    //通知文本
    public UILabel txtInfo;
    public void Show(string info)
    {
        txtInfo.text = info;
        gameObject.SetActive(true);
    }
    public void onRead()
    {
        gameObject.SetActive(false);
    }
    private void OnEnable()
    {
        scrollView.ResetPosition();
    }
}
