/*
 * Wraps the Vungle video provider around callbacks that pass load and playback events on to
 * m_videoReqProxy, AdAnalysis and the AdManager singleton. A load result becomes onReqSuccess or
 * onReqFailure on the proxy. A play start and a finish go first to the proxy and then to
 * AdManager, and the finish is also logged to analytics. IsVideoReady returns false and ShowVideo
 * only returns AdSDKEnum.VungleAdSDKInfo.
 */
using UnityEngine;

namespace PELTARO {
    public class VungleAdProvider : AdProvider, IAdProviderVideo {
        static string m_placementId = "";
        static string m_AppId = "";
        
        
        public override string ProviderName
        {
            get { return "Vungle"; }
        }

        public override string SDKInfoName
        {
            get { return "VungleAdSDKInfo"; }
        }

        private static VungleAdProvider mInst;

        /// <summary>
        /// Created on the first read and reused after that.
        /// </summary>
        public static VungleAdProvider Inst
        {
            get
            {
                if (mInst == null)
                {
                    mInst = new VungleAdProvider();
                }
                return mInst;
            }
        }
        private bool m_inited = false;

        private AdRequestProxy m_videoReqProxy;

        private VungleAdSDKInfo sdkinfo;

        public override void Init()
        {
            
        }
        
        private void requestVideoAd()
        {
            AdManager.Log("VungleAd load video Ad");
            
        }

        private void onVideoStartPlay()
        {
            AdManager.Log("VungleAd start play");
            m_videoReqProxy.onPlayStart();
            SingletonMonoBehaviourClass<AdManager>.instance.OnVideoShowing(ProviderName);
        }

        private void onVideoFinish(bool succ)
        {
            AdManager.Log("VungleAd finish: " + succ);
            m_videoReqProxy.onPlayFinished();
            // The analytics event passes ProviderName twice and takes the placement and app ids
            // from sdkinfo, so sdkinfo must be set before a video finishes.
            AdAnalysis.EventVideoResult(succ, ProviderName, ProviderName, sdkinfo.PlacementId, sdkinfo.AppId);
            SingletonMonoBehaviourClass<AdManager>.instance.OnVideoFinish(new AdFinishResult(succ, ProviderName));
        }

        private void onVideoLoaded(bool success)
        {
            AdManager.Log("VungleAd loaded: " + success);
            if (success) {
                m_videoReqProxy.onReqSuccess();
            } else {
                m_videoReqProxy.onReqFailure();
            }
        }

        #region AdProvider_Video

        public bool IsVideoReady(string placement)
        {
            return false;
        }

        public AdSDKEnum ShowVideo(string placement)
        {
            return AdSDKEnum.VungleAdSDKInfo;
        }

        #endregion
    }
}
