/*
 * Adapts AdMob rewarded video to the shared AdManager flow. Init reads the AdMob settings from
 * AdManager and sends them to the native plugin. It then registers the PELTAROAdMob receiver,
 * subscribes to that receiver's load, show and finish events, and starts a first load through an
 * AdRequestProxy that calls LoadVideo. Native results come back through those events, which keep
 * the proxy's request state current, notify AdManager and analytics, and request the next ad after
 * every finish. IsVideoReady also emits a request whenever no ad is ready, so polling readiness
 * keeps loads going.
 */
using System.Collections;
using UnityEngine;

namespace PELTARO
{
    /// <summary>
    /// AdMob rewarded-video adapter, shared through the lazily created Inst singleton. Loads and
    /// shows go to the native plugin through PELTAROAdMobProtocol, and its callbacks come back
    /// through the PELTAROAdMob events.
    /// </summary>
    public class AdMobProvider : AdProvider, IAdProviderVideo
    {
        private static AdMobProvider mInst;
        /// <summary>
        /// Created on first access and reused afterwards; Init still has to run before any load or
        /// show.
        /// </summary>
        public static AdMobProvider Inst
        {
            get
            {
                if (mInst == null)
                {
                    mInst = new AdMobProvider ();
                }
                return mInst;
            }
        }
        private AdMobAdSDKInfo sdkinfo;
        public override string SDKInfoName
        {
            get{ return "AdMobAdSDKInfo"; }
        }
        public override string ProviderName
        {
            get
            {
                return "AdMob";
            }
        }

        private string m_videoUnitId;
        public AdSDKEnum SDKenum
        {
            get
            {
                return AdSDKEnum.AdMobAdSDKInfo;
            }
        }

        private AdRequestProxy m_videoReqProxy;
        private bool m_inited = false;
        /// <summary>
        /// Static, so every instance shares it; it is set on a successful finish and cleared on an
        /// unsuccessful one.
        /// </summary>
        private static bool hasVideoAdCompleted = false;
        public override void Init ()
        {
            // m_inited is set only as the last step, so if an earlier step throws, a later Init
            // call runs the whole sequence again.
            if (m_inited)
            {
                return;
            }
            sdkinfo = SingletonMonoBehaviourClass<AdManager>.instance.GetSDKInfo(AdSDKEnum.AdMobAdSDKInfo) as AdMobAdSDKInfo;
            m_videoUnitId = sdkinfo.AdUnitIdVideo;
            AdManager.Log("AdMobInit: " + sdkinfo.AppId + " video: " + m_videoUnitId);
            Hashtable limitData = new Hashtable ();
            limitData.Add ("AppId", sdkinfo.AppId);
            limitData.Add ("AdUnitIdVideo", m_videoUnitId);
            limitData.Add ("isTestAd", sdkinfo.isTestAd);
            PELTAROAdManagerProtocol.Send_SDKInit ( "com.peltaro.admob", limitData);
            SingletonMonoBehaviourClass<PELTARO.API.APIDispatcher>.instance.registReceiver<PELTARO.SDK.PELTAROAdMob> (SingletonClass<PELTARO.SDK.PELTAROAdMob>.instance, "com.peltaro.admob", null);
            m_videoReqProxy = new AdRequestProxy("Video-AdMob", LoadVideo, new AdRequestProxy.ProxyInitParams(3, 15, 20f, 600f) { loadOnPlay = false });
            // Subscribing before the first emitRequest below lets the result of that first load
            // reach OnVideoAdLoad.
            SingletonClass<PELTARO.SDK.PELTAROAdMob>.instance.OnVideoAdFinish += OnVideoAdFinish;
            SingletonClass<PELTARO.SDK.PELTAROAdMob>.instance.OnVideoAdLoad += OnVideoAdLoad;
            SingletonClass<PELTARO.SDK.PELTAROAdMob>.instance.OnVideoAdShow += OnVideoAdShow;
            m_videoReqProxy.emitRequest();
            m_inited = true;
        }

        void _vad_OnAdLeavingApplication(object sender, System.EventArgs e)
        {
            SingletonMonoBehaviourClass<AdManager>.instance.OnVideoClick (ProviderName);
        }

        public void LoadVideo ()
        {
            AdManager.Log ("admob load with adunit:" + m_videoUnitId);
            PELTAROAdMobProtocol<PELTARO.SDK.PELTAROAdMob>.Send_LoadVideoAd( "com.peltaro.admob", m_videoUnitId);
        }

        public bool IsVideoReady (string placement)
        {
            if (SingletonClass<PELTARO.SDK.PELTAROAdMob>.instance.IsVideoReady(placement))
            {
                return true;
            }
            m_videoReqProxy.emitRequest();
            return false;
        }

        public AdSDKEnum ShowVideo (string placement)
        {
            // When no ad is ready, nothing is sent to the plugin and no finish callback follows,
            // yet the AdMob enum is still returned.
            if (IsVideoReady (placement))
            {
                AdAnalysis.EventVideoStart (ProviderName, ProviderName, sdkinfo.AdUnitIdVideo, sdkinfo.AppId);
                PELTAROAdMobProtocol<PELTARO.SDK.PELTAROAdMob>.Send_ShowVideoAd("com.peltaro.admob", placement);
            }
            return AdSDKEnum.AdMobAdSDKInfo;
        }
        public void OnVideoAdFinish( bool success, string placement )
        {
            // Called when the user should be rewarded for watching a video.
            if (success)
            {
                AdManager.Log("AdMob Rewarded Ad Completed at placement: " + placement);
                hasVideoAdCompleted = true;
            }
            else
            {
                // On a close, the log shows whether a successful finish arrived earlier. The flag
                // is then cleared, so the result passed to AdManager below is false in this branch
                // and true in the other, matching success.
                AdManager.Log("AdMob Rewarded Ad Close at placement: " + placement + " isComplete:" + hasVideoAdCompleted);
                hasVideoAdCompleted = false;
            }

            // The proxy learns that the play has ended before the new request at the end of this
            // method is emitted.
            m_videoReqProxy.onPlayFinished();
            AdAnalysis.EventVideoResult(success, ProviderName, ProviderName, sdkinfo.AdUnitIdVideo, sdkinfo.AppId);
            SingletonMonoBehaviourClass<AdManager>.instance.OnVideoFinish(new AdFinishResult(hasVideoAdCompleted, ProviderName));
            m_videoReqProxy.emitRequest();
        }
        public void OnVideoAdLoad( bool success, string placement )
        {
            if (success)
            {
                // Both outcomes are reported to the proxy, but only a successful load is passed on
                // to AdManager.
                m_videoReqProxy.onReqSuccess();
                AdManager.Log( "AdMob Rewarded Ad Loaded at placement: " + placement );
                SingletonMonoBehaviourClass<AdManager>.instance.OnVideoLoaded();
            }
            else
            {
                m_videoReqProxy.onReqFailure();
                AdManager.Log( "AdMob Failed to load rewarded ad at placement: " + placement );
            }
        }
        public void OnVideoAdShow( string placement )
        {
            AdManager.Log("AdMob Rewarded Ad Opening at placement: " + placement);
            // The proxy marks the play as started before AdManager hears that the video is
            // showing.
            m_videoReqProxy.onPlayStart();
            SingletonMonoBehaviourClass<AdManager>.instance.OnVideoShowing(ProviderName);
        }
    }
}
