/*
 * Drives an in-app payment SDK through the APIDispatcher message bus and a backend HTTP service.
 * InitMidas registers this singleton as receiver for PROTOCOL once and stores the offer id,
 * sandbox flag and app key. InitWithUser then pulls the logged-in user's session from the
 * com.peltaro.msdk protocol, caches it, and sends initMidas whenever the open id changes. The
 * purchase methods each call InitWithUser unless told not to, send a payReq message and park the
 * callback in m_purchaseResolver under its message id; OnPayResult later resolves it. Pay,
 * QueryBalance and RequestReward reuse the cached session fields to build HTTP requests and map
 * the replies onto their callbacks.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using PELTARO.API;
using HTTP;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Application = UnityEngine.Application;

namespace PELTARO.SDK
{
    /// <summary>
    /// 手机腾讯SDK
    /// </summary>
    [APIProtocolAttribute(PROTOCOL)]
    public class PELTAROMidas : SingletonClass<PELTAROMidas>, IAPIReceiver
    {
        /// <summary>
        /// The protocol this receiver is registered under. Every initMidas and payReq message is
        /// created with it.
        /// </summary>
        public const string PROTOCOL = "com.peltaro.midas";
        /// <summary>
        /// Set by the first InitMidas call. Later calls return at once, so the offer id, sandbox
        /// flag and app key cannot be changed afterwards.
        /// </summary>
        private bool m_inited;
        private bool m_isSandBox;
        private string m_offerId;
        private string m_appKey;
        /// <summary>
        /// Open id of the session last sent with initMidas. InitWithUser compares the current user
        /// against it to decide whether to re-send, and Reset nulls it to force a re-send.
        /// </summary>
        private string m_lastOpenId;
        private string m_openKey;
        private string m_sessionId;
        private string m_sessionType;
        private string m_pf;
        private string m_pfkey;
        public string appKey => m_appKey;
        /// <summary>
        /// Holds purchase callbacks keyed by payReq message id until OnPayResult resolves them.
        /// </summary>
        private APICallbackResolver<IAPManager.MidasPurchaseResult> m_purchaseResolver = new APICallbackResolver<IAPManager.MidasPurchaseResult>();

        public void InitMidas(string offerId, bool isSandBox, string appKey)
        {
            if (m_inited) return;
            // Registration happens before the fields are stored. The GetUserData call below only
            // logs whether a user is logged in and caches nothing, so the session fields stay null
            // until InitWithUser runs.
            SingletonMonoBehaviourClass<APIDispatcher>.instance.registReceiver<PELTAROMidas>(instance, PROTOCOL, null);
            m_inited = true;
            m_isSandBox = isSandBox;
            m_offerId = offerId;
            m_appKey = appKey;
            APIMessage req = APIMessage.Create("com.peltaro.msdk", "GetUserData");
            var resp = SingletonMonoBehaviourClass<APIDispatcher>.instance.call(req);
            IAPManager.Log(resp== null ? $"Midas user not login!":$"Midas user signined.");
        }

        public string pf => m_pf;

        public string pfkey => m_pfkey;

        public string openid => m_lastOpenId;

        public string openkey => m_openKey;

        public string offerid => m_offerId;

        /// <summary>
        /// Returns null when the msdk protocol gives no reply, leaving the cache untouched.
        /// Otherwise a reply whose open id equals the cached one and is not empty re-sends nothing.
        /// For example, a first call with open id A caches A's keys and sends initMidas. A second
        /// call with A only logs. After Reset or a switch to B, the keys are re-read and initMidas
        /// is sent again. A null or empty open id re-sends on every call.
        /// </summary>
        [APIMethod("InitWithUser")]
        public MidasInitUserResult InitWithUser()
        {
            APIMessage req = APIMessage.Create("com.peltaro.msdk", "GetUserData");
            APIMessage resp = SingletonMonoBehaviourClass<APIDispatcher>.instance.call(req);
            if(resp == null)
            {
                IAPManager.Log("userData resp is null!");
                return null;
            }
            var openId = resp.getProperty<string>("openId");
            var ret = new MidasInitUserResult();
            if(m_lastOpenId == openId && !string.IsNullOrEmpty(openId)) {
                IAPManager.Log($"Midas user Inited! :" + openId);
            } else {
                IAPManager.Log($"Midas initMidas msg");
                m_lastOpenId = openId;
                m_openKey = resp.getProperty<string>("openKey");
                m_sessionId = resp.getProperty<string>("sessionId");
                m_sessionType = resp.getProperty<string>("sessionType");
                m_pf = resp.getProperty<string>("pf");
                m_pfkey = resp.getProperty<string>("pfkey");
                APIMessage midasInitReq = APIMessage.Create(PROTOCOL, "initMidas");
                midasInitReq.property("offerId", m_offerId);
                midasInitReq.property("openId", m_lastOpenId);
                midasInitReq.property("openKey", m_openKey);
                midasInitReq.property("sessionId", m_sessionId);
                midasInitReq.property("sessionType", m_sessionType);
                midasInitReq.property("sandbox", m_isSandBox);
                midasInitReq.property("pf", m_pf);
                midasInitReq.property("pfkey", m_pfkey);
                SingletonMonoBehaviourClass<APIDispatcher>.instance.send(midasInitReq);
            }

            // The result is filled from the cache in both branches, so it always matches the
            // session most recently sent with initMidas.
            ret.openId = m_lastOpenId;
            ret.openKey = m_openKey;
            ret.pf = m_pf;
            ret.pfKey = m_pfkey;
            ret.sessionId = m_sessionId;
            ret.sessionType = m_sessionType;
            ret.offerid = m_offerId;
            return ret;
        }

        /// <summary>
        /// Clears only the open id. The other session fields stay until the next InitWithUser
        /// overwrites them, and that call re-sends initMidas because the open id no longer matches.
        /// </summary>
        [APIMethod("Reset")]
        public void Reset()
        {
            IAPManager.Log("Midas Reset");
            m_lastOpenId = null;
        }

        /// <summary>
        /// Coin-mode purchase. The session is refreshed first, then count goes out as a string
        /// together with the change-count flag. sku appears only in the log line.
        /// </summary>
        public void PurchaseCoinRequest(string sku,int count, int price,bool isCanChangeCount, IAPManager.MidasPurchaseResult callback = null)
        {
            InitWithUser();
            IAPManager.Log($"Midas pay request: {sku} {count}");
            var paras = new Hashtable();
            paras.Add("isCoinMode", true);
            paras.Add("count", count.ToString());
            paras.Add("isCanChangeCount", isCanChangeCount);
            var req = APIMessage.Create(PROTOCOL, "payReq", paras);        
            //注册回调
            m_purchaseResolver.RegisterCallback(req.MessageId, callback);
            // The callback is registered before sending, so the resolver already holds it when the
            // matching OnPayResult arrives. A null callback is tolerated there because it is
            // invoked with ?.
            SingletonMonoBehaviourClass<APIDispatcher>.instance.send(req);
        }

        /// <summary>
        /// Goods purchase where the server supplies the token, which is passed through as
        /// goodsTokenUrl. With initUser false, the request uses whatever session was last
        /// initialized.
        /// </summary>
        public void PurchaseGoodsRequestServerToken(string serverToken, IAPManager.MidasPurchaseResult callback = null, bool initUser = true)
        {
            if(initUser)
                InitWithUser();
            var paras = new Hashtable();
            paras.Add("isCoinMode", false);
            paras.Add("isServerToken", true);
            paras.Add("goodsTokenUrl", serverToken);
            var req = APIMessage.Create(PROTOCOL, "payReq", paras);        
            //注册回调
            m_purchaseResolver.RegisterCallback(req.MessageId, callback);
            SingletonMonoBehaviourClass<APIDispatcher>.instance.send(req);
        }
        
        /// <summary>
        /// Client-built goods purchase of exactly one unit, with the count locked. The order id and
        /// account id travel together as appMetadata: order O1 and account U9 give O1:U9.
        /// </summary>
        public void PurchaseGoodsRequest(string accountId,string cisorderId, string goodId, int price, 
            string goodName, string goodDesc, IAPManager.MidasPurchaseResult callback = null,bool initUser = true)
        {
            if(initUser)
                InitWithUser();
            Debug.Log("Midas purchase good oriderId: "+cisorderId);
            // 发起跨平台支付
            string token = $"{cisorderId}:{accountId}";
            // Empty names and descriptions get defaults, so goodsMeta, joined as name*desc, always
            // has both parts.
            if (string.IsNullOrEmpty(goodName))
            {
                goodName = "商品";
            }

            if (string.IsNullOrEmpty(goodDesc))
            {
                goodDesc = "无";
            }
            var paras = new Hashtable();
            paras.Add("isCoinMode", false);
            paras.Add("isServerToken", false);
            
            // Built as goodId*(price×10)*1. For example, goodId g1 with price 6 gives g1*60*1.
            paras.Add("productId", string.Format("{0}*{1}*1",goodId, price * 10));
            paras.Add("count", "1");
            paras.Add("appKey", m_appKey);
            paras.Add("isCanChangeCount", false);
            paras.Add("goodsMeta", goodName + "*" + goodDesc);
            paras.Add("appMetadata", token);
            var req = APIMessage.Create(PROTOCOL, "payReq", paras);
            //注册回调
            m_purchaseResolver.RegisterCallback(req.MessageId, callback);
            SingletonMonoBehaviourClass<APIDispatcher>.instance.send(req);
        }

        /// <summary>
        /// Reply to a payReq. msgid is the message id the request was registered under, which lets
        /// the resolver find its callback. Status precedence runs as follows. A msg equal to the
        /// NeedLogin enum name wins over suc and cancel, and it also calls Reset so the next
        /// purchase re-initializes the session. Then suc gives Success, then cancel gives Cancel,
        /// and anything else gives Failed. The fourth callback argument is always null.
        /// </summary>
        [APIMethod("OnPayResult")]
        public void OnPayResult([APIParamAttribute("suc")] bool suc,[APIParamAttribute("cancel")] bool cancel, [APIParamAttribute("code")] string code, [APIParamAttribute("msg")] string msg,[APIParamMID] long msgid)
        {
            Debug.Log("MidasPay result: "+suc+", cancel: "+cancel+", code: "+code+", msg: "+msg+", msgid: "+msgid);
            m_purchaseResolver.Resolve(msgid,(callback) =>
            {
                IAPManager.MidasPurchaseStatus status = IAPManager.MidasPurchaseStatus.Failed;
                if(msg == IAPManager.MidasPurchaseStatus.NeedLogin.ToString())
                {
                    Reset();
                    status = IAPManager.MidasPurchaseStatus.NeedLogin;
                }
                else if (suc)
                {
                    status = IAPManager.MidasPurchaseStatus.Success;
                }
                else if (cancel)
                {
                    status = IAPManager.MidasPurchaseStatus.Cancel;
                }
                
                callback?.Invoke(status,code,msg,null);
            });            
        }
        
        /// <summary>
        /// Midas支付
        /// </summary>
        /// <param name="amount">支付金额,角为单位:腾讯支付的单位都是Q币以角为单位(1Q币=10角)，而不是以元为单位</param>
        /// <param name="callback"></param>
        public void Pay(int amount, MidasPayResult callback = null)
        {
            // Refreshes the session, then POSTs an empty body to IAPVerify_URL/midas/pay. The
            // cached session and the amount go in the query string, and the app id and signature
            // go in headers.
            InitWithUser();
            
            PELTAROHttpRequest.QueryString qs = new PELTAROHttpRequest.QueryString();
            qs.Add("appid", m_offerId);
            qs.Add("openid", m_lastOpenId);
            qs.Add("openkey", m_openKey);
            qs.Add("pf", m_pf);
            qs.Add("pfkey", m_pfkey);
            qs.Add("sandbox", m_isSandBox.ToString());
            qs.Add("sessionid", m_sessionId);
            qs.Add("sessiontype", m_sessionType);
            qs.Add("amt", amount.ToString());
            string requestUrl = $"{SingletonMonoBehaviourClass<IAPManager>.instance.IAPVerify_URL}/midas/pay?{qs.FormatQueryStr()}";
            // Only the part before '?' is logged, which keeps session values such as openkey out
            // of the log.
            Debug.Log("MidasPay FinalUrl: \n" + requestUrl.Split('?')[0]);

            Dictionary<string, string> headers = new Dictionary<string, string>();
            headers.Add("X-API-ID", AppIdentifier.Id);
            headers.Add("X-API-SIG", AppIdentifier.Sig);
            headers.Add("Accept", "*/*");
            headers.Add("Content-Type", "");
            Debug.Log("Headers: " + string.Join(",", headers.Keys));
            PELTAROHttpRequest.MakePELTARORequest(null, "POST", requestUrl, "",
                headers,
                30.0f,
                (ret, resp) =>
                {
                    Debug.Log(ret);
                    // With no callback, the reply is dropped after logging. A 200 reply maps as
                    // follows. An empty body gives InternalError. success true gives Success with
                    // the orderid. A missing error object gives Failed. Otherwise the result is
                    // Failed with the error text, except for the remote case below.
                    if (callback == null) return;
                    if (resp!=null && resp.status == 200)
                    {
                        string jsonStr = resp.Text;
                        if (string.IsNullOrEmpty(jsonStr))
                        {
                            callback(MidasPayErrorCode.InternalError, null, "Internal Error");
                            return;
                        }

                        try
                        {
                            JObject jsonObj = JObject.Parse(jsonStr);
                            if (jsonObj["success"].ToObject<bool>())
                            {
                                callback(MidasPayErrorCode.Success, jsonObj["orderid"].ToString(), null);
                            }
                            else
                            {
                                JToken errorObj = jsonObj["error"];
                                if (errorObj == null)
                                {
                                    callback(MidasPayErrorCode.Failed, null, "Server return empty error");
                                }
                                else
                                {
                                    // remote is turned into text and parsed again, so it may hold
                                    // a nested JSON string. An err_code that starts with 1034
                                    // becomes InsufficientBalance with the remote msg. Any other
                                    // code falls through to Failed.
                                    if (errorObj["remote"] != null)
                                    {
                                        JObject remoteObj = JObject.Parse(errorObj["remote"].ToString());
                                        if (remoteObj["err_code"].ToObject<string>().StartsWith("1034"))
                                        {
                                            callback(MidasPayErrorCode.InsufficientBalance, null,
                                                remoteObj["msg"]
                                                    .ToString());
                                            return;
                                        }
                                    }
                                    callback(MidasPayErrorCode.Failed, null, errorObj.ToString());
                                }
                            }
                        }
                        catch (Exception)
                        {
                            // Any parse error or missing key, such as a missing success, orderid
                            // or remote err_code, ends as InternalError with no message.
                            callback(MidasPayErrorCode.InternalError, null, null);
                        }
                    }
                    else
                    {
                        if (callback != null)
                        {
                            // A null response or a non-200 status gives NetworkError, with the
                            // response text appended when there is one.
                            callback(MidasPayErrorCode.NetworkError, null, "Failed:"+resp?.Text);
                        }
                    }
                }, null);
        }

        /// <summary>
        /// Result codes passed to MidasPayResult. Pay produces Success, InternalError, Failed,
        /// NetworkError and InsufficientBalance.
        /// </summary>
        public enum MidasPayErrorCode
        {
            Success = 0,
            InternalError = 1000,
            RemoteError = 1001,
            Failed = 1002,
            NetworkError = 1003,
            InsufficientBalance = 1004,
        }

        /// <summary>
        /// orderid is set only on Success. error carries text on the other outcomes, except after a
        /// parse exception, where it is null.
        /// </summary>
        public delegate void MidasPayResult(MidasPayErrorCode code, string orderid, string error);


        /// <summary>
        /// 查询余额
        /// </summary>
        public void QueryBalance(MidasQueryBalanceResult callback = null)
        {
            // Same request shape as Pay but without amt, sent to /midas/balance. The callback gets
            // true with the detail object decoded into MidasBalanceInfo, or false with an error
            // text.
            InitWithUser();

            PELTAROHttpRequest.QueryString qs = new PELTAROHttpRequest.QueryString();
            qs.Add("appid", m_offerId);
            qs.Add("openid", m_lastOpenId);
            qs.Add("openkey", m_openKey);
            qs.Add("pf", m_pf);
            qs.Add("pfkey", m_pfkey);
            qs.Add("sandbox", m_isSandBox.ToString());
            qs.Add("sessionid", m_sessionId);
            qs.Add("sessiontype", m_sessionType);
            string requestUrl = $"{SingletonMonoBehaviourClass<IAPManager>.instance.IAPVerify_URL}/midas/balance?{qs.FormatQueryStr()}";
            Debug.Log("MidasPay FinalUrl: \n" + requestUrl.Split('?')[0]);

            Dictionary<string, string> headers = new Dictionary<string, string>();
            headers.Add("X-API-ID", AppIdentifier.Id);
            headers.Add("X-API-SIG", AppIdentifier.Sig);
            headers.Add("Accept", "*/*");
            headers.Add("Content-Type", "");
            Debug.Log("Headers: " + string.Join(",", headers.Keys));
            PELTAROHttpRequest.MakePELTARORequest(null, "POST", requestUrl, "",
                headers,
                30.0f,
                (ret, resp) =>
                {
                    Debug.Log(ret);
                    if (callback == null) return;
                    if (resp!=null && resp.status == 200)
                    {
                        string jsonStr = resp.Text;
                        if (string.IsNullOrEmpty(jsonStr))
                        {
                            callback(false, null, "Internal Error");
                            return;
                        }

                        try
                        {
                            JObject jsonObj = JObject.Parse(jsonStr);
                            if (jsonObj["success"].ToObject<bool>())
                            {
                                MidasBalanceInfo balanceInfo = JsonHelper.jsonDecode<MidasBalanceInfo>(jsonObj["detail"].ToString());
                                callback(true, balanceInfo, null);
                            }
                            else
                            {
                                JToken errorObj = jsonObj["error"];
                                // A missing error object throws here, and the catch below reports
                                // the exception message.
                                callback(false, null, errorObj.ToString());
                            }
                        }
                        catch (Exception e)
                        {
                            callback(false, null, e.Message);
                        }
                    }
                    else
                    {
                        if (callback != null)
                        {
                            // A null response or a non-200 status reports false with "Failed:"
                            // plus any response text.
                            callback(false, null, "Failed:" + resp?.Text);
                        }
                    }
                }, null);
        }

        /// <summary>
        /// 领取红包
        /// </summary>
        /// <param name="rewardKeyName"></param>
        /// <param name="rewardId"></param>
        /// <param name="url"></param>
        /// <param name="callback"></param>
        [APIMethod("RequestReward")]
        public async void RequestReward(string rewardKeyName, string rewardId, string url, Action<PELTAROWebResponse> callback)
        {
            // Because the method is async void, callers cannot await it; only the callback sees
            // the response. rewardKeyName becomes the JSON key that holds rewardId next to the
            // session fields: key rid with id 7 puts "rid":"7" into the body posted to url. If the
            // key is null or equals one of the keys added after it, Hashtable.Add throws.
            InitWithUser();
            System.Collections.Hashtable para = new System.Collections.Hashtable();
            para.Add(rewardKeyName ,rewardId);
            para.Add("appid", m_offerId);
            para.Add("openid", m_lastOpenId);
            para.Add("openkey", m_openKey);
            para.Add("pf", m_pf);
            para.Add("pfkey", m_pfkey);
            // sandbox goes in as a bool here, while Pay and QueryBalance send it as a string.
            para.Add("sandbox", m_isSandBox);
            para.Add("sessionid", m_sessionId);
            para.Add("sessiontype", m_sessionType);
           
            string token = JsonHelper.jsonEncode(para);
            var reqMidasVerify = PELTAROWebRequest.CreatePELTARORequest("", "POST", url, token, null, 30);
            var result = await reqMidasVerify.sendAsync();
            if (callback != null)
            {
                callback(result);
            }
        }
        
        public delegate void MidasQueryBalanceResult(bool suc, MidasBalanceInfo detailInfo, string error);

        /// <summary>
        /// Filled from the detail object of a successful balance reply.
        /// </summary>
        public class MidasBalanceInfo
        {
            public int balance;         //游戏币余额
            public int gen_balance;     //【不可用】赠币余额
            public int save_amt;        //累计充值金额
            public int first_save;      //首次充值金额
            public int cost_sum;        //累计消费
            public int present_sum;     //【不可用】累计赠送额
        }

        /// <summary>
        /// Snapshot of the cached session returned by InitWithUser. Later changes to the cache do
        /// not alter an instance already returned.
        /// </summary>
        public class MidasInitUserResult
        {
            public string openId;
            public string openKey;
            public string pf;
            public string pfKey;
            public string sessionId;
            public string sessionType;
            public string offerid;
        }
    }
}
