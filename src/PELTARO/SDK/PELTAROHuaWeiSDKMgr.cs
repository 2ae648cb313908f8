/*
 * Drives a native Huawei plugin through the protocol base class for in-app purchases, game-account
 * login and player-info lookups. API_Init registers this object with APIDispatcher, sends init
 * with the RSA key from the SDK info, and at once asks for purchases to restore. A purchase
 * creates a server order and stores the caller's callback under that order id. The plugin's reply
 * is then verified at the server, the transaction confirmed and the matching server deal returned.
 * The sandbox, player-info, certification and API-client requests each store one callback that the
 * matching Receive_ override forwards to, so only the latest caller of each kind is answered.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;
using PELTARO.API;
using Newtonsoft.Json;

namespace PELTARO.SDK
{
    public class PELTAROHuaWeiSDKMgr : PELTAROHuaweiProtocol<PELTAROHuaWeiSDKMgr>, IAPIReceiver, IIAPSDKProvider
    {
        /// <summary>
        /// When set, a successful purchase reply is dropped before verification, which leaves it
        /// unconfirmed and the caller's callback uncalled.
        /// </summary>
        public static bool SimulateOrderLost { get; set; }
        /// <summary>
        /// Starts as an empty delegate, so Receive_LoginRet can raise it without a null check. Its
        /// arguments are success, player id and a JSON string of the login fields.
        /// </summary>
        public event Action<bool, string, string> LoginCallback = delegate { };
        HuaWeiIAPSDKInfo m_sdkinfo = null;

        /// <summary>
        /// Set only by a successful init reply. Until then, each API_Init call registers again and
        /// sends init again.
        /// </summary>
        bool m_initIAP;
        Action<IAPSDKInfo, ResultEnum, Hashtable> m_initIAPCallback;

        public void API_Init(Hashtable args, Action<IAPSDKInfo, ResultEnum, Hashtable> callback)
        {
            if (m_sdkinfo == null)
            {
                m_sdkinfo =
                    SingletonMonoBehaviourClass<IAPManager>.instance.GetSDKInfo(IAPSDKEnum.HuaWeiIAPSDKInfo)
                        as HuaWeiIAPSDKInfo;
            }

            // Once init has succeeded, later calls answer at once without contacting the plugin.
            if (m_initIAP)
            {
                if (callback != null)
                {
                    callback(m_sdkinfo, ResultEnum.Ok, null);
                }
                return;
            }

            /// register to the callback dispatcher
            SingletonMonoBehaviourClass<APIDispatcher>.instance.registReceiver(this, @PROTOCOL);
            // The RSA key is sent as null when no Huawei SDK info was found. The callback is
            // stored after sending, and RestorePurchase runs without waiting for the init reply.
            Send_InitIAP(@PROTOCOL, m_sdkinfo?.IAP_RSA_KEY);
            m_initIAPCallback = callback;

            RestorePurchase();
        }

        public override void Receive_onInitIAP(bool res, string message)
        {
            if (res)
            {
                m_initIAP = true;
                m_initIAPCallback?.Invoke(m_sdkinfo, ResultEnum.Ok, null);
            }
            else
            {
                // On failure, the plugin's message reaches the caller under the "message" key.
                var paras = new Hashtable();
                paras.Add("message", message);
                m_initIAPCallback?.Invoke(m_sdkinfo, ResultEnum.Failed, paras);
            }
        }

        public void RefreshProducts()
        {
            var products = IAPManager.Products;
            if (products == null || products.Count == 0)
            {
                return;
            }

            Send_RefreshProducts(@PROTOCOL, new List<string>(products.Keys));
        }

        public override void Receive_RefreshProductsRet(List<string> products)
        {
            if (products == null || products.Count == 0)
            {
                return;
            }

            List<IAPProductInfo> iapProducts = new List<IAPProductInfo>();

            foreach (var productJson in products)
            {
                Debug.Log("Receive_RefreshProductsRet productJson:" + productJson);
                if (string.IsNullOrEmpty(productJson))
                {
                    continue;
                }

                // Each product arrives as a flat JSON object of strings. Entries that are empty or
                // have no productId are skipped.
                var skuDetails = JsonHelper.jsonDecode<Dictionary<string,string>>(productJson);
                var productId = skuDetails?["productId"].ToString();
                if (string.IsNullOrEmpty(productId))
                {
                    continue;
                }
                // microsPrice is divided by one million, so "6000000" gives 6.0. priceType "0"
                // maps to Consumables, "1" to NonConsumables and anything else to Subscriptions,
                // and the display price goes under priceDisplay.
                var iapProduct = new IAPProductInfo()
                {
                    sku = skuDetails["productId"].ToString(),
                    name = skuDetails?["productName"].ToString(),
                    description = skuDetails?["productDesc"].ToString(),
                    price = Convert.ToDouble(skuDetails?["microsPrice"]) / 1000000.0,
                    currencyCode = skuDetails?["currency"].ToString(),
                    product_origin = CISIAPProductOrigin.SDK,
                    type = (skuDetails?["priceType"]=="0"?IAPProductType.Consumables:skuDetails?["priceType"] == "1" ?
                    IAPProductType.NonConsumables:IAPProductType.Subscriptions),
                    moreinfos = new Dictionary<string, object>()
                    {
                        ["priceDisplay"] = skuDetails?["price"]
                    }
                };
                iapProducts.Add(iapProduct);
            }
            // Only this reply's products are handed over, since nothing is cached between
            // refreshes.
            SingletonMonoBehaviourClass<IAPManager>.instance.SetIAPProducts(iapProducts, true);
        }

        public void RestorePurchase()
        {
            Send_RestorePurchase(@PROTOCOL);
        }

        /// <summary>
        /// Restored purchases have no caller, so verification gets a null callback and failures are
        /// silent. The transaction is confirmed to the plugin only after the server accepts it.
        /// </summary>
        public override async void Receive_RestorePurchaseRet(bool res, string peltaroOrderId, string purchaseData, string purchaseSign, string errorMsg)
        {
            if (res)
            {
                if (await IAP_Service_Verify(purchaseData, purchaseSign, null))
                {
                    Send_ConfirmTransaction(@PROTOCOL, purchaseData);
                }
            }
        }

        /// <summary>
        /// Maps each server order id to its waiting callback. Dictionary.Add throws if one order id
        /// is registered twice, and entries leave only when their purchase reply arrives.
        /// </summary>
        Dictionary<string, CISIAP.PurchaseResultDelegate> m_purchaseCbDict = new Dictionary<string, CISIAP.PurchaseResultDelegate>();

        /// <summary>
        /// An unknown SKU or a blank order id ends the call with no callback at all. The caller's
        /// data Hashtable is not forwarded to order creation.
        /// </summary>
        public async void PurchaseItem(string sku, Hashtable data, CISIAP.PurchaseResultDelegate callback)
        {
            IAPProductInfo productInfo = null;
            if (sku != null)
            {
                IAPManager.Products?.TryGetValue(sku, out productInfo);
            }

            if (productInfo == null)
            {
                return;
            }

            var ret = await CISIAP.IAPClientAPI.IAPCreatePELTAROOrder(sku, productInfo, null);
            if (!ret.success)
            {
                callback?.Invoke(APIResult<IAPDeal>.Error((long)CISIAPErrorCode.CREATEORDERFAILED, ret.error.message, (int)ret.error.code));
                return;
            }

            var peltaroOrderId = ret.data;
            Debug.Log("peltaroOrderID is: " + peltaroOrderId);
            if (string.IsNullOrWhiteSpace(peltaroOrderId))
            {
                return;
            }
            // register callback
            m_purchaseCbDict.Add(peltaroOrderId, callback);

            // The plugin receives the price as text, the product type as its enum number and the
            // server order id. That id comes back in Receive_PurchaseItemRet to find the callback.
            Send_PurchaseItem(@PROTOCOL, productInfo.price.ToString(), sku, productInfo.name, (int)productInfo.type, peltaroOrderId);
        }

        public override async void Receive_PurchaseItemRet(CISIAPRetCode retCode, string peltaroOrderId, string purchaseData, string purchaseSign, string errorMsg)
        {
            // Replies whose order id has no registered callback are ignored. A found callback is
            // removed first, so a repeated reply for the same order is ignored too.
            CISIAP.PurchaseResultDelegate callback = null;
            if (peltaroOrderId != null)
            {
                m_purchaseCbDict?.TryGetValue(peltaroOrderId, out callback);
            }
            if (callback != null)
            {
                m_purchaseCbDict.Remove(peltaroOrderId);
            }
            else
            {
                return;
            }

            if (retCode == CISIAPRetCode.CISIAP_OK)
            {
                if (SimulateOrderLost)
                {
                    return;
                }
                // After a successful verify, the transaction is confirmed before the deal is
                // queried, and the caller gets whatever QueryDeal returns.
                if (await IAP_Service_Verify(purchaseData, purchaseSign, callback))
                {
                    Send_ConfirmTransaction(@PROTOCOL, purchaseData);
                    callback?.Invoke(await QueryDeal(SingletonMonoBehaviourClass<IAPManager>.instance.UserId, peltaroOrderId));
                }
                else
                {
                    callback?.Invoke(APIResult<IAPDeal>.Error((long)CISIAPServerErrorCode.ME_ORDERINVALID, "purcahse invalid", 0));
                }
            }
            else
            {
                // Plugin failures pass their return code straight through as the error code.
                callback.Invoke(APIResult<IAPDeal>.Error((long)retCode, errorMsg, 0));
            }
        }

        /// <summary>
        /// Optional listener for confirm replies. The Send_ConfirmTransaction calls in this class
        /// do not wait for it.
        /// </summary>
        public Action<bool> onConfirmTransactionRet;
        public override void Receive_ConfirmTransactionRet(bool res)
        {
            onConfirmTransactionRet?.Invoke(res);
        }

        /// <summary>
        /// Looks the order up among unprocessed deals after a fresh server query. A failed query
        /// and a missing order give the same ME_QUERYFAILED error.
        /// </summary>
        async System.Threading.Tasks.Task<APIResult<IAPDeal>> QueryDeal(string accountId, string cisorderId)
        {
            var verifier = CISIAP.GetAccountVerifier(accountId);
            var result = await verifier.QueryAllDeals();

            if (!result.success || result.unprocessed == null)
            {
                return APIResult<IAPDeal>.Error((long)CISIAPServerErrorCode.ME_QUERYFAILED, "query order failed, try later", 0);
            }

            var item = result.unprocessed.Find(deal => deal.PELTAROOrderID == cisorderId);
            if (item == null)
            {
                return APIResult<IAPDeal>.Error((long)CISIAPServerErrorCode.ME_QUERYFAILED, "query order failed, try later", 0);
            }

            IAPManager.Log($"query deal success");
            return APIResult<IAPDeal>.Success(item);
        }

        // IAP service verify
        private async System.Threading.Tasks.Task<bool> IAP_Service_Verify(string purchaseData, string purchaseSign, CISIAP.PurchaseResultDelegate callback)
        {
            // Returns true only for HTTP 200 with a parsable body whose success flag is set. Each
            // failure goes to the callback, when one is given, with its own code: NetworkError for
            // no response, RequestError with the status, ParseFailed with the raw body, and
            // DevError with the server's message.
            Hashtable data = new Hashtable();
            data.Add("userid", SingletonMonoBehaviourClass<IAPManager>.instance.UserId);
            data.Add("purchaseData", purchaseData);
            data.Add("signature", purchaseSign);

            var url = SingletonMonoBehaviourClass<IAPManager>.instance.IAPVerify_URL + "/hw/verify_v4";
            var webResponse = await PELTAROWebRequest.CreatePELTARORequest("HuaweiVerify", "POST", url, JsonHelper.jsonEncode(data), null, 30).sendAsync();

            if (webResponse == null)
            {
                callback?.Invoke(
                    APIResult<IAPDeal>.Error(APICommonError.NetworkError, "network error", 0));
                return false;
            }

            if (webResponse.responseCode != 200)
            {
                callback?.Invoke(APIResult<IAPDeal>.Error(APICommonError.RequestError, $"Resp invalid: {webResponse.responseCode}", 0));
                return false;
            }
            APIResult result = null; ;
            var ret = webResponse.ParseData(ref result);
            if (ret && result.success)
            {
                return true;
            }
            if (!ret)
            {
                callback?.Invoke(APIResult<IAPDeal>.Error(APICommonError.ParseFailed,
                    "data parse error data:" + webResponse.Text, 0));
                return false;
            }

            if (!result.success)
            {
                callback?.Invoke(APIResult<IAPDeal>.Error(APICommonError.DevError,
                    "Verify Failed: " + result.error.message, 0));
                return false;
            }

            return false;
        }

        #region

        Action<bool, bool, string> m_isSandboxCallback;
        public void CheckSandboxEnvironment(Action<bool, bool, string> callback)
        {
            // Only the latest callback is kept. The reply's sandbox-user flag, sandbox-APK flag
            // and APK version pass straight through.
            m_isSandboxCallback = callback;
            Send_IsSandboxActivated(@PROTOCOL);
        }

        public override void Receive_IsSandboxActivatedRet(bool isSandboxUser, bool isSandboxApk, string apkVersion)
        {
            m_isSandboxCallback?.Invoke(isSandboxUser, isSandboxApk, apkVersion);
        }

        #endregion

        /// <summary>
        /// Overwritten by each login reply.
        /// </summary>
        private string m_playerId;
        private string m_ts;
        private string m_authsign;
        private string m_playerLevel;

        public void StartLogin()
        {
            Send_Login(@PROTOCOL);
        }
        public override void Receive_LoginRet(string jasonData)
        {
            // A null reply reports failure with neither a player id nor data.
            if (jasonData == null)
            {
                this.LoginCallback(false, null, null);
                return;
            }
            Hashtable JsonInfo = null;
            try
            {
                JsonInfo = JsonConvert.DeserializeObject<Hashtable>(jasonData);
            }
            catch (Exception e)
            {
                Debug.LogError("json parse error:" + e.Message);
            }
            //Play Info
            m_playerId = JsonInfo["playerId"].ToString();
            m_ts = JsonInfo["ts"].ToString();
            m_authsign = JsonInfo["gameAuthSign"].ToString();
            m_playerLevel = JsonInfo["playerLevel"].ToString();

            //back paras are playerid,gameAuthSign,ts,playerLevel
            Hashtable paras = new Hashtable();
            paras.Add("playerId", m_playerId);
            paras.Add("gameAuthSign", m_authsign);
            paras.Add("ts", m_ts);
            paras.Add("playerLevel", m_playerLevel);
            var backpara = JsonConvert.SerializeObject(paras);
            this.LoginCallback(true, m_playerId, backpara);
        }

        public static Action<APIResult<HuaweiPlayExtraInfo>> m_GetPlayerExtraInfoRetCallBack = null;
        public static void GetPlayerExtraInfo(Action<APIResult<HuaweiPlayExtraInfo>> cb)
        {
            // The callback is stored after the request goes out and is replaced on each call, so
            // only the most recent caller gets the reply.
            PELTAROHuaWeiSDKMgr.Send_GetPlayerExtraInfo(@PROTOCOL);
            m_GetPlayerExtraInfoRetCallBack = cb;
        }
        public override void Receive_GetPlayerExtraInfoRet(APIResult<HuaweiPlayExtraInfo> playerExtraInfo)
        {
            m_GetPlayerExtraInfoRetCallBack?.Invoke(playerExtraInfo);
        }

        public static Action<APIResult> m_InitHWApiClientCallBack = null;
        public static void InitHWApiClient(Action<APIResult> cb)
        {
            // Same pattern as the player-info request: one stored callback, replaced on each call.
            PELTAROHuaWeiSDKMgr.Send_InitHWApiClient(@PROTOCOL);
            m_InitHWApiClientCallBack = cb;
        }

        public static Action<APIResult<HuaweiPlayExtraInfo>> m_GetPlayerCertificationInfoRetCallBack = null;
        public static Action<APIResult<HuaweiPlayExtraInfo>> m_GetPlayerCertificationIntentRetCallBack = null;
        /// <summary>
        /// Certification info and intent requests keep separate callbacks, so both can be pending
        /// at once.
        /// </summary>
        public static void GetPlayerCertificationInfo(Action<APIResult<HuaweiPlayExtraInfo>> cb)
        {
            PELTAROHuaWeiSDKMgr.Send_GetPlayerCertificationInfo(@PROTOCOL);
            m_GetPlayerCertificationInfoRetCallBack = cb;
        }
        public static void GetPlayerCertificationIntent(Action<APIResult<HuaweiPlayExtraInfo>> cb)
        {
            PELTAROHuaWeiSDKMgr.Send_GetPlayerCertificationIntent(@PROTOCOL);
            m_GetPlayerCertificationIntentRetCallBack = cb;
        }


        public override void Receive_InitHWApiClientRet(APIResult InitRet)
        {
            m_InitHWApiClientCallBack?.Invoke(InitRet);
        }

        public override void Receive_GetPlayerCertificationInfoRet(APIResult<HuaweiPlayExtraInfo> ret)
        {
            m_GetPlayerCertificationInfoRetCallBack?.Invoke(ret);
        }

        public override void Receive_GetPlayerCertificationIntentRet(APIResult<HuaweiPlayExtraInfo> ret)
        {
            m_GetPlayerCertificationIntentRetCallBack?.Invoke(ret);
        }
    }
}
