/*
 * Abstract base for an ad network that tracks whether video, interstitial and wall ads are
 * enabled, each also gated by the shared Active flag. It also holds per-type order tables and
 * leaves Init and the two name properties to subclasses.
 */
using System.Collections.Generic;

namespace PELTARO
{
    public abstract class AdProvider
    {
        private bool m_videoEnable, m_intersititalEnable, m_wallEnable;

        /// <summary>
        /// The getter ANDs with Active, so setting true does not enable the type while Active is
        /// false.
        /// </summary>
        public bool VideoEnable
        {
            get { return this.Active && m_videoEnable; }
            set { m_videoEnable = value; }
        }

        public bool InterstitialEnable
        {
            get { return this.Active && m_intersititalEnable; }
            set { m_intersititalEnable = value; }
        }

        public bool WallEnable
        {
            get { return this.Active && m_wallEnable; }
            set { m_wallEnable = value; }
        }


        /// <summary>
        /// While AdvertisingMode is set, a request to enable video disables it instead; a request
        /// to disable always goes through.
        /// </summary>
        public void SetVideoEnable(bool enable)
        {
            if (enable && AdvertisingMode)
            {
                VideoEnable = false;
            }
            else
            {
                VideoEnable = enable;
            }
        }

        /// <summary>
        /// Every order table starts with the single entry key 0 mapped to 10, and the instance
        /// starts active with all three types enabled.
        /// </summary>
        protected AdProvider()
        {
            this.VideoOrder = new Dictionary<int, int>()
            {
                {0, 10 },
            };
            this.InterstitialOrder = new Dictionary<int, int>()
            {
                {0, 10 },
            };

            this.WallOrder = new Dictionary<int, int>()
            {
                {0, 10 },
            };

            this.Active = true;
            m_videoEnable = true;
            m_intersititalEnable = true;
            m_wallEnable = true;
        }

        public Dictionary<int, int> VideoOrder;
        public Dictionary<int, int> InterstitialOrder;
        public Dictionary<int, int> WallOrder;

        public bool Active;
        public bool AdvertisingMode;

        public abstract void Init();
        public abstract string ProviderName
        {
            get;
        }
        public abstract string SDKInfoName
        {
            get;
        }

        public virtual void onApplicationFocused(bool isFocus)
        {
        }
    }

}
