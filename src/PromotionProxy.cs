/*
 * Keeps the player's active promotion ads for patients and handles image sharing to social
 * platforms. LoadSaveData binds the saved ad list and builds an id index over it, and it must run
 * before any other member that reads the ads. RefreshSickAds and AddSickAd keep that list and the
 * index in step and send notification "10-22" after each change. ShareMessagePoly records where a
 * share came from in mfromType and starts the platform share; later, ShareResultHandlerResult and
 * SuccessCallBack, or a delayed action for the two WeChat targets, read mfromType and the patient
 * set by SetSickVO to decide the follow-up.
 */
using UnityEngine;
using System.Collections;
using PureMVC.Patterns;
using PELTARO;
using System.Collections.Generic;

public class PromotionProxy : Proxy
{


    /// <summary>
    /// Persisted ad state, taken by reference from the save data, so changes here are written out
    /// with the next save.
    /// </summary>
    protected SickAdStatusVO m_sickAdStatus;
    protected ProfileVO m_profileVO;
    /// <summary>
    /// Index from patient id to the same SickAdVO objects held in m_sickAdStatus.m_curSickAds;
    /// every add or remove has to touch both.
    /// </summary>
    protected Dictionary<string, SickAdVO> m_sickAdVoDic;

    /// <summary>
    /// Patient that an "AD" share is about; SetSickVO must set it before such a share, because the
    /// follow-up code reads its m_id.
    /// </summary>
    protected SickVO m_sickVO;
    public PromotionProxy() : base("proxy_promotion")
    {
       
    }
    
	   
	public void LoadSaveData(AllSaveData save)
	{
        // A save without ad state gets a new empty one, which is stored back into the save object
        // so that it is persisted too.
        if( save.m_sickADStatus == null )
        {
            save.m_sickADStatus = new SickAdStatusVO();
        }

        m_sickAdStatus = save.m_sickADStatus;
        m_profileVO = save.m_profileVO;

        m_sickAdVoDic = new Dictionary<string, SickAdVO>();
        // The saved ads must have distinct patient ids, because Dictionary.Add throws on a
        // repeated key.
        foreach (SickAdVO sAdVO in m_sickAdStatus.m_curSickAds)
        {
            m_sickAdVoDic.Add(sAdVO.m_sickId, sAdVO);
        }
    }
    
	public void InitShareSdk()
	{
        PELTARO.PELTAROSocial.Init(null); 
    }

    public void RefreshSickAds(string sickId, float elapsed)
    {
        if (!m_sickAdVoDic.ContainsKey(sickId))
        {
            return;
        }

        SickAdVO sickAdVo = m_sickAdVoDic[sickId];

        // Both counters fall with elapsed time; m_count falls at m_rate per unit, for example rate
        // 2 and elapsed 0.5 take 1 off the count.
        sickAdVo.m_displayTime -= elapsed;
        sickAdVo.m_count -= sickAdVo.m_rate*elapsed;

        // An ad is dropped only once its display time is strictly below zero, so a time of exactly
        // 0 keeps it for one more refresh.
        if (sickAdVo.m_displayTime < 0f)
        {
            m_sickAdStatus.m_curSickAds.Remove(sickAdVo);
            m_sickAdVoDic.Remove(sickAdVo.m_sickId);
        }

        // Sent on every refresh of a known id, expired or not; an unknown id returns before this
        // line and sends nothing.
        SendNotification("10-22");
    }

    public float GetBuffRate(string sickId)
    {
        float rate = 1f;

        if (m_sickAdVoDic.ContainsKey(sickId))
        {
            SickAdVO sickAdVO = m_sickAdVoDic[sickId];
            // Scales linearly with the remaining count: m_count 0 gives 2.0, 500 gives 3.0 and
            // 1000 gives 4.0, while a patient without an ad keeps 1.0.
            rate = 2f + 2f * (float)sickAdVO.m_count / 1000.0f;
        }

        return rate;
    }

    public bool IsContainsSickAd(string sickAdId)
    {
        return m_sickAdVoDic.ContainsKey(sickAdId);
    }

    public bool IsFirstAd(string sickId)
    {
        // True until AddSickAd has recorded this id in m_firstSickAd; that list is never cleared
        // here.
        return !m_sickAdStatus.m_firstSickAd.Contains(sickId);
    }

    public List<SickAdVO> CUR_SICK_ADS
    {
        get { return m_sickAdStatus.m_curSickAds; }
    }

	public bool IS_FIRST_SHARE_AD
	{
		get { return m_sickAdStatus.m_firstShareAd; }
	}

