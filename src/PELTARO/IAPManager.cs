using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PELTARO.SDK;

namespace PELTARO
{
    /// <summary>A purchase as the maker's IAP server records it (JSON from the server).</summary>
    [Serializable]
    public class IAPDeal
    {
        public string clientID;
        public string PELTAROOrderID;
        public string TransactionID;
        public string PayItem;
        public string ExtraInfo;
        public string PurchaseAt;
    }

    /// <summary>
    /// In-app purchase through the store SDK active on this platform. Purchases and the deal
    /// queries of a real store go through its native SDK and the maker's IAP server (CISIAP); where
    /// only the Dummy info runs (the stand-in engine), the Dummy store answers (DummyIAPProvider),
    /// and it answers unpaid. Callback results are "OK" or "Failed".
    /// </summary>
    public class IAPManager : BaseManager<IAPManager, IAPSDKInfo, IAPSDKEnum>
    {
        public enum MidasPurchaseStatus
        {
            Success,
            Failed,
            Cancel,
            NeedLogin,
        }

        public delegate void MidasPurchaseResult(MidasPurchaseStatus status, string code, string info, string cisorderId);

        public const string RESULT_FAILED = "Failed";

        /// <summary>The products on sale by SKU: the game's list, replaced by the store's when it refreshes.</summary>
        public static Dictionary<string, IAPProductInfo> Products { get; private set; } = new Dictionary<string, IAPProductInfo>();

        public event Action<Dictionary<string, IAPProductInfo>> EventOnProductRefreshed;

        public bool IsInited { get; private set; }

        string m_userId;
        Action<IAPSDKInfo, ResultEnum, Hashtable> m_initCallback;

        /// <summary>The buyer: the one set by SetIAPUser, else the service user.</summary>
        public string UserId
        {
            get { return m_userId ?? ServiceHelper.GetHeaderInfo().userid; }
        }

        public string IAPVerify_URL
        {
            get
            {
                return SingletonMonoBehaviourClass<NetworkManager>.instance.LastDNSLocation == DnsLocationDetector.ResultEnum.China
                    ? PELTAROServerConfig.currentConfig.IAP_SERVER_CHINA : PELTAROServerConfig.currentConfig.IAP_SERVER_GLOBAL;
            }
        }

        public static void Log(object info)
        {
            BaseManagerLogger<IAPManager>.Log(info);
        }

        bool IsDummyStore
        {
            get
            {
                var dummy = GetSDKInfo(IAPSDKEnum.DummyIAPSDKInfo);
                return dummy != null && dummy.IsActive;
            }
        }

        /// <summary>The store SDKs report their init once; a later Init only updates the products and the callback.</summary>
        public void Init(List<IAPProductInfo> products, Action<IAPSDKInfo, ResultEnum, Hashtable> callback)
        {
            if (products != null)
                SetIAPProducts(products, false);
            m_initCallback = callback;
            if (IsInited)
                return;
            IsInited = true;
            Init((Hashtable)null, (info, result, data) => m_initCallback?.Invoke(info, result, data));
        }

        /// <summary>Whether a store shows its own exit dialog on leaving the game; none of the stores here does.</summary>
        public bool IsUsingSDKExit()
        {
            return false;
        }

        public void UnInit()
        {
            IsInited = false;
            m_initCallback = null;
        }

        void Init_DummyIAPSDKInfo(Hashtable args, Action<IAPSDKInfo, ResultEnum, Hashtable> callback)
        {
            callback?.Invoke(GetSDKInfo(IAPSDKEnum.DummyIAPSDKInfo), ResultEnum.Ok, null);
        }

        void Init_GoogleIAPSDKInfo(Hashtable args, Action<IAPSDKInfo, ResultEnum, Hashtable> callback)
        {
            SingletonClass<PELTAROGoogleIAB>.instance.API_Init(args, callback);
        }

        void Init_HuaWeiIAPSDKInfo(Hashtable args, Action<IAPSDKInfo, ResultEnum, Hashtable> callback)
        {
            SingletonClass<PELTAROHuaWeiSDKMgr>.instance.API_Init(args, callback);
        }

        void Init_StoreKitIAPSDKInfo(Hashtable args, Action<IAPSDKInfo, ResultEnum, Hashtable> callback)
        {
            SingletonClass<PELTAROStoreKit>.instance.API_Init(args, callback);
        }

        public void SetIAPUser(string userId)
        {
            m_userId = userId;
        }

