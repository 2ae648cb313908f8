/*
 * Turns the hot-update query reply into a one-shot callback. Receive_QueryUpdateRet invokes every
 * current subscriber once and then clears the event, so each new query needs a fresh subscription.
 */
using PELTARO.API;
using System;
using UnityEngine;
using LitJson;

namespace PELTARO.SDK
{
    public class LeBian:PELTAROLebianProtocol<LeBian>,PELTARO.API.IAPIReceiver
    {
        /// <summary>
        /// 热更回调函数
        /// </summary>
        public event Action<APIResult<QueryUpdateResult>> QueryUpdateHandler;


        public override void Receive_QueryUpdateRet(APIResult<QueryUpdateResult> result)
        {
            QueryUpdateHandler?.Invoke(result);
            QueryUpdateHandler = null;
        }
    }
}
