/*
 * Wraps a native bridge in a singleton. Most public methods first register the instance with
 * APIDispatcher under MSDK_APINAME. They then build an APIMessage that names a native method, and
 * either send it one way or call it and read properties from the reply. A missing reply falls back
 * to false, an empty string or null instead of throwing. The native side reports webview opening
 * and closing through the APIMethod-attributed OnWebviewResult, which re-raises it on
 * webviewCallback. The login-status decode works differently: it parses the URL locally and posts
 * it over HTTP, reporting back through a callback.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;
using PELTARO.SDK;
using PELTARO.API;
namespace PELTARO.SDK
{
    [APIProtocol("com.peltaro.msdk")]
    public class MSDKSupplementary : SingletonClass<MSDKSupplementary>,PELTARO.API.IAPIReceiver
    {
        const string MSDK_APINAME = "com.peltaro.msdk";
        bool mInit = false;
        /// <summary>
        /// Starting the event with an empty lambda gives it a handler before any subscriber joins,
        /// so it is not null at that point.
        /// </summary>
        public event MSDKWebviewNotify webviewCallback = (CISMSDKWebViewState mState,string mExtra) => {};
        #region - public interface
        /// <summary>
        /// Registration happens once; mInit blocks repeat registration. The other public methods
        /// call this before building a message, and the notice methods do so only after their scene
        /// check passes.
        /// </summary>
        public void TryInit() {
            if (mInit) return;
            APIDispatcher.instance.registReceiver(MSDKSupplementary.instance,MSDK_APINAME);
            mInit = true;
        }
        /// <summary>
        /// 微信是否安装
        /// </summary>
        /// <returns></returns>
        public bool IsWeChatAppInstalled() {
            TryInit();
            APIMessage api = APIMessage.Create(MSDK_APINAME,"IsWeChatAppInstalled");
            // call waits for a reply message, and a null reply is treated as not installed.
            APIMessage ret = APIDispatcher.instance.call(api);
            if(ret == null)
                return false;
            return ret.getProperty<bool>("isInstalled");
        }
        /// <summary>
        /// QQ是否安装
        /// </summary>
        /// <returns></returns>
        public bool IsQQAppInstalled() {
            TryInit();
            APIMessage api = APIMessage.Create(MSDK_APINAME,"IsQQAppInstalled");
            APIMessage ret = APIDispatcher.instance.call(api);
            if(ret == null)
                return false;
            return ret.getProperty<bool>("isInstalled");
        }
        /// <summary>
        /// 打开浏览器
        /// </summary>
        /// <param name="url">URL.</param>
        public void OpenURL(string url) {
            TryInit();
            APIMessage api = APIMessage.Create(MSDK_APINAME,"OpenURL")
                .property("url",url);
            APIDispatcher.instance.send(api);
        }
        /// <summary>
        /// Webview打开和关闭会回调，需要业务注册回调
        /// </summary>
        /// <param name="evt">Evt.</param>
        /// <param name="extra">Extra.</param>
        [APIMethod("OnWebviewResult")]
        public void OnWebviewResult([APIParam("evt")]string evt,
                                      [APIParam("extra")]string extra)
        {
            // evt is compared case-sensitively, and any value other than exactly opened or closed
            // raises nothing.
            if(evt.Equals("opened"))
            {
                webviewCallback?.Invoke(CISMSDKWebViewState.Opened,extra);
            }
            else if (evt.Equals("closed"))
            {
                webviewCallback?.Invoke(CISMSDKWebViewState.Closed, extra);
            }
        }
        /// <summary>
        /// 获取自定义的加密URL，QQ会员反作弊
        /// </summary>
        /// <returns>The encode UR.</returns>
        /// <param name="url">URL.</param>
        public string GetEncodeURL(string url)
        {
            TryInit();
            APIMessage api = APIMessage.Create(MSDK_APINAME, "GetEncodeURL")
                .property("url", url);
            APIMessage ret = APIDispatcher.instance.call(api);
            if (ret == null)
                return "";
            string encodeUrl = ret.getProperty<string>("encodeUrl");
            // A missing reply and a null or empty property both produce an empty string, so
            // callers never receive null.
            return string.IsNullOrEmpty(encodeUrl) ? "" : encodeUrl;

        }
        /// <summary>
        /// 通用反作弊接口，手Q和微信会员，腾讯视频
        /// 微信会员反作弊的使用在1.0994版本 sdk包里面新增了一个微信会员的反作弊 的使用案例，在该案例中
        /// 可以参考MsdkCallback类中的onDecodeQQVipLoginStatusResult和onDecodeWxLoginStatusResult类中如何使用。
        /// 详情参考 http://wiki.open.qq.com/wiki/%E5%8F%8D%E4%BD%9C%E5%BC%8AAPI.md
        /// </summary>
        /// <param name="url">URL.</param>
        /// <param name="isTestEnv">Is test env.</param>
        public void GetDecodeLoginStatus(string url, Action<bool,string> decodeResultCallback,bool isTestEnv = false)
        {
            TryInit();
            // Everything after the first '?' is taken as the query; if there is no '?', IndexOf
            // returns -1 and the whole url is split. For example, a?x=1&msdkEncodeParam=abc&y=2
            // gives the pairs x=1, msdkEncodeParam=abc and y=2.
            string[] paramList = url.Substring(url.IndexOf('?') + 1).Split('&');
            string encodeParam = "";
            for (int i = 0; i < paramList.Length; i++)
            {
                var tmp = paramList[i].Split('=');
                // A pair counts only if it splits into exactly two parts, so a value containing
                // '=' is skipped, and the first matching pair wins; in the example encodeParam
                // becomes abc, which is later sent as the POST body.
                if (tmp.Length == 2 && tmp[0].Equals("msdkEncodeParam"))
                {
                    encodeParam = tmp[1];
                    break;
                }
            }
            var postParam = encodeParam;
            // The test flag picks the base address, and both bases end in '?' so the remaining
            // pairs can be appended directly.
            var postUrl = new StringBuilder(isTestEnv ? "http://msdktest.qq.com/comm/decrypv1/?" : "http://msdk.qq.com/comm/decrypv1/?");
            for (int i = 0; i < paramList.Length; i++)
            {
                var tmp = paramList[i].Split('=');
                if (tmp.Length == 2 && !tmp[0].Equals("msdkEncodeParam"))
                {
                    // Each other two-part pair is copied back; an '&' follows it unless it is the
                    // last pair in the list, so in the example the query becomes x=1&y=2.
                    postUrl.Append(paramList[i]);
                    if (i != paramList.Length - 1) postUrl.Append("&");
                }
            }
            // When the skipped pair came last, a trailing '&' remains and is removed here; if no
            // pair was copied, the last character is '?' and nothing is removed.
            if (postUrl[postUrl.Length - 1].Equals('&')) postUrl.Remove(postUrl.Length - 1, 1);

            PELTAROHttpRequest.MakeNormalRequest(
                "GetDecodeLoginStatus",
                "POST",
                postUrl.ToString(),
                postParam,
                null,
                30f,
                (ret,resp) =>
                {
                    // Success requires a non-null response with status 200 and non-empty text;
                    // every other outcome reports false with an empty string.
                    if (resp != null && resp.status == 200 && !string.IsNullOrEmpty(resp.Text)) {
                        decodeResultCallback?.Invoke(true, resp.Text);
                    }else  {
                        decodeResultCallback?.Invoke(false, "");
                    }
                },
                null);
        }
        #endregion
        #region - 宣传位
        public void NoticeShow(string scene) {
            // A null or empty scene returns before TryInit, so no registration happens and no
            // message is sent.
            if (string.IsNullOrEmpty(scene))
                return;
            TryInit();
            APIMessage api = APIMessage.Create(MSDK_APINAME,"showNotice")
                .property("scene",scene);
            APIDispatcher.instance.send(api);
        }

        public void NoticeHide(string scene) {
            if (string.IsNullOrEmpty(scene))
                return;
            TryInit();
            APIMessage api = APIMessage.Create(MSDK_APINAME,"hideNotice")
                .property("scene",scene);
            APIDispatcher.instance.send(api);
        }

        public List<MSDKNoticeInfo> NoticeGetData(string scene)
        {
            // Returns null for an empty scene, a missing reply, empty data, or JSON that fails to
            // decode; a decode exception is only logged.
            if (string.IsNullOrEmpty(scene))
                return null;
            TryInit();
            APIMessage api = APIMessage.Create(MSDK_APINAME, "GetNoticeData")
                .property("scene",scene);
            APIMessage ret = APIDispatcher.instance.call(api);
            if (ret == null)
                return null;
            string json = ret.getProperty<string>("data");
            if (string.IsNullOrEmpty(json))
                return null;
            try
            {
                return JsonHelper.jsonDecode<List<MSDKNoticeInfo>>(json);
            }
            catch (Exception e)
            {
                Debug.Log(e.Message);
                return null;
            }
        }
        #endregion
        /// <summary>
        /// Shape of each list element decoded from the data property in NoticeGetData.
        /// </summary>
        public class MSDKNoticeInfo {
            public string mNoticeId;
            public string mAppId;
            public string mOpenId;
            public string mNoticeUrl;
            public string mNoticeScene;
            public string mNoticeStartTime;
            public string mNoticeEndTime;
            public string mNoticeUpdateTime;
            public string mNoticeOrder;
            public string mNoticeTitle;
            public string mNoticeContent;
            public string mNoticeHImgUrl;
            public string mNoticeHImgHash;
            public string mNoticeVImgUrl;
            public string mNoticeVImgHash;
            public string mNoticeContentWebUrl;
            public string mNoticeCustom;
            public MSDKNoticeType mNoticeType;
            public MSDKNoticeContentType mNoticeContentType;
        }
        #region - notice enums
        public enum MSDKNoticeContentType {
            CONTENTTYPE_TEXT,
            CONTENTTYPE_IMAGE,
            CONTENTTYPE_WEB
        }

        public enum MSDKNoticeType {
            NOTICETYPE_ALERT,
            NOTICETYPE_SCROLL,
            NOTICETYPE_ALL
        }
        #endregion
    }
}
