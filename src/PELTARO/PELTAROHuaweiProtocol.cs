/*
 * Defines the message contract with the Android Huawei plugin as a generic singleton base, in the
 * same shape as the Google billing protocol. Static Send_ methods build an APIMessage with the
 * operation name and named properties, then return the result of APIDispatcher.instance.send.
 * Empty virtual Receive_ hooks tagged with APIMethod names do nothing unless T overrides them.
 * Most outgoing names have an incoming hook with the same name plus Ret, such as Login and
 * LoginRet; onInitIAP for InitIAP is spelled differently. Beyond billing, the contract also covers
 * login, sandbox checks, player info and certification calls.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace PELTARO
{
    public class PELTAROHuaweiProtocol<T> : SingletonClass<T>
            where T : new()
    {
        /// <summary>
        /// This value is the package prefix of the Android class named on HuaWeiIAPSDKInfo.
        /// </summary>
        public const string PROTOCOL = "com.peltaro.huaweisdk";

        #region Messages2Impl

        /// <summary>
        /// Kept in its own region. It has the same order of order id, purchase data, signature and
        /// error fields as RestorePurchaseRet, but reports the outcome as a CISIAPRetCode instead
        /// of a bool.
        /// </summary>
        [PELTARO.API.APIMethod("PurchaseItemRet")]
        public virtual void Receive_PurchaseItemRet(CISIAPRetCode retCode, string peltaroOrderId, string purchaseData, string purchaseSign, string errorMsg)
        {
        }

        #endregion


        #region Messages2Invoke

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static long Send_Login(string _protocol)
        {
            PELTARO.API.APIMessage oMessage = PELTARO.API.APIMessage.Create(_protocol, "Login");
            return PELTARO.API.APIDispatcher.instance.send(oMessage);
        }

        /// <summary>
        /// Passes the key as a string under public_key; no other property is attached.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static long Send_InitIAP(string _protocol, string public_key)
        {
            PELTARO.API.APIMessage oMessage = PELTARO.API.APIMessage.Create(_protocol, "InitIAP");
            oMessage.property("public_key", public_key);
            return PELTARO.API.APIDispatcher.instance.send(oMessage);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static long Send_RefreshProducts(string _protocol, List<string> skus)
        {
            PELTARO.API.APIMessage oMessage = PELTARO.API.APIMessage.Create(_protocol, "RefreshProducts");
            oMessage.property("skus", skus);
            return PELTARO.API.APIDispatcher.instance.send(oMessage);
        }

        /// <summary>
        /// Five properties are attached in order. price is sent as a string and itemType as an int,
        /// while extInfo is passed through as given.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static long Send_PurchaseItem(string _protocol, string price, string sku, string itemName, int itemType, string extInfo)
        {
            PELTARO.API.APIMessage oMessage = PELTARO.API.APIMessage.Create(_protocol, "PurchaseItem");
            oMessage.property("price", price);
            oMessage.property("sku", sku);
            oMessage.property("itemName", itemName);
            oMessage.property("itemType", itemType);
            oMessage.property("extInfo", extInfo);
            return PELTARO.API.APIDispatcher.instance.send(oMessage);
        }

        /// <summary>
        /// Takes one string under the data key; its hook ConfirmTransactionRet receives only a
        /// bool.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static long Send_ConfirmTransaction(string _protocol, string data)
        {
            PELTARO.API.APIMessage oMessage = PELTARO.API.APIMessage.Create(_protocol, "ConfirmTransaction");
            oMessage.property("data", data);
            return PELTARO.API.APIDispatcher.instance.send(oMessage);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static long Send_RestorePurchase(string _protocol)
        {
            PELTARO.API.APIMessage oMessage = PELTARO.API.APIMessage.Create(_protocol, "RestorePurchase");
            return PELTARO.API.APIDispatcher.instance.send(oMessage);
        }

        /// <summary>
        /// No arguments are sent; the IsSandboxActivatedRet hook takes two bools and a version
        /// string.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static long Send_IsSandboxActivated(string _protocol)
        {
            PELTARO.API.APIMessage oMessage = PELTARO.API.APIMessage.Create(_protocol, "IsSandboxActivated");
            return PELTARO.API.APIDispatcher.instance.send(oMessage);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static long Send_GetPlayerExtraInfo(string _protocol)
        {
            PELTARO.API.APIMessage oMessage = PELTARO.API.APIMessage.Create(_protocol, "GetPlayerExtraInfo");
            return PELTARO.API.APIDispatcher.instance.send(oMessage);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static long Send_InitHWApiClient(string _protocol)
        {
            PELTARO.API.APIMessage oMessage = PELTARO.API.APIMessage.Create(_protocol, "InitHWApiClient");
            return PELTARO.API.APIDispatcher.instance.send(oMessage);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static long Send_GetPlayerCertificationInfo(string _protocol)
        {
            PELTARO.API.APIMessage oMessage = PELTARO.API.APIMessage.Create(_protocol, "GetPlayerCertificationInfo");
            return PELTARO.API.APIDispatcher.instance.send(oMessage);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static long Send_GetPlayerCertificationIntent(string _protocol)
        {
            PELTARO.API.APIMessage oMessage = PELTARO.API.APIMessage.Create(_protocol, "GetPlayerCertificationIntent");
            return PELTARO.API.APIDispatcher.instance.send(oMessage);
        }
        #endregion
        #region Messages2Recieve

        /// <summary>
        /// Receives the login answer as a single string rather than as typed fields.
        /// </summary>
        [PELTARO.API.APIMethod("LoginRet")]
        public virtual void Receive_LoginRet(string jasonData)
        {
        }
        /// <summary>
        /// Unlike the other hook names, this one is not the send name plus Ret, and it starts in
        /// lowercase.
        /// </summary>
        [PELTARO.API.APIMethod("onInitIAP")]
        public virtual void Receive_onInitIAP(bool res, string message)
        {
        }
        [PELTARO.API.APIMethod("RefreshProductsRet")]
        public virtual void Receive_RefreshProductsRet(List<string> products)
        {
        }
        [PELTARO.API.APIMethod("ConfirmTransactionRet")]
        public virtual void Receive_ConfirmTransactionRet(bool res)
        {
        }
        /// <summary>
        /// Matches PurchaseItemRet field for field, except that the outcome is a bool here.
        /// </summary>
        [PELTARO.API.APIMethod("RestorePurchaseRet")]
        public virtual void Receive_RestorePurchaseRet(bool res, string peltaroOrderId, string purchaseData, string purchaseSign, string errorMsg)
        {
        }
        [PELTARO.API.APIMethod("IsSandboxActivatedRet")]
        public virtual void Receive_IsSandboxActivatedRet(bool isSandboxUser, bool isSandboxApk, string apkVersion)
        {
        }
        /// <summary>
        /// The three player info and certification hooks all receive
        /// APIResult&lt;HuaweiPlayExtraInfo&gt;, while InitHWApiClientRet receives the non-generic
        /// APIResult.
        /// </summary>
        [PELTARO.API.APIMethod("GetPlayerExtraInfoRet")]
        public virtual void Receive_GetPlayerExtraInfoRet(APIResult<HuaweiPlayExtraInfo> playerExtraInfo)
        {
        }
        [PELTARO.API.APIMethod("InitHWApiClientRet")]
        public virtual void Receive_InitHWApiClientRet(APIResult InitRet)
        {
        }
        [PELTARO.API.APIMethod("GetPlayerCertificationInfoRet")]
        public virtual void Receive_GetPlayerCertificationInfoRet(APIResult<HuaweiPlayExtraInfo> ret)
        {
        }
        [PELTARO.API.APIMethod("GetPlayerCertificationIntentRet")]
        public virtual void Receive_GetPlayerCertificationIntentRet(APIResult<HuaweiPlayExtraInfo> ret)
        {
        }
        #endregion
    }

}
