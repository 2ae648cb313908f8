/*
 * Wraps an in-app purchase protocol as typed static calls over a message dispatcher. Each Send_
 * method builds an APIMessage from the caller-supplied protocol string and a fixed method name,
 * attaches its arguments as named properties, and hands it to the APIDispatcher singleton. Most
 * use send, which returns a long message id for matching a later asynchronous reply, while
 * Send_GetSDKId uses call and gets a reply message back at once for Parse_GetSDKId to unpack.
 * Replies arrive through the virtual Receive_ methods, each tagged with an APIMethod name and
 * empty here, so a subclass overrides only the ones it needs.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using PELTARO.API;

namespace PELTARO
{
    public class CISIAPMangerProtocol<T> : SingletonClass<T> where T : new()
    {
        /// <summary>
        /// Protocol identifier for this class; the Send_ methods below do not read it and take the
        /// protocol as their _protocol argument instead.
        /// </summary>
        public const string PROTOCOL = "com.peltaro.iap";

        #region Public Send Methods

        /// <summary>
        /// 初始化SDK
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static long Send_SDKInit(string _protocol, Hashtable data)
        {
            APIMessage apiMessage = APIMessage.Create(_protocol, "SDKInit");
            apiMessage.property("data", data);
            // The returned id is what a caller keeps to pair the later Receive_SDKInitResult reply
            // with this request.
            return SingletonMonoBehaviourClass<APIDispatcher>.instance.send(apiMessage);
        }

        /// <summary>
        ///  购买物品
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static long Send_PurchaseItem(string _protocol, string sku)
        {
            APIMessage apiMessage = APIMessage.Create(_protocol, "PurchaseItem");
            // Only the sku is sent; the outcome comes back later through one of the Receive_
            // result methods rather than from this return value.
            apiMessage.property("sku", sku);
            return SingletonMonoBehaviourClass<APIDispatcher>.instance.send(apiMessage);
        }

        /// <summary>
        ///  刷新物品信息
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static long Send_RefreshProducts(string _protocol, List<string> skus)
        {
            APIMessage apiMessage = APIMessage.Create(_protocol, "RefreshProducts");
            apiMessage.property("skus", skus);
            return SingletonMonoBehaviourClass<APIDispatcher>.instance.send(apiMessage);
        }

        /// <summary>
        ///  游戏初始化SDK
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static long Send_InitSDK(string _protocol)
        {
            APIMessage apiMessage = APIMessage.Create(_protocol, "InitSDK");
            return SingletonMonoBehaviourClass<APIDispatcher>.instance.send(apiMessage);
        }

        /// <summary>
        ///  查询未完成的物品
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static long Send_QueryPurchase(string _protocol)
        {
            APIMessage apiMessage = APIMessage.Create(_protocol, "QueryPurchase");
            return SingletonMonoBehaviourClass<APIDispatcher>.instance.send(apiMessage);
        }

        /// <summary>
        /// 游戏完成物品购买任务发货
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static long Send_ConfirmPurchase(string _protocol, string transId, string userId)
        {
            APIMessage apiMessage = APIMessage.Create(_protocol, "ConfirmPurchase");
            apiMessage.property("transId", transId);
            // Both values travel as separate named properties; the reply arrives through
            // Receive_OnConfirmPurchaseResult with the same transId.
            apiMessage.property("userId", userId);
            return SingletonMonoBehaviourClass<APIDispatcher>.instance.send(apiMessage);
        }

        /// <summary>
        /// 获取现有Id
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static APIMessage Send_GetSDKId(string _protocol, ProtocolCategory category)
        {
            APIMessage apiMessage = APIMessage.Create(_protocol, "GetSDKId");
            apiMessage.property("category", category);
            // Unlike the other Send_ methods this uses call, which yields a reply message instead
            // of an id; pass that message to Parse_GetSDKId.
            return SingletonMonoBehaviourClass<APIDispatcher>.instance.call(apiMessage);
        }

        #endregion

        #region Public Parse Methods

        public static bool Parse_GetSDKId(APIMessage __retmsg, ref string id)
        {
            // A null reply leaves id untouched and reports failure.
            if (__retmsg == null)
            {
                return false;
            }
            // The caller's current id is passed as the second argument to getProperty, and true is
            // returned whenever a reply message exists, whatever it held.
            id = __retmsg.getProperty<string>("id", id);
            return true;
        }

        #endregion

        #region Public Receive Methods

        /// <summary>
        /// Default handlers do nothing; the APIMethod name is the reply name each method is bound
        /// to, and a subclass overrides it to act on the reply.
        /// </summary>
        [APIMethod("SDKInitResult")]
        public virtual void Receive_SDKInitResult(string sdkId, bool success, Hashtable extra) { }

        [APIMethod("OnTransectionResult")]
        public virtual void Receive_OnTransectionResult(bool success, string transId, string sku, string receipt) { }

        [APIMethod("OnInitSDK")]
        public virtual void Receive_OnInitSDK(bool success, int code, string message) { }

        /// <summary>
        /// Unlike the transaction callback above, this one carries a result code and error text
        /// alongside the purchase data and its signature.
        /// </summary>
        [APIMethod("OnPurchaseResult")]
        public virtual void Receive_OnPurchaseResult(bool success, CISIAPRetCodetest code, string errmsg, string purchase, string signature) { }

        [APIMethod("OnProductsResult")]
        public virtual void Receive_OnProductsResult(List<string> products) { }

        [APIMethod("OnQueryPurchase")]
        public virtual void Receive_OnQueryPurchase(string purchase, string signature) { }

        [APIMethod("OnQueryPurchaseAcknowledged")]
        public virtual void Receive_OnQueryPurchaseAcknowledged(string purchase, string signature) { }

        [APIMethod("OnConfirmPurchaseResult")]
        public virtual void Receive_OnConfirmPurchaseResult(bool success, string transId, string errmsg) { }

        #endregion
    }
}
