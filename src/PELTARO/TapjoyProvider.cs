/*
 * Adapts Tapjoy's offer wall to the AdProvider interfaces through a lazily created instance. The
 * Handle methods are callbacks that log Tapjoy responses. For currency balance and spend results
 * they also raise this class's events. A balance response records the currency name and raises
 * OnWallFinished with the balance; a balance failure raises it with false, the last known currency
 * and 0. Spend responses raise OnWallRewardDelivered. IsWallReady reports the static
 * isContentReadyForPlacement flag for any placement. The events start with empty handlers, so
 * raising them needs no null check.
 */
using UnityEngine;
using System;

namespace PELTARO
{
    /// <summary>
    /// Tapjoy provider.
    /// </summary>
    public class TapjoyProvider : AdProvider,IAdProviderWall
    {
        bool mInited = false;
        static TapjoyProvider mInst;
        string placementName;
        /// <summary>
        /// Set true by HandleConnectSuccess; a connect failure only logs and leaves it as it was.
        /// </summary>
        public bool isTapjoyConnected = false;
        /// <summary>
        /// Static, so one readiness value is shared by every instance and placement.
        /// </summary>
        public static bool isContentReadyForPlacement;

        public static TapjoyProvider Inst
        {
            get
            {
                if (mInst == null)
                {
                    mInst = new TapjoyProvider();
                }
                return mInst;
            }
        }




        public override void Init()
        {
        }

        public override string ProviderName
        {
            get { return "Tapjoy"; }
        }

        public override string SDKInfoName
        {
            get
            {
                return "TapjoyAdSDKInfo";
            }
        }

        public bool IsWallReady(string placement)
        {
            return isContentReadyForPlacement;
        }


        public AdSDKEnum ShowWall(string p)
        {
            return AdSDKEnum.TapjoyAdSDKInfo;
        }


        public void LoadWall()
        {
        }


        public void GetWallReward()
        {
        }

        public void SpendCurrency(int amount)
        {
        }

        public void RequestForContent()
        {
        }

        public void TapjoyGetCurrencyBalance()
        {
        }

        public void TapjoySpendCurrency(int amount)
        {
        }


        public void HandleConnectSuccess()
        {
            UnityEngine.Debug.Log("Tapjoy Handle Connect Success");
            isTapjoyConnected = true;
        }

        public void HandleConnectFailure()
        {
            UnityEngine.Debug.Log("Tapjoy Handle Connect Failure");
        }

        public void  HandleAwardCurrencyResponse(string currencyName, int balance)
        {
            M_Logger.Log("Tapjoy HandleAwardCurrencySucceeded: currencyName: "
                + currencyName + ", balance: " + balance);

        }

        public void HandleAwardCurrencyResponseFailure(string error)
        {
            M_Logger.Log("Tapjoy HandleAwardCurrencyResponseFailure: " + error);
        }

        public void HandleGetCurrencyBalanceResponse(string currencyName, int balance)
        {
            M_Logger.Log("Tapjoy HandleGetCurrencyBalanceResponse: currencyName: "
                + currencyName + ", balance: " + balance);

            // Stored so a later balance failure can still name the currency; until a balance
            // succeeds it is empty.
            virtualCurrency = currencyName;
            OnWallFinished(true, currencyName, balance);
        }

        public void HandleGetCurrencyBalanceResponseFailure(string error)
        {
            M_Logger.Log("Tapjoy HandleGetCurrencyBalanceResponseFailure: " + error);
            // For example, after a balance response for "Gems", a failure calls the handlers with
            // (false, "Gems", 0).
            OnWallFinished(false, virtualCurrency, 0);
        }

        public void HandleSpendCurrencyResponse(string currencyName, int balance)
        {
            M_Logger.Log("Tapjoy HandleSpendCurrencyResponse: currencyName: "
                + currencyName + ", balance: " + balance);
            // The returned balance is only logged; handlers learn just whether the spend
            // succeeded.
            OnWallRewardDelivered(true);

        }

        public void HandleSpendCurrencyResponseFailure(string error)
        {
            M_Logger.Log("Tapjoy HandleSpendCurrencyResponseFailure: " + error);
            OnWallRewardDelivered(false);
        }

        public void HandleEarnedCurrency(string currencyName, int amount)
        {
            // Earned currency is only logged; no event is raised for it.
            M_Logger.Log("Tapjoy HandleEarnedCurrency: currencyName: "
                + currencyName + ", amount: " + amount);
        }


        #region 回调

        /// <summary>
        /// Starts with an empty lambda so the event always has a handler and can be invoked without
        /// a null check.
        /// </summary>
        public event Action<bool, string, int> OnWallFinished = (a, b, c) => { };

        public event System.Action<bool, M_WallProvider, string> OnWallLoadComplete = (a, b, c) => { };

        string virtualCurrency = "";

        public event Action<bool> OnWallRewardDelivered = (a) =>
        {
        };

        /// <summary>
        /// The video callbacks only log; they raise none of the wall events.
        /// </summary>
        public void HandleVideoStart()
        {
            M_Logger.Log("Tapjoy HandleVideoStarted");
        }

        public void HandleVideoError(string status)
        {
            M_Logger.Log("Tapjoy HandleVideoError, status: " + status);
        }

        public void HandleVideoComplete()
        {
            M_Logger.Log("Tapjoy HandleVideoComplete");
        }


        #endregion

    }
}