    public void AddSickAd(SickAdVO sickAdVO)
    {
        // An ad for a patient who already has one is not added and does not replace the existing
        // entry, but the flags below are still updated.
        if ( !IsContainsSickAd(sickAdVO.m_sickId) )
        {
            m_sickAdStatus.m_curSickAds.Add(sickAdVO);
            m_sickAdVoDic.Add(sickAdVO.m_sickId, sickAdVO);
        }

		// Any added ad, even one that is refused as a duplicate, clears the first-share flag for
		// good.
		m_sickAdStatus.m_firstShareAd = false;
		if (!m_sickAdStatus.m_firstSickAd.Contains (sickAdVO.m_sickId)) {
			m_sickAdStatus.m_firstSickAd.Add (sickAdVO.m_sickId);
		}

        SendNotification("10-22");
    }

    /// <summary>
    /// Source tag of the latest share, read later by asynchronous callbacks; a new call overwrites
    /// it even while an earlier share is still waiting for its result.
    /// </summary>
    private string mfromType = "";

    /// <summary>
    /// type selects the target: 0 WeChat, 1 WeChat Moments, 2 QQ, 6 QZone, 3 Sina Weibo, 4
    /// Facebook, 5 Twitter, and 7 saves the image to the device. Any other value does nothing,
    /// though mfromType is still overwritten.
    /// </summary>
    public void ShareMessagePoly(int type, string imagePath, string contentTxt = "", int contenttype = 0, string fromType = ""){
        mfromType = fromType;
		PELTAROShareContent content = new PELTAROShareContent();
		content.imagePath  =  imagePath;
		content.text = contentTxt;
        content.site = Localization.Get("text_241");

        switch (type)
        {
            case 0:
                PELTAROSocial.ShareContent(PELTAROSocialType.WeChat, PELTAROShareType.Image, content, (result) =>
                {
                    this.ShareResultHandlerResult(result, PELTAROSocialType.WeChat);
                });
                // For WeChat the "AD" follow-up is queued as a delayed action after 0.05 and does
                // not depend on the share result, and the event reports type as the number "0"
                // instead of a platform name.
                SendNotification("01-07", new DelayActionInfo(() =>
                {
                    if (mfromType == "AD")
                    {
                        SendNotification("17-01", new EventsInfo("ShareHandbillSuccess", type.ToString()));
                        //宣传单ID的患者已经有宣传单存在，不给予弹窗展示次数+1提示
                        if (IsContainsSickAd(m_sickVO.m_id))
                        {
                            SendNotification("11-17", new MsgBoxInfo(Localization.Get("text_597"), Localization.Get("leo_168"), null, null, false));
                        }
                        //宣传单满三张时给予提示
                        else if (CUR_SICK_ADS.Count == 3)
                        {
                            SendNotification("11-17", new MsgBoxInfo(Localization.Get("text_597"), Localization.Get("leo_169"), null, null, false));
                        }
                        else
                        {
                            SendNotification("09-15", m_sickVO);
                        }
                    }
                }, 0.05F));
                break;
            case 1:
                PELTAROSocial.ShareContent(PELTAROSocialType.WeChatMoments, PELTAROShareType.Image, content, (result) =>
                {
                    this.ShareResultHandlerResult(result, PELTAROSocialType.WeChatMoments);
                });
                // Same delayed "AD" follow-up as case 0, which reports type as "1".
                SendNotification("01-07", new DelayActionInfo(() =>
                {
                    if (mfromType == "AD")
                    {
                        SendNotification("17-01", new EventsInfo("ShareHandbillSuccess", type.ToString()));
                        //宣传单ID的患者已经有宣传单存在，不给予弹窗展示次数+1提示
                        if (IsContainsSickAd(m_sickVO.m_id))
                        {
                            SendNotification("11-17", new MsgBoxInfo(Localization.Get("text_597"), Localization.Get("leo_168"), null, null, false));
                        }
                        //宣传单满三张时给予提示
                        else if (CUR_SICK_ADS.Count == 3)
                        {
                            SendNotification("11-17", new MsgBoxInfo(Localization.Get("text_597"), Localization.Get("leo_169"), null, null, false));
                        }
                        else
                        {
                            SendNotification("09-15", m_sickVO);
                        }
                    }
                }, 0.05F));
                break;
            case 2:
                PELTAROSocial.ShareContent(PELTAROSocialType.QQ, PELTAROShareType.Image, content, (result) =>
                {
                    this.ShareResultHandlerResult(result, PELTAROSocialType.QQ);
                });
                break;
            case 6:
                PELTAROSocial.ShareContent(PELTAROSocialType.QZone, PELTAROShareType.Image, content, (result) =>
                {
                    this.ShareResultHandlerResult(result, PELTAROSocialType.QZone);
                });
                break;
            case 3:
                PELTAROSocial.ShareContent(PELTAROSocialType.SinaWeibo, PELTAROShareType.Image, content, (result) =>
                {
                    this.ShareResultHandlerResult(result, PELTAROSocialType.SinaWeibo);
                });
                break;
            case 4:
                PELTAROSocial.ShareContent(PELTAROSocialType.Facebook, PELTAROShareType.Image, content, (result) =>
                {
                    this.ShareResultHandlerResult(result, PELTAROSocialType.Facebook);
                });
                break;
            case 5:
                PELTAROSocial.ShareContent(PELTAROSocialType.Twitter, PELTAROShareType.Image, content, (result) =>
                {
                    this.ShareResultHandlerResult(result, PELTAROSocialType.Twitter);
                });
                break;
            case 7:
                // Type 7 makes no social share; the coroutine runs on the facade because this
                // proxy cannot start coroutines itself.
                GameFacade.Instance.StartCoroutine(LoadTexture(imagePath));
                SendNotification("18-13");
                break;
        }
	}
	public void SetSickVO(SickVO s){
		m_sickVO = s;
	}