        /// <summary>Replaces the product list; notify raises EventOnProductRefreshed.</summary>
        public void SetIAPProducts(List<IAPProductInfo> products, bool notify)
        {
            var dict = new Dictionary<string, IAPProductInfo>();
            foreach (var product in products ?? new List<IAPProductInfo>())
                dict[product.sku] = product;
            Products = dict;
            if (notify)
                EventOnProductRefreshed?.Invoke(Products);
        }

        /// <summary>Asks the stores for their product details (the Dummy store's are the ones set).</summary>
        public void API_RefreshProduct()
        {
            DispatchCall("Refresh_");
        }

        void Refresh_DummyIAPSDKInfo()
        {
            EventOnProductRefreshed?.Invoke(Products);
        }

        void Refresh_GoogleIAPSDKInfo()
        {
            SingletonClass<PELTAROGoogleIAB>.instance.RefreshProducts();
        }

        void Refresh_HuaWeiIAPSDKInfo()
        {
            SingletonClass<PELTAROHuaWeiSDKMgr>.instance.RefreshProducts();
        }

        void Refresh_StoreKitIAPSDKInfo()
        {
            SingletonClass<PELTAROStoreKit>.instance.RefreshProducts();
        }

        public void API_PurchaseItem(IAPSDKEnum sdk, string sku, Hashtable data, CISIAP.PurchaseResultDelegate callback)
        {
            var info = GetSDKInfo(sdk);
            if (info == null || !info.IsActive)
            {
                callback?.Invoke(APIResult<IAPDeal>.Error(APICommonError.NoSDKSupported, sdk + " not active"));
                return;
            }
            switch (sdk)
            {
                case IAPSDKEnum.DummyIAPSDKInfo: SingletonClass<DummyIAPProvider>.instance.PurchaseItem(sku, data, callback); break;
                case IAPSDKEnum.GoogleIAPSDKInfo: SingletonClass<PELTAROGoogleIAB>.instance.PurchaseItem(sku, data, callback); break;
                case IAPSDKEnum.HuaWeiIAPSDKInfo: SingletonClass<PELTAROHuaWeiSDKMgr>.instance.PurchaseItem(sku, data, callback); break;
                case IAPSDKEnum.StoreKitIAPSDKInfo: SingletonClass<PELTAROStoreKit>.instance.PurchaseItem(sku, data, callback); break;
                default: callback?.Invoke(APIResult<IAPDeal>.Error(APICommonError.NoSDKSupported, sdk + " has no purchase")); break;
            }
        }

        /// <summary>Buys through the first active store.</summary>
        public void PurchaseItem(string sku, string callbackURL, string extraInfo, Action<string, string, List<IAPDeal>, List<IAPDeal>> callback,
            Action<string, string, IAPProductInfo> transactionCallback, string extReserved = null)
        {
            var info = GetCurrentSDKInfos().FirstOrDefault(i => i.IsActive);
            if (info == null)
            {
                callback?.Invoke(RESULT_FAILED, UserId, new List<IAPDeal>(), new List<IAPDeal>());
                return;
            }
            PurchaseItem(sku, callbackURL, extraInfo, info.SdkEnum, callback, transactionCallback, extReserved);
        }

        /// <summary>
        /// transactionCallback reports the order (result, order id, product); callback then the
        /// outcome with the new unprocessed deal, to be marked processed once delivered.
        /// </summary>
        public void PurchaseItem(string sku, string callbackURL, string extraInfo, IAPSDKEnum sdk, Action<string, string, List<IAPDeal>, List<IAPDeal>> callback,
            Action<string, string, IAPProductInfo> transactionCallback, string extReserved = null)
        {
            var data = new Hashtable();
            if (!string.IsNullOrEmpty(callbackURL)) data[CISIAP.KEY_CALLBACK_URL] = callbackURL;
            if (!string.IsNullOrEmpty(extraInfo)) data[CISIAP.KEY_PELTARO_EXTRA_INFO] = extraInfo;
            if (!string.IsNullOrEmpty(extReserved)) data[CISIAP.KEY_EXT_RESERVED] = extReserved;
            IAPProductInfo product;
            Products.TryGetValue(sku ?? "", out product);
            API_PurchaseItem(sdk, sku, data, result =>
            {
                string ret = result.success ? CISIAP.RESULT_OK : RESULT_FAILED;
                transactionCallback?.Invoke(ret, result.success ? result.data.PELTAROOrderID : null, product);
                var deals = result.success ? new List<IAPDeal> { result.data } : new List<IAPDeal>();
                callback?.Invoke(ret, UserId, deals, new List<IAPDeal>());
            });
        }

