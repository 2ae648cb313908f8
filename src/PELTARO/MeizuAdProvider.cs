/*
 * Adapts Meizu interstitials to AdManager through a lazily created instance. onInterstitialReady
 * sets mIsReady and tells AdManager an interstitial has loaded. IsInterstitialReady reports that
 * flag for any placement. A close is reported as a successful finish and a load failure as an
 * unsuccessful one, both through OnInterstitialFinish.
 */
using UnityEngine;

namespace PELTARO
{
    public class MeizuAdProvider : AdProvider,IAdProviderInterstitial
    {
        static MeizuAdProvider mInst;

        bool mInited = false;
        bool mIsReady = false;
        string m_mzid;

        public override string ProviderName
        {
            get { return "Meizu"; }
        }

        public override string SDKInfoName
        {
            get
            {
                return "MeiZuAdSDKInfo";
            }
        }

        public static MeizuAdProvider Inst
        {
            get
            {
                if (mInst == null)
                {
                    mInst = new MeizuAdProvider();
                }
                return mInst;
            }
        }

        public override void Init()
        {
        }

        public bool IsInterstitialReady(string placement)
        {
            return mIsReady;
        }

        public AdSDKEnum ShowInterstitial(string placement)
        {
            return AdSDKEnum.MeiZuAdSDKInfo;
        }

        /// <summary>
        /// A close counts as success whatever the message says; the message text is not inspected.
        /// </summary>
        private void onInterstitialAdClose(string message)
        {
            AdManager.Log("Meizu : interstitial close");
            SingletonMonoBehaviourClass<AdManager>.instance.OnInterstitialFinish(new AdFinishResult(true, ProviderName));
        }

        /// <summary>
        /// A load failure is reported as a finish with false, so AdManager gets a finish event even
        /// when nothing was shown.
        /// </summary>
        private void onInterstitialFail(string message)
        {
            AdManager.Log("Meizu : interstitial load fail");
            SingletonMonoBehaviourClass<AdManager>.instance.OnInterstitialFinish(new AdFinishResult(false, ProviderName));
        }

        private void onInterstitialShow(string message)
        {
        }

        private void onInterstitialReady(string message)
        {
            AdManager.Log("Meizu : interstitial load success");
            // The flag is set before AdManager is notified, so a readiness check made from
            // OnInterstitialLoaded already sees true.
            mIsReady = true;
            SingletonMonoBehaviourClass<AdManager>.instance.OnInterstitialLoaded();
        }
    }
}
