/*
 * Connects the game's purchase layer to a native Google Play billing plugin through the protocol
 * base class: Send_ methods go out to the plugin, and Receive_ overrides come back through
 * APIDispatcher once API_Init has registered this object. PurchaseItem creates a server order,
 * queues the caller's callback with that order id, then starts the purchase.
 * Receive_OnPurchaseResult dequeues that callback, has the verify endpoint check the purchase,
 * confirms it to the plugin and looks the deal up on the server. Purchases reported outside a live
 * purchase come through the two query callbacks and are verified with no caller to answer. SKU
 * details are cached across refreshes and handed to IAPManager as products, and each product reply
 * ends with a purchase query.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Security.Cryptography;
using UnityEngine;
using PELTARO.API;


namespace PELTARO.SDK
{
    public class PELTAROGoogleIAB : PELTAROGoogleIABProtocol<PELTAROGoogleIAB>, IIAPSDKProvider, IAPIReceiver
    {
        private enum GoogleIABSDKPurchaseStatus
        {
            UNSPECIFIED_STATE = 0,
            PURCHASED = 1,
            PENDING = 2,
            PENDING_DEF = 4,
        }

        /// <summary>
        /// Body of the verify endpoint's reply. Handling continues only when result is "success",
        /// and message then picks the outcome.
        /// </summary>
        class GoogleIABVerifyResponse
        {
            public string result { get; set; }
            public string message { get; set; }
        }

        public delegate void DelOnGoogleIABRedeemResult(string cisorderId);
        /// <summary>
        /// Raised with the purchase token when an acknowledged purchase passes verification. It
        /// starts as an empty lambda, so it always has at least one handler.
        /// </summary>
        public event DelOnGoogleIABRedeemResult OnGoogleIABRedeemResult = (cisorderId) => { };

        /// <summary>
        /// Decoded from one SKU-details JSON string from the plugin. ConvertToIAPProduct reads the
        /// id, type, title, description, price text, currency and micros fields.
        /// </summary>
        class GoogleIABSKUDetails{
            public string productId{get;set;}
            public string type{get;set;}
            public string price{get;set;}
            public string price_currency_code{get;set;}
            public long price_amount_micros{get;set;}
            public string original_price{get;set;}
            public string title{get;set;}
            public string description{get;set;}
            public string iconUrl{get;set;}
            public bool rewardToken{get;set;} 
        }

        /// <summary>
        /// Decoded from the plugin's purchase JSON. orderId is sent as the transaction id,
        /// productId finds the catalogue product, and purchaseToken stands in as the server order
        /// id for acknowledged purchases.
        /// </summary>
        class GoogleIABSDKPurchase{
            public string orderId {get;set;}
            public string packageName {get;set;}
            public string productId {get;set;}
            public long purchaseTime {get;set;}
            public string purchaseToken {get;set;}
            public int purchaseState {get;set;}
        }

        /// <summary>
        /// Set only by a successful init reply. Until then, each API_Init call registers again and
        /// sends init again.
        /// </summary>
        bool m_inited;
        GoogleIAPSDKInfo m_sdkinfo = null;
        /// <summary>
        /// Keyed by productId. Entries are replaced but never removed, so every SKU reported so far
        /// stays in the list pushed to IAPManager.
        /// </summary>
        Dictionary<string, GoogleIABSKUDetails> m_skuDetails = new Dictionary<string, GoogleIABSKUDetails>();
        /// <summary>
        /// Only the latest API_Init callback is kept, so an earlier caller still waiting is not
        /// answered.
        /// </summary>
        Action<IAPSDKInfo, ResultEnum, Hashtable> m_initcallback;
        /// <summary>
        /// Pairs each purchase callback with its server order id. Results are matched to requests
        /// only by this queue's order, not by any id the plugin returns.
        /// </summary>
        APICallabckQueue<CISIAP.PurchaseResultDelegate, string> m_purchaseCallbacks = new APICallabckQueue<CISIAP.PurchaseResultDelegate, string>();

        /// <summary>
        /// When set, ValidatePurchase returns at once: a successful purchase is then neither
        /// verified nor confirmed, and its callback is never invoked.
        /// </summary>
        public static bool DevToolTransRecoverTest { get; set; }

        public void API_Init(Hashtable args, Action<IAPSDKInfo, ResultEnum, Hashtable> callback)
        {
            // SDK info is fetched once and reused. The as-cast yields null if IAPManager returns
            // an object of another type.
            if (m_sdkinfo == null)
            {
                m_sdkinfo =
                    SingletonMonoBehaviourClass<IAPManager>.instance.GetSDKInfo(IAPSDKEnum.GoogleIAPSDKInfo)
                        as GoogleIAPSDKInfo;
            }

            // Once init has succeeded, later calls answer at once without contacting the plugin.
            if (m_inited)
            {
                if (callback != null)
                {
                    callback(m_sdkinfo, ResultEnum.Ok, null);
                }
                return;
            }

            ////// register to the callback dispatcher
            SingletonMonoBehaviourClass<APIDispatcher>.instance.registReceiver(this, @PROTOCOL);

            Log("Init");
            // The callback is stored before the init request goes out, so the reply has a target.
            m_initcallback = callback;
            Send_InitSDK(@PROTOCOL);
        }

        public override void Receive_OnInitSDK(bool success, int code, string message)
        {
            if (success)
            {
                m_inited = true;
                // Callers hear of success before products are requested. The product reply then
                // leads on to a purchase query.
                m_initcallback?.Invoke(m_sdkinfo, ResultEnum.Ok, null);
                RefreshProducts();
            }
            else
            {
                m_initcallback?.Invoke(m_sdkinfo, ResultEnum.Failed, null);
            }
        }

        public override async void Receive_OnPurchaseResult(bool success, CISIAPRetCode code, string errmsg, string purchase,
            string signature)
        {
            // The pair is dequeued whatever the outcome, so a failed result still uses up its
            // queue slot.
            var(callback, cisorderId) = m_purchaseCallbacks.Deque();
            if (!success)
            {
                // Plugin failures pass the plugin's return code straight through as the error
                // code.
                callback?.Invoke(
                    APIResult<IAPDeal>.Error((long) code, errmsg, 0));
            }
            else
            {
                await ValidatePurchase(purchase, signature, callback, cisorderId);
            }
        }

        /// <summary>
        /// Posts the purchase to the Google Play verify endpoint and returns the raw response,
        /// which callers treat as a network failure when null. GetProduct must find
        /// purchaseItem.productId, because its price and currency are read without a null check.
        /// </summary>
        private async Task<PELTAROWebResponse> API_GooglePlay_IAP_Verify(string accountId,
                    GoogleIABSDKPurchase purchaseItem, string purchasejson, string signature,
                string cisorderid)
        {
           var transactionId = purchaseItem.orderId;
            
            var data = new Hashtable();
            data.Add("clientid", accountId);
            // The purchase JSON is sent Base64-encoded from its UTF-8 bytes, while the signature
            // is sent as given.
            data.Add("purchasedata",
                Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(purchasejson)));
            data.Add("signature", signature);
            data.Add("devicetype", UnityEngine.SystemInfo.deviceType);
            data.Add("transactionid", purchaseItem.orderId);

            var product = GetProduct(purchaseItem.productId);
            // The price goes as the product's double in text: for example, 1.99 for a SKU reported
            // with 1990000 micros.
            data.Add("price", product.price.ToString());
            data.Add("currencycode", product.currencyCode);
            data.Add("cisorderid", cisorderid);

            string url =
                $"{IAPManager.instance.IAPVerify_URL}/GooglePlay_IAP_Verify_UnityIAPVersion";

            String requestBodyStr = JsonHelper.jsonEncode(data);
            var resp = await (PELTAROWebRequest.CreatePELTARORequest("GoogleIABPurchase", "POST", url,requestBodyStr, null, 30).sendAsync());

            return resp;
        }

        /// <summary>
        /// Apart from the DevToolTransRecoverTest early return, every path ends in one callback
        /// result.
        /// </summary>
        async Task ValidatePurchase(string purchasejson, string signature, CISIAP.PurchaseResultDelegate callback, string cisorderid)
        {
            if (DevToolTransRecoverTest)
            {
                return;
            }
                
            var purchaseItem = JsonHelper.jsonDecode<GoogleIABSDKPurchase>(purchasejson);
            var transactionId = purchaseItem.orderId;
            var accountId =  IAPManager.instance.UserId;
            
            var resp = await
                API_GooglePlay_IAP_Verify(accountId, purchaseItem, purchasejson, signature,
                    cisorderid);

            // Failures are told apart by code: NetworkError when there is no response, DevError
            // with the raw body when parsing fails, 9005 when result is not success, and
            // ME_ORDERINVALID for an invalid or unrecognised message.
            if (resp == null)
            {
                callback?.Invoke(
                    APIResult<IAPDeal>.Error(APICommonError.NetworkError, "network error", 0));
                return;
            }            
            GoogleIABVerifyResponse vresp = null;
            if (!resp.ParseData(ref vresp))
            {
                callback?.Invoke(
                    APIResult<IAPDeal>.Error(APICommonError.DevError,
                        "data parse error data:" + resp.Text, 0));
                return;
            }

            Log("googleplay order proc: " + JsonHelper.jsonEncode(vresp));

            if (vresp.result != "success")
            {
                callback?.Invoke(APIResult<IAPDeal>.Error(9005L, "order not found", 0));
                return;
            }

            // Both processed and unprocessed count as a good purchase. The plugin is told to
            // confirm before the deal is looked up, and the caller gets whatever QueryDeal
            // returns, which may still be an error.
            switch (vresp.message)
            {
                case "processed":
                case "unprocessed":
                    {
                        // 交易成功（充值/订阅成功）
                        // 在LeanCloud 将购买结果登记给用户，接收状态切成给已发放道具的状态。
                        // 应用在收到服务器“已发放道具”的应答后，向Google Play 发送“消耗掉该道具”的通知。
                        // 道具被消耗掉后，该道具可被再次购买。

                        //创建CIS订单，登记商品到cis订单
                        Log("googleplay confirm purchase:" + transactionId);

                        Send_ConfirmPurchase(@PROTOCOL, transactionId, accountId);
                        callback?.Invoke(await QueryDeal(accountId, cisorderid));

                        break;
                    }
                case "invalid":
                    {
                        callback?.Invoke(APIResult<IAPDeal>.Error((long)CISIAPServerErrorCode.ME_ORDERINVALID, "purcahse invalid", 0));
                        break;
                    }
                default:
                    {
                        callback?.Invoke(APIResult<IAPDeal>.Error((long) CISIAPServerErrorCode.ME_ORDERINVALID, "unknown status", 0));
                        break;
                    }
            }
        }

        /// <summary>
        /// Handles a purchase the plugin reports as already acknowledged. Its purchaseToken serves
        /// as the server order id, and orders the account already has are skipped. A successful
        /// verify raises OnGoogleIABRedeemResult rather than confirming to the plugin.
        /// </summary>
        public override async void Receive_OnQueryPurchaseAcknowledged(string purchase, string signature)
        {
            // Every early exit in this method is silent: missing data, no signed-in user, an SKU
            // absent from the catalogue or a failed verify only logs or returns.
            if (string.IsNullOrEmpty(purchase)||string.IsNullOrEmpty(signature))
            {
                return;
            }

            var purchaseItem = JsonHelper.jsonDecode<GoogleIABSDKPurchase>(purchase);
            var transactionId = purchaseItem.orderId;
            var accountId = IAPManager.instance.UserId;
            Log("Receive query purchase Acknowledged:" + purchaseItem.productId);
            if (string.IsNullOrEmpty(accountId))
            {
                return;
            }


            var productid = purchaseItem.productId;
            var product = GetProduct(productid);
            if (product == null)
            {
                Log("query purchase Acknowledged product sku null: " + productid);
                return;
            }

            //确认交易
            var verifier = CISIAP.GetAccountVerifier(IAPManager.instance.UserId);
            // All deals are fetched first, so IsHistoryOrder checks against the account's current
            // deal list.
            await verifier.GetAllDeals();
            
            var cisorderid = purchaseItem.purchaseToken;
            if (verifier.IsHistoryOrder(cisorderid))
            {
                // skip processed or unprocessed orders
                Log("skip acknowledged order: " + purchaseItem.productId);
                return;
            }

            var resp = await
                API_GooglePlay_IAP_Verify(accountId, purchaseItem, purchase, signature,
                    cisorderid);

            if (resp == null)
            {
                return;
            }

            GoogleIABVerifyResponse vresp = null;
            if (!resp.ParseData(ref vresp))
            {
                return;
            }

            Log("acknowledged verify result:" + vresp.result);

            if (vresp.result != "success")
            {
                return;
            }

            this.OnGoogleIABRedeemResult?.Invoke(cisorderid);
        }
        //The callback that activates when the developer queries for purchases. 
        //for IAB 3.0+
        public override async void Receive_OnQueryPurchase(string purchase, string signature)
        {
            // Each purchase that passes the checks gets a new server order before verification, so
            // two calls for one purchase create two orders. No caller callback exists here; the
            // outcome only decides whether the purchase is confirmed to the plugin.
            if (string.IsNullOrEmpty(purchase)||string.IsNullOrEmpty(signature))
            {
                return;
            }

            var purchaseItem = JsonHelper.jsonDecode<GoogleIABSDKPurchase>(purchase);

            Log("Receive query purchase:" + purchaseItem.productId);
            var transactionId = purchaseItem.orderId;
            var accountId = IAPManager.instance.UserId;

            if (string.IsNullOrEmpty(accountId))
            {
                return;
            }


            var productid = purchaseItem.productId;
            var product = GetProduct(productid);
            if (product == null)
            {
                return;
            }

            string cisorderid = null;

            //收到未知支付，要重新创建订单信息到CIS后台，等待支付校验完成。
            {
                //向CIS服务器登记新订单
                var verifier = CISIAP.GetAccountVerifier(IAPManager.instance.UserId);
                // The order is created without extra data, whereas PurchaseItem forwards the
                // caller's Hashtable.
                var ret = await CISIAP.IAPClientAPI.IAPCreatePELTAROOrder(productid, product, null);
                if (!ret.success)
                {
                    return;
                }

                cisorderid = ret.data;
                if (string.IsNullOrWhiteSpace(cisorderid))
                {
                    return;
                }
            }

            var resp = await
                API_GooglePlay_IAP_Verify(accountId, purchaseItem, purchase, signature,
                    cisorderid);

            if (resp == null)
            {
                return;
            }

            GoogleIABVerifyResponse vresp = null;    
            if (!resp.ParseData(ref vresp))
            {
                return;
            }

            if (vresp.result != "success")
            {
                return;
            }

            {
                // Only processed or unprocessed leads to a confirm. Any other message leaves the
                // purchase unconfirmed, with nothing reported.
                switch (vresp.message)
                {
                    case "processed":
                    case "unprocessed":
                    {
                        // 交易成功（充值/订阅成功）
                        // 在LeanCloud 将购买结果登记给用户，接收状态切成给已发放道具的状态。
                        // 应用在收到服务器“已发放道具”的应答后，向Google Play 发送“消耗掉该道具”的通知。
                        // 道具被消耗掉后，该道具可被再次购买。

                        //创建CIS订单，登记商品到cis订单
                        Log("confirm purchase:" + transactionId);

                        Send_ConfirmPurchase(@PROTOCOL, transactionId, accountId);
                        break;
                    }
                    default:
                    {
                        break;
                    }
                }
            }
        }


        /// <summary>
        /// Looks the order up among the account's unprocessed deals after a fresh server query. A
        /// failed query and a missing order return the same ME_QUERYFAILED error, so callers cannot
        /// tell them apart.
        /// </summary>
        async Task<APIResult<IAPDeal>> QueryDeal(string accountId, string cisorderId)
        {
            var verifier = CISIAP.GetAccountVerifier(accountId);
            //刷新服务器订单
                var result = await verifier.QueryAllDeals();

                if (!result.success || result.unprocessed == null)
                {
                    return APIResult<IAPDeal>.Error((long)CISIAPServerErrorCode.ME_QUERYFAILED, "query order failed, try later", 0);
                }

                var item = result.unprocessed.Find(deal => deal.PELTAROOrderID == cisorderId);
                if (item == null)
                {
                    //获取对应的cis订单失败
                    return APIResult<IAPDeal>.Error((long)CISIAPServerErrorCode.ME_QUERYFAILED, "query order failed, try later", 0);
                }

                Log($"query deal success");
                return APIResult<IAPDeal>.Success(item);
        }

        /// <summary>
        /// Returns the catalogue entry for the SKU, or null when IAPManager.Products lacks it.
        /// </summary>
        static IAPProductInfo GetProduct(string sku)
        {
            var products = IAPManager.Products;
            // 从缓存IAPProducts中获取商品列表
            if (products.ContainsKey(sku))
            {
                return products[sku];
            }
            return null;
        }

        /// <summary>
        /// 输出Log
        /// </summary>
        /// <param name="msg"></param>
        public static new void Log(string msg)
        {
            // The new modifier hides the base class's Log, and every message is prefixed with the
            // class name.
            IAPManager.Log("PELTAROGoogleIAB " + msg);
        }


        #region 请求SKU信息

        // 创建SKUDetails
        public void RefreshProducts()
        {
            // Nothing is sent when the catalogue is empty, so neither a product reply nor the
            // follow-up purchase query happens.
            var products = IAPManager.Products;
            if(products==null||products.Count==0)
            {
                return;
            }

            Send_RefreshProducts(@PROTOCOL, new List<string>(products.Keys));

        }

        /// <summary>
        /// The server order is created before the callback is registered. Registration must precede
        /// Send_PurchaseItem, or Receive_OnPurchaseResult would find no entry to dequeue.
        /// </summary>
        public async void PurchaseItem(string sku, Hashtable data, CISIAP.PurchaseResultDelegate callback)
        {
            //purchase时先刷新遗漏订单
            Send_QueryPurchase(@PROTOCOL);

            IAPProductInfo productInfo =GetProduct(sku);

            var verifier = CISIAP.GetAccountVerifier(IAPManager.instance.UserId);
            var ret = await CISIAP.IAPClientAPI.IAPCreatePELTAROOrder(sku, productInfo, data);
            // A failed order creation ends here with CREATEORDERFAILED, passing the server's own
            // code as the third argument.
            if (!ret.success)
            {
                callback?.Invoke(APIResult<IAPDeal>.Error((long)CISIAPErrorCode.CREATEORDERFAILED, ret.error.message, (int)ret.error.code));
                return;
            }
            m_purchaseCallbacks.ResisterCallback(callback, ret.data);
            
            Send_PurchaseItem(@PROTOCOL, sku);
        }

        // 调用IAP函数：getProducts
        public override void Receive_OnProductsResult(List<string> products)
        {
            if (products == null||products.Count==0)
            {
                return;
            }

            // Empty entries and SKUs without a productId are skipped. A productId seen before
            // overwrites its earlier details.
            foreach(var productJson in products){
                if(string.IsNullOrEmpty(productJson)){
                    continue;
                }
                var skuDetails = JsonHelper.jsonDecode<GoogleIABSKUDetails>(productJson);
                var productId = skuDetails.productId;
                if (string.IsNullOrEmpty(productId))
                {
                    continue;
                }
                if (m_skuDetails.ContainsKey(productId))
                {
                    m_skuDetails[productId] = skuDetails;
                }
                else
                {
                    m_skuDetails.Add(productId, skuDetails);
                }
            }
            
            // transform IAP google sku to IAPProduct format 
            var iapproducts = m_skuDetails.Values.Select(detail => ConvertToIAPProduct(detail)).ToList();
            // The whole cache is converted, not just this batch, and every product is marked as
            // coming from the SDK before being handed to IAPManager.
            iapproducts.ForEach(item => { item.product_origin = CISIAPProductOrigin.SDK; });
            IAPManager.instance.SetIAPProducts(iapproducts, true);
            // Each product reply ends with a purchase query, so pending purchases are processed
            // after every catalogue update.
            RestorePurchase();
        }

        /// <summary>
        /// "inapp" maps to Consumables, and any other type, including a missing one, maps to
        /// Subscriptions. Price is micros over one million, so 1990000 becomes 1.99, and the
        /// formatted price text is kept under priceDisplay.
        /// </summary>
        static IAPProductInfo ConvertToIAPProduct(GoogleIABSKUDetails skudetails)
        {
            var product = new IAPProductInfo();
            product.sku = skudetails.productId;
            product.name = skudetails.title;
            product.description = skudetails.description;
            product.currencyCode = skudetails.price_currency_code;
            product.type = skudetails.type == "inapp" ? IAPProductType.Consumables : IAPProductType.Subscriptions;
            product.price = skudetails.price_amount_micros/1000000.0;//converted
            var moreinfos = new Dictionary<string, object>();
            moreinfos.Add("priceDisplay", skudetails.price);
            product.moreinfos = moreinfos;
            
            return product;
        }

        #endregion

        /// <summary>
        /// Sends the same purchase query that PurchaseItem and Receive_OnProductsResult trigger.
        /// </summary>
        public void RestorePurchase()
        {
            Send_QueryPurchase(@PROTOCOL);
        }
    }
}
