/*
 * Event result types for interstitial, video and wall ads covering load, finish and
 * left-application events. Each wraps M_Result and records which provider network produced the
 * event. The overloads that take an M_Error pass it to the M_Result base constructor, while the
 * others use its parameterless one. Video load and finish results can also carry a placement, and
 * wall finish results carry a currency name and amount.
 */
namespace PELTARO
{
    /// <summary>
    /// Finish event for an interstitial ad, tagged with the interstitial network that raised it.
    /// </summary>
    public class M_InterstitialFinishResult : M_Result
    {
        private M_InterstitialProvider _AdProviderNetwork;

        public M_InterstitialFinishResult(M_InterstitialProvider provider)
        {
            this._AdProviderNetwork = provider;
        }

        public M_InterstitialFinishResult(M_InterstitialProvider provider, M_Error e) : base(e)
        {
            this._AdProviderNetwork = provider;
        }


        public M_InterstitialProvider AdProviderNetwork
        {
            get { return this._AdProviderNetwork; }
        }

    }

    /// <summary>
    /// Left-application event for an interstitial ad, tagged with its network.
    /// </summary>
    public class M_InterstitialLeftApplicationResult : M_Result
    {
        private M_InterstitialProvider _AdProviderNetwork;


        public M_InterstitialLeftApplicationResult(M_InterstitialProvider provider)
        {
            this._AdProviderNetwork = provider;
        }

        public M_InterstitialLeftApplicationResult(M_InterstitialProvider provider, M_Error e) : base(e)
        {
            this._AdProviderNetwork = provider;
        }


        public M_InterstitialProvider AdProviderNetwork
        {
            get { return this._AdProviderNetwork; }
        }

    }

    /// <summary>
    /// Load event for an interstitial ad; pass an M_Error to report a failed load.
    /// </summary>
    public class M_InterstitialLoadResult : M_Result
    {
        private M_InterstitialProvider _AdProviderNetwork;


        public M_InterstitialLoadResult(M_InterstitialProvider provider)
        {
            this._AdProviderNetwork = provider;
        }

        public M_InterstitialLoadResult(M_InterstitialProvider provider, M_Error e) : base(e)
        {
            this._AdProviderNetwork = provider;
        }


        public M_InterstitialProvider AdProviderNetwork
        {
            get { return this._AdProviderNetwork; }
        }

    }


    /// <summary>
    /// Finish event for a video ad, with an optional placement name.
    /// </summary>
    public class M_VideoFinishResult : M_Result
    {
        private M_VideoProvider _AdProviderNetwork;
        /// <summary>
        /// Stays null when the constructor is given no placement.
        /// </summary>
        private string mPlacement;
        public string Placement
        {
            get { return mPlacement; }
        }

        public M_VideoFinishResult(M_VideoProvider provider, string placement = null)
        {
            this._AdProviderNetwork = provider;
            this.mPlacement = placement;
        }

        public M_VideoFinishResult(M_VideoProvider provider, M_Error e, string placement = null) : base(e)
        {
            this._AdProviderNetwork = provider;
            this.mPlacement = placement;
        }


        public M_VideoProvider AdProviderNetwork
        {
            get { return this._AdProviderNetwork; }
        }

    }

    /// <summary>
    /// Left-application event for a video ad, tagged with its network.
    /// </summary>
    public class M_VideoLeftApplicationResult : M_Result
    {
        private M_VideoProvider _AdProviderNetwork;

        public M_VideoLeftApplicationResult(M_VideoProvider provider)
        {
            this._AdProviderNetwork = provider;
        }

        public M_VideoLeftApplicationResult(M_VideoProvider provider, M_Error e) : base(e)
        {
            this._AdProviderNetwork = provider;
        }


        public M_VideoProvider AdProviderNetwork
        {
            get { return this._AdProviderNetwork; }
        }

    }


    /// <summary>
    /// Load event for a video ad; only the three-argument constructor records a placement, so the
    /// other two leave Placement null.
    /// </summary>
    public class M_VideoLoadResult : M_Result
    {
        private M_VideoProvider _AdProviderNetwork;
        private string mPlacement;

        public string Placement
        {
            get { return mPlacement; }
        }

        public M_VideoLoadResult(M_VideoProvider provider, M_Error e, string placement) : base(e)
        {
            this._AdProviderNetwork = provider;
            this.mPlacement = placement;
        }
        public M_VideoLoadResult(M_VideoProvider provider)
        {
            this._AdProviderNetwork = provider;
        }

        public M_VideoLoadResult(M_VideoProvider provider, M_Error e) : base(e)
        {
            this._AdProviderNetwork = provider;
        }


        public M_VideoProvider AdProviderNetwork
        {
            get { return this._AdProviderNetwork; }
        }

    }


    /// <summary>
    /// Finish event for a wall ad, carrying the currency name and amount passed in.
    /// </summary>
    public class M_WallFinishResult : M_Result
    {
        private M_WallProvider _AdProviderNetwork;

        /// <summary>
        /// Unlike the provider, the currency name and amount stay settable after construction
        /// through cName and cAmount.
        /// </summary>
        public M_WallFinishResult(M_WallProvider provider, string currencyName, int currencyAmount)
        {
            this._AdProviderNetwork = provider;
            this.cName = currencyName;
            this.cAmount = currencyAmount;
        }

        public M_WallFinishResult(M_WallProvider provider, string currencyName, int currencyAmount, M_Error e) : base(e)
        {
            this._AdProviderNetwork = provider;
            this.cName = currencyName;
            this.cAmount = currencyAmount;
        }


        public M_WallProvider AdProviderNetwork
        {
            get { return this._AdProviderNetwork; }
        }


        private string _cName;

        public string cName
        {
            get { return _cName; }
            set { _cName = value; }
        }

        private int _cAmount;

        public int cAmount
        {
            get { return _cAmount; }
            set { _cAmount = value; }
        }
    }

    /// <summary>
    /// Left-application event for a wall ad, tagged with its network.
    /// </summary>
    public class M_WallLeftApplicationResult : M_Result
    {
        private M_WallProvider _AdProviderNetwork;

        public M_WallLeftApplicationResult(M_WallProvider provider)
        {
            this._AdProviderNetwork = provider;
        }

        public M_WallLeftApplicationResult(M_WallProvider provider, M_Error e) : base(e)
        {
            this._AdProviderNetwork = provider;
        }


        public M_WallProvider AdProviderNetwork
        {
            get { return this._AdProviderNetwork; }
        }

    }

    /// <summary>
    /// Load event for a wall ad; pass an M_Error to report a failed load.
    /// </summary>
    public class M_WallLoadResult : M_Result
    {
        private M_WallProvider _AdProviderNetwork;


        public M_WallLoadResult(M_WallProvider provider)
        {
            this._AdProviderNetwork = provider;
        }

        public M_WallLoadResult(M_WallProvider provider, M_Error e) : base(e)
        {
            this._AdProviderNetwork = provider;
        }


        public M_WallProvider AdProviderNetwork
        {
            get { return this._AdProviderNetwork; }
        }

    }
}
