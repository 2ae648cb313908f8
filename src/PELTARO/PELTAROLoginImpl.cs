/*
 * Implements the login protocol client by pairing each asynchronous request with a caller
 * callback. Init registers this singleton as a receiver for the login protocol; each Send method
 * dispatches a message and stores the callback in a resolver under the returned message id. When
 * the matching Receive override runs, it reads the current message id from the dispatcher context,
 * looks up the stored callback and invokes it. User data is fetched synchronously, and logout is
 * sent without tracking a reply.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace PELTARO
{
    class PELTAROLoginImpl : PELTAROLoginManagerProtocol<PELTAROLoginImpl>, API.IAPIReceiver
    {
        /// <summary>
        /// Guards Init so the receiver is registered only once, however often Init is called.
        /// </summary>
        private bool m_inited = false;

        public void Init()
        {
            if (m_inited)
            {
                return;
            }
            m_inited = true;
            API.APIDispatcher.instance.registReceiver(instance, PELTAROLoginManagerProtocol<PELTAROLoginImpl>.PROTOCOL, new List<string>()
            {
                ProtocolCategory.Login.ToString()
            });
        }

        #region Login

        public void SendLoginRequest(Hashtable extra, string protocol, Action<APIResult<PELTAROLoginUserData>> callback)
        {
            var msgid = Send_LoginRequest(protocol, extra);
            m_loginRequestReslover.RegisterCallback(msgid, callback);
        }

        private API.APICallbackResolver<Action<APIResult<PELTAROLoginUserData>>> m_loginRequestReslover =
            new API.APICallbackResolver<Action<APIResult<PELTAROLoginUserData>>>();

        public override void Receive_LoginRequestResult(APIResult<PELTAROLoginUserData> data)
        {
            var msgid = API.APIDispatcher.ContextMsgId;
            // ContextMsgId names the request this reply belongs to; if the resolver returns no
            // callback, the null-conditional call skips the invocation.
            m_loginRequestReslover.ResolveCallback(msgid)?.Invoke(data);
        }

        #endregion Login

        #region LoginInit

        public void SendSDKInit(Hashtable extra, string protocol, LoginInitResultCallback callback)
        {
            var msgid = Send_SDKInit(protocol, extra);
            m_loginInitResolver.RegisterCallback(msgid, callback);
        }

        public delegate void LoginInitResultCallback(string sdkId, bool success, Hashtable extra);

        private API.APICallbackResolver<LoginInitResultCallback> m_loginInitResolver =
            new API.APICallbackResolver<LoginInitResultCallback>();

        public override void Receive_SDKInitResult(string sdkId, bool success, Hashtable extra)
        {
            var msgid = API.APIDispatcher.ContextMsgId;
            m_loginInitResolver.ResolveCallback(msgid)?.Invoke(sdkId, success, extra);
        }

        #endregion LoginInit

        #region GetUserData

        public APIResult<PELTAROLoginUserData> GetUserLoginData(string protocol)
        {
            var ret = Send_GetLoginUserData(protocol);
            APIResult<PELTAROLoginUserData> data = null;
            // Parse_GetLoginUserData fills data through the ref argument and returns whether
            // parsing succeeded.
            if (Parse_GetLoginUserData(ret, ref data))
            {
                return data;
            }
            // A failed parse is reported as an APIResult error instead of a null result.
            return APIResult<PELTAROLoginUserData>.Error(APICommonError.ParseFailed);
        }

        #endregion GetUserData

        #region Logout

        public void SendLogoutRquest(string protocol)
        {
            // The returned message id is discarded, so no callback is registered for logout.
            Send_Logout(protocol);
        }

        #endregion
    }
}
