/*
 * Client-side in-app purchase support that talks to a verification server whose base URL is read
 * from IAPManager.instance.IAPVerify_URL on every request. IAPClientAPI wraps each endpoint
 * (create order, query unprocessed deals, query all deals, look up one transaction or order, mark
 * deals processed) in an async call. Each call turns network, parse and exception failures into an
 * error result, null, false or success = false rather than throwing. IAPAccountVerfier instances,
 * handed out once per account by GetAccountVerifier, keep the deal lists from their last
 * successful query so IsHistoryOrder and GetAllDeals can answer without a request.
 * RuntimeConfigGetProductInfo builds the product list from the "module-iap" runtime config, and
 * the static constructor hooks config updates to trigger a product refresh.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Threading.Tasks;
using System.Text;
using PELTARO.Service;
using Newtonsoft.Json.Linq;
using System.Linq;
namespace PELTARO
{
    #region API Result
    public class CISIAP
	{
		/// <summary>
		/// One verifier per account id, created lazily by GetAccountVerifier and never removed
		/// here, so its cached deal lists live as long as the process.
		/// </summary>
		static Dictionary<string, IAPAccountVerfier> s_accountVerifier = new Dictionary<string, IAPAccountVerfier>();
		
        /// <summary>
        /// A static constructor runs only when CISIAP is first touched, so config updates are not
        /// followed before then.
        /// </summary>
        static CISIAP()
        {
			// Removing the handler before adding it keeps it from being attached twice, which
			// would refresh products twice per config update.
			RuntimeConfig.OnNewConfigCahced -= RuntimeConfig_OnNewConfigCahced;
			RuntimeConfig.OnNewConfigCahced += RuntimeConfig_OnNewConfigCahced;
        }
		
		/// <summary>
		/// When a new config is cached, products are refreshed only if IAPManager has finished
		/// initializing; otherwise the update is ignored here.
		/// </summary>
		private static void RuntimeConfig_OnNewConfigCahced(ConfigSet configset)
		{
			if (IAPManager.instance.IsInited)
			{
				IAPManager.instance.API_RefreshProduct();
			}
		}

        /// <summary>
        /// Result of the unprocessed-deal query; deals can be null even when success is true, if
        /// the server body decodes to null.
        /// </summary>
        public class IAPQueryResult
        {
            public List<IAPDeal> deals;
            public bool success;
        }

        /// <summary>
        /// Shape decoded straight from the IAP_QueryAll response; the success flag is set by the
        /// client code, not taken from the server.
        /// </summary>
        public class IAPQueryAllResult
        {
            public bool success { get; set; }
            public List<IAPDeal> unprocessed { get; set; }
            public List<IAPDeal> processed { get; set; }

            /// <summary>
            /// Keeps only deals whose clientID equals accountId, and leaves a null list null.
            /// Example: unprocessed holds deals for clients "a", "b", "a"; Filter("a") leaves the
            /// two "a" deals. A null accountId keeps only deals whose clientID is also null.
            /// </summary>
            public void Filter(string accountId)
            {
                if(unprocessed != null)
                {
                    unprocessed = unprocessed.Where(deal => deal.clientID == accountId).ToList();
                }
                if(processed != null)
                {
                    processed = processed.Where(deal => deal.clientID == accountId).ToList();
                }
            }
        }

        /// <summary>
        /// On success result holds RESULT_OK and message carries the new order id; on failure
        /// message carries the server's explanation.
        /// </summary>
        public class IAPCreatePELTAROOrderResult
        {
            public string message { get; set; }
            public string result { get; set; }
        }

        /// <summary>
        /// Per-account view of server deals with a local cache; the two lists stay null until a
        /// successful query fills them.
        /// </summary>
        public class IAPAccountVerfier
        {
            public string AccountId { get; private set; }
            public IAPAccountVerfier(string peltaroAccountId)
            {
                AccountId = peltaroAccountId;
            }

            /// <summary>
            /// Set only by QueryAllUnprocessDeals or QueryAllDeals after a successful reply, and
            /// only replaced, never merged.
            /// </summary>
            List<IAPDeal> m_unprocessedDeals;
            List<IAPDeal> m_processedDeals;

            /// <summary>
            /// Searches both cached lists by PELTAROOrderID. It answers only from whatever the last
            /// successful query loaded, so it returns false for every id until a query has
            /// succeeded.
            /// </summary>
            public bool IsHistoryOrder(string cisorderId)
            {
                if(m_unprocessedDeals != null)
                {
                    foreach(var deal in m_unprocessedDeals)
                    {
                        if(deal.PELTAROOrderID == cisorderId)
                        {
                            return true;
                        }
                    }
                }

                if(m_processedDeals != null)
                {
                    foreach (var deal in m_processedDeals)
                    {
                        if (deal.PELTAROOrderID == cisorderId)
                        {
                            return true;
                        }
                    }
                }

                return false;
            }

            public async Task<IAPDeal> QueryOrderValidateWithTransection(string transection)
            {
                return null;
            }

            public async Task<IAPDeal> QueryOrderValideWithPELTAROOrderId(string cisorderId)
            {
                return null;
            }

            /// <summary>
            /// Refreshes only the unprocessed cache. A failed query leaves the earlier cache in
            /// place, but a successful one with null deals clears it to null.
            /// </summary>
            public async Task<IAPQueryResult> QueryAllUnprocessDeals()
            {
                var deals = await IAPClientAPI.IAPQuery(AccountId);
                if(deals != null && deals.success)
                {
                    m_unprocessedDeals = deals.deals;
                }
                return deals;
            }

            /// <summary>
            /// Replaces both cached lists on success. Because the server lists are already filtered
            /// to AccountId, the cache holds only this account's deals.
            /// </summary>
            public async Task<IAPQueryAllResult> QueryAllDeals()
            {
                var deals = await IAPClientAPI.IAPQueryAll(AccountId);
                if(deals != null && deals.success)
                {
                    m_unprocessedDeals = deals.unprocessed;
                    m_processedDeals = deals.processed;
                }
                return deals;
            }

            /// <summary>
            /// Queries the server when either cached list is null; otherwise returns the cached
            /// lists themselves, not copies. If a successful reply leaves one list null, every call
            /// goes back to the server.
            /// </summary>
            public async Task<IAPQueryAllResult> GetAllDeals()
            {
                if(m_unprocessedDeals == null || m_processedDeals == null)
                {
                    return await QueryAllDeals();
                }
                else
                {
                    return new IAPQueryAllResult
                    {
                        success = true,
                        processed = m_processedDeals,
                        unprocessed = m_unprocessedDeals
                    };
                }
            }
            
            /// <summary>
            /// Only the server is told; the cached lists are not updated, so GetAllDeals keeps
            /// returning the old split until QueryAllDeals runs again.
            /// </summary>
            public async Task<bool> MarkProcessed(List<string> transectionIds)
            {
                var result = await IAPClientAPI.IAPProcessDeals(AccountId, transectionIds);
                return result;
            }
        }

        public static class IAPClientAPI
        { 
            #region 获取CIS订单ID
            /// <summary>
            /// product must not be null: its price is read before the try block, so a null product
            /// throws to the caller instead of becoming an error result.
            /// </summary>
            public static async Task<APIResult<string>> IAPCreatePELTAROOrder(string sku, IAPProductInfo product, Hashtable data = null)
            {
                var getOrderData = new Hashtable();
                getOrderData.Add(CISIAP.KEY_SKU, sku);
                getOrderData.Add(CISIAP.KEY_PRICE, product.price.ToString());
                getOrderData.Add(CISIAP.KEY_PELTARO_CHANNEL, ServiceHelper.GetChannelName());
                // Only the callback URL and extra info are copied from data; any other keys in it
                // are not sent.
                if (data != null)
                {
                    if (data.Contains(CISIAP.KEY_CALLBACK_URL))
                    {
                        getOrderData.Add(CISIAP.KEY_CALLBACK_URL, data[CISIAP.KEY_CALLBACK_URL]);
                    }

                    if (data.Contains(CISIAP.KEY_PELTARO_EXTRA_INFO))
                    {
                        getOrderData.Add(CISIAP.KEY_PELTARO_EXTRA_INFO, data[CISIAP.KEY_PELTARO_EXTRA_INFO]);
                    }
                }

                var request = PELTAROWebRequest.CreatePELTARORequest(
                    "CreatePELTAROOrder",
                    "POST",
                    IAPManager.instance.IAPVerify_URL + "/IAP_CreatePELTAROOrder",
                    JsonHelper.jsonEncode(getOrderData));
                PELTAROWebResponse response = null;
                try
                {
                    response = await request.sendAsync();
                    // The error codes separate transport problems (NetworkError), unreadable
                    // bodies (ParseFailed), server refusals (OperationFailed) and thrown
                    // exceptions (RequestError).
                    if (response == null)
                    {
                        return APIResult<string>.Error(APICommonError.NetworkError, "response is null");
                    }
                    else if (response.responseCode != 200 || string.IsNullOrEmpty(response.Text))
                    {
                        return APIResult<string>.Error(APICommonError.NetworkError, "network error", (int)response.responseCode);
                    }

                    CISIAP.IAPCreatePELTAROOrderResult orderIdData = null;
                    if (!response.ParseData(ref orderIdData))
                    {
                        return APIResult<string>.Error(APICommonError.ParseFailed, "parse failed");
                    }

                    // The order id is accepted only when result is exactly RESULT_OK and message
                    // is non-empty; an "OK" with an empty message still counts as a failure.
                    if (orderIdData.result == CISIAP.RESULT_OK && string.IsNullOrEmpty(orderIdData.message) == false)
                    {
                        return APIResult<string>.Success(orderIdData.message);
                    }
                    else
                    {
                        return APIResult<string>.Error(APICommonError.OperationFailed, "create cisoreder failed:" + orderIdData.message);
                    }
                }
                catch (Exception ex)
                {
                    return APIResult<string>.Error(APICommonError.RequestError, ex.Message);
                }
            }
            #endregion

            #region 历史订单查询
            /// <summary>
            /// Body is {"clientid": accountId}, and the reply is read as a bare JSON array of
            /// deals.
            /// </summary>
            public static async Task<CISIAP.IAPQueryResult> IAPQuery(string accountId)
            {
                var data = new JObject();
                data["clientid"] = accountId;

                var request = PELTAROWebRequest.CreatePELTARORequest(
                    "IAP_Query",
                    "POST",
                    IAPManager.instance.IAPVerify_URL + "/IAP_Query",
                    data.ToString());

                try
                {
                    // A null response would throw on .Text inside the try and be reported as
                    // success = false by the outer catch.
                    var response = await request.sendAsync();
                    string jsonData = response.Text;

                    if(string.IsNullOrEmpty(jsonData))
                    {
                        return new CISIAP.IAPQueryResult
                        {
                            success = false,
                            deals = null
                        };
                    }

                    try
                    {
                        var iap_ret = JsonHelper.jsonDecode<List<IAPDeal>>(jsonData);
                        if(iap_ret != null)
                        {
                            // Deals are filtered again on the client, so entries for other
                            // accounts in the reply are dropped. Example: a reply of three deals,
                            // one with another clientID, gives a list of two.
                            iap_ret = iap_ret.Where(deal => deal.clientID == accountId).ToList();
                        }
                        return new CISIAP.IAPQueryResult
                        {
                            success = true,
                            deals = iap_ret
                        };
                    }
                    catch (Exception ex)
                    {
                        IAPManager.Log("IAP Query exception: " + ex.Message + " " + ex.StackTrace);
                        return new CISIAP.IAPQueryResult
                        {
                            success = false
                        };
                    }
                }
                catch (Exception ex)
                {
                    IAPManager.Log("IAP Query exception: " + ex.Message + " " + ex.StackTrace);
                    return new CISIAP.IAPQueryResult
                    {
                        success = false
                    };
                }
            }

            /// <summary>
            /// Same request shape as IAPQuery, but the reply is an object holding separate
            /// processed and unprocessed lists.
            /// </summary>
            public static async Task<CISIAP.IAPQueryAllResult> IAPQueryAll(string accountId)
            {
                var data = new JObject();
                data["clientid"] = accountId;

                var request = PELTAROWebRequest.CreatePELTARORequest(
                    "IAP_QueryAll",
                    "POST",
                    IAPManager.instance.IAPVerify_URL + "/IAP_QueryAll",
                    data.ToString());

                try
                {
                    var response = await request.sendAsync();
                    string jsonData = response.Text;

                    if (string.IsNullOrEmpty(jsonData))
                    {
                        return new CISIAP.IAPQueryAllResult
                        {
                            success = false,
                        };
                    }

                    try
                    {
                        // A "success" field in the JSON is overwritten below; any body that
                        // decodes to a non-null object counts as success.
                        var ret = JsonHelper.jsonDecode<CISIAP.IAPQueryAllResult>(jsonData);
                        if(ret == null)
                        {
                            return new CISIAP.IAPQueryAllResult
                            {
                                success = false
                            };
                        }
                        ret.Filter(accountId);
                        ret.success = true;
                        return ret;
                    }
                    catch (Exception ex)
                    {
                        IAPManager.Log("IAP IAP_QueryAll exception: " + ex.Message + " " + ex.StackTrace);
                        return new CISIAP.IAPQueryAllResult
                        {
                            success = false,
                        };
                    }
                }
                catch (Exception ex)
                {
                    IAPManager.Log("IAP IAP_QueryAll exception: " + ex.Message + " " + ex.StackTrace);
                    return new CISIAP.IAPQueryAllResult
                    {
                        success = false,
                    };
                }
            }
            #endregion //历史订单查询

            #region 查询交易
            /// <summary>
            /// The transaction id goes both into the URL path and into a body, although the request
            /// is sent as GET.
            /// </summary>
            public static async Task<IAPDeal> QueryValidateWithTransectionId(string accountId, string transectionId)
            {
                var data = new JObject();
                data["clientid"] = accountId;
                data["transection"] = JToken.FromObject(transectionId);

                var request = PELTAROWebRequest.CreatePELTARORequest(
                    "IAP_QueryTransaction",
                    "GET",
                    IAPManager.instance.IAPVerify_URL + "/IAP_QueryTransaction/" + transectionId,
                    data.ToString());

                try
                {
                    var response = await request.sendAsync();
                    string jsonData = response.Text;

                    // Null is returned for an empty body, for a decoded deal with no
                    // TransactionID, for a body that decodes to null, and for any exception, so
                    // callers cannot tell these apart.
                    if (string.IsNullOrEmpty(jsonData))
                    {
                        return null;
                    }


                    var deal = JsonHelper.jsonDecode<IAPDeal>(jsonData);
                    if (deal != null && string.IsNullOrEmpty(deal.TransactionID))
                    {
                        return null;
                    }

                    return deal;
                }
                catch(Exception ex)
                {
                    IAPManager.Log("IAP_QueryTransaction exception: " + ex.Message + " " + ex.StackTrace);
                    return null;
                }
            }

            /// <summary>
            /// Works like QueryValidateWithTransectionId, except a deal is only accepted when
            /// PELTAROOrderID is non-empty.
            /// </summary>
            public static async Task<IAPDeal> QueryValidateWithPELTAROOrderId(string accountId, string cisorderId)
            {
                // Mirrors QueryValidateWithTransectionId, with orderId in the body and the order
                // id in the URL path.
                var data = new JObject();
                data["clientid"] = accountId;
                data["orderId"] = JToken.FromObject(cisorderId);

                var request = PELTAROWebRequest.CreatePELTARORequest(
                    "IAP_QueryPELTAROOrder",
                    "GET",
                    IAPManager.instance.IAPVerify_URL + "/IAP_QueryPELTAROOrder/" + cisorderId,
                    data.ToString());

                try
                {
                    var response = await request.sendAsync();
                    string jsonData = response.Text;

                    if (string.IsNullOrEmpty(jsonData))
                    {
                        return null;
                    }
                    
                    var deal = JsonHelper.jsonDecode<IAPDeal>(jsonData);
                    if (deal != null && string.IsNullOrEmpty(deal.PELTAROOrderID))
                    {
                        return null;
                    }
                    return deal;
                }
                catch (Exception ex)
                {
                    IAPManager.Log("IAP_QueryPELTAROOrder exception: " + ex.Message + " " + ex.StackTrace);
                    return null;
                }
            }
            #endregion

            #region 交易已处理
            /// <summary>
            /// Body is {"clientid": accountId, "trans": [ids...]}; the list is serialized as a JSON
            /// array.
            /// </summary>
            public static async Task<bool> IAPProcessDeals(string accountId, List<string> transectionIds)
            {
                var data = new JObject();
                data["clientid"] = accountId;
                data["trans"] = JToken.FromObject(transectionIds);

                var request = PELTAROWebRequest.CreatePELTARORequest(
                    "IAP_ProcessDeals",
                    "POST",
                    IAPManager.instance.IAPVerify_URL + "/IAP_Processed",
                    data.ToString());

                try
                {
                    var response = await request.sendAsync();
                    string result = response.Text;

                    if (string.IsNullOrEmpty(result))
                    {
                        return false;
                    }

                    // Success means the raw body equals "OK" exactly; case matters and the text is
                    // not trimmed, so "OK\n" or "ok" returns false.
                    return result == CISIAP.RESULT_OK;
                }
                catch (Exception ex)
                {
                    IAPManager.Log("IAP ProcessDeals exception: " + ex.Message + " " + ex.StackTrace);
                    return false;
                }
            }
            #endregion
        }

        /// <summary>
        /// Field names for the order request body; of these, KEY_SKU, KEY_PRICE,
        /// KEY_PELTARO_CHANNEL, KEY_CALLBACK_URL and KEY_PELTARO_EXTRA_INFO are the ones used in
        /// this class.
        /// </summary>
        public const string KEY_ADDITION_INFO = "additional_info";
		public const string KEY_EXT_RESERVED = "ext_reserved";
		public const string KEY_SKU = "Sku";
		public const string KEY_PRICE = "price";
		public const string KEY_PELTARO_EXTRA_INFO = "cisextrainfo";
		public const string KEY_PELTARO_CHANNEL = "cischannel";
		public const string KEY_CALLBACK_URL = "callbackURL";
		public const string KEY_MOREINFO_PRICEDISPLAY = "priceDisplay";

		/// <summary>
		/// RESULT_OK is compared to the order-creation result field and to the raw IAP_Processed
		/// reply text.
		/// </summary>
		public const string RESULT_OK = "OK";
		public const string RESULT_FAILED = "Failed";
		public const string RESULT_CANCELED = "Cancel";

        public delegate void ProductRefreshDelegate(Dictionary<string, IAPProductInfo> products);
	    public delegate void PurchaseResultDelegate(APIResult<IAPDeal> result);
        #endregion //API Resulte


        #region Rune time config

        /// <summary>
        /// Returns the same instance for repeated calls with one id, so cached deals are shared by
        /// all callers. A null accountId throws from the dictionary lookup.
        /// </summary>
        public static IAPAccountVerfier GetAccountVerifier(string accountId)
        {
            if(s_accountVerifier.ContainsKey(accountId))
            {
                return s_accountVerifier[accountId];
            }

            var verifier = new IAPAccountVerfier(accountId);
            s_accountVerifier.Add(accountId, verifier);
            return verifier;
        }

        /// <summary>
        /// Returns null, never an empty list, when RuntimeConfig is not initialized, the
        /// "module-iap" module is missing, it has no items, or no item decodes to a product.
        /// </summary>
        public static List<IAPProductInfo> RuntimeConfigGetProductInfo()
        {
            if(!RuntimeConfig.IsInited)
            {
                return null;
            }

            var module = RuntimeConfig.getConfigModule("module-iap");
            if(module == null)
            {
                return null;
            }

            var itemsMap = module.items;
            if(itemsMap == null || itemsMap.Count == 0)
            {
                return null;
            }
            
            // Keys are copied into a list first, and each item's key becomes its product's sku.
            // Example: items "gem_10" and "gem_50" yield products whose sku is "gem_10" and
            // "gem_50", whatever sku the config value holds.
            var itemNames = new List<string>(itemsMap.Keys);
            var products = new List<IAPProductInfo>();
            foreach(var name in itemNames)
            {
                var item = RuntimeConfig.getConfigItem(module, name);
                var product = RuntimeConfig.queryValueObject<IAPProductInfo>(item, RuntimeConfig.DefaultConfigParams, null, null);
                if(product != null)
                {
                    product.sku = name;
                    products.Add(product);
                }
            }

            if(products.Count == 0)
            {
                return null;
            }

            // Every returned product is marked as remote and gets a non-null moreinfos dictionary,
            // so callers can add entries without a null check.
            products.ForEach(item => {
                item.product_origin = CISIAPProductOrigin.Remote;
                item.moreinfos = item.moreinfos ?? new Dictionary<string, object>();
            });

            return products;
        }
        #endregion //config
	}
}
