using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// iap通用测试程序
/// </summary>
public class IAPTest : MonoBehaviour
{
    public Text messagetext = null;
    public Button buybutton1 = null;

    public Button buybutton2 = null;

    /// <summary>
    /// 物品列表
    /// </summary>
    static List<PELTARO.IAPProductInfo> _testProductList = null;

    /// <summary>
    /// 当前物品序号
    /// </summary>
    static int s_testProductIndex = 0;

    /// <summary>
    /// 选择支付SDK
    /// </summary>
    public Button btnSelSDK = null;

    /// <summary>
    /// 刷新产品信
    /// </summary>
    public Button btnRefreshProduct = null;

    static readonly string KEY_IAPPRODUCT_CACHE = "iapproduct.cache";

    static IAPTest _instance;

    public static IAPTest Instance { get { return _instance; } }

    // Use this for initialization
    void Start()
    {
        // The list is static, so it outlives scene reloads; the saved cache is read only on the
        // first Start, while the list is still null.
        if (null == _testProductList)
        {
            var cache = PELTARO.PrefHelper.GetString(KEY_IAPPRODUCT_CACHE);
            if (!string.IsNullOrEmpty(cache))
            {
                // If nothing was cached, the list stays null and Init below receives null.
                _testProductList = PELTARO.JsonHelper.jsonDecode<List<PELTARO.IAPProductInfo>>(cache);
            }
        }

        Debug.Log(PELTARO.JsonHelper.jsonEncode(_testProductList));
        if (null != this.btnRefreshProduct)
        {
            // The list is replaced only when the manager holds at least one product; an empty
            // product table keeps the old list and cache.
            this.btnRefreshProduct.onClick.AddListener(() =>
            {
                List<PELTARO.IAPProductInfo> newlist = new List<PELTARO.IAPProductInfo>(PELTARO.IAPManager.Products.Values);
                Debug.Log(PELTARO.JsonHelper.jsonEncode(PELTARO.IAPManager.Products.Keys));
                if (null != newlist && newlist.Count > 0)
                {
                    m_selindex = 0;
                    _testProductList = newlist;
                    PELTARO.PrefHelper.SetString(KEY_IAPPRODUCT_CACHE, PELTARO.JsonHelper.jsonEncode(PELTARO.IAPManager.Products.Values));
                }
            }
            );
        }
        if (null != this.buybutton2)
        {
            this.buybutton2.GetComponentInChildren<Text>().text = "↑↑↑ Buy This Item ↑↑↑";
        }
        // Instance stays null until Start runs; the purchase callback reaches back through it.
        _instance = this;
        var deviceid = PELTARO.DeviceID.GetDeviceID();
        Debug.Log("[IAPTest]DeviceID:" + deviceid);
        string userid = Guid.NewGuid().ToString();
        PELTARO.IAPManager.instance.Init(_testProductList,
        InitCallback
        );

        if (null != this.btnSelSDK)
        {
            this.btnSelSDK.onClick.AddListener(
            () =>
            {
                onBtnSelSDKClick();
            }
            );
        }
    }

    void onBtnSelSDKClick()
    {
        // The SDK list is filled only by InitCallback, so the button does nothing until an SDK has
        // reported init.
        if (null == this.m_availSDKInfo || this.m_availSDKInfo.Count == 0)
        {//仅在SDK初始化后才有效
            return;
        }
        ++m_selindex;
        // Wraps around, e.g. with 3 SDKs index 2 steps to 0.
        m_selindex = m_selindex % this.m_availSDKInfo.Count;
        btnSelSDK.GetComponentInChildren<Text>().text = (this.m_availSDKInfo[m_selindex]).ToString();
    }

