/*
 * Asks for a profile lock token for an account and maps the reply code to a short status in
 * provideInfo. A success code gives success, a token mismatch or relogin code gives err_relogin,
 * and any other code gives err_sdkerr.
 */
using UnityEngine;

namespace PELTARO
{
    /// <summary>
    /// 通讯-->1--上传存档
    /// </summary>
    public class GetProfileLockRequest : BaseRequest
    {
        public string providerId;
        public string provideInfo;
        public string returnLockToken;

        public GetProfileLockRequest(string accountId)
        {
            providerId = accountId;
        }



        public override void Request()
        {
           base.Request();
            ClientProtocol.Instance.GetProfileLock(providerId,GetLockCallback,this);

        }

       void GetLockCallback(string error,string token)
        {
            var res = ParseError(error);
            // The token is stored before the code is checked, so this happens on every reply.
            returnLockToken = token;
            if (res == ReturnCode.success.ToString()) {
    
                provideInfo = "success";
                m_isDone = true;
                return;
            }
            else if (res == ReturnCode.ER_ProfileTokenNotMatched.ToString())
            {
         
                provideInfo = "err_relogin";
                m_isDone = true;
                Debug.Log("ER_ProfileTokenNotMatched");
                return;
            }
            else if (res == ReturnCode.ER_PleaseRelogin.ToString())
            {
       
                provideInfo = "err_relogin";
                m_isDone = true;
                Debug.Log("ER_PleaseRelogin");
                return;
            }

            // Every other code ends here, including ER_ValidateTimeError. m_isDone is set on every
            // path through this method.
            Debug.Log("getlcok "+res);
            provideInfo = "err_sdkerr";
            m_isDone = true;
            return;
            
        }

    }
}