        public async void QueryUnprocessedPurchase(Action<string, string, List<IAPDeal>> callback)
        {
            var all = await QueryDeals();
            callback?.Invoke(all.success ? CISIAP.RESULT_OK : RESULT_FAILED, UserId, all.unprocessed ?? new List<IAPDeal>());
        }

        public async void QueryAllPurchase(Action<string, string, List<IAPDeal>, List<IAPDeal>> callback)
        {
            var all = await QueryDeals();
            callback?.Invoke(all.success ? CISIAP.RESULT_OK : RESULT_FAILED, UserId, all.unprocessed ?? new List<IAPDeal>(), all.processed ?? new List<IAPDeal>());
        }

        /// <summary>The deals (processed or not) whose product is a subscription.</summary>
        public async void QueryAllSubscriptions(Action<string, string, List<IAPDeal>> callback)
        {
            var all = await QueryDeals();
            var subscriptions = (all.unprocessed ?? new List<IAPDeal>()).Concat(all.processed ?? new List<IAPDeal>()).Where(deal =>
            {
                IAPProductInfo product;
                return deal.PayItem != null && Products.TryGetValue(deal.PayItem, out product) && product.type == IAPProductType.Subscriptions;
            }).ToList();
            callback?.Invoke(all.success ? CISIAP.RESULT_OK : RESULT_FAILED, UserId, subscriptions);
        }

        /// <summary>The stores re-deliver their unfinished purchases; then the deals are queried.</summary>
        public void RestorePurchase(Action<string, string, List<IAPDeal>, List<IAPDeal>> callback)
        {
            DispatchCall("Restore_");
            QueryAllPurchase(callback);
        }

        void Restore_GoogleIAPSDKInfo()
        {
            SingletonClass<PELTAROGoogleIAB>.instance.RestorePurchase();
        }

        void Restore_HuaWeiIAPSDKInfo()
        {
            SingletonClass<PELTAROHuaWeiSDKMgr>.instance.RestorePurchase();
        }

        void Restore_StoreKitIAPSDKInfo()
        {
            SingletonClass<PELTAROStoreKit>.instance.RestorePurchase();
        }

        /// <summary>Marks delivered deals processed (by transaction id).</summary>
        public async void MakePurchaseProcessed(List<string> transactionIds, Action<string, string> callback)
        {
            bool ok = IsDummyStore ? SingletonClass<DummyIAPProvider>.instance.MarkProcessed(transactionIds)
                : await CISIAP.GetAccountVerifier(UserId).MarkProcessed(transactionIds);
            callback?.Invoke(ok ? CISIAP.RESULT_OK : RESULT_FAILED, UserId);
        }

        /// <summary>Gives the deals made without an account to clientId.</summary>
        public void UpdateClientID(string clientId, Action<string> callback)
        {
            // CISIAP has no IAP server route that moves deals to another client id: a real store answers failure.
            if (!IsDummyStore)
            {
                callback?.Invoke(RESULT_FAILED);
                return;
            }
            SingletonClass<DummyIAPProvider>.instance.UpdateClientID(clientId);
            callback?.Invoke(CISIAP.RESULT_OK);
        }

        Task<CISIAP.IAPQueryAllResult> QueryDeals()
        {
            if (IsDummyStore)
                return Task.FromResult(SingletonClass<DummyIAPProvider>.instance.QueryAll(UserId));
            return CISIAP.GetAccountVerifier(UserId).QueryAllDeals();
        }

        public PELTAROMidas.MidasInitUserResult Midas_InitIAPUser()
        {
            return SingletonClass<PELTAROMidas>.instance.InitWithUser();
        }

        /// <summary>Buys count game coins through Midas; the native payment answers callback.</summary>
        public void Midas_PurchaseCoin(int price, bool isCanChangeCount, string goodName, int count, string sku, int originalPrice, MidasPurchaseResult callback)
        {
            SingletonClass<PELTAROMidas>.instance.PurchaseCoinRequest(sku, count, price, isCanChangeCount, callback);
        }

