/*
 * Adapts the YoMob SDK as a MonoBehaviour video provider for Android and iPhone. Init reads
 * YoMobAdSDKInfo from the AdManager singleton once and keeps its Android scene ids as defaults.
 * The string callbacks log their argument and raise OnVideoLoadComplete or OnVideoFinished tagged
 * M_VideoProvider.YoMob, and a reward success or failure counts as a finished video. Readiness is
 * always false, so LoadVideo only logs, and ShowVideo resolves a placement through getPlacement
 * and logs it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace PELTARO {
	public class YoMobProvider : MonoBehaviour ,AdProviderVideo {
		private YoMobAdSDKInfo mSDKinfo;
		private bool mIsInited = false;
		private string defaultAdSceneIdVideo;
		private string defaultAdSceneIdInterstitial;

		/// <summary>
		/// Called when CP ad have loaded
		/// </summary>
		/// <param name="ret">Ret.</param>
		# region CALLBACK
		void onCPAdLoadedCallback(string ret){
			// Only logs; no event is raised for this ad.
			AdManager.Log ("[YoMob] cpad loaded:" + ret);
		}
		/// <summary>
		/// Called when video ad have loaded
		/// </summary>
		/// <param name="ret">Ret.</param>
		void onVideoAdLoadedCallback(string ret){
			AdManager.Log ("[YoMob] video ad loaded:" + ret);
            OnVideoLoadComplete(true, M_VideoProvider.YoMob, null);
		}
		/// <summary>
		/// Callback when ad reword success
		/// </summary>
		/// <param name="ret">Ret.</param>
		void onAdRewardSuccess(string ret){
			AdManager.Log ("[YoMob] reward success:" + ret);
            // A granted reward is reported as a finished video with true, and onAdRewardFailed
            // reports the same with false.
            OnVideoFinished(true, M_VideoProvider.YoMob, null);
		}
		/// <summary>
		/// Callback when ad reword failed
		/// </summary>
		/// <param name="ret">Ret.</param>
		void onAdRewardFailed(string ret){
			AdManager.Log ("[YoMob] reward failed:" + ret);
            OnVideoFinished(false, M_VideoProvider.YoMob, null);

        }

        #endregion

        #region implement

        public List<RuntimePlatform> AvaliablePlatfroms
        {
            get
            {
                // A new list is built on each read, so edits by a caller do not carry over.
                return new List<RuntimePlatform>(){
                     RuntimePlatform.Android,
                     RuntimePlatform.IPhonePlayer
                };
            }
        }

        #region AdProviderVideo

        public event Action<bool, M_VideoProvider, string> OnVideoFinished = (a, b, c) => { };
        public event Action<bool, M_VideoProvider, string> OnVideoLoadComplete = (a, b, c) => { };
        public bool IsVideoReady
        {
            get
            {
                // Checks the default video scene id, not a placement chosen by the caller.
                return isVideoReady(defaultAdSceneIdVideo);
            }
        }

        public AdSDKEnum SDKenum
        {
            get { return AdSDKEnum.YoMobAdSDKInfo; }
        }

        public M_VideoProvider VideoProvider
        {
            get { return M_VideoProvider.YoMob; }
        }

        public void Init()
        {
            // The flag makes later calls return at once. It is set last, so an Init that throws is
            // run again on the next call.
            if(mIsInited)
            {
                return ;
            }
            Debug.Log("init yomob");
            // If GetSDKInfo gives null or another type, the as cast yields null and the next line
            // throws NullReferenceException.
            mSDKinfo = SingletonMonoBehaviourClass<AdManager>.instance.GetSDKInfo(AdSDKEnum.YoMobAdSDKInfo) as YoMobAdSDKInfo;
            defaultAdSceneIdVideo = mSDKinfo.defaultAdSceneIdVideo_android;
            defaultAdSceneIdInterstitial = mSDKinfo.defaultAdSceneIdInterstitial_android;
            mIsInited = true;
        }

        /// <summary>
        /// Determines whether this instance is video ready.
        /// </summary>
        /// <returns><c>true</c> if this instance is video ready; otherwise, <c>false</c>.</returns>
        /// <param name="placement">Placement.</param>
        public bool isVideoReady(string placement = null)
        {
            return false;
        }
        /// <summary>
        /// Loads the video.
        /// </summary>
        /// <param name="placement">Placement.</param>
        public void LoadVideo(string placement = null)
        {
            AdManager.Log("[YoMob] load video");
            // With isVideoReady returning false this branch is not taken. If it were, the loaded
            // callback would raise OnVideoLoadComplete(true) at once.
            if(isVideoReady(placement))
            {
                AdManager.Log("[YoMob]video is ready skip load");
                onVideoAdLoadedCallback("[YoMob]eventfromload");
            }
            
        }

        public void ShowVideo(string placement = null) {
            var pl = getPlacement(placement);
            AdManager.Log("[YoMob] show video ad:" + pl);
        }

        #endregion

        /// <summary>
        /// A non-empty placement wins; otherwise isvideo picks a default. getPlacement("x") gives
        /// "x", getPlacement(null) gives the video scene id, and getPlacement("", false) gives the
        /// interstitial scene id.
        /// </summary>
        private string getPlacement(string placement,bool isvideo = true) {
            if (!string.IsNullOrEmpty(placement)) {
                return placement;
            }
            if (!isvideo) {
                return defaultAdSceneIdInterstitial;
            }
            return defaultAdSceneIdVideo;
        }

		#endregion
	}
}
