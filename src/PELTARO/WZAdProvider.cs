/*
 * Adapts the WZAd interstitial SDK as a MonoBehaviour that implements AdProviderInterstitial and
 * is listed for Android only. Its message methods ignore their string argument and raise events
 * tagged M_InterstitialProvider.WZAd. Ready gives a successful load, failed gives an unsuccessful
 * one, and close gives a finish with true. Init, LoadInterstitial and ShowInterstitial do nothing,
 * and IsInterstitialReady is false.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PELTARO
{
    public class WZAdProvider:MonoBehaviour,AdProviderInterstitial {

        #region implement

        public AdSDKEnum SDKenum
        {
            get { return AdSDKEnum.WZAdSDKInfo; }
        }

        /// <summary>
        /// Both events start with empty handlers, so raising them needs no null check when nothing
        /// has subscribed.
        /// </summary>
        public event Action<bool, M_InterstitialProvider, string> OnInterstitialFinished = (a, b, c) => { };

        public event Action<bool, M_InterstitialProvider, string> OnInterstitialLoadComplete = (a, b, c) => { };

        private bool _IsInitialized = false;

        private List<RuntimePlatform> _AvaliablePlatfroms = new List<RuntimePlatform>(){
            RuntimePlatform.Android            
        };

        #region native ad interstitial ad

        void onInterstitialAdReady(string message) {
            
            OnInterstitialLoadComplete(true, M_InterstitialProvider.WZAd, null);
        }

        void onInterstitialAdShow(string message) {
            
        }

        void onInterstitialAdFailed(string message) {
            OnInterstitialLoadComplete(false, M_InterstitialProvider.WZAd, null);
        }

        void onInterstitialAdClose(string message) {
            OnInterstitialFinished(true, M_InterstitialProvider.WZAd, null);
        }

        #endregion

        public void Init()
        {
             
        }

        public void LoadInterstitial(string placement = null) {
            
        }

        public void ShowInterstitial(string placement = null) {
            
        }

        public bool IsInterstitialReady {
            get { return false; }
        }

        public M_InterstitialProvider InterstitialProvider {
            get { return M_InterstitialProvider.WZAd; }
        }

        public List<RuntimePlatform> AvaliablePlatfroms
        {
            // Returns the same list object each time, so a caller that edits it changes what later
            // reads see.
            get { return _AvaliablePlatfroms; }
	    }

        #endregion
    }
}
