/*
 * Routes AppLovin rewarded-video events into AdManager. ApplovinAdListener holds one callback and
 * passes each event string it receives to it. ProcessApplovinEvent matches that string against
 * event names and turns each match into ready and playing flag changes, proxy calls, analytics and
 * AdManager notifications. IsVideoReady reports the flag set by a load event, and regaining
 * application focus resets the request proxy and asks for another load.
 */
using UnityEngine;
using PELTARO;

namespace PELTARO
{
    public class ApplovinAdListener : SingletonMonoBehaviourClass<ApplovinAdListener>
    {
        /// <summary>
        /// Set by Init; events that arrive while it is null are logged and otherwise dropped.
        /// </summary>
        System.Action<string> m_callback;
        public void Init(System.Action<string> callback)
        {
            m_callback = callback;
        }

        public void onAppLovinEventReceived(string events)
        {
            AdManager.Log("Applovin receive event:" + events);
            if (m_callback != null)
            {
                m_callback(events);
            }
        }
    }

    public class ApplovinProvider : AdProvider, IAdProviderVideo
    {

        private static ApplovinProvider mInst;
        public static ApplovinProvider Inst
        {
            get
            {
                if (mInst == null)
                {
                    mInst = new ApplovinProvider ();
                }
                return mInst;
            }
        }
        private bool mInited = false;

        private bool m_inited = false;
        private bool m_rewardVideoReady = false;
        private bool m_rewardVideoIsPlaying = false;
        private bool m_useZone = false;
        private string m_zoneId;
        private ApplovinAdSDKInfo sdkinfo;
        private AdRequestProxy _adRequestProxy;
        public override string SDKInfoName
        {
            get{ return "ApplovinAdSDKInfo"; }
        }
        public override string ProviderName
        {
            get
            {
                return "Applovin";
            }
        }

        public override void Init ()
        {
        }

        public void ProcessApplovinEvent(string events)
        {
            // Matching is by substring and the first matching branch wins, so an event string
            // holding several names is handled only as the first of them in this order.
            if (events.Contains("LOADEDREWARDED"))
            {
                m_rewardVideoReady = true;
                AdManager.Log("Applovin rewarded load success");
                _adRequestProxy.onReqSuccess();
                SingletonMonoBehaviourClass<PELTARO.AdManager>.instance.OnVideoLoaded();
            }
            else if (events.Contains("LOADREWARDEDFAILED"))
            {
                _adRequestProxy.onReqFailure();
                AdManager.Log("Applovin rewarded load failed");
            }
            else if (events.Contains("HIDDENREWARDED"))
            {
                AdManager.Log("Applovin show success");
                // The zone id is passed as both the unit id and the app id argument.
                AdAnalysis.EventVideoResult(true, ProviderName, ProviderName, sdkinfo.zoneId, sdkinfo.zoneId);
                SingletonMonoBehaviourClass<PELTARO.AdManager>.instance.OnVideoFinish(new AdFinishResult(true, ProviderName));
                // A hidden rewarded ad counts as a completed view: both flags are cleared and a
                // new load is requested.
                m_rewardVideoReady = false;
                m_rewardVideoIsPlaying = false;
                _adRequestProxy.emitRequest();
            }else if (events.Contains("DISPLAYEDREWARDED"))
            {
                AdManager.Log("Applovin start playing video");
				SingletonMonoBehaviourClass<PELTARO.AdManager>.instance.OnVideoShowing(ProviderName);
                // Stays true until a hidden event arrives.
                m_rewardVideoIsPlaying = true;
            }
            else if (events.Contains("USERCLOSEDEARLY"))
            {
                AdManager.Log("Applovin show user cancel");
                AdAnalysis.EventVideoResult(false, ProviderName, ProviderName, sdkinfo.zoneId, sdkinfo.zoneId);
                // Reports a failed result; the ready and playing flags are not changed here.
                SingletonMonoBehaviourClass<PELTARO.AdManager>.instance.OnVideoFinish(new AdFinishResult(false, ProviderName));
            }else if (events.Contains("CLICKED"))
            {
                SingletonMonoBehaviourClass<PELTARO.AdManager>.instance.OnVideoClick(ProviderName);
            }
        }

        public bool IsVideoReady (string placement)
        {
            // True from a LOADEDREWARDED event until the next HIDDENREWARDED event.
            return m_rewardVideoReady;
        }

        public AdSDKEnum ShowVideo (string placement)
        {
            return AdSDKEnum.ApplovinAdSDKInfo;
        }

        public override void onApplicationFocused (bool isFocus)
        {
            // Skipped while no proxy exists; otherwise the retry status is reset before a new
            // request is emitted.
            if (isFocus && _adRequestProxy != null)
            {
                _adRequestProxy.resetRetryStatus();
                _adRequestProxy.emitRequest();
            }
        }
    }
}
