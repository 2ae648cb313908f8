/*
 * Runs the share-advertisement screen for one SickVO. A "23-01" notification stores the record,
 * and then "11-68" shows the panel, fills its labels, sets the head icon and sends a begin event.
 * The player can pick a photo, pinch and drag it in a preview, and confirm to crop a screen region
 * into the patient picture. Sharing crops another screen region to a JPG in the temporary cache
 * and sends "11-78" with its path. A QR image is downloaded from a URL, cached as downloadurl.jpg,
 * and reloaded from that file on "26-02". The iconing flag and m_freeze decide whether the back
 * key "01-08" leaves the screen or only closes the photo preview.
 */
using PELTARO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static PELTARO.PELTAROSupply;
using System.IO;
using System;
using PureMVC.Interfaces;

public class ShareAdMediator : BaseMediator
{
    /// <summary>
    /// Set only by "23-01". refreshUI, setIcon, onShare and the begin event all dereference it, so
    /// "23-01" must arrive before "11-68".
    /// </summary>
    protected SickVO m_sickVO;

    /// <summary>
    /// Set when a photo pick starts and cleared only in the back-key branch. While it is true, the
    /// back key closes the preview instead of leaving the screen.
    /// </summary>
    protected bool iconing;

    /// <summary>
    /// The share capture. captureScreenshot destroys the previous texture before it allocates a new
    /// one.
    /// </summary>
    protected Texture2D m_screenShot;

    /// <summary>
    /// The cropped patient picture. It stays on sickPatient until the next crop destroys it.
    /// </summary>
    protected Texture2D m_screenShot2;

    /// <summary>
    /// Cleared in setHeadIcon, so the default head texture, texts and tutorial are applied once per
    /// mediator and later openings keep the player's edits.
    /// </summary>
    protected bool m_isFirst = true;//判断是不是第一次进入分享界面

    /// <summary>
    /// The last picked texture, kept so the back key can destroy it when it closes the preview.
    /// </summary>
    private Texture2D mtextue;
    public ShareAdMediator(GameObject viewComponent) : base("ShareAdUI", viewComponent)
    {
        this.m_viewObject = viewComponent;
    }

