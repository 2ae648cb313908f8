/*
 * Fetches an account table by id through ClientProtocol.GetAccount and holds the reply once IsDone
 * is true.
 */
using UnityEngine;

namespace PELTARO
{
    public class GetAccountRequest : BaseRequest
    {
        public string accountId;

        public string returnInfo;
        public _accountDBTable_ returnData;

        public GetAccountRequest(string accountid)
        {
            accountId = accountid;
        }

        public override void Request()
        {

            base.Request();

            ClientProtocol.Instance.GetAccount(accountId, CallBack,this);
            Debug.Log("getAccount请求");

        }

		private void CallBack(string info, _accountDBTable_ data){
            returnInfo = ParseError(info);

			// ParseError above still sets IsSuccess, but returnInfo ends as the raw reply string.
			returnInfo = info;
			returnData = data;
			m_isDone = true;

		}

		

    }
}