    /// <summary>
    /// 初始化支付SDK结果 - 只在第一次进入游戏时候回调如果后续再次调用Init只有产品和回调被更新
    /// </summary>
    /// <param name="info">SDK信息</param>
    /// <param name="initresult">初始化是否成功</param>
    /// <param name="table">额外信息 如果是华为初始化支付则会有无IAP权限时的消息</param>
    void InitCallback(PELTARO.IAPSDKInfo info, PELTARO.ResultEnum initresult, Hashtable table)
    {
        Debug.Log(string.Format("[IAPTest]SDK:{0} init is {1}", info.Name, initresult.ToString()));
        Debug.Log("[IAPTest]DeviceID:" + PELTARO.DeviceID.GetDeviceID());
        Debug.Log("[IAPTest]UserID:" + PELTARO.ServiceHelper.GetHeaderInfo().userid);
        if (initresult == PELTARO.ResultEnum.Success)
        {//华为、步步高sdk初始化成功时检查一下是否有未处理的支付记录
            // Every unprocessed transaction found after a successful init is marked processed
            // straight away, without any game-side delivery.
            List<string> trans = new List<string>();
            PELTARO.IAPManager.instance.QueryUnprocessedPurchase((result, userid, list) =>
            {
                if (result == "OK")
                {
                    foreach (var c in list)
                    {
                        Debug.Log(string.Format("[IAPTest] TransactionID:{0},PayItem:{1}", c.TransactionID, c.PayItem));
                        trans.Add(c.TransactionID);
                    }
                    PELTARO.IAPManager.instance.MakePurchaseProcessed(trans, (a, b) =>
                    {
                    });
                }
                else
                {
                    Debug.Log("[IAPTest] initsdk failed:" + result);
                }
            }
            );
        }

        // Built only on the first callback; later init callbacks keep the first list and the
        // current selection.
        if (null == m_availSDKInfo)
        {//没有SDK时候把所有启用的SDK添加进来
            this.m_availSDKInfo = new List<PELTARO.IAPSDKEnum>();
            foreach (var c in PELTARO.IAPManager.instance.GetCurrentSDKInfos())
            {
                if (c.IsActive)
                {
                    this.m_availSDKInfo.Add(c.SdkEnum);
                }
            }
        }
    }



    /// <summary>
    /// 初始化新的用户
    /// </summary>
    public void InitTestUser()
    {
        string userid = Guid.NewGuid().ToString();
        Debug.Log("[IAPTest]Init New user id:" + userid);
        PELTARO.ServiceHelper.Init(userid, "", "", "", "", null);//初始化服务器配置
        Debug.Log("[IAPTest]Android IMEI is:" + PELTARO.ServiceHelper.GetHeaderInfo().addinfo.android_id);
    }




    /// <summary>
    /// 更换产品
    /// </summary>
    public void ChangeSKU()
    {
        var i = ++s_testProductIndex;
        // Wraps around, e.g. with 4 products index 3 steps to 0.
        i = i % _testProductList.Count;
        s_testProductIndex = i;
        // The label shows name, sku and then price directly followed by the currency code.
        this.buybutton1.GetComponentInChildren<UnityEngine.UI.Text>().text = string.Format("{0}\n{1}\n{2}{3}", _testProductList[i].name, _testProductList[i].sku, _testProductList[i].price.ToString(), _testProductList[i].currencyCode);
    }


    /// <summary>
    /// 测试支付
    /// </summary>
    public void BuyAnotherButtonClicked()
    {
        // Each purchase starts with an empty on-screen log, so it shows only this purchase's
        // callbacks.
        clearTextInfo();
        Action<string, string, List<PELTARO.IAPDeal>, List<PELTARO.IAPDeal>> localCallback = (result, userid, list, processedlist) =>
        {
            Debug.Log("[IAPTest] purchase callback:" + result);
            if (result == "OK")
            {
                var total = new List<string>();
                foreach (PELTARO.IAPDeal c in list)
                {
                    string tempinfo = string.Format("[IAPTest] Clientid:{4},IAP TransactionID:{0},PayItem:{1},ExtraInfo:{2},PELTAROOrderID:{3},PurChaseAt:{5}",
                    c.TransactionID, c.PayItem, c.ExtraInfo, c.PELTAROOrderID, userid, c.PurchaseAt);
                    Debug.Log(tempinfo);
                    messagetext.text = tempinfo;
                    total.Add(c.TransactionID);
                }
                // One log line lists all transaction ids of this callback joined by commas.
                IAPTest.Instance.logCallbackInfo(result, userid, false, string.Join(",", total.ToArray()));
                //让服务器处理了之后再调用此方法 不然可能会损失
                if(total.Count > 0)
                    PELTARO.IAPManager.instance.MakePurchaseProcessed(total, null);
            }
            else
            {
                this.logCallbackInfo(result, userid, false, null);
            }
        };
        // Reports the product for the transaction step; a null product logs an empty sku.
        Action<string, string, PELTARO.IAPProductInfo> shoppingCallBack = (result, uid, product) =>
         {
             logCallbackInfo(result, uid, true, product == null ? null : product.sku);
         };
        // Before the SDK list exists, the overload without an SDK argument is used and the manager
        // picks the SDK.
        if (null == this.m_availSDKInfo || this.m_availSDKInfo.Count == 0)
        {//初始化前调用 只能用自动规则
            PELTARO.IAPManager.instance.PurchaseItem(_testProductList[s_testProductIndex].sku, "", "ext_info", localCallback, shoppingCallBack);
        }
        else
        {//初始化后调用 可以使用使用手动选择sdk的规则
            // Uses the SDK chosen with the select button, and the product chosen with ChangeSKU.
            PELTARO.IAPManager.instance.PurchaseItem(_testProductList[s_testProductIndex].sku, "", "ext_info", this.m_availSDKInfo[m_selindex], localCallback, shoppingCallBack);
        }
    }


