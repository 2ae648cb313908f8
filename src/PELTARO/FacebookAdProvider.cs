/*
 * Connects the Facebook ad bridge PELTAROFacebookAd to AdManager. Init registers the bridge with
 * APIDispatcher as com.peltaro.facebookad and sends an SDK init carrying the DebugBuild flag from
 * FacebookAdSDKInfo. It then wires the bridge's load, showing and finish events to this class and
 * starts the bridge with the placement id. Loading is driven by an AdRequestProxy: IsVideoReady
 * emits a request whenever the bridge has no ready ad, and the load callback reports the outcome
 * back to the proxy. The show and finish callbacks mark playback on the proxy, log analytics and
 * forward to AdManager. Init must run first, since the proxy and sdkinfo are created there.
 */
using UnityEngine;
using System.Collections;
using PELTARO;
using PELTARO.SDK;
using PELTARO.API;

namespace PELTARO
{
    public class FacebookAdProvider : AdProvider,IAdProviderVideo
    {
        private static FacebookAdProvider s_inst;
        private AdRequestProxy m_videoReqProxy;

        public static FacebookAdProvider Inst
        {
            get
            {
                if (s_inst == null)
                {
                    s_inst = new FacebookAdProvider();
                }
                return s_inst;
            }
        }

        private bool m_inited;

        FacebookAdSDKInfo sdkinfo;

        #region 实现AdProvider接口

        public override string ProviderName
        {
            get { return "FacebookAd" ; }
        }

        public override string SDKInfoName
        {
            get
            {
                return "FacebookAdSDKInfo";
            }
        }



        public override void Init()
        {
            if (m_inited)
            {
                return;
            }

            // The proxy is handed requestVideoAd and invokes it whenever a load is emitted.
            this.m_videoReqProxy = new AdRequestProxy("FacebookAd", requestVideoAd,5,15f,20f,300);
            PELTAROFacebookAd fbAd = SingletonClass<PELTAROFacebookAd>.instance;
            SingletonMonoBehaviourClass<APIDispatcher>.instance.registReceiver<PELTAROFacebookAd>(fbAd, "com.peltaro.facebookad",null);
            // Expects the info stored under FacebookAdSDKInfo to be of that type; otherwise the
            // cast gives null and reading DebugBuild below throws.
            sdkinfo = SingletonMonoBehaviourClass<AdManager>.instance.GetSDKInfo(AdSDKEnum.FacebookAdSDKInfo) as FacebookAdSDKInfo;
            Hashtable param = new Hashtable();
            param.Add("DebugBuild", sdkinfo.DebugBuild);
            PELTAROAdManagerProtocol.Send_SDKInit("com.peltaro.facebookad", param);
            // The handlers are set before fbAd.Init, so every event the bridge raises from then on
            // reaches this provider.
            fbAd.EventOnVideoShowing = onVideoShowing;
            fbAd.EventOnVideoFinish = onVideoFinish;
            fbAd.EventOnVideoLoad = onVideoLoaded;
            fbAd.Init(sdkinfo.PlacementId);
            
            m_inited = true;
        }






        void requestVideoAd()
        {
            AdManager.Log("FacebookAd load videoad");
            // 预加载视频
            // 开始加载广告
            SingletonClass<PELTAROFacebookAd>.instance.LoadVideoAd();
        }

        void onVideoShowing()
        {
            AdManager.Log("FacebookAd showing");
            this.m_videoReqProxy.onPlayStart();
            // The placement id fills both id slots of the analytics start event, as it does in the
            // result event.
            AdAnalysis.EventVideoStart(ProviderName, ProviderName, sdkinfo.PlacementId, sdkinfo.PlacementId);
            SingletonMonoBehaviourClass<AdManager>.instance.OnVideoShowing(ProviderName);
        }

        void onVideoFinish(bool succ)
        {
            AdManager.Log("FacebookAd finish: " + succ);
            // The proxy learns that playback ended before AdManager receives the result.
            this.m_videoReqProxy.onPlayFinished();
            AdAnalysis.EventVideoResult(succ, ProviderName, ProviderName, sdkinfo.PlacementId, sdkinfo.PlacementId);
            SingletonMonoBehaviourClass<AdManager>.instance.OnVideoFinish(new AdFinishResult(succ, ProviderName));
        }

        void onVideoLoaded(bool success)
        {
            AdManager.Log("FacebookAd loaded: " + success);
            // The proxy records whether the load it emitted succeeded or failed.
            if (success)
            {
                this.m_videoReqProxy.onReqSuccess();
            }
            else
            {
                this.m_videoReqProxy.onReqFailure();
            }
        }




        public bool IsVideoReady(string placement)
        {
            // Readiness comes from the bridge itself rather than a local flag; the placement
            // argument is ignored.
            bool flag = SingletonClass<PELTAROFacebookAd>.instance.IsVideoAdReady();
            if (!flag)
            {
            
                this.m_videoReqProxy.emitRequest();
            }
            return flag;
        }

        public AdSDKEnum ShowVideo(string placement)
        {
            SingletonClass<PELTAROFacebookAd>.instance.ShowVideoAd();
            return AdSDKEnum.FacebookAdSDKInfo;
        }

        #endregion
    }
}
