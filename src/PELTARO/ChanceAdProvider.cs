/*
 * Adapts a video ad source to AdManager through one lazily created instance that keeps a readiness
 * flag. onVideoCachedEvent tells AdManager a video has loaded and sets mIsVideoReady. IsVideoReady
 * reports that flag for any placement. onVideoShowEvent forwards the first successful show to
 * AdManager as showing and ignores later ones while m_sessionShowed is set. A failed show is
 * reported as an unsuccessful finish. ShowVideo returns ChanceAdSDKInfo to identify the SDK that
 * handled the call.
 */
using UnityEngine;

namespace PELTARO
{
    /// <summary>
    /// ChanceAd provider.
    /// </summary>
    public class ChanceAdProvider : AdProvider, IAdProviderVideo
    {
        static ChanceAdProvider mInst;
        bool mInited = false;

        AdTimer m_loadtimer = new AdTimer(5, true);

        bool mIsVideoReady = false;
        bool m_sessionShowed = false;

        public override string SDKInfoName
        {
            get
            {
                return "ChanceAdSDKInfo";
            }
        }

        public static ChanceAdProvider Inst
        {
            get
            {
                if (mInst == null)
                {
                    mInst = new ChanceAdProvider();
                }
                return mInst;
            }
        }

        public override string ProviderName
        {
            get { return "Chance"; }
        }

        public override void Init()
        {
        }

        #region 视频

        void onVideoQueryEvent(string info)
        {
            AdManager.Log("ChanceAd video query:" + info);
        }

        void onVideoCachedEvent()
        {
            AdManager.Log("ChanceAd video ready");
            SingletonMonoBehaviourClass<AdManager>.instance.OnVideoLoaded();
            this.mIsVideoReady = true;
        }

        void onVideoShowEvent(bool success)
        {
            AdManager.Log("Chance video ad show:" + success.ToString());
            // A failed show ends the attempt as an unsuccessful finish, so AdManager receives no
            // showing event for it.
            if (success)
            {
                if (!this.m_sessionShowed)
                {
                    SingletonMonoBehaviourClass<AdManager>.instance.OnVideoShowing(ProviderName);
                    this.m_sessionShowed = true;
                }
            }
            else
            {
                SingletonMonoBehaviourClass<AdManager>.instance.OnVideoFinish(new AdFinishResult(false, ProviderName));
            }
        }

        void onVideoFinishedEvent(bool succeed)
        {
        }

        /// <summary>
        /// The placement argument is ignored: readiness is a single flag for the whole provider.
        /// </summary>
        public bool IsVideoReady(string placement)
        {
            return mIsVideoReady;
        }

        public AdSDKEnum ShowVideo(string placement)
        {
            return AdSDKEnum.ChanceAdSDKInfo;
        }

        #endregion
    }
}