    public override IList<string> ListNotificationInterests()
    {
        return new List<string>
        {
            "11-68",
            "01-08",
            "23-01",
            "01-09",
            "21-02",
            "21-03",
            "26-01",
            "01-18",
            "26-02",
            "11-79",
            "11-87"
        };
    }

    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            case "11-68":
                this.SendNotification("25-02", "sharead");
                this.showUI(true, true);
                this.refreshUI();
                this.setHeadIcon();
                // Sends the current record's id, which "23-01" must already have set.
                this.SendNotification("17-01", new EventsInfo("ShareHandbillBegin", this.m_sickVO.m_id));
                break;
            case "01-08":
                // Leave only when the screen is shown, is not frozen by an open input or share
                // dialog, and has no preview open. With a preview open, hide it, unlock gestures
                // and destroy the picked texture instead.
                if (this.m_isShow && !this.m_freeze && !this.iconing)
                {
                    this.onReturn();
                }
                else if (this.iconing)
                {
                    this.m_ui.GetWidget("TextureBg").SetEnable(false);
                    GestureMgr.Instance.LockGestureEnable(false);
                    UnityEngine.Object.Destroy(this.mtextue);
                    this.iconing = false;
                }
                break;
            case "01-09":
                this.changeOrientation();
                break;
            case "21-02":
                this.onPinch(notification.Body as PinchGesture);
                break;
            case "21-03":
                this.onDrag(notification.Body as GestureVO);
                break;
            case "23-01":
                this.m_sickVO = (notification.Body as SickVO);
                break;
            case "26-01":
                // Downloads only when the profile already holds a market URL. The URL fetched
                // comes from the notification body, and a successful download stores that body URL
                // as the new market URL.
                if (!string.IsNullOrEmpty(this.m_pxProfile.PROFILE_VO.m_marketUrl))
                {
                    GameFacade.Instance.StartCoroutine(this.download(notification.Body.ToString(), false));
                }
                break;
            case "01-18":
                this.m_ui.GetWidget<UIInput>("sickCusNameTxt").value = Localization.Get("lzl_1");
                this.m_ui.GetWidget<UIInput>("sickCusTxt").value = Localization.Get("lzl_0");
                break;
            case "26-02":
                this.setTwoDcodeLocal();
                break;
            case "11-79":
                this.unfreezeUI();
                break;
            // The input dialog has closed, so both inputs are filtered before input is accepted
            // again.
            case "11-87":
                this.FilterCusTxt();
                this.unfreezeUI();
                break;
        }
    }

    public override void OnRegister()
    {
        this.initUI(false, true);
        this.initProxy(new string[]
        {
            "proxy_save_data",
            "proxy_promotion",
            "proxy_twodcode",
            "proxy_profile",
             "proxy_name"
        });
    }
    protected void onReturn()
    {
        this.returnUI("11-69", true);
    }
    protected void onPinch(PinchGesture gesture)
    {
        // Gestures act only while the preview background is shown.
        if (!this.m_ui.GetWidget<Transform>("TextureBg").gameObject.activeSelf)
        {
            return;
        }
        // The delta is divided by 300, so a delta of 30 adds 0.1 to the x and y scale. A negative
        // delta shrinks the preview.
        float num = gesture.Delta / 300f;
        this.m_ui.GetWidget<Transform>("TexturePre").localScale += new Vector3(num, num, 0f);
    }
    protected void onDrag(GestureVO gesture)
    {
        if (!this.m_ui.GetWidget<Transform>("TextureBg").gameObject.activeSelf)
        {
            return;
        }
        // Moves the preview by the gesture's move delta, in the preview's local units.
        this.m_ui.GetWidget<Transform>("TexturePre").localPosition += new Vector3(gesture.m_deltaMove.x, gesture.m_deltaMove.y, 0f);
    }
    protected void setHeadIcon()
    {
        //判断是第一次进入这个界面
        if (this.m_isFirst)
        {
            this.m_ui.GetWidget<UITexture>("sickPatient").mainTexture = ResourceCache.Load<Texture2D>("Images/shareHead2");
            this.m_ui.GetWidget<UIInput>("sickCusNameTxt").value = Localization.Get("lzl_1");
            this.m_ui.GetWidget<UIInput>("sickCusTxt").value = Localization.Get("lzl_0");
            // The tutorial overlay appears only while the promotion proxy reports a first share,
            // and its button hides it again.
            if (this.m_pxPromotion.IS_FIRST_SHARE_AD)
            {
                this.m_ui.GetWidget("Tutorial").SetEnable(true);
                this.m_ui.GetWidget("TutorialBtn").SetTriggerCallback(delegate ()
                {
                    this.m_ui.GetWidget("Tutorial").SetEnable(false);
                });
            }
            this.m_isFirst = false;
        }
        // Any preview left open is hidden each time the screen opens.
        this.m_ui.GetWidget("TextureBg").SetEnable(false);
        this.startCoroutine(this.setIcon());
        // A Chinese locale shows the QR code with the Chinese background. Other locales hide it
        // and use the English background.
        if (LocalizeMgr.SharedInstance.IsChinese)
        {
            this.m_ui.GetWidget<UITexture>("twoDcode").gameObject.SetActive(true);
            this.m_ui.GetWidget<UITexture>("BackGround").mainTexture = ResourceCache.Load<Texture2D>("Images/adBackground");
        }
        else
        {
            this.m_ui.GetWidget<UITexture>("twoDcode").gameObject.SetActive(false);
            this.m_ui.GetWidget<UITexture>("BackGround").mainTexture = ResourceCache.Load<Texture2D>("Images/adBackground_eng");
        }
        //机构
        this.m_ui.GetWidget<UIEventTrigger>("InputClick1").onClick.Clear();
        // The list is cleared before the handler is added, so repeated openings do not stack
        // handlers. The UI stays frozen until "11-79" or "11-87" unfreezes it.
        this.m_ui.GetWidget<UIEventTrigger>("InputClick1").onClick.Add(new EventDelegate(delegate ()
        {
            this.freezeUI();
            this.SendNotification("11-86", m_ui.GetWidget<UIInput>("sickCusTxt"));
        }));
        //姓名
        this.m_ui.GetWidget<UIEventTrigger>("InputClick2").onClick.Clear();
        this.m_ui.GetWidget<UIEventTrigger>("InputClick2").onClick.Add(new EventDelegate(delegate ()
        {
            this.freezeUI();
            // Unlike the organization input above, the name input sends the extra type string
            // "false".
            this.SendNotification("11-86", m_ui.GetWidget<UIInput>("sickCusNameTxt"), "false");
        }));
    }
    //过滤字符串
    protected void FilterCusTxt()
    {
        // Each input's text is replaced by the result of the name proxy's FilterString.
        this.m_ui.GetWidget<UIInput>("sickCusNameTxt").value = this.m_pxName.FilterString(this.m_ui.GetWidget<UIInput>("sickCusNameTxt").value);
        this.m_ui.GetWidget<UIInput>("sickCusTxt").value = this.m_pxName.FilterString(this.m_ui.GetWidget<UIInput>("sickCusTxt").value);
    }
    //再次进入获取本地二维码
    public void setTwoDcodeLocal()
    {
        // The check only needs the cached file to exist. In local mode, download ignores the URL
        // it is passed and reloads this same path.
        string path = Application.temporaryCachePath + "/" + "downloadurl.jpg";
        if (System.IO.File.Exists(path))
        {
            GameFacade.Instance.StartCoroutine(this.download(this.m_pxProfile.PROFILE_VO.m_marketUrl, true));
        }
    }
    protected void refreshUI()
    {
        this.m_ui.GetWidget("sickDescribe").SetValue((string)this.m_sickVO.m_describe);
        this.m_ui.GetWidget("sickName").SetValue((string)this.m_sickVO.m_displayName);
        // Tapping the patient picture starts a photo pick.
        this.m_ui.GetWidget("sickPatient").SetTriggerCallback(new EventDelegate.Callback(this.onClickPatientIcon));
        this.m_ui.GetWidget("btnReturn").SetButtonCallback(new EventDelegate.Callback(this.onReturn));
        this.m_ui.GetWidget("btnShare").SetButtonCallback(new EventDelegate.Callback(this.onShare));
        // Makes the layout match the current orientation without waiting for "01-09".
        this.changeOrientation();
    }
    protected void changeOrientation()
    {
        int sCREEN_ORIENTATION = GameFacade.Instance.SCREEN_ORIENTATION;
        // Orientation 1 or 2 hides the ad and shows the warning, and 0 shows the ad. Any other
        // value leaves both widgets as they are.
        if (sCREEN_ORIENTATION == 1 || sCREEN_ORIENTATION == 2)
        {
            this.m_ui.GetWidget("BackGround").SetEnable(false);
            this.m_ui.GetWidget("Warning").SetEnable(true);
        }
        else
        {
            if (sCREEN_ORIENTATION != 0)
            {
                return;
            }
            this.m_ui.GetWidget("BackGround").SetEnable(true);
            this.m_ui.GetWidget("Warning").SetEnable(false);
        }
    }
    protected IEnumerator setIcon()
    {
        // Loading waits one frame. For example, id 12 loads Images/Patient/12.
        yield return null;
        Texture texture = ResourceCache.Load<Texture>("Images/Patient/" + this.m_sickVO.m_id);
        this.m_ui.GetWidget<UITexture>("sickIcon").mainTexture = texture;
    }
    protected void onClickPatientIcon()
    {
        this.m_pxBridge.NOT_AD = true;
        this.iconing = true;
        // On success the photo goes to the preview. On failure it is only logged and iconing stays
        // true.
        Image.PickImageTexture(delegate (PELTARO.APIResult<Texture2D> result)
        {
            if (result.success)
            {
                this.textureLoaded(result.data);
                return;
            }
            Debug.Log("browseImage failed: " + result.error.ToString());
        });
    }
    protected void onShare()
    {
        // The Rect starts at sickStart's screen point and spans to sickEnd's. For example, start
        // (100,200) and end (500,900) give a 400×700 rect at (100,200).
        Vector3 vector = GameObject.Find("UICamera").GetComponent<Camera>().WorldToScreenPoint(this.m_ui.GetWidget<UITexture>("sickStart").transform.position);
        Vector3 vector2 = GameObject.Find("UICamera").GetComponent<Camera>().WorldToScreenPoint(this.m_ui.GetWidget<UITexture>("sickEnd").transform.position);
        // The capture runs at the end of the frame, so the record is handed to the promotion proxy
        // and the save is made before it.
        this.startCoroutine(this.captureScreenshot(new Rect(vector.x, vector.y, vector2.x - vector.x, vector2.y - vector.y)));
        this.m_pxPromotion.SetSickVO(this.m_sickVO);
        SaveDataProxy saveDataProxy = this.Facade.RetrieveProxy("proxy_save_data") as SaveDataProxy;
        saveDataProxy.Save();
    }
    protected void imagePickerChoseImage(string imagePath)
    {
        if (!this.m_ui.gameObject.activeSelf)
        {
            return;
        }
    }
    public void textureLoaded(Texture2D texture)
    {
        // Called with true while the preview is open. Each way out of the preview calls it with
        // false.
        GestureMgr.Instance.LockGestureEnable(true);
        this.m_ui.GetWidget("TextureBg").SetEnable(true);
        // Scale and position are reset so the last pinch and drag do not carry over to a new
        // photo.
        this.m_ui.GetWidget<Transform>("TexturePre").localScale = Vector3.one;
        this.m_ui.GetWidget<Transform>("TexturePre").localPosition = Vector3.zero;
        Texture2D mainTexture = texture;
        this.m_ui.GetWidget<UITexture>("TexturePre").mainTexture = mainTexture;
        //根据宽高比缩放pic
        for (int i = 0; i < 2; i++)
        {
            // Width is fixed at 695 and height keeps the aspect ratio. For example, a 1000×1500
            // photo gives 695×1042 (1042.5 truncated).
            Vector2 vector = new Vector2(695f, 695f * (float)mainTexture.height / (float)mainTexture.width);
            this.m_ui.GetWidget<UITexture>("TexturePre").width = (int)vector.x;
            this.m_ui.GetWidget<UITexture>("TexturePre").height = (int)vector.y;
        }
        // Sure crops the screen region from iconStart to iconEnd into sickPatient, and onGetIcon
        // then destroys the picked texture.
        this.m_ui.GetWidget("btnSure").SetButtonCallback(delegate
        {
            Vector3 vector2 = GameObject.Find("UICamera").GetComponent<Camera>().WorldToScreenPoint(this.m_ui.GetWidget<UITexture>("iconStart").transform.position);
            Vector3 vector3 = GameObject.Find("UICamera").GetComponent<Camera>().WorldToScreenPoint(this.m_ui.GetWidget<UITexture>("iconEnd").transform.position);
            this.startCoroutine(this.onGetIcon(new Rect(vector2.x, vector2.y, vector3.x - vector2.x, vector3.y - vector2.y), texture));
            GestureMgr.Instance.LockGestureEnable(false);
        });
        // Cancel hides the preview and destroys the texture. It does not clear iconing.
        this.m_ui.GetWidget("btnCancel").SetButtonCallback(delegate
        {
            this.m_ui.GetWidget("TextureBg").SetEnable(false);
            GestureMgr.Instance.LockGestureEnable(false);
            UnityEngine.Object.Destroy(texture);
        });
        // Kept so the back key can destroy it.
        mtextue = texture;
    }
    private IEnumerator captureScreenshot(Rect rect)
    {
        // ReadPixels reads the frame buffer, so it waits until the frame has been fully rendered.
        yield return new WaitForEndOfFrame();
        UnityEngine.Object.DestroyImmediate(this.m_screenShot);
        // The size is truncated from the rect, and the texture has no mipmaps.
        this.m_screenShot = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
        this.m_screenShot.ReadPixels(rect, 0, 0);
        this.m_screenShot.Apply();
        // If the write throws, the exception is ignored and the path is still sent.
        byte[] bytes = this.m_screenShot.EncodeToJPG();
        string text = Application.temporaryCachePath + "/Screenshot.jpg";
        try
        {
            File.WriteAllBytes(text, bytes);
        }
        catch (Exception)
        {
        }
        // Frozen until the share bar returns with "11-79".
        this.freezeUI();
        // The body "AD" becomes the share bar's source tag, and the type carries the file path.
        this.SendNotification("11-78", "AD", text);
        UnityEngine.Object.Destroy(this.m_screenShot);
    }
    protected IEnumerator onGetIcon(Rect rect, Texture2D t = null)
    {
        yield return new WaitForEndOfFrame();
        // Destroying the previous crop also removes it from sickPatient before the new one is
        // assigned.
        UnityEngine.Object.DestroyImmediate(this.m_screenShot2);
        this.m_screenShot2 = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
        this.m_screenShot2.filterMode = FilterMode.Bilinear;
        this.m_screenShot2.ReadPixels(rect, 0, 0);
        // The second argument makes the texture non-readable once it is uploaded.
        this.m_screenShot2.Apply(false, true);
        this.m_ui.GetWidget<UITexture>("sickPatient").mainTexture = this.m_screenShot2;
        this.m_ui.GetWidget("TextureBg").SetEnable(false);
        // The picked photo is destroyed once its pixels have been copied into the crop.
        if (t != null)
        {
            UnityEngine.Object.DestroyImmediate(t);
        }
        yield break;
    }
    //下载
    public IEnumerator download(string url, bool islocal = false)
    {
        WWW www = null;
        Texture2D qrTexture = null;
        // This is the same file that setTwoDcodeLocal checks for.
        string localPath = Application.temporaryCachePath + "/downloadurl.jpg";
        if (!islocal)
        {
            www = new WWW(url);
            yield return www;
            // Only a response with no error that decodes to a texture is cached, and only then is
            // its URL stored.
            if (string.IsNullOrEmpty(www.error) && (qrTexture = www.texture) != null)
            {
                Byte[] texturebyte = www.bytes;
                try
                {
                    File.WriteAllBytes(localPath, texturebyte);
                }
                catch (Exception)
                {
                }
                this.m_pxProfile.PROFILE_VO.m_marketUrl = url;
            }
        }
        else
        {
            if (File.Exists(localPath))
            {
                www = new WWW("file:///" + localPath);
                yield return www;
            }
        }
        // In local mode with the file gone, www stays null and nothing changes.
        if (www != null)
        {
            if (string.IsNullOrEmpty(www.error))
            {
                // The remote path has already set qrTexture, so only the local path takes it here.
                if (qrTexture == null) qrTexture = www.texture;
                // Point filtering keeps the code's square edges sharp when scaled.
                qrTexture.filterMode = FilterMode.Point;
                qrTexture.Apply(false, true);
                this.m_ui.GetWidget<UITexture>("twoDcode").mainTexture = qrTexture;
            }
            else
            {
                Debug.LogWarning(www.error);
            }
        }
        yield break;
    }
}
