/*
 * Registers NG as both a video and an interstitial provider under one lazily created instance.
 * Init does nothing. Both readiness checks always return false and both show methods return
 * NGAdSDKInfo, so AdManager receives no ready ad of either kind from it.
 */
using UnityEngine;
using PELTARO;

namespace PELTARO
{
    public class NGAdProvider : AdProvider,IAdProviderVideo,IAdProviderInterstitial
    {
        static NGAdProvider m_Inst;

        public static NGAdProvider Inst
        {
            get
            {
                if (m_Inst == null)
                {
                    m_Inst = new NGAdProvider();
                }
                return m_Inst;
            }
        }

        bool mInited = false;

        public override string ProviderName
        {
            get { return "NG"; }
        }

        public override string SDKInfoName
        {
            get { return "NGAdSDKInfo"; }
        }

        public override void Init()
        {
        }

        #region video

        /// <summary>
        /// The placement argument is ignored here and in IsInterstitialReady.
        /// </summary>
        public bool IsVideoReady(string placement)
        {
            return false;
        }

        public AdSDKEnum ShowVideo(string placement)
        {

            return AdSDKEnum.NGAdSDKInfo;
        }

        #endregion

        #region interstitial

        public bool IsInterstitialReady(string placement)
        {
            return false;
        }

        public AdSDKEnum ShowInterstitial(string placement)
        {

            return AdSDKEnum.NGAdSDKInfo;
        }

        #endregion


    }
}
