/*
 * Drives the announcement popup. It decides when the popup may appear, fills its widgets from the
 * billboard proxy and loads any announcement image. popupBillboard sends 11-60 only when all of
 * these hold: the global switch is on, there is a new announcement, no tutorial is running, no
 * other popup is open and the hospital is ready. The 11-60 handler then shows the UI, wires the
 * confirm button and calls refreshUI. When the announcement has an image URL, refreshUI starts the
 * download coroutine, which finishes the layout and re-enables the OK button. m_hospitalCreated is
 * only set through a delayed action after 04-01, so popup attempts before that are refused.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using PureMVC.Interfaces;

public class BillboardMediator : BaseMediator
{
    /// <summary>
    /// Set true only when popupBillboard actually sends 11-60, so 01-05 does not pop the same
    /// announcement again. It is reset to false by OnRegister and by 10-20 while the popup is
    /// closed.
    /// </summary>
    protected bool m_newAnnouncementDisplayed;

    // 医院场景初始化完成 flag；公告弹窗需要医院就绪后再显示。
    protected bool m_hospitalCreated;

    // constructor
    public BillboardMediator(GameObject viewComponent)
        : base("BillboardUI", viewComponent)
    {
        m_viewObject = viewComponent;
    }


    // list all notifications this Mediator is interested in.
    public override IList<string> ListNotificationInterests()
    {
        //返回通知Mediator感兴趣的消息列表
        return new List<string> {
            
            "11-60",  // 请求公告
            "10-20", // 检查是否有公告
            "01-05",
            "01-08",
            "04-01", // 医院就绪
        };
    }

    /*
     * 处理接受到的通知
     * */ 
    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {

            case "11-60":
                {
                    // Each 11-60 re-wires the confirm button to onConfirm before refreshUI fills
                    // the widgets for the current announcement.
                    showUI(true,true);
                    m_ui.GetWidget("btnOk").SetButtonCallback(new EventDelegate.Callback(onConfirm));   // 确认按钮的回调
                    refreshUI();  // 刷新显示
                    return;
                }
            case "10-20":  // 检查公告
                {
                    // If the popup is already open, its contents are refreshed in place instead of
                    // requesting another popup.
                    if (m_isShow)
                    {
                        refreshUI();
                        return;
                    }
                    else
                    {
                        //显示新公告弹窗要确保新公告的文案出现时，不论之前有无弹出过公告弹窗，都能
                        //直接弹窗
                        m_newAnnouncementDisplayed = false;
                        popupBillboard();
                        return;
                    }
                }

            case "01-05":
                {
                    // 尚未显示过新公告时尝试弹窗
                    if (!m_isShow && !m_newAnnouncementDisplayed)
                    {
                        popupBillboard();
                    }
                    break;
                }


            case "01-08":
                {
                    // Closes the popup only if it is showing; otherwise 01-08 is ignored here.
                    if (m_isShow)
                    {
                        onReturn();
                    }
                    break;
                }
            case "04-01":  // 医院就绪
                {
                    // The readiness flag is not set directly; it is wrapped in a DelayActionInfo
                    // with 0.1 and sent as 01-07. Popup attempts before that action runs fail the
                    // m_hospitalCreated check.
                    SendNotification("01-07", 
                        new DelayActionInfo(
                            () => { 
                                m_hospitalCreated = true;
                            }, 
                            0.1f));
                    break;
                }
        }
    }
    

    // called when Mediator is registered.
    public override void OnRegister()
    {
        //初始化 UI，但不初始ui中的元素
        initUI(false,true);

        //初始化数据层
        //billboard数据层
        //profile 玩家信息
        //remoteconfig 远程配置
        initProxy("proxy_billboard", "proxy_profile", "proxy_remote_config");

        // Starts each registration with no announcement marked as popped.
        m_newAnnouncementDisplayed = false;
        
    }

    // UI层的按下关闭按钮的回调
    protected void onReturn()
    {
        // Closes this UI through returnUI with 11-61; onConfirm and the 01-08 handler both close
        // through here.
        returnUI("11-61", true);
    }

    // 公告弹窗
    protected void popupBillboard()
    {
        // 公告总开关
        if (!GameChannelMgr.SharedInstance.AllowAnnc) {
            // Returns without touching m_newAnnouncementDisplayed, so a later 01-05 can try again
            // once the switch allows announcements.
            return;
        }

        // If any condition fails, nothing is sent and the flag stays false, which lets the next
        // 01-05 retry. The popup itself is opened by this mediator's own 11-60 handler.
        if (m_pxBillboard.HasNewAnnouncement() &&
            !m_pxBridge.IN_TUTORIAL &&
            !m_pxBridge.HAS_POPUP_UI &&
            m_hospitalCreated) // 必须医院已可用后再弹窗
        {
            
            // 发送消息
            SendNotification("11-60");

            // 公告显示完毕
            m_newAnnouncementDisplayed = true;
        }
    }

    /*
     * 刷新ui 接受弹窗消息后调用或直接初始化
     * */ 
    
    protected void refreshUI()
    {
        // 获得公告信息
        AfficheVO anthor = m_pxBillboard.CUR_ANNOUNCEMENT;

        // 如果校验失败，则显示无有效公告
        if (!m_pxBillboard.VerifyAnnouncement())
        {
            // For an invalid announcement, the no-valid-announcement text goes both into
            // anthor.m_text and into the label. The image, link and layout are then reset to a
            // single centred OK button.
            anthor.m_text = Localization.Get("text_542");
            // 图片置null
            m_ui.GetWidget<UITexture>("imgInfo").mainTexture = null;
            // 设 text 标签获得 文本“无法公告”
            m_ui.GetWidget("txtText").SetValue(Localization.Get("text_542"));
            // 设置按钮可用
            m_ui.GetWidget("btnOk").SetEnable(true);
            // 关闭超链接
            m_ui.GetWidget("btnLink").SetEnable(false);
            //设置按钮的值，为“确定”
            m_ui.GetWidget("txtButton").SetValue(
                Localization.Get("text_63"));
            
            //置按钮的位置为最中间
            m_ui.GetWidget<Transform>("btnOk").transform.localPosition =
                m_ui.GetWidget<Transform>("Position3").transform.localPosition;
            // The early return skips the reward label, link setup, date and image loading
            // entirely.
            return;
        }

        // Button label selection: with a reward, it reads fetch or already-fetched depending on
        // CanFetchReward; without a reward, it shows the plain OK text.
        if (m_pxBillboard.HasReward())
        {
            if (m_pxBillboard.CanFetchReward())
            {
                //领取
                m_ui.GetWidget("txtButton").SetValue(
                                Localization.Get("leo_102"));
            }
            else
            {
                //已领取
                m_ui.GetWidget("txtButton").SetValue(
                               Localization.Get("leo_116"));
            }
        }
        else
        {
            //确定按钮
            m_ui.GetWidget("txtButton").SetValue(
                Localization.Get("text_63"));
        }

        //最终是否放出超链接，由RemoteConfig的AnnounceLink字段决定
        m_ui.GetWidget("btnLink").SetEnable(false);
        // The default value is an empty string, so a missing AnnounceLink key hides the link
        // button. With a link, OK sits at Position1 and the link at Position2. Without one, OK is
        // centred at Position3.
        string link = m_pxRemoteConfig.GetRemoteText("AnnounceLink", "");
        if (!string.IsNullOrEmpty(link))
        {
            m_ui.GetWidget("btnLink").SetEnable(true);
            // def : text and btn
            m_ui.GetWidget<Transform>("btnOk").transform.localPosition =
                m_ui.GetWidget<Transform>("Position1").transform.localPosition;

            m_ui.GetWidget<Transform>("btnLink").transform.localPosition =
                m_ui.GetWidget<Transform>("Position2").transform.localPosition;

            // The callback captures this call's local link, so it opens the address that was
            // configured when refreshUI ran.
            m_ui.GetWidget("btnLink").SetButtonCallback(new EventDelegate.Callback(()=>{
                Application.OpenURL(link);
            }));
        }
        else
        {
            // def : btn
            m_ui.GetWidget<Transform>("btnOk").transform.localPosition =
                m_ui.GetWidget<Transform>("Position3").transform.localPosition;
        }

        // 设置时间
        m_ui.GetWidget("txtTime").SetValue(anthor.m_time.ToShortDateString());

        // 如果有图片链接则下载图片
        if (!string.IsNullOrEmpty(anthor.m_imageUrl))
        {
            // Both buttons are disabled while the image loads. download re-enables OK at its end,
            // and re-enables the link only if AnnounceLink is set.
            m_ui.GetWidget("btnLink").SetEnable(false);
            m_ui.GetWidget("btnOk").SetEnable(false);
            // A.获得图片
            startCoroutine(download());

            // 读取中
            m_ui.GetWidget("txtText").SetValue(Localization.Get("yemi_bb0"));
        }
        else // B. 有文本无图片
        {
            // Text-only path. It also covers an announcement with neither text nor image.
            string txt = anthor.m_text;
            //没有文本和没有图片的时候，
            if (string.IsNullOrEmpty(anthor.m_text))
            {
                //提示语“当前无有效公告”
                txt = Localization.Get("text_542");
                // With no text, the link is hidden and OK is centred, overriding the two-button
                // layout chosen above even when a link is configured.
                m_ui.GetWidget("btnLink").SetEnable(false);
                m_ui.GetWidget<Transform>("btnOk").transform.localPosition =
                    m_ui.GetWidget<Transform>("Position3").transform.localPosition;
            }

            // 5. 设标签的文本
            m_ui.GetWidget("txtText").SetValue(txt);

            // 6. 设置按钮可用
            m_ui.GetWidget("btnOk").SetEnable(true);
        }
    }

    // 下载图片
    protected IEnumerator download()
    {
        // 目标文件的存储路径
        string localPath = Application.temporaryCachePath
                    + "/billboardurl.jpg";
        
        // 返回的图像
        Texture2D texture = null;


        // 检测没有缓存的情况
        if (string.IsNullOrEmpty(m_pxProfile.PROFILE_VO.m_lastimageUrl) ||
           m_pxProfile.PROFILE_VO.m_lastimageUrl != m_pxBillboard.CUR_ANNOUNCEMENT.m_imageUrl ||
            !System.IO.File.Exists(localPath))
        {
            //转义
            WWW www = new WWW(WWW.UnEscapeURL(m_pxBillboard.CUR_ANNOUNCEMENT.m_imageUrl));

            //计时器
            float timer = 0;

            // 检测是否完成
            while (!www.isDone)
            {
                // 累计
                timer += Time.deltaTime;

                // 超时
                if (timer > 5.0f)
                {
                    // 提示超时
                    m_ui.GetWidget("txtText").SetValue(Localization.Get("yemi_bb1"));
                    // The timeout compares accumulated frame time against 5 seconds. After the
                    // break, www is not done, so texture stays null and the failure branch below
                    // runs.
                    break;
                }

                // 等待下一帧
                yield return null;

            }//end while

            // 成功
            if (www.isDone && string.IsNullOrEmpty(www.error))
            {
                //正确结果，缓存到临时文件
                texture = www.texture;
                #region Save localImg
                // Network path. It runs when the profile's last image URL is empty, differs from
                // the current URL, or the temp file is missing; otherwise the announcement's
                // texture or this file is reused. The bytes saved here, plus m_lastimageUrl
                // recorded below, let the next call skip the download.
                System.IO.File.WriteAllBytes(localPath, www.bytes);
                #endregion
            }

        }//end if

        // 有缓存的情况，优先级 1. billboard 缓存 2.本地缓存
        else
        {
            // 1. 优先检测数据层 
            if (m_pxBillboard.CUR_ANNOUNCEMENT.m_texture != null)
            {

                // 获得 billboard的纹理
                texture = m_pxBillboard.CUR_ANNOUNCEMENT.m_texture;

            }//1.2 从文件中读取缓存
            else if (System.IO.File.Exists(localPath))
            {
                //获得二进制流
                byte[] byValue = System.IO.File.ReadAllBytes(localPath);

                //创建 texure2d
                texture = new Texture2D(4, 4);

                // 加载图像
                texture.LoadImage(byValue);
            }

        }// end else if


        // 若此时有纹理，重设置文本 和 公告链接地址
        if (texture != null)
        {
            //存纹理缓存
            m_pxBillboard.CUR_ANNOUNCEMENT.m_texture = texture;

            // 把 url 存起来
            m_pxProfile.PROFILE_VO.m_lastimageUrl = m_pxBillboard.CUR_ANNOUNCEMENT.m_imageUrl;

            //获得UITexture
            UITexture imgInfo = m_ui.GetWidget<UITexture>("imgInfo");

            // 赋值纹理
            imgInfo.mainTexture = texture;

            // 重设宽高
            imgInfo.MakePixelPerfect();

            // 设空文本
            m_ui.GetWidget("txtText").SetValue("");

            //超链接不显示
            m_ui.GetWidget("btnLink").SetEnable(false);
            // The link button is shown again only if AnnounceLink is configured. In that case the
            // button positions set by refreshUI are kept.
            if (!string.IsNullOrEmpty(m_pxRemoteConfig.GetRemoteText("AnnounceLink", "")))
            {
                m_ui.GetWidget("btnLink").SetEnable(true);
            }
            else
            {
                // 把按钮放在中间
                m_ui.GetWidget<Transform>("btnOk").transform.localPosition =
                    m_ui.GetWidget<Transform>("Position3").transform.localPosition;
            }
        } // 若网路读取失败
        else
        {            // 显示读取失败
            // Reached when the download failed or timed out, or when the cache branch found
            // neither a stored texture nor the temp file.
            m_ui.GetWidget("txtText").SetValue(Localization.Get("yemi_bb2"));

            // 把按钮放在中间
            m_ui.GetWidget<Transform>("btnOk").transform.localPosition =
                m_ui.GetWidget<Transform>("Position3").transform.localPosition;
        }

        // 总是可用
        m_ui.GetWidget("btnOk").SetEnable(true);

    }// end download()

    // 处理确定的回调
    protected void onConfirm()
    {
        // 确定公告
        if (m_pxBillboard.VerifyAnnouncement())
        {
            // 确认公告
            m_pxBillboard.ConfirmAnnouncement();
        }
        // The popup closes whether or not the announcement verified; only a verified one is
        // confirmed in the proxy.
        onReturn();
    }
} // end class
