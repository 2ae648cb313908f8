/*
 * Passes native video-ad events on to optional delegates that get both the success flag and the
 * placement name. Each event is logged after its delegate runs. IsVideoReady sends a readiness
 * request for a placement and reads the reply through the base protocol's parser.
 */
using System;
using System.Collections;
using PELTARO.API;

namespace PELTARO.SDK
{
    [APIProtocol("com.peltaro.admob")]
    public class PELTAROAdMob : PELTAROAdMobProtocol<PELTAROAdMob>, IAPIReceiver
    {
        public Action<bool, string> OnVideoAdFinish;
        public Action<bool, string> OnVideoAdLoad;
        public Action<string> OnVideoAdShow;

        public bool IsVideoReady(string placement)
        {
            bool ready = false;
            var message = Send_IsVideoAdReady(PROTOCOL, placement);
            // A reply the parser rejects counts as not ready, so the default false is returned
            // rather than whatever ready holds.
            if (Parse_IsVideoAdReady(message, ref ready) == false)
                return false;
            return ready;
        }

        public override void Receive_SDKInitResult(string sdkId, bool success, Hashtable extra)
        {
            // With no extra table the log shows "NoData". Otherwise it prints the isTestAd entry
            // converted to text.
            var extraValue = extra == null ? "NoData" : extra.GetValue("isTestAd").ToString();
            AdManager.Log("[PELTAROAdMob c#]ADMob Init " + (success ? "success" : "fail") + " wiht return  sdkID:" + sdkId + " isTestAd: " + extraValue);
        }

        public override void Receive_OnVideoAdFinish(bool success, string placement)
        {
            if (OnVideoAdFinish != null)
            {
                OnVideoAdFinish(success, placement);
            }
            // This line runs after the delegate, so seeing it in the log shows that the handler
            // returned.
            AdManager.Log(string.Format("[PELTAROAdMob c#] End of OnVideoAdFinish success:{0} placement:{1}", success, placement));
        }
        public override void Receive_OnVideoAdLoad(bool success, string placement)
        {
            if (OnVideoAdLoad != null)
                OnVideoAdLoad(success, placement);
            AdManager.Log(string.Format("[PELTAROAdMob c#] End of OnVideoAdLoad success:{0} placement:{1}", success, placement));
        }

        public override void Receive_OnVideoAdShow(string placement)
        {
            if (OnVideoAdShow != null)
                OnVideoAdShow(placement);
            AdManager.Log("[PELTAROAdMob c#] End of OnVideoAdShow placement:" + placement);
        }
    }
}
