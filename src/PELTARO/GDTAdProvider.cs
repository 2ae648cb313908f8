/*
 * Registers GDTAd as a video provider reachable through Inst. Init only marks the provider as
 * initialised. IsVideoReady returns false in every case, and ShowVideo returns GDTAdSDKInfo. The
 * callback methods forward load outcomes to m_videoReqProxy, and visible and finish events to
 * AdManager. Finish results are also logged to AdAnalysis with the placement and app ids from
 * sdkinfo.
 */
using UnityEngine;
using PELTARO;
using PELTARO.SDK;

namespace PELTARO
{
    /// <summary>
    /// GDTAd provider.
    /// </summary>
    public class GDTAdProvider : AdProvider, IAdProviderVideo
    {
        private static GDTAdProvider s_inst;
        public override string ProviderName
        {
            get { return "GDTAd"; }
        }

        public override string SDKInfoName
        {
            get
            {
                return "GDTAdSDKInfo";
            }
        }

        /// <summary>
        /// Private, so the lazy Inst getter is the only way to obtain an instance.
        /// </summary>
        private GDTAdProvider()
        {
        }

        public static GDTAdProvider Inst
        {
            get
            {
                if (s_inst == null)
                {
                    s_inst = new GDTAdProvider();
                }
                return s_inst;
            }
        }



        GDTAdSDKInfo sdkinfo;
        bool m_inited = false;

        AdRequestProxy m_videoReqProxy;

        public override void Init()
        {
            if (m_inited)
            {
                return;
            }

            m_inited = true;
        }



        void onVideoAdFinish(bool suc)
        {
            AdManager.Log("GDTAd onVideoAdFinish:" + suc);
            AdAnalysis.EventVideoResult(suc, ProviderName, ProviderName, sdkinfo.PlacementId, sdkinfo.AppId);
            SingletonMonoBehaviourClass<AdManager>.instance.OnVideoFinish(new AdFinishResult(suc, ProviderName));
        }


        /// <summary>
        /// A successful load counts as a request success on the proxy; any other outcome counts as
        /// a failure.
        /// </summary>
        void onVideAdLoaded(bool suc)
        {
            AdManager.Log("GDTAd onVideAdLoaded:" + suc);
            if (suc)
            {
                this.m_videoReqProxy.onReqSuccess();
            }
            else
            {
                this.m_videoReqProxy.onReqFailure();
            }
        }

        void onVideoAdVisible()
        {
            AdManager.Log("GDTAd onVideoAdVisible");
            SingletonMonoBehaviourClass<AdManager>.instance.OnVideoShowing(ProviderName);
        }

        void RequestVideoAd()
        {
        }

        public bool IsVideoReady(string placement)
        {
            if (!this.m_inited)
            {
                return false;
            }
            return false;
        }

        public AdSDKEnum ShowVideo(string placement)
        {
            return AdSDKEnum.GDTAdSDKInfo;
        }


    }
}
