/*
 * Sends an account id and provider token through ClientProtocol.TransferAccount and keeps only the
 * parsed reply code. The account table passed to Callback is not stored.
 */
using UnityEngine;

namespace PELTARO
{
    public class TransferRequest : BaseRequest
    {
        public string accountId { get; private set; }
        public string providerToken { get; private set; }

        public string returnInfo { get; private set; }

        public TransferRequest(string accountid,string token){
			accountId = accountid;
			providerToken = token;
		}


        public override void Request()
        {
            
            base.Request();
            Debug.Log("发送Transfer请求");

            ClientProtocol.Instance.TransferAccount(accountId, providerToken, Callback,this);
        }

        void Callback(string info, _accountDBTable_ data)
        {
            Debug.Log("收到transfer回调");

			// IsSuccess comes from ParseError, and done is set on every reply.
			returnInfo = ParseError(info);
            m_isDone = true;

        }
    }
}
