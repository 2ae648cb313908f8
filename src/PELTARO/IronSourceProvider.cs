/*
 * Registers IronSource as a video provider reachable through a lazily created Inst. Init does
 * nothing, IsVideoReady always returns false and ShowVideo returns IronSourceAdSDKInfo, so
 * AdManager never receives a ready video from it.
 */
using UnityEngine;
using PELTARO;
using PELTARO.SDK;
using PELTARO.API;

namespace PELTARO
{
    /// <summary>
    /// IronSource provider.
    /// </summary>
    public class IronSourceProvider : AdProvider,IAdProviderVideo
    {
        private static IronSourceProvider mInst;
        private IronSourceAdSDKInfo ironSourceInfo;
        private bool inited = false;

        public static IronSourceProvider Inst
        {
            get
            {
                if (mInst == null)
                {
                    mInst = new IronSourceProvider();
                }
                return mInst;
            }
        }

        public override string ProviderName
        {
            get { return "IronSource"; }
        }

        public override string SDKInfoName
        {
            get
            {
                return "IronSourceAdSDKInfo";
            }
        }

        public override void Init()
        {
        }

        /// <summary>
        /// The placement argument is not consulted.
        /// </summary>
        public bool IsVideoReady(string placement)
        {
            return false;
        }

        public AdSDKEnum ShowVideo(string placement)
        {
            return AdSDKEnum.IronSourceAdSDKInfo;
        }
    }
}
