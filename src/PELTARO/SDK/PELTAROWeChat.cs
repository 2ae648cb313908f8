/*
 * Wraps the native WeChat calls for payment and login. A payment is sent with WxPayBuyItem.
 * Success then reaches OnPurchaseOk, while cancel and failure both reach OnPurchaseFailed. A login
 * request goes out with SendLoginRequest, and OnAuthReq gets the outcome as a bool plus text. The
 * install check and the jump to the app are synchronous round trips that return false when no
 * reply can be parsed.
 */
using System;
using PELTARO.API;

namespace PELTARO.SDK
{
    /// <summary>
    /// Receiver for the com.peltaro.wechat protocol. It handles WeChat Pay results and WeChat auth.
    /// </summary>
    [APIProtocol("com.peltaro.wechat")]
    public class PELTAROWeChat : PELTAROWeChatProtocol<PELTAROWeChat>, IAPIReceiver
    {
        public bool IsInit;
        public Action OnPurchaseOk;
        public Action OnPurchaseFailed;

        /// <summary>
        /// Only sets IsInit, so repeated calls change nothing.
        /// </summary>
        public void InitIAP()
        {
            if (IsInit)
            {
                return;
            }
            IsInit = true;
        }

        /// <summary>
        /// The arguments are forwarded in this order to the native buy request. The outcome arrives
        /// later through one of the Receive_BuyItem methods.
        /// </summary>
        public void WxPayBuyItem(string partnerId, string prepayId, string nonceStr, string timeStamp, string sign)
        {
            Send_BuyItem(PROTOCOL, partnerId, prepayId, nonceStr, timeStamp, sign);
        }

        public override void Receive_BuyItemSuccess(string info)
        {
            IAPManager.Log("WeChat Pay SUCCESS, info = " + info);
            OnPurchaseOk?.Invoke();
        }

        /// <summary>
        /// A cancel is reported the same way as a failure, so listeners cannot tell them apart.
        /// </summary>
        public override void Receive_BuyItemCancel(string info)
        {
            IAPManager.Log("WeChat Pay Cancel, info = " + info);
            OnPurchaseFailed?.Invoke();
        }

        public override void Receive_BuyItemFailed(string info)
        {
            IAPManager.Log("WeChat Pay FAILED, info = " + info);
            OnPurchaseFailed?.Invoke();
        }

        #region ----- 登录相关实现 -----

        public void InitLogin()
        {
        }

        public void SendLoginRequest()
        {
            Send_SendAuthRequest(PROTOCOL);
            LoginManager.Log("[PELTAROLoginWeChat] SendAuthRequest with protocol[" + PROTOCOL + "]");
        }

        public bool IsWeChatInstalled()
        {
            bool isInstall = false;

            var rep = Send_IsWXAppInstalled(PROTOCOL);
            // A reply that cannot be parsed gives false, the same as "not installed".
            if (!Parse_IsWXAppInstalled(rep, ref isInstall))
            {
                UnityEngine.Debug.LogWarning("IsWeChatInstalled() rep == null!");
                return false;
            }
            LoginManager.Log("[PELTAROLoginWeChat]Send_IsWXAppInstalled: " + (isInstall ? "WeChat is installed" : "WeChat isn't installed"));
            return isInstall;
        }

        public bool JumpToWeChatApp()
        {
            bool success = false;
            var rep = Send_JumpToWeChat(PROTOCOL);
            // Returns false both when no reply arrives and when the jump fails; only the log line
            // differs.
            if (!Parse_JumpToWeChat(rep, ref success))
            {
                LoginManager.Log("[JumpToWeChatApp] No message");
                return false;
            }

            if (!success)
            {
                LoginManager.Log("Jump to WeChat failed! Not install.");
            }

            return success;
        }

        // Getting Unionid 
        public Action<String, string, Action<APIResult<string>>> GetUnionIDDel;
        /// <summary>
        /// If GetUnionIDDel is unset, nothing happens and OnGetUnionID is never called.
        /// </summary>
        public void GetUnionID(String wechat_code, string appSecret, Action<APIResult<string>> OnGetUnionID)
        {
            GetUnionIDDel?.Invoke(wechat_code, appSecret, OnGetUnionID);
        }

        // iOS
        public Action<bool /*isSuccess*/, string /*info*/> OnAuthReq;// success : true/false

        // C# 接收
        public override void Receive_OnAuthFail(bool isSuccess, bool isCancelled, string errStr)
        {
            // isSuccess and isCancelled are not used. A cancel reaches OnAuthReq as false with
            // errStr, the same as a failure.
            LoginManager.Log("[PELTAROLoginWeChat]OnAuthFail, info = " + errStr);
            OnAuthReq?.Invoke(false, errStr);
        }

        // C# 接收
        public override void Receive_OnAuthSuccess(string info)
        {
            LoginManager.Log("[PELTAROLoginWeChat]OnAuthSuccess, info = " + info);
            OnAuthReq?.Invoke(true, info);
        }
        #endregion ----- 登录相关实现 -----
    }
}
