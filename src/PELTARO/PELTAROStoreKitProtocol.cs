/*
 * Defines the message contract with the iOS StoreKit plugin as a generic singleton base. Its five
 * Send_ methods use the same operation names and property keys as the Google billing protocol and
 * differ only in the protocol string a caller passes. The incoming hooks are empty virtual methods
 * tagged with message names, so they do nothing unless T overrides them.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace PELTARO
{
    public class PELTAROStoreKitProtocol<T> : SingletonClass<T>
                where T : new()
    {
        /// <summary>
        /// Callers pass this as the _protocol argument; the Send_ methods do not read it
        /// themselves.
        /// </summary>
        public const string PROTOCOL = "com.peltaro.storekit";

        #region Messages2Invoke

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static long Send_PurchaseItem(string _protocol, string sku)
        {
            PELTARO.API.APIMessage oMessage = PELTARO.API.APIMessage.Create(_protocol, "PurchaseItem");
            oMessage.property("sku", sku);
            return PELTARO.API.APIDispatcher.instance.send(oMessage);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static long Send_RefreshProducts(string _protocol, List<string> skus)
        {
            PELTARO.API.APIMessage oMessage = PELTARO.API.APIMessage.Create(_protocol, "RefreshProducts");
            oMessage.property("skus", skus);
            return PELTARO.API.APIDispatcher.instance.send(oMessage);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static long Send_InitSDK(string _protocol)
        {
            PELTARO.API.APIMessage oMessage = PELTARO.API.APIMessage.Create(_protocol, "InitSDK");
            return PELTARO.API.APIDispatcher.instance.send(oMessage);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static long Send_QueryPurchase(string _protocol)
        {
            PELTARO.API.APIMessage oMessage = PELTARO.API.APIMessage.Create(_protocol, "QueryPurchase");
            return PELTARO.API.APIDispatcher.instance.send(oMessage);
        }

        /// <summary>
        /// Sends the transaction id and a user id under separate keys, the same pair the Google
        /// protocol uses.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static long Send_ConfirmPurchase(string _protocol, string transId, string userId)
        {
            PELTARO.API.APIMessage oMessage = PELTARO.API.APIMessage.Create(_protocol, "ConfirmPurchase");
            oMessage.property("transId", transId);
            oMessage.property("userId", userId);
            return PELTARO.API.APIDispatcher.instance.send(oMessage);
        }

        #endregion

        #region Messages2Recieve

        [PELTARO.API.APIMethod("OnTransectionResult")]
        public virtual void Receive_OnTransectionResult(bool success, string transId, string sku, string receipt)
        {
        }

        [PELTARO.API.APIMethod("OnInitSDK")]
        public virtual void Receive_OnInitSDK(bool success, int code, string message)
        {
        }


        /// <summary>
        /// Unlike the Google hook of the same name, this one carries sku, transactionId and receipt
        /// instead of purchase and signature.
        /// </summary>
        [PELTARO.API.APIMethod("OnPurchaseResult")]
        public virtual void Receive_OnPurchaseResult(bool success, CISIAPRetCode code, string errmsg, string sku, string transactionId, string receipt)
        {
        }

        [PELTARO.API.APIMethod("OnQueryPurchase")]
        public virtual void Receive_OnQueryPurchase(string purchase, string signature)
        {
        }

        /// <summary>
        /// Has the same parameters as OnPurchaseResult, and no Send_ method in this class carries a
        /// restore name.
        /// </summary>
        [PELTARO.API.APIMethod("RestoreRet")]
        public virtual void Receive_RestoreRet(bool success, CISIAPRetCode code, string errmsg, string sku, string transactionId, string receipt)
        {
        }

        #endregion

    }
}
