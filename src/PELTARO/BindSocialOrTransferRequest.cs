/*
 * Sends an account id, the provider type and token to bind, and the main provider type through
 * ClientProtocol.BindSocialOrTransfer. Once IsDone is true it exposes the parsed reply code, the
 * account table and the token.
 */
using UnityEngine;

namespace PELTARO
{
    public class BindSocialOrTransferRequest : BaseRequest
    {
        public string accountId { get; private set; }
        public string providerType { get; private set; }
        public string providerData { get; private set; }
        public string fromProviderType { get; private set; }

        public string returnInfo { get; private set; }
        public _accountDBTable_ returnData { get; private set; }
        public string returnToken { get; private set; }

        public BindSocialOrTransferRequest(string accountid, string bindType, string bindToken, string mainProviderType)
        {
            accountId = accountid;
            providerType = bindType;
            providerData = bindToken;
            fromProviderType = mainProviderType;
        }


        public override void Request()
        {

            // Hooking the error event first lets a protocol error end the request even if Callback
            // never runs.
            base.Request();
            Debug.Log("BindOrTransfer请求");

            ClientProtocol.Instance.BindSocialOrTransfer(accountId, providerType, providerData, fromProviderType, Callback,this);
        }

        void Callback(string info, _accountDBTable_ data , string token)
        {
            Debug.Log("收到BindOrTransfer回调");

            // returnInfo holds the parsed code rather than the raw reply, and ParseError also sets
            // IsSuccess.
            returnInfo = ParseError(info);
            returnData = data;
            returnToken = token;
            m_isDone = true;

        }
    }
}
