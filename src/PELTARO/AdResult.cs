/*
 * Plain result objects for ad loads, finishes, wall results and show attempts, carrying success
 * flags and provider or supplier names.
 */
namespace PELTARO
{
    public class AdLoadResult
    {
        public string Placement { get; private set; }

        public AdLoadResult()
        {
        }
    }

    public class AdFinishResult
    {
        public bool IsSuccess { get; private set; }
        public string AdNetwork { get; private set; }
        public string AdProvider;
        public string placement;
        public int cAmount;

        /// <summary>
        /// AdProvider starts equal to AdNetwork but is a public field that can later diverge from
        /// it.
        /// </summary>
        public AdFinishResult(bool success, string AdNetwork)
        {
            this.IsSuccess = success;
            this.AdNetwork = AdNetwork;
            this.AdProvider = AdNetwork;
        }

        public override string ToString()
        {
            return string.Format("(AdFinishResult success:{0} AdType:{1})", IsSuccess, AdNetwork);
        }
    }

    public class AdWallResult
    {
    }
    public class ADShowInfo
    {
        public bool Success { get; private set; }
        public string Supplier { get; private set; }
        public string ErrorInfo { get; private set; }

        /// <summary>
        /// info is stored as Supplier on success and as ErrorInfo on failure, and the other stays
        /// null.
        /// </summary>
        public ADShowInfo(bool success, string info)
        {
            Success = success;
            if (success)
            {
                Supplier = info;
            }
            else
            {
                ErrorInfo = info;
            }
        }

    }

}
