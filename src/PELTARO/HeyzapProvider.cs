/*
 * Registers Heyzap as a video provider with a lazily created instance. IsVideoReady always answers
 * false, and ShowVideo returns HeyzapAdSDKInfo. IncentivizedAdListener turns Heyzap's incentivized
 * result states into AdManager finish results, tagging the provider name with the network held in
 * m_networkShowingVideo.
 */
using UnityEngine;

namespace PELTARO
{
    /// <summary>
    /// Heyzap provider.
    /// </summary>
    public class HeyzapProvider : AdProvider,IAdProviderVideo
    {
        static HeyzapProvider mInst;

        bool mInited = false;

        /// <summary>
        /// Appended after a colon to ProviderName in finish results; while it is empty the tag
        /// reads "Heyzap:".
        /// </summary>
        private string m_networkShowingVideo = "";

        public override string SDKInfoName
        {
            get
            {
                return "HeyzapAdSDKInfo";
            }
        }

        public static HeyzapProvider Inst
        {
            get
            {
                if (mInst == null)
                {
                    mInst = new HeyzapProvider();
                }
                return mInst;
            }
        }

        public override string ProviderName
        {
            get { return "Heyzap"; }
        }

        public override void Init()
        {
        }

        private void NetworkCallbackListener(string network, string callback)
        {
        }


        #region 视频

        public bool IsVideoReady(string placement)
        {
            return false;
        }



        public AdSDKEnum ShowVideo(string placement)
        {
            return AdSDKEnum.HeyzapAdSDKInfo;
        }

        void IncentivizedAdListener(string adState, string adTag)
        {
            // Only the two incentivized result states end a video: complete reports success,
            // incomplete reports failure, and any other state is ignored; adTag is only logged.
            if (adState == "incentivized_result_complete")
            {
                AdManager.Log("heyzap ad finish success:" + adTag);
                SingletonMonoBehaviourClass<AdManager>.instance.OnVideoFinish(new AdFinishResult(true, ProviderName +":"+m_networkShowingVideo));
            }
            else if (adState == "incentivized_result_incomplete")
            {
                AdManager.Log("heyzap ad finish failed:" + adTag);
                SingletonMonoBehaviourClass<AdManager>.instance.OnVideoFinish(new AdFinishResult(false, ProviderName + ":" + m_networkShowingVideo));
            }
        }

        public static void ShowAdTestSuit()
        {
        }


        #endregion


    }
}
