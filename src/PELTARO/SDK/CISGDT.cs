/*
 * Passes native video-ad events on to optional C# delegates, sending only the success flag and
 * dropping the placement name. IsVideoReady sends a readiness request for a placement and returns
 * false when the reply cannot be parsed.
 */
using System;
using System.Collections;
using PELTARO.API;

namespace PELTARO.SDK
{
    public class CISGDT : CISGDTProtocol<CISGDT>, IAPIReceiver
    {
        public Action<bool> OnVideoAdFinish;
        public Action<bool> OnVideoAdLoad;
        public Action OnVideoAdShow;

        public bool IsVideoReady(string placement)
        {
            APIMessage msg = Send_IsVideoAdReady(PROTOCOL, placement);
            bool ready = false;
            // ready keeps its false default unless the parser succeeds, and the value is returned
            // only when parsing succeeds.
            if (Parse_IsVideoAdReady(msg, ref ready))
                return ready;
            return false;
        }

        public override void Receive_OnVideoAdFinish(bool success, string placement)
        {
            if (OnVideoAdFinish != null)
            {
                OnVideoAdFinish(success);
            }
        }

        public override void Receive_OnVideoAdLoad(bool success, string placement)
        {
            if (OnVideoAdLoad != null)
                OnVideoAdLoad(success);
        }

        public override void Receive_OnVideoAdShow(string placement)
        {
            if (OnVideoAdShow != null)
                OnVideoAdShow();
        }

        /// <summary>
        /// Init results are accepted and ignored.
        /// </summary>
        public override void Receive_SDKInitResult(string sdkId, bool success, Hashtable extra)
        {

        }
    }
}
