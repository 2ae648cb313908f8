/*
 * Connects the native TradPlus video ad bridge to AdManager through one lazily created instance.
 * Init wires the bridge's load, show and finish callbacks, builds a request proxy around
 * RequestAd, registers the bridge as a receiver and sends the SDK init with the app and placement
 * ids. Callbacks report to the proxy and AdManager, and a failed readiness check or a finished
 * play asks the proxy for another load. Init must run first, because the proxy and the placement
 * exist only after it.
 */
using System;
using System.Collections;
using PELTARO.API;
using PELTARO.SDK;
using UnityEngine;

namespace PELTARO
{
    public class TradPlusAdProvider : AdProvider, IAdProviderVideo
    {
        private static TradPlusAdProvider m_Inst = null;

        public static TradPlusAdProvider Inst
        {
            get
            {
                // Created on first read and reused afterwards.
                if (m_Inst == null)
                {
                    m_Inst = new TradPlusAdProvider();
                }

                return m_Inst;
            }
        }

        public override string ProviderName
        {
            get { return "TradPlus"; }
        }

        public override string SDKInfoName
        {
            get { return AdSDKEnum.TradPlusAdSDKInfo.ToString(); }
        }

        //< 初始化时置为true
        private bool m_inited = false;
        private string m_placement;

        private AdRequestProxy m_videoReqProxy;

        public override void Init()
        {
            // Repeat calls return here, so the callbacks, proxy and receiver are set up only once.
            if (m_inited)
            {
                return;
            }

            SingletonClass<PELTAROTradPlusAd>.instance.OnVideoAdFinish = OnVideoAdFinish;
            SingletonClass<PELTAROTradPlusAd>.instance.OnVideoAdLoad = OnVideoAdLoad;
            SingletonClass<PELTAROTradPlusAd>.instance.OnVideoAdShow = OnVideoAdShow;
            // RequestAd is handed to the proxy as its load action, so emitRequest calls below
            // reach the bridge through it.
            m_videoReqProxy = new AdRequestProxy("TradPlus", RequestAd, 20, 15, 20, 20);

            SingletonMonoBehaviourClass<APIDispatcher>.instance.registReceiver<PELTAROTradPlusAd>(SingletonClass<PELTAROTradPlusAd>.instance, "com.peltaro.tradplus", null);

            sdkinfo = SingletonMonoBehaviourClass<AdManager>.instance.GetSDKInfo(AdSDKEnum.TradPlusAdSDKInfo) as TradPlusAdSDKInfo;
            // Cached here and sent with every load request.
            m_placement = sdkinfo.PlacementId;
            Hashtable hash = new Hashtable();
            hash.Add("tradplusAppID", sdkinfo.tradplusAppID);
            hash.Add("unitid", m_placement);
            PELTAROTradPlusProtocol<PELTAROTradPlusAd>.Send_SDKInit("com.peltaro.tradplus", hash);
            m_inited = true;
        }

        private void RequestAd()
        {
            PELTAROTradPlusProtocol<PELTAROTradPlusAd>.Send_LoadVideoAd("com.peltaro.tradplus", m_placement);
        }

        TradPlusAdSDKInfo sdkinfo;

        public bool IsVideoReady(string placement)
        {
            if (SingletonClass<PELTAROTradPlusAd>.instance.IsVideoReady(placement))
            {
                return true;
            }

            // Not ready means a load is requested through the proxy and false is returned, so
            // callers poll until the load callback arrives.
            m_videoReqProxy.emitRequest();
            return false;
        }

        public AdSDKEnum ShowVideo(string placement)
        {
            if (SingletonClass<PELTAROTradPlusAd>.instance.IsVideoReady(placement))
            {
                PELTAROTradPlusProtocol<PELTAROTradPlusAd>.Send_ShowVideoAd("com.peltaro.tradplus", placement);
            }
            else
            {
                // Without a ready ad, a failed finish is reported at once so AdManager is not left
                // waiting; the return value names this provider either way.
                SingletonMonoBehaviourClass<AdManager>.instance.OnVideoFinish(new AdFinishResult(false, this.ProviderName));
            }

            return AdSDKEnum.TradPlusAdSDKInfo;
        }

        private void OnVideoAdShow(string placement)
        {
            m_videoReqProxy?.onPlayStart();
            SingletonMonoBehaviourClass<AdManager>.instance.OnVideoShowing(this.ProviderName);
            AdAnalysis.EventVideoStart(ProviderName,ProviderName,sdkinfo.PlacementId,sdkinfo.PlacementId);
        }

        private void OnVideoAdLoad(bool success, string placement)
        {
            if (success)
            {
                // Success or failure is passed to the proxy, then AdManager is told about the load
                // in both cases.
                m_videoReqProxy.onReqSuccess();
            }
            else
            {
                m_videoReqProxy.onReqFailure();
            }

            SingletonMonoBehaviourClass<AdManager>.instance.OnVideoLoaded();
        }

        private void OnVideoAdFinish(bool success, string placement)
        {
            m_videoReqProxy?.onPlayFinished();
            //传出的是 planmentid#xpos#uuid 需要将#xpos部分拆开上传
            if (placement != null)
            {
                var parts = placement.Split('#');
                // For example, "abc#3#u1" yields uuid u1, placement abc and xpos 3. Other shapes
                // skip the analytics event, but the finish is still reported.
                if (parts.Length == 3)
                {
                    AdAnalysis.EventVideoResult(success, parts[2], ProviderName, parts[0], parts[1]);
                }
            }
            SingletonMonoBehaviourClass<AdManager>.instance.OnVideoFinish(new AdFinishResult(success,this.ProviderName));
            // Asks for the next ad once a play ends.
            m_videoReqProxy?.emitRequest();
        }
    }
}
