/*
 * Passes native video-ad events on to optional delegates that carry the success flag and the
 * placement name. Finish and show events are logged before their delegates run. IsVideoReady sends
 * a readiness request and answers false when the reply cannot be parsed.
 */
using System;
using PELTARO.API;

namespace PELTARO.SDK
{
    [APIProtocol("com.peltaro.toutiaoad")]
    public class PELTAROToutiaoAd : PELTAROToutiaoAdProtocol<PELTAROToutiaoAd>, IAPIReceiver
    {
        public Action<bool, string> OnVideoAdFinish;
        public Action<bool, string> OnVideoAdLoad;
        public Action<string> OnVideoAdShow;

        public bool IsVideoReady(string placement)
        {
            APIMessage msgName = Send_IsVideoAdReady(PROTOCOL, placement);
            bool ready = false;
            // ready keeps its false default unless the parser succeeds.
            if (Parse_IsVideoAdReady(msgName, ref ready))
                return ready;
            return false;
        }

        public override void Receive_OnVideoAdFinish(bool success, string placement)
        {
            AdManager.Log("Toutiao Ad Finish:" + success);
            if (OnVideoAdFinish != null)
            {
                OnVideoAdFinish(success, placement);
            }
        }

        public override void Receive_OnVideoAdShow(string placement)
        {
            AdManager.Log("Toutiao Ad Show:");

            if (OnVideoAdShow != null)
                OnVideoAdShow(placement);
        }

        /// <summary>
        /// Load events are only forwarded here, not logged.
        /// </summary>
        public override void Receive_OnVideoAdLoad(bool success, string placement)
        {
            if (OnVideoAdLoad != null)
                OnVideoAdLoad(success, placement);
        }
    }
}
