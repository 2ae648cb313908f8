/*
 * Connects the Toutiao video ad bridge PELTAROToutiaoAd to AdManager. Init hooks the bridge's
 * finish, load and show callbacks, registers it with APIDispatcher as com.peltaro.toutiaoad and
 * builds an AdRequestProxy around RequestVideoAd. It then sends an SDK init with the app id and
 * placement ids and emits the first load. Load results go to the proxy and then to
 * AdManager.OnVideoLoaded, and shows and finishes mark playback start and end on the proxy. Every
 * finish emits a new request so another ad is fetched. IsVideoReady and regained focus also emit
 * requests, and ShowVideo reports a failed finish at once if the bridge has no ad ready.
 */
using UnityEngine;
using PELTARO;
using PELTARO.SDK;
using PELTARO.API;
using System.Collections;

namespace PELTARO
{
    /// <summary>
    /// Toutiao ad provider.
    /// </summary>
    public class ToutiaoAdProvider : AdProvider, IAdProviderVideo
    {
        private static ToutiaoAdProvider m_Inst;
        public static ToutiaoAdProvider Inst
        {
            get
            {
                if (m_Inst == null)
                {
                    m_Inst = new ToutiaoAdProvider();
                }
                return m_Inst;
            }
        }

        public override string ProviderName
        {
            get { return "Toutiao"; }
        }


        public override string SDKInfoName
        {
            get
            {
                return "ToutiaoAdSDKInfo";
            }
        }

        bool m_inited = false;
        bool isAdPlaying = false;

        AdRequestProxy m_videoReqProxy;
        /// <summary>
        /// Holds the default placement id from sdkinfo; every load request uses it, whatever
        /// placement a caller passes to IsVideoReady or ShowVideo.
        /// </summary>
        string m_placement = "";
        ToutiaoAdSDKInfo sdkinfo;
        public override void Init()
        {
            if (m_inited)
            {
                return;
            }

            var ad_inst = SingletonClass<PELTAROToutiaoAd>.instance;
            // The callbacks are hooked before registration and the SDK init, so they are in place
            // before any message reaches the bridge.
            ad_inst.OnVideoAdFinish = OnVideoAdFinish;
            ad_inst.OnVideoAdLoad = OnVideoAdLoad;
            ad_inst.OnVideoAdShow = OnVideoAdShow;
            SingletonMonoBehaviourClass<APIDispatcher>.instance.registReceiver(ad_inst, "com.peltaro.toutiaoad");
            sdkinfo = SingletonMonoBehaviourClass<AdManager>.instance.GetSDKInfo(AdSDKEnum.ToutiaoAdSDKInfo) as ToutiaoAdSDKInfo;
            m_videoReqProxy = new AdRequestProxy("ToutiaoVideo", this.RequestVideoAd,5,40,30f,150);


            Hashtable ht = new Hashtable();
            ht.Add("appId", sdkinfo.AppId);
            ht.Add("codeId", sdkinfo.PlacementId);
            ht.Add("unitID_landscape", sdkinfo.placementId_landsacpe);
            ht.Add("unitID_portrait", sdkinfo.placementId_portrait);
            m_placement = sdkinfo.PlacementId;
            PELTAROToutiaoAdProtocol<PELTAROToutiaoAd>.Send_SDKInit("com.peltaro.toutiaoad", ht);


            // Starts the first load right after the init message instead of waiting for the first
            // IsVideoReady call.
            this.m_videoReqProxy.emitRequest();

            m_inited = true;
        }




        void OnVideoAdShow(string placement)
        {
            if (this.m_videoReqProxy != null)
            {
                this.m_videoReqProxy.onPlayStart();
            }
            SingletonMonoBehaviourClass<AdManager>.instance.OnVideoShowing(this.ProviderName);

        }


        void OnVideoAdLoad(bool success ,string placement)
        {
            if (success)
            {
                this.m_videoReqProxy.onReqSuccess();
            }
            else
            {
                this.m_videoReqProxy.onReqFailure();
            }

            // OnVideoLoaded is called after both outcomes; only the proxy learns which one it was.
            SingletonMonoBehaviourClass<AdManager>.instance.OnVideoLoaded();

        }

        void OnVideoAdFinish(bool success, string placement)
        {
            if (this.m_videoReqProxy!=null)
            {
                this.m_videoReqProxy.onPlayFinished();
            }


            // Uses the placement reported by the callback, whereas the start event in ShowVideo
            // uses sdkinfo.PlacementId.
            AdAnalysis.EventVideoResult(success, ProviderName, ProviderName, placement, sdkinfo.AppId);
            SingletonMonoBehaviourClass<AdManager>.instance.OnVideoFinish(new AdFinishResult(success, ProviderName));

            // A request follows every finish, successful or not, so the next ad starts loading
            // straight away.
            if (this.m_videoReqProxy != null)
                this.m_videoReqProxy.emitRequest();


        }

        void RequestVideoAd()
        {
            PELTAROToutiaoAdProtocol<PELTAROToutiaoAd>.Send_LoadVideoAd("com.peltaro.toutiaoad",m_placement);
        }

        public bool IsVideoReady(string placement)
        {
            bool flag = SingletonClass<PELTAROToutiaoAd>.instance.IsVideoReady(placement);
            if (!flag)
            {
                // The null-conditional call skips the request if Init has not built the proxy yet;
                // the bridge's ready check still runs.
                this.m_videoReqProxy?.emitRequest();
            }
            return flag;
        }

        public override void onApplicationFocused(bool isFocus)
        {
            // On regaining focus the proxy's retry state is reset and a load is emitted at once;
            // losing focus does nothing.
            if (isFocus)
            {
                if (this.m_videoReqProxy != null)
                {
                    this.m_videoReqProxy.resetRetryStatus();
                    this.m_videoReqProxy.emitRequest();
                }
            }
        }

        public AdSDKEnum ShowVideo(string placement)
        {
            this.isAdPlaying = true;
            // Readiness is checked again at show time; if the ad is gone, AdManager gets an
            // unsuccessful finish immediately and no analytics start event is logged.
            if (SingletonClass<PELTAROToutiaoAd>.instance.IsVideoReady(placement))
            {
                PELTAROToutiaoAdProtocol<PELTAROToutiaoAd>.Send_ShowVideoAd("com.peltaro.toutiaoad",placement);
                AdAnalysis.EventVideoStart(ProviderName, ProviderName, sdkinfo.PlacementId, sdkinfo.AppId);
            }
            else
            {
                SingletonMonoBehaviourClass<AdManager>.instance.OnVideoFinish(new AdFinishResult(false, ProviderName));
            }
            return AdSDKEnum.ToutiaoAdSDKInfo;
        }


    }
}
