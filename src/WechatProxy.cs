/*
 * Runs a one-time reward for following an official WeChat account, with its state kept in a
 * WechatAwardVO inside AllSaveData. AuthWechat asks the SDK for a login, swaps the returned code
 * for a union id and stores that id. IsFollowed first looks up a WeChatReward record in LeanCloud,
 * and only when none exists asks the HTTP status endpoint whether the user is subscribed.
 * FetchReward grants the items, marks the reward fetched and saves a LeanCloud record, so later
 * follow checks report false. Each flow keeps a single callback field, so a new request replaces
 * the callback of a pending one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Patterns;

using Newtonsoft.Json;

public class WechatProxy : Proxy
{
    /// <summary>
    /// The union id and "?format=json" are appended to this base for each status query.
    /// </summary>
    private const string CHECK_URL = "https://api.example/api/wechat/status/unionid/";

    private WechatAwardVO m_wechatAwardVO;

    private Action<bool> m_isFollowCallback;
    private Action<bool> m_authCallback;
    private Action<bool> m_wxFetchCallback;

    /// <summary>
    /// Holds the last status reply; LoadSaveData resets it to not subscribed with an empty
    /// assignment id.
    /// </summary>
    private check_wechat_info m_checkInfo;

    public WechatProxy() : base("proxy_wechat")
    { }

    public void LoadSaveData(AllSaveData save)
    {
        if (save.m_wechatAwardVO == null) {
            save.m_wechatAwardVO = new WechatAwardVO();
        }
        m_wechatAwardVO = save.m_wechatAwardVO;

        m_checkInfo = new check_wechat_info();
        m_checkInfo.isSubscribed = false;
        m_checkInfo.assignmentId = "";
    }

    public void SyncStatus()
    {
        PELTARO.SingletonMonoBehaviourClass<PELTARO.CatHospitalManager>.instance.Init(null);
    }

    public bool IsSigned()
    {
        // Signed in means a non-empty union id.
        return !string.IsNullOrEmpty(m_wechatAwardVO.m_unionId);
    }

    public void IsFollowed(Action<bool> callback)
    {
        m_isFollowCallback = callback;
        checking();
    }

    public void IsFetchInWechat(Action<bool> callback)
    {
        m_wxFetchCallback = callback;
        // A non-empty assignmentId from an earlier reply answers true at once; otherwise the
        // status endpoint is queried.
        if (string.IsNullOrEmpty(m_checkInfo.assignmentId) )
            GameFacade.Instance.StartCoroutine(checkingFetch());
        else
        {
            if (m_wxFetchCallback != null)
                m_wxFetchCallback(true);
        }
    }

    public bool IsFetchedAward()
    {
        // If neither the game setting nor the system language is "PRC", the reward counts as
        // already fetched, so it is never offered.
        if ((Facade.RetrieveProxy("proxy_setting") as SettingProxy).CUR_LANGUAGE != "PRC" && GameUtils.GetSystemLanguage() != "PRC") {
            return true;
        }

        return m_wechatAwardVO.m_fetched;
    }

    public void AuthWechat(Action<bool> callback)
    {
        m_authCallback = callback;
        // The handler is subscribed before the request is sent, and onAuthDone removes itself, so
        // each AuthWechat call leads to one union id exchange.
        PELTARO.SingletonClass<PELTARO.SDK.PELTAROWeChat>.instance.OnAuthReq += onAuthDone;
        PELTARO.SingletonClass<PELTARO.SDK.PELTAROWeChat>.instance.SendLoginRequest();
    }

    void onAuthDone(bool success, string wechat_code)
    {
        PELTARO.SingletonClass<PELTARO.SDK.PELTAROWeChat>.instance.OnAuthReq -= onAuthDone;
        PELTARO.SingletonClass<PELTARO.SDK.PELTAROWeChat>.instance.GetUnionID(
            wechat_code,
            "YOUR_WECHAT_APP_SECRET",
            OnGetUnionID
        );
    }

    void OnGetUnionID(PELTARO.APIResult<string> result)
    {
        if (result.success)
        {
            // 获取平台成功
            Debug.Log(">>>>>>>>>>>>>>>> login wechat success <<<<<<<<<<<<<<<<<<");
            Debug.Log("unionId: " + result.data);
            // The union id lives only in the save VO and is stored with the rest of the save.
            m_wechatAwardVO.m_unionId = result.data;
            if (m_authCallback != null)
                m_authCallback(true);
        }
        else
        {
            if (m_authCallback != null)
                m_authCallback(false);
        }
    }

    public void CleanWechatAuth()
    {
        // Emptying the union id makes IsSigned return false.
        m_wechatAwardVO.m_unionId = "";
    }

    public void ToFollow()
    {
        // Loads the QR texture from Resources and saves it to the gallery; on success it opens
        // WeChat's scanner through its URL scheme, and on failure it shows an error box through
        // "11-17".
        Texture2D texture = Resources.Load<Texture2D>("WeChatQRCode");
        var data = texture.GetPixel(0, 0);  

        PELTARO.PELTAROSupply.Image.SaveImageTexture(texture, "示例公众号二维码", (PELTARO.APIResult<string> result) =>
        {
            if (result.success)
            {
                Debug.Log("SaveImageToGallery success:" + result.data);
                Application.OpenURL("weixin://scanqrcode");
            }
            else
            {
                Debug.Log("SaveImageToGallery failed:" + result.error.ToString());
                this.SendNotification("11-17", new MsgBoxInfo("关注公众号", "二维码存储出错：" + result.error.ToString()));
            }
        });
    }

    public void FetchReward()
    {
        List<RewardVO> rewards = new List<RewardVO>();
        // Reward entries are type ids 3 and 16 with amounts 50 and 10, sent through "07-02".
        rewards.Add(new RewardVO(3, 50, null)); // 奖励椰子币50
        rewards.Add(new RewardVO(16, 10, null)); // 奖励咖啡机10
        SendNotification("07-02", rewards.ToArray());

        // The fetched flag is set before the LeanCloud record is saved and does not depend on that
        // save.
        m_wechatAwardVO.m_fetched = true;

        string className = "WeChatReward";
        Dictionary<string, string> fieldsData = new Dictionary<string, string>();
        // The record is keyed by union_id, which is the key checking() later searches for.
        fieldsData.Add("union_id", m_wechatAwardVO.m_unionId);
        LeanCloudHelper.Save(className, fieldsData);
    }

    public bool IsFirstOpen()
    {
        return m_wechatAwardVO.m_isFirstOpen;
    }

    public void MakeOpened()
    {
        m_wechatAwardVO.m_isFirstOpen = false;
    }

    private void onAuthResult(PELTARO.WeChatAuth.AuthResult result, string unionId)
    {
        // Stores the union id only on success, then reports success as a bool.
        if (result == PELTARO.WeChatAuth.AuthResult.Success)
        {
            m_wechatAwardVO.m_unionId = unionId;
        }

        if (m_authCallback != null)
            m_authCallback(result == PELTARO.WeChatAuth.AuthResult.Success);
    }

    private async void checking()
    {
        string className = "WeChatReward";
        string queryFieldName = "union_id";
        string queryFieldValue = m_wechatAwardVO.m_unionId;
        var queryResult = await LeanCloudHelper.Find (
            className, queryFieldName, queryFieldValue);
        // A record already saved for this union id means the reward was claimed, and that is
        // reported as not followed.
        if (queryResult != null) //账号已领取微信奖励
        {
            if (m_isFollowCallback != null)
                m_isFollowCallback(false);
            return;
        }
        else
        {
        //判断用户是否在公众号中
        GameFacade.Instance.StartCoroutine(checkingFollow());
        }
  }

    private IEnumerator checkingFollow()
    {
        // A network error or isSubscribed being false both report false. The parsed reply replaces
        // m_checkInfo, which also updates the assignmentId that IsFetchInWechat checks.
        WWW www = new WWW(CHECK_URL + m_wechatAwardVO.m_unionId + "?format=json");
        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            Debug.Log("checking follow: " + www.text);
            m_checkInfo = JsonConvert.DeserializeObject<check_wechat_info>(www.text);
            if (m_checkInfo.isSubscribed)
            {
                if (m_isFollowCallback != null)
                    m_isFollowCallback(true);
                yield break;
            }
        }

        Debug.Log("not follow the wechat.");
        if (m_isFollowCallback != null)
            m_isFollowCallback(false);
    }

    private IEnumerator checkingFetch()
    {
        WWW www = new WWW(CHECK_URL + m_wechatAwardVO.m_unionId + "?format=json");
        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            Debug.Log("checking wx fetch: " + www.text);
            m_checkInfo = JsonConvert.DeserializeObject<check_wechat_info>(www.text);
            // A non-empty assignmentId counts as the reward having been fetched inside WeChat.
            if (!string.IsNullOrEmpty(m_checkInfo.assignmentId))
            {
                if (m_wxFetchCallback != null)
                    m_wxFetchCallback(true);
                yield break;
            }
        }

        Debug.Log("not fetch on wechat.");
        if (m_wxFetchCallback != null)
            m_wxFetchCallback(false);
    }
}

/// <summary>
/// JsonConvert fills these fields from the matching keys in the status reply.
/// </summary>
[Serializable]
class check_wechat_info
{
    public bool isSubscribed;
    public string assignmentId;
}
