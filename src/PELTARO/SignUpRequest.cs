/*
 * Creates an account from a social provider type and its data through
 * ClientProtocol.SignupWithSocial. It then holds the parsed reply code and the returned account
 * table.
 */
using UnityEngine;
using COPRA;

namespace PELTARO
{
    public class SignUpRequest : BaseRequest
    {

        public string providerType;
        public string providerData;
        public string returnInfo;
        public _accountDBTable_ returnData;

        public SignUpRequest(string type, string data)
        {
            providerType = type;
            providerData = data;

        }

		public override void Request()
        {

            base.Request();
            ClientProtocol.Instance.SignupWithSocial(providerType, providerData, CallBack,this);
            Debug.Log("SignUp请求");
		}

		private void CallBack(string info, _accountDBTable_ data)
        {
			// ParseError sets IsSuccess, and the raw reply is logged below next to the parsed
			// code.
			returnInfo = ParseError(info);
            returnData = data;
            Debug.Log("rawErr:"+info);



                m_isDone = true;

        }



    }
}
