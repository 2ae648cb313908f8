/*
 * Asks the server through ClientProtocol.BindSocial to attach a provider type and its data to an
 * account. It then holds the parsed reply code and the returned account table.
 */
using UnityEngine;

namespace PELTARO
{
    public class BindSocialRequest : BaseRequest
    {

        public string providerType; // 客户端生成
        public string providerData;
        public string accountId;
        public string returnInfo;
        public _accountDBTable_ returnData;

        public BindSocialRequest(string accountid, string type, string data)
        {
            accountId = accountid;
            providerType = type;
            providerData = data;
        }

        public override void Request()
        {
            
            base.Request();
            Debug.Log("发送绑定请求");

            ClientProtocol.Instance.BindSocial(accountId, providerType, providerData,CallBack,this);
        }

		private void CallBack(string info , _accountDBTable_ data)
        {
            Debug.Log("绑定收到回调");

            // ParseError sets IsSuccess from the code, and m_isDone is set last so pollers see
            // returnData already filled.
            returnInfo = ParseError(info);
            returnData = data;
            m_isDone = true;

        }




    }
}
