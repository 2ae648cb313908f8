/*
 * Provides an in-app purchase test page for IAPManager. Init builds a blank draft product, loads
 * the product list cached in prefs as JSON, and subscribes to the manager's product-refresh event.
 * OnGUI redraws four cards in a fixed order: editing the product list, initializing the manager,
 * buying and querying orders through the older purchase API, and per-store purchases through
 * API_PurchaseItem. The cards share m_cacheProductInfo, which feeds IAPManager.Init and the sku
 * picker, and m_buysku, which every purchase button reads. Each callback writes its result to a
 * string field and sets IsDirty so the text areas show it.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PELTARO;
using PELTARO.DevTool;
using PELTARO.SDK;

namespace PELTARO.Samples
{
    [DevTooUI("内购", "iap")]
    public class DevSampleIAP : DevToolUIPage
    {
        /// <summary>
        /// Working product list for the editor card, the manager's Init call and the sku picker;
        /// fetching from IAPManager.Products or a refresh event replaces it, dropping local edits
        /// that were not saved.
        /// </summary>
        List<IAPProductInfo> m_cacheProductInfo = new List<IAPProductInfo>();
        private IAPProductInfo m_newProductInfo;
        /// <summary>
        /// Picker entries keyed by sku; built only by RefreshSkuItems, so it stays empty until
        /// initialization or a product refresh.
        /// </summary>
        Dictionary<string, string> m_skuItems = new Dictionary<string, string>();

        /// <summary>
        /// Holds the enum's default value until the user picks an SDK in the select.
        /// </summary>
        private IAPSDKEnum m_selSDK;

        private string m_currentProductList;

        /// <summary>
        /// Target sku for the older PurchaseItem button and for all three API_PurchaseItem buttons;
        /// set from the picker or from the first cached product.
        /// </summary>
        private string m_buysku;
        private string m_buyResultCallback;
        private string m_transactionCallback;
        private string m_markprocResult;
        private string m_transactionId;
        private string m_unprocessedResult;
        private string m_allpurchase;
        /// <summary>
        /// One slot shared by the GooglePlay, Huawei and StoreKit purchase buttons, so it shows
        /// whichever deal arrived last.
        /// </summary>
        private APIResult<IAPDeal> m_APIpurchaseResult;
        private string m_sandboxResult;

        /// <summary>
        /// Prefs key where the Save button writes the product list as JSON and Init reads it back.
        /// </summary>
        static readonly string KeyCacheProductInfo = "com.peltaro.devsample.iap.product";

        protected override void Init()
        {
            // Draft product bound to the add-new inputs; it starts as a consumable priced in CNY.
            m_newProductInfo = new IAPProductInfo();
            m_newProductInfo.type = IAPProductType.Consumable;
            m_newProductInfo.currencyCode = "CNY";

            string cache = PrefHelper.GetString(KeyCacheProductInfo, null);
            if (!string.IsNullOrEmpty(cache))
            {
                m_cacheProductInfo = JsonHelper.jsonDecode<List<IAPProductInfo>>(cache);
            }
            // Covers both an empty cache and a decode that returns null, so later code can use the
            // list without checks.
            if (m_cacheProductInfo == null)
            {
                m_cacheProductInfo = new List<IAPProductInfo>();
            }

            // The page object remains subscribed to the manager singleton's event for its
            // lifetime.
            SingletonMonoBehaviourClass<IAPManager>.instance.EventOnProductRefreshed += Instance_EventOnProductRefreshed;
        }

        public override void OnGUI()
        {
            BlockProductInfo();
            BlockInit();
            BlockBuyItem();
            BlockNewAPI();
        }

        void BlockProductInfo()
        {
            CardBegin("内购物品");
            CollapseBegin("内购物品列表");
            if (m_cacheProductInfo != null)
            {
                ListBegin(false);
                for (int index = 0; index < m_cacheProductInfo.Count; ++index)
                {
                    var item = m_cacheProductInfo[index];
                    // The lambda copies the loop index so each Delete button removes its own row
                    // instead of the last index value.
                    int curIndex = index;
                    Text($"{item.sku} desc:{item.name} price:{item.price} currency:{item.currencyCode}", "p");
                    Button("Delete", UIButtonTheme.danger, () =>
                    {
                        Debug.Log(curIndex + " " + m_cacheProductInfo.Count);
                        m_cacheProductInfo.RemoveAt(curIndex);
                        IsDirty = true;
                    });
                    ListItemNext();
                }
                ListEnd();
            }
            CollapseEnd();

            CollapseBegin("添加新内购物品");
            Input("sku", m_newProductInfo.sku, (sku) => { m_newProductInfo.sku = sku; });
            Input("desc", m_newProductInfo.description, (desc) => { m_newProductInfo.description = desc; });
            Input("price", "" + m_newProductInfo.price, (val) =>
            {
                // On unparsable text TryParse fails and the price keeps its old value; for example
                // "abc" leaves 0 unchanged and "6.5" sets 6.5.
                double temp = 1;
                if (double.TryParse(val, out temp))
                {
                    m_newProductInfo.price = temp;
                }
            });

            CollapseBegin("Product Type: " + m_newProductInfo.type.ToString());
            Button("Consumable", () => { m_newProductInfo.type = IAPProductType.Consumable; });
            Button("NonConsumable", () => { m_newProductInfo.type = IAPProductType.NonConsumable; });
            Button("Subscription", () => { m_newProductInfo.type = IAPProductType.Subscription; });
            CollapseEnd();

            Button("添加", () =>
            {
                // The draft object itself goes into the list, so a new draft is created at once;
                // otherwise further typing would change the product just added.
                m_cacheProductInfo.Add(m_newProductInfo);
                m_newProductInfo = new IAPProductInfo();
                m_newProductInfo.type = IAPProductType.Consumable;
                m_newProductInfo.currencyCode = "CNY";
                IsDirty = true;
            });
            Divider();
            // Add and Delete only change memory; nothing persists across sessions until this
            // button writes the list to prefs.
            Button("保存", () => {
                PrefHelper.SetString(KeyCacheProductInfo, JsonHelper.jsonEncode(m_cacheProductInfo));
                IsDirty = true;
            });
            CollapseEnd();
            CardEnd();
        }

        /// <summary>
        /// Rebuilds the sku picker from the cached products and resets the chosen sku to the first
        /// one, or to null when the list is empty.
        /// </summary>
        void RefreshSkuItems()
        {
            m_buysku = (m_cacheProductInfo != null && m_cacheProductInfo.Count > 0) ? m_cacheProductInfo[0].sku : null;

            // Each entry maps sku to the label "sku=description"; for example sku "gem1" with
            // description "10 gems" gives "gem1" → "gem1=10 gems". Skus must be unique, since
            // ToDictionary throws on a repeated key.
            m_skuItems = m_cacheProductInfo.Select(info =>  new KeyValuePair<string, string>(info.sku + "=" + info.description, info.sku)).ToList()
            .ToDictionary(x => x.Value, x => x.Key);
        }

        void BlockInit()
        {
            CardBegin("内购模块");
            Button("初始化", () =>
            {
                // The picker is filled from the list that is about to be passed to the manager, so
                // the selectable skus match the products it is initialized with.
                RefreshSkuItems();
                SingletonMonoBehaviourClass<IAPManager>.instance.SetIAPUser(null);
                SingletonMonoBehaviourClass<IAPManager>.instance.Init(m_cacheProductInfo, null);
            });
            Button("获取当前内购物品", () =>
            {
                // Replaces the local list with the manager's current products, which discards
                // unsaved edits.
                m_currentProductList = JsonHelper.jsonEncode(IAPManager.Products);
                m_cacheProductInfo = new List<IAPProductInfo>(IAPManager.Products.Values);
                IsDirty = true;
            });
            FormTextArea("当前内购物品", m_currentProductList, 5, null);
            CardEnd();
        }

        /// <summary>
        /// Runs whenever the manager refreshes products: copies them into the local list, rebuilds
        /// the picker and shows a toast with the JSON of the event payload.
        /// </summary>
        private void Instance_EventOnProductRefreshed(Dictionary<string, IAPProductInfo> products)
        {
            Debug.Log("物品刷新成功");
            // The list is read from the static IAPManager.Products rather than from the event
            // argument.
            m_cacheProductInfo = new List<IAPProductInfo>(IAPManager.Products.Values);
            RefreshSkuItems();
            IsDirty = true;
            ActionToast("SDK内购物品刷新成功", JsonHelper.jsonEncode(products));
        }

        void BlockBuyItem()
        {
            CardBegin("购买物品");
            this.FormSelect("SDKInfo", (IAPSDKEnum val) => 
            {
                m_selSDK = val;
            });
            FormSelect("物品SKU", m_skuItems, (sel) =>
            {
                m_buysku = sel;
                IsDirty = true;
            });
            Text("ItemSKU: " + m_buysku, "p");
            Button("购买物品:" + m_selSDK, () =>
            {
                // Both outputs are cleared first, so the text areas show only what this attempt
                // reports.
                m_buyResultCallback = null;
                m_transactionCallback = null;
                // PurchaseItem reports through two callbacks: one with the result and the
                // processed and unprocessed orders, and one per transaction with its order id;
                // each is packed into a Hashtable and shown as JSON.
                SingletonMonoBehaviourClass<IAPManager>.instance.PurchaseItem(m_buysku, null, null, m_selSDK, (res, info, proc, unproc) => {

                    Hashtable ht = new Hashtable();
                    ht.Add("Result", res);
                    ht.Add("Info", info);
                    ht.Add("Processed", proc);
                    ht.Add("UnProcessed", unproc);
                    m_buyResultCallback = JsonHelper.jsonEncode(ht);
                    IsDirty = true;
                },
                (res, orderid, info) => {
                    Hashtable ht = new Hashtable();
                    ht.Add("Result", res);
                    ht.Add("OrderId", orderid);
                    ht.Add("Info", info);
                    m_transactionCallback = JsonHelper.jsonEncode(ht);
                    IsDirty = true;
                }, "");
                IsDirty = true;
            });
            FormTextArea("ResultCallback", m_buyResultCallback, 5, null);
            FormTextArea("TransactionCallback", m_transactionCallback, 5, null);

            Divider();
            Button("获取未完成订单", () => 
            {
                m_unprocessedResult = null;
                // The result, info and pending orders are packed into one Hashtable and shown as
                // JSON.
                SingletonMonoBehaviourClass<IAPManager>.instance.QueryUnprocessedPurchase((res, info, unprocresult) =>
                {
                    Hashtable ht = new Hashtable();
                    ht.Add("Result", res);
                    ht.Add("Info", info);
                    ht.Add("UnProcessed", unprocresult);
                    m_unprocessedResult = JsonHelper.jsonEncode(ht);
                    IsDirty = true;
                });                
            });
            FormTextArea("未完成订单", m_unprocessedResult, 5, null);

            Divider();
            Button("获取所有订单", () => {
                m_allpurchase = null;
                SingletonMonoBehaviourClass<IAPManager>.instance.QueryAllPurchase((res, info, unproc, proc) => {
                    Hashtable ht = new Hashtable();
                    ht.Add("Result", res);
                    ht.Add("Info", info);
                    ht.Add("Unproc", unproc);
                    ht.Add("Proc", proc);
                    m_allpurchase = JsonHelper.jsonEncode(ht);
                    IsDirty = true;
                });
            });
            FormTextArea("所有订单", m_allpurchase, 5, null);

            Divider();
            FormInput("TransactionId", m_transactionId, UIInputType.text, (val) =>
            {
                m_transactionId = val;
                IsDirty = true;
            });
            Button("标记完成", () => 
            {
                // The result is cleared once and then appended to, so every callback invocation
                // adds one "res info" line.
                m_markprocResult = null;
                List<string> list = new List<string>();
                // Only the single id typed into the TransactionId field is sent.
                list.Add(m_transactionId);
                SingletonMonoBehaviourClass<IAPManager>.instance.MakePurchaseProcessed(list, (res, info) => {
                    m_markprocResult += res + " " + info + " \n";
                    IsDirty = true;
                });
                IsDirty = true;
            });
            FormTextArea("标记结果", m_markprocResult, 5, null);

            CardEnd();
        }

        void BlockNewAPI()
        {
            CardBegin("新CISAPI API");

            // Refresh results arrive through EventOnProductRefreshed, handled by
            // Instance_EventOnProductRefreshed.
            Button("刷新SDK物品列表", () => { SingletonMonoBehaviourClass<IAPManager>.instance.API_RefreshProduct(); });

            Divider();
            // The label shows the static flag's current value; each click flips it.
            Button("GooglePlay模拟丢单: " + PELTAROGoogleIAB.DevToolTransRecoverTest, UIButtonTheme.danger, () =>
            {
                PELTAROGoogleIAB.DevToolTransRecoverTest = !PELTAROGoogleIAB.DevToolTransRecoverTest;
            });
            Button("GooglePlay购买物品", () => { 
                m_APIpurchaseResult = null;
                // Uses the sku picked in the buy-item card; it is null until the picker has been
                // filled.
                SingletonMonoBehaviourClass<IAPManager>.instance.API_PurchaseItem(IAPSDKEnum.GoogleIAPSDKInfo, m_buysku, (Hashtable)null, (deal)=> {
                    IsDirty = true;
                    m_APIpurchaseResult = deal;
                }); });

            Divider();

            Button("华为购买物品", () => {
                m_APIpurchaseResult = null;
                SingletonMonoBehaviourClass<IAPManager>.instance.API_PurchaseItem(IAPSDKEnum.HuaWeiIAPSDKInfo, m_buysku, (Hashtable)null, (deal) => {
                    IsDirty = true;
                    m_APIpurchaseResult = deal;
                }); });
            // The label shows whether the static Huawei flag is on or off; each click flips it.
            Button("华为模拟丢单: " + (PELTAROHuaWeiSDKMgr.SimulateOrderLost ? "开启" : "关闭"), UIButtonTheme.danger, () => {
                PELTAROHuaWeiSDKMgr.SimulateOrderLost = !PELTAROHuaWeiSDKMgr.SimulateOrderLost;
            });
            Button("Huawei Restore物品", () =>
            {
                SingletonClass<PELTAROHuaWeiSDKMgr>.instance.RestorePurchase();
            });

            Button("华为账号的沙盒测试环境", () => 
            { 
                // The callback stores the sandbox user and APK flags and the APK version as text,
                // which the line below shows.
                SingletonClass<PELTAROHuaWeiSDKMgr>.instance.CheckSandboxEnvironment((isSandboxUser, isSandboxApk, apkVersion)=> 
                {
                    m_sandboxResult = "isSandboxUser: " + isSandboxUser + " isSandboxApk: " + isSandboxApk + " apkVersion: " + apkVersion;
                });
            });
            Text("华为沙盒测试环境状态: " + m_sandboxResult, "p");

            Divider();
            Button("ShoreKit模拟丢单: " + PELTAROStoreKit.DevToolTransRecoverTest, UIButtonTheme.danger, () =>
            {
                PELTAROStoreKit.DevToolTransRecoverTest = !PELTAROStoreKit.DevToolTransRecoverTest;
            });
            Button("StoreKit购买物品", () => {
                m_APIpurchaseResult = null;
                SingletonMonoBehaviourClass<IAPManager>.instance.API_PurchaseItem(IAPSDKEnum.StoreKitIAPSDKInfo, m_buysku, (Hashtable)null, (deal) => {
                    IsDirty = true;
                    m_APIpurchaseResult = deal;
                }); });

            Button("StoreKit Restore物品", () =>
            {
                SingletonClass<PELTAROStoreKit>.instance.RestorePurchase();
            });

            // Draws the latest deal from any of the three store purchase buttons.
            DrawUIResult(m_APIpurchaseResult, "购买物品 结果");

            CardEnd();
        }

    }
}
