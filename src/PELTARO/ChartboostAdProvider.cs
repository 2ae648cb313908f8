/*
 * Registers Chartboost as a video provider with a lazily created single instance. Init only marks
 * the instance as initialised. IsVideoReady defers to the inherited AdvertisingMode flag before
 * reporting m_isready. ShowVideo logs and returns ChartboostAdSDKInfo.
 */
namespace PELTARO
{
    public class ChartboostAdProvider : AdProvider,IAdProviderVideo
    {
        static ChartboostAdProvider mInst;

        bool mInited = false;
        bool m_isready = false;
        bool m_videoStartPlay;
        bool m_videoPlayComplete;

        private AdRequestProxy m_reqProxy;

        public override string SDKInfoName
        {
            get
            {
                return "ChartboostAdSDKInfo";
            }
        }

        public override string ProviderName
        {
            get { return "Chartboost"; }
        }

        public static ChartboostAdProvider Inst
        {
            get
            {
                if (mInst == null)
                {
                    mInst = new ChartboostAdProvider();
                }
                return mInst;
            }
        }

        public override void Init()
        {
            // Repeated calls return early, so initialisation runs at most once per instance.
            if (mInited)
            {
                return;
            }

            mInited = true;
        }

        public bool IsVideoReady(string placement)
        {
            // While AdvertisingMode is set, this provider never reports a ready video, whatever
            // m_isready holds.
            if (AdvertisingMode)
            {
                return false;
            }

            return m_isready;
        }

        public AdSDKEnum ShowVideo(string placement)
        {
            AdManager.Log("[Chartboost] show video");
            return AdSDKEnum.ChartboostAdSDKInfo;
        }
    }
}
