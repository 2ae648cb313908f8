/*
 * Defines the message contract between C# and the Android Google billing plugin as a generic
 * singleton base. Each static Send_ method creates an APIMessage named for the operation, attaches
 * its arguments as named properties and returns whatever APIDispatcher.instance.send returns. The
 * protocol string is taken as a parameter rather than read from PROTOCOL. Each Receive_ method is
 * an empty virtual hook tagged with the name of an incoming message, so nothing happens for that
 * message unless the derived type T overrides it.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace PELTARO
{
    public class PELTAROGoogleIABProtocol<T> : SingletonClass<T>
            where T : new()
    {
        /// <summary>
        /// Must equal the channel registered by com.peltaro.google.iab.PELTAROGoogleIAB.
        /// </summary>
        public const string PROTOCOL = "com.peltaro.google.iab";

        #region Messages2Invoke

        /// <summary>
        /// The property keys, here sku, are part of the message itself, so renaming a key changes
        /// what the receiving side gets.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static long Send_PurchaseItem(string _protocol, string sku)
        {
            PELTARO.API.APIMessage oMessage = PELTARO.API.APIMessage.Create(_protocol, "PurchaseItem");
            oMessage.property("sku", sku);
            return PELTARO.API.APIDispatcher.instance.send(oMessage);
        }

        /// <summary>
        /// The whole list goes in as one skus property rather than one message per SKU.
        /// </summary>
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

        /// <summary>
        /// The attribute string, not the C# method name, names the incoming message, so keep it
        /// exactly as written when renaming the method.
        /// </summary>
        [PELTARO.API.APIMethod("OnTransectionResult")]
        public virtual void Receive_OnTransectionResult(bool success, string transId, string sku, string receipt)
        {
        }

        [PELTARO.API.APIMethod("OnInitSDK")]
        public virtual void Receive_OnInitSDK(bool success, int code, string message)
        {
        }


        /// <summary>
        /// Reports the outcome with both a bool and a CISIAPRetCode, plus an error text and the
        /// purchase and signature strings.
        /// </summary>
        [PELTARO.API.APIMethod("OnPurchaseResult")]
        public virtual void Receive_OnPurchaseResult(bool success, CISIAPRetCode code, string errmsg, string purchase, string signature)
        {
        }

        [PELTARO.API.APIMethod("OnProductsResult")]
        public virtual void Receive_OnProductsResult(List<string> products)
        {
        }

        [PELTARO.API.APIMethod("OnQueryPurchase")]
        public virtual void Receive_OnQueryPurchase(string purchase, string signature)
        {
        }

        /// <summary>
        /// Takes the same parameters as OnQueryPurchase; only the message name tells the two apart.
        /// </summary>
        [PELTARO.API.APIMethod("OnQueryPurchaseAcknowledged")]
        public virtual void Receive_OnQueryPurchaseAcknowledged(string purchase, string signature)
        {
        }

        [PELTARO.API.APIMethod("OnConfirmPurchaseResult")]
        public virtual void Receive_OnConfirmPurchaseResult(bool success, string transId, string errmsg)
        {
        }

        #endregion

    }
}