    /// <summary>
    /// Only a successful result leads on to SuccessCallBack; a cancel is only logged, and any other
    /// error is logged with its code and message.
    /// </summary>
    protected void ShareResultHandlerResult(PELTARO.APIResult result, PELTAROSocialType socialType)
    {
        if (result.success)
        {
            Debug.Log("share success");
            SuccessCallBack(socialType);
        }
        else
        {
            PELTARO.APIError error = result.error;
            if (error.code == PELTARO.APIError.Code.Canceled)
            {
                Debug.Log("分享取消");
            }
            else
            {
                Debug.Log("有问题" + error.code + "; error msg = " + error.message);
            }
            
        }
    }

    /// <summary>
    /// Weibo, Twitter and Facebook always show the lzl_24 message box first. The mfromType branches
    /// then add source-specific events and boxes, and a source not listed here gets nothing
    /// further.
    /// </summary>
    void SuccessCallBack(PELTAROSocialType type) {
        switch (type)
        {
            case PELTAROSocialType.SinaWeibo:
            case PELTAROSocialType.Twitter:
            case PELTAROSocialType.Facebook:
                SendNotification("11-17", new MsgBoxInfo(Localization.Get("text_597"), Localization.Get("lzl_24"), null, null, false));
                break;
        }
        if (mfromType == "AD")
        {
            // Unlike the delayed WeChat path, this event names the platform through the enum's
            // ToString.
            SendNotification("17-01", new EventsInfo("ShareHandbillSuccess", type.ToString()));
            //宣传单ID的患者已经有宣传单存在，不给予弹窗展示次数+1提示
            if (IsContainsSickAd(m_sickVO.m_id))
            {
                SendNotification("11-17", new MsgBoxInfo(Localization.Get("text_597"), Localization.Get("leo_168"), null, null, false));
            }
            //宣传单满三张时给予提示
            else if (CUR_SICK_ADS.Count == 3)
            {
                SendNotification("11-17", new MsgBoxInfo(Localization.Get("text_597"), Localization.Get("leo_169"), null, null, false));
            }
            else
            {
                SendNotification("09-15", m_sickVO);
            }
        }
        else if (mfromType == "ST")
        {
            // Photo shares only log an event, plus the Weibo box below.
            SendNotification("17-01", new EventsInfo("SharePhotoSuccess", type.ToString()));
            if (type == PELTAROSocialType.SinaWeibo)
            {
                
                    SendNotification("11-17", new MsgBoxInfo(Localization.Get("text_597"), Localization.Get("lzl_24"), null, null, false));
  
                    
            }
        }
        else if (mfromType == "QRDO")
        {
            if (type == PELTAROSocialType.SinaWeibo)
            {

                SendNotification("11-17", new MsgBoxInfo(Localization.Get("text_597"), Localization.Get("lzl_24"), null, null, false));

            }
        }
        else if (mfromType == "QRST")
        {
            if (type == PELTAROSocialType.SinaWeibo)
            {

                SendNotification("11-17", new MsgBoxInfo(Localization.Get("text_597"), Localization.Get("lzl_24"), null, null, false));


            }
        }
    }

    IEnumerator LoadTexture(string url)
    {
        WWW www = new WWW("file:///"+url);
        yield return www;
        // The texture's own name is used as the saved name, and the result is only logged.
        PELTAROSupply.Image.SaveImageTexture(www.texture, www.texture.name, result =>
        {
            Debug.Log("save image:" + result.ToJson());
        });
    }
}