    /// <summary>
    /// 测试获取所有支付记录
    /// </summary>
    public void GetAllPurchase()
    {
        PELTARO.IAPManager.instance.QueryAllPurchase((result, userid, unprocessed, processed) =>
        {
            if (result == "OK")
            {
                Debug.Log(Newtonsoft.Json.JsonConvert.SerializeObject(unprocessed));
                Debug.Log(Newtonsoft.Json.JsonConvert.SerializeObject(processed));
            }
        }
        );
    }


    /// <summary>
    /// 查询未处理订单
    /// </summary>
    public void GetUnProcessed()
    {
        PELTARO.IAPManager.instance.QueryUnprocessedPurchase((result, userid, unprocessed) =>
        {
            if (result == "OK")
            {
                Debug.Log(Newtonsoft.Json.JsonConvert.SerializeObject(unprocessed));
            }
        }
        );
    }

    /// <summary>
    /// 获取过期和正在使用的订阅
    /// </summary>
    public void GetSubscription()
    {
        PELTARO.IAPManager.instance.QueryAllSubscriptions((resuslt, userid, list) =>
        {
            if (resuslt == "OK")
            {
                Debug.Log(Newtonsoft.Json.JsonConvert.SerializeObject(list));
            }
        }
        );
    }


    /// <summary>
    /// 测试恢复购买
    /// </summary>
    public void RestorePurchase()
    {
        PELTARO.IAPManager.instance.RestorePurchase((result, userid, unprocessedlist, processedlist) =>
        {
            Debug.Log("[IAPTest]RestorePurchase result:" + result);
            Debug.Log("[IAPTest]unprocessedlist:" + JsonConvert.SerializeObject(unprocessedlist));
            Debug.Log("[IAPTest]processedlist:" + JsonConvert.SerializeObject(processedlist));
        }
        );
    }

    /// <summary>
    /// 当交易没有用户数据的无账号模式 希望给交易加上账号 可以使用此接口
    /// </summary>
    public void UpdateClientID()
    {
        // The service user is switched first, so the reassignment below runs under this account.
        PELTARO.ServiceHelper.Init("PELTARO-TEST-USER-ID-1", "asdlkfasdlfk", null, null, "", null);//初始化服务器配置
        PELTARO.IAPManager.instance.UpdateClientID("PELTARO-TEST-USER-ID", (result) =>
         {
             Debug.Log("[IAPTest]UpdateClientID result:" + result);
         }
        );
    }



    /// <summary>
    /// 退出游戏
    /// </summary>
    public void ExitSDK()
    {
        PELTARO.QuitingGame.instance.Quit(() =>
        {
            Debug.Log("Quit");
        }
        );//直接退出 适用于没有界面的情况
        // UnInit is issued right after Quit is requested, without waiting for the quit callback.
        PELTARO.IAPManager.instance.UnInit();
    }

    /// <summary>
    /// 更新界面回界所有信息
    /// </summary>
    void updateTextInfo()
    {
        string total = string.Join("\n", m_callbackinfo.ToArray());
        m_info.text = total;
    }
    /// <summary>
    /// 输出日志到界面
    /// </summary>
    public void logCallbackInfo(string suc, string id, bool transection, string transectionid)
    {
        // The tag reads "transection" for the shopping step and "result" for the purchase outcome.
        string info = string.Format("[{0}] result:{1} id:{2} orderids:[{3}]", transection ? "transection" : "result", suc, id, transectionid);
        m_callbackinfo.Add(info);
        updateTextInfo();
    }


    /// <summary>
    /// 清空所有记录
    /// </summary>
    private void clearTextInfo()
    {
        m_info.text = null;
        m_callbackinfo.Clear();
    }


    /// <summary>
    /// 回调信息
    /// </summary>
    List<string> m_callbackinfo = new List<string>();



    /// <summary>
    /// 打印回调信息
    /// </summary>
    public Text m_info;

    /// <summary>
    /// IAP sdk list
    /// </summary>
    List<PELTARO.IAPSDKEnum> m_availSDKInfo;

    /// <summary>
    /// sdk index
    /// </summary>
    int m_selindex;
}