        /// <summary>Creates the order on the maker's IAP server, then pays it through Midas; the answer carries the order id.</summary>
        public async void Midas_PurchaseGoodsCustom(string accountId, string meta, string sku, int price, string goodName, string goodDesc, Action<APIResult<string>> callback)
        {
            var product = new IAPProductInfo { sku = sku, price = price, name = goodName, description = goodDesc };
            var order = await CISIAP.IAPClientAPI.IAPCreatePELTAROOrder(sku, product, meta == null ? null : new Hashtable { { CISIAP.KEY_PELTARO_EXTRA_INFO, meta } });
            if (!order.success)
            {
                callback?.Invoke(order);
                return;
            }
            SingletonClass<PELTAROMidas>.instance.PurchaseGoodsRequest(accountId, order.data, sku, price, goodName, goodDesc, (status, code, info, _) =>
                callback?.Invoke(status == MidasPurchaseStatus.Success ? APIResult<string>.Success(order.data) : APIResult<string>.Error(APICommonError.OperationFailed, status + " " + info)));
        }

        /// <summary>
        /// The game's server makes the order: the Midas user's session and the account go to serverUrl (as
        /// PELTAROMidas.RequestReward posts them), and its reply is the goods token Midas pays; the answer carries that token.
        /// </summary>
        public void Midas_PurchaseGoodsByServerCustom(string accountId, string serverUrl, Action<APIResult<string>> callback)
        {
            SingletonClass<PELTAROMidas>.instance.RequestReward("accountId", accountId, serverUrl, resp =>
            {
                if (resp == null || resp.responseCode != 200 || string.IsNullOrEmpty(resp.Text))
                {
                    callback?.Invoke(APIResult<string>.Error(APICommonError.OperationFailed, "server order failed: " + (resp == null ? 0 : resp.responseCode)));
                    return;
                }
                string token = resp.Text;
                SingletonClass<PELTAROMidas>.instance.PurchaseGoodsRequestServerToken(token, (status, code, info, _) =>
                    callback?.Invoke(status == MidasPurchaseStatus.Success ? APIResult<string>.Success(token) : APIResult<string>.Error(APICommonError.OperationFailed, status + " " + info)), false);
            });
        }
    }

    /// <summary>
    /// The Dummy store, a billing service that answers unpaid: no purchase completes and nothing is
    /// granted. Only a test's own call to SetPaidForTest makes its purchases complete; the deals
    /// it then records live in memory, unprocessed until marked processed.
    /// </summary>
    public class DummyIAPProvider : SingletonClass<DummyIAPProvider>, IIAPSDKProvider
    {
        bool m_paid;
        readonly List<IAPDeal> m_unprocessed = new List<IAPDeal>();
        readonly List<IAPDeal> m_processed = new List<IAPDeal>();

        /// <summary>For tests only: whether the Dummy store's purchases are paid.</summary>
        public void SetPaidForTest(bool paid)
        {
            m_paid = paid;
        }

        public void PurchaseItem(string sku, Hashtable data, CISIAP.PurchaseResultDelegate callback)
        {
            if (string.IsNullOrEmpty(sku) || (!IAPManager.Products.ContainsKey(sku) && sku != DummyIAPSDKInfo.TEST_SKU))
            {
                callback?.Invoke(APIResult<IAPDeal>.Error(9001L, "sku not found"));
                return;
            }
            if (!m_paid)
            {
                callback?.Invoke(APIResult<IAPDeal>.Error(APICommonError.OperationFailed, "not paid"));
                return;
            }
            var deal = new IAPDeal
            {
                clientID = IAPManager.instance.UserId,
                PELTAROOrderID = Guid.NewGuid().ToString("N"),
                TransactionID = Guid.NewGuid().ToString("N"),
                PayItem = sku,
                ExtraInfo = data == null ? null : data[CISIAP.KEY_PELTARO_EXTRA_INFO] as string,
                PurchaseAt = BasisHelper.TimeStampNow().ToString(),
            };
            m_unprocessed.Add(deal);
            callback?.Invoke(APIResult<IAPDeal>.Success(deal));
        }

        public CISIAP.IAPQueryAllResult QueryAll(string clientId)
        {
            var result = new CISIAP.IAPQueryAllResult { success = true, unprocessed = m_unprocessed.ToList(), processed = m_processed.ToList() };
            result.Filter(clientId);
            return result;
        }

        /// <summary>True when an unprocessed deal of those ids was marked.</summary>
        public bool MarkProcessed(List<string> transactionIds)
        {
            var marked = m_unprocessed.Where(d => transactionIds != null && transactionIds.Contains(d.TransactionID)).ToList();
            foreach (var deal in marked)
            {
                m_unprocessed.Remove(deal);
                m_processed.Add(deal);
            }
            return marked.Count > 0;
        }

        public void UpdateClientID(string clientId)
        {
            foreach (var deal in m_unprocessed.Concat(m_processed).Where(d => string.IsNullOrEmpty(d.clientID)))
                deal.clientID = clientId;
        }
    }
}
