/*
 * Exposes the UnityAds video provider as one shared instance through Inst, with fixed provider and
 * SDK info names. Init does nothing and IsVideoReady returns false for any placement. ShowVideo
 * only returns AdSDKEnum.UnityAdsAdSDKInfo, so nothing is loaded or shown here.
 */
using UnityEngine;

namespace PELTARO {
    public class UnityAdsProvider : AdProvider, IAdProviderVideo {
        
        public override string ProviderName
        {
            get { return "UnityAds"; }
        }

        private static UnityAdsProvider mInst;

        /// <summary>
        /// Created on the first read and reused after that; an instance built with new elsewhere is
        /// separate from this one.
        /// </summary>
        public static UnityAdsProvider Inst
        {
            get
            {
                if (mInst == null)
                {
                    mInst = new UnityAdsProvider();
                }
                return mInst;
            }
        }

        private bool mInited = false;
        private bool m_isReady = false;

        private UnityAdsAdSDKInfo sdkinfo;

        public override string SDKInfoName
        {
            get { return "UnityAdsAdSDKInfo"; }
        }

        public override void Init()
        {
            
        }

        #region AdProvider_Video

        public bool IsVideoReady(string placement=null)
        {
            return false;
        }

        public AdSDKEnum ShowVideo(string placement=null)
        {
            return AdSDKEnum.UnityAdsAdSDKInfo;
        }

        void OnVideoShow(string info)
        {
        }

        void OnVideoFinished(bool success,string info)
        {
        }
        #endregion
    }
}
