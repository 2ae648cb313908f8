/*
 * Exposes the Vivo interstitial provider as one shared instance through Inst. Init does nothing,
 * IsInterstitialReady returns false for any placement, and ShowInterstitial only returns
 * AdSDKEnum.VivoAdSDKInfo.
 */
using UnityEngine;

using RuntimePlatform = UnityEngine.RuntimePlatform;

namespace PELTARO {
    public class VivoAdProvider : AdProvider, IAdProviderInterstitial {

        private static VivoAdProvider _inst;

        /// <summary>
        /// Built on the first read and returned unchanged after that.
        /// </summary>
        public static VivoAdProvider Inst
        {
            get
            {
                if (_inst == null)
                {
                    _inst = new VivoAdProvider();
                }
                return _inst;
            }
        }

        public override string ProviderName
        {
            get { return "Vivo"; }
        }

        public override string SDKInfoName
        {
            get { return "VivoAdSDKInfo"; }
        }

        private bool inited = false;

        public override void Init()
        {
            
        }

        #region vivoProvider_Interstitial

        public bool IsInterstitialReady(string placement)
        {
            return false;
        }

        /// <summary>
        /// The returned value names the SDK, but no ad is shown.
        /// </summary>
        public AdSDKEnum ShowInterstitial(string placement)
        {
            return AdSDKEnum.VivoAdSDKInfo;
        }

        #endregion

    }

}
