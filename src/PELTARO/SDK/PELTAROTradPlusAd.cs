/*
 * Passes native video-ad events on to optional delegates with the success flag and placement name.
 * It answers readiness queries through the base protocol's send-and-parse pair and can send a
 * one-way ad-statistics message. Init results are accepted and ignored.
 */
using System;
using System.Collections;
using PELTARO.API;

namespace PELTARO.SDK
{
    public class PELTAROTradPlusAd : PELTAROTradPlusProtocol<PELTAROTradPlusAd>, IAPIReceiver
    {
        public Action<bool, string> OnVideoAdFinish;
        public Action<bool, string> OnVideoAdLoad;
        public Action<string> OnVideoAdShow;

        public bool IsVideoReady(string placement)
        {
            APIMessage msg = Send_IsVideoAdReady(PROTOCOL, placement);
            bool ready = false;
            // A reply the parser rejects is reported as not ready.
            if (Parse_IsVideoAdReady(msg, ref ready))
                return ready;
            return false;
        }

        public override void Receive_OnVideoAdFinish(bool success, string placement)
        {
            if (OnVideoAdFinish != null)
            {
                OnVideoAdFinish(success, placement);
            }
        }

        public override void Receive_OnVideoAdLoad(bool success, string placement) {
            if (OnVideoAdLoad != null)
                OnVideoAdLoad(success, placement);
        }

        public override void Receive_OnVideoAdShow(string placement) {
            if (OnVideoAdShow != null)
                OnVideoAdShow(placement);
        }

        public override void Receive_SDKInitResult(string sdkId, bool success, Hashtable extra) {
        }

        /// <summary>
        /// 广告统计
        /// 调用时机: 从native当前层调用,即主Activity中的OnCreate中调用
        /// </summary>
        public void ReportQueryAd() {
            // The message carries only the protocol and the method name. It goes out with send, so
            // no reply is read back.
            APIMessage msgAPI = APIMessage.Create(PROTOCOL, "ReportQueryAd");
            APIDispatcher.instance.send(msgAPI);
        }
    }
}
