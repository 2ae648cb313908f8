/*
 * Removes a provider type from an account through ClientProtocol.UnbindSocial. The callback
 * receives only a reply string, and its parsed code goes to returnInfo.
 */
using UnityEngine;

namespace PELTARO
{
    public class UnbindSocialRequest : BaseRequest
    {

        public string accountId;
        public string providerType;
        public string returnInfo;

        public UnbindSocialRequest(string accountid, string type)
        {
            accountId = accountid;
            providerType = type;
        }

        public override void Request()
        {
            
            base.Request();
            Debug.Log("发起解绑请求");
            ClientProtocol.Instance.UnbindSocial(accountId, providerType,Callback,this );

        }

        private void Callback(string info)
        {
            returnInfo = ParseError(info);
            // This is set after returnInfo, so a poller that sees IsDone reads the final code.
            m_isDone = true;
        }




    }


}
