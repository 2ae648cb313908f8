/*
 * Shows a scrollable row of share targets when "11-78" arrives, taking the source tag from the
 * body and the image path from the type. setIcons builds a list of integer channel ids from the
 * locale, the game channel and the tag. LScrollView then calls onSetShareIcon for each index to
 * set the sprite, the label and a click handler. A click passes the id, the path, a localized text
 * and the tag to the promotion proxy's ShareMessagePoly, then closes the bar, which sends "11-79".
 */
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Interfaces;

public class ShareBarMediator : BaseMediator
{
    /// <summary>
    /// The image path taken from the notification type on each opening.
    /// </summary>
    private string filename;

    /// <summary>
    /// The source tag compared below: "AD", "ST", "QRDO" or "QRST".
    /// </summary>
    private string FromType;

    /// <summary>
    /// Channel ids in display order. onSetShareIcon indexes it by item position.
    /// </summary>
    private List<int> shareinfos;

    public ShareBarMediator(GameObject viewComponent) : base("ShareBarUI", viewComponent)
    {
        this.m_viewObject = viewComponent;
    }

    public override IList<string> ListNotificationInterests()
    {
        return new List<string>
        {
            "11-78",
            "01-08"
        };
    }

    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            case "11-78":
                this.m_pxBridge.NOT_AD = true;
                this.FromType = ((string)notification.Body);
                this.filename = notification.Type;
                this.showUI(true, true);
                this.setIcons();
                break;
            case "01-08":
                this.onReturn();
                break;
        }
    }

    protected void onReturn()
    {
        // The scroll is reset so the next opening starts at the first icon.
        this.m_ui.GetWidget<UIScrollView>("Container").ResetPosition();
        this.returnUI("11-79", true);
    }

    public override void OnRegister()
    {
        this.initUI(false, true);
        this.initProxy(new string[]
        {
            "proxy_doctor",
            "proxy_promotion"
        });
    }

    private void setIcons()
    {
        this.m_ui.GetWidget<UIScrollView>("Container").ResetPosition();
        this.m_ui.GetWidget<UIEventTrigger>("BackBtn").onClick.Clear();
        this.m_ui.GetWidget<UIEventTrigger>("BackBtn").onClick.Add(new EventDelegate(delegate ()
        {
            if (this.m_isShow)
            {
                this.onReturn();
            }
        }));
        this.shareinfos = new List<int>();
        // Simplified Chinese or the NewChinaAndroid channel shows only id 7. Any other case starts
        // with 4 and 5.
        if (LocalizeMgr.SharedInstance.IsSChinese || GameChannelMgr.SharedInstance.CurrentChannel == GameChannelMgr.CHANNELS.NewChinaAndroid)
        {
            this.shareinfos.Clear();
            this.shareinfos.Add(7);
        }
        else
        {
            this.shareinfos.Clear();
            this.shareinfos.Add(4); //facebook
            this.shareinfos.Add(5); //Twitter
            if (LocalizeMgr.SharedInstance.IsHongKong)
            {
                this.shareinfos.Add(1); //朋友圈
                this.shareinfos.Add(2); //QQ 
                this.shareinfos.Add(3); //新浪
                this.shareinfos.Add(6); //QQ 空间
                // In Hong Kong, a QR tag adds 0 and removes 6, and the 7 added below then gives
                // 4,5,1,2,3,0,7.
                if (this.FromType == "QRDO" || this.FromType == "QRST")
                {
                    this.shareinfos.Add(0); //微信  
                    this.shareinfos.Remove(6);
                }
            }
            // Outside Hong Kong a QR tag gives 4,5,7, while "AD" or "ST" give only 4,5.
            if (this.FromType == "QRDO" || this.FromType == "QRST")
            {
                this.shareinfos.Add(7); //截屏
            }
        }
        this.m_ui.GetWidget<LScrollView>("Container").Load(this.shareinfos.Count, new LScrollView.SET_ITEM(this.onSetShareIcon));
    }
    protected void onSetShareIcon(GameObject go, int index)
    {
        // Stays empty for ids other than 3 and 5, and for those ids when the tag matches none of
        // the four.
        string contentTxt = "";
        switch (this.shareinfos[index])
        {
            case 0:
                go.GetComponent<UISprite>().spriteName = "wc";
                go.GetComponent<Transform>().GetChild(0).GetComponent<UILabel>().text = Localization.Get("leo_254");
                break;
            case 1:
                go.GetComponent<UISprite>().spriteName = "fr";
                go.GetComponent<Transform>().GetChild(0).GetComponent<UILabel>().text = Localization.Get("leo_255");
                break;
            case 2:
                go.GetComponent<UISprite>().spriteName = "qq";
                go.GetComponent<Transform>().GetChild(0).GetComponent<UILabel>().text = Localization.Get("leo_256");
                break;
            case 3:
                go.GetComponent<UISprite>().spriteName = "wb";
                go.GetComponent<Transform>().GetChild(0).GetComponent<UILabel>().text = Localization.Get("leo_257");
                if (this.FromType == "AD")
                {
                    contentTxt = Localization.Get("lzl_wb5");
                }
                else if (this.FromType == "ST")
                {
                    contentTxt = Localization.Get("lzl_wb5");
                }
                else if (this.FromType == "QRDO")
                {
                    contentTxt = Localization.Get("lzl_wb3");
                }
                else if (this.FromType == "QRST")
                {
                    contentTxt = Localization.Get("lzl_wb4");
                }
                break;
            case 4:
                go.GetComponent<UISprite>().spriteName = "fb";
                go.GetComponent<Transform>().GetChild(0).GetComponent<UILabel>().text = Localization.Get("leo_258");
                break;
            case 5:
                go.GetComponent<UISprite>().spriteName = "tw";
                go.GetComponent<Transform>().GetChild(0).GetComponent<UILabel>().text = Localization.Get("leo_259");
                if (this.FromType == "AD")
                {
                    contentTxt = Localization.Get("lzl_ttgoogle");
                }
                else if (this.FromType == "ST")
                {
                    contentTxt = Localization.Get("lzl_ttgoogle");
                }
                else if (this.FromType == "QRDO")
                {
                    contentTxt = Localization.Get("lzl_wb3");
                }
                else if (this.FromType == "QRST")
                {
                    contentTxt = Localization.Get("lzl_wb4");
                }
                break;
            case 6:
                go.GetComponent<UISprite>().spriteName = "qz";
                go.GetComponent<Transform>().GetChild(0).GetComponent<UILabel>().text = Localization.Get("lzl_qz");
                break;
            case 7:
                go.GetComponent<UISprite>().spriteName = "al";
                go.GetComponent<Transform>().GetChild(0).GetComponent<UILabel>().text = Localization.Get("lzl_pho");
                break;
        }
        // The list is cleared first so the item holds a single handler even when it is set again.
        go.GetComponent<UIEventTrigger>().onClick.Clear();
        go.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(delegate ()
        {
            // The closure captures this call's index and contentTxt.
            Debug.Log(this.shareinfos[index]);
            // Fullscreen is passed as 0 on every share.
            int fullscreen = 0;
            this.m_pxPromotion.ShareMessagePoly(this.shareinfos[index], this.filename, contentTxt, fullscreen, this.FromType);
            this.onReturn();
        }));
    }
}
