/*
 * Tracks the load state of one ad provider for one ad kind and retries loading on a timer. After
 * Init, repeated calls to Update drive the cycle. An Undefined loader starts a load, an InProgress
 * load turns Failed after a timeout, and a Failed one is loaded again after a pause. The
 * provider's result arrives through OnLoadComplete, which sets Loaded or Failed and raises
 * onLoadCompleteHandler. FinishShow puts the loader back to Undefined, so the next Update loads a
 * new ad.
 */
using System;
using System.Reflection;
using UnityEngine;

using PELTARO;

namespace PELTARO
{
    public class AdLoader<TENUM, T> where TENUM : struct ,IComparable  where T : class,AdProviderBase {

        /// <summary>
        /// Starts with an empty handler, so raising it in OnLoadComplete needs no null check even
        /// when nothing has subscribed.
        /// </summary>
        public event Action<bool, TENUM> onLoadCompleteHandler = (a, b) => { };

        /// <summary>
        /// Both times are in seconds, since they are compared with differences of Time.time. A load
        /// started at t=100 with no reply turns Failed once Time.time passes 160, and is retried
        /// once it passes 170.
        /// </summary>
        private const int LOAD_TIMEOUT = 60;
        private const int LOAD_RETRY_INTERVAL = 10;
        /// <summary>
        /// Once more than this many failures have been counted (six or more), the next Update on a
        /// Failed loader logs, resets the count to zero and skips that retry.
        /// </summary>
        private const int LOAD_MAXCOUNT = 5;

        public TENUM ProviderEnum { get; private set; }

        public T AdProvider { get; private set; }
        private M_AdLoadState mState = M_AdLoadState.Undefined;

        public M_AdLoadState State {
			get {
				return mState;
			}
			private set {
				mState = value;
			}
		}

        /// <summary>
        /// When false, Load and Update do nothing and IsReady returns false. OnLoadComplete still
        /// records the result but does not raise the event.
        /// </summary>
        public bool Enable = true;

        /// <summary>
        /// Time of the last Init, timeout or load result; Update waits LOAD_RETRY_INTERVAL from
        /// here before it retries a Failed load.
        /// </summary>
        private float mCompleteTime = 0;

        private float mStartLoadTime = 0;

        private int mLoadFailedCount = 0;

        public AdLoader(TENUM type, T provider) {
            
            this.ProviderEnum = type;
            this.AdProvider = provider;
        }

        public void Init()
        {
			State = M_AdLoadState.Undefined;
            AdProvider.Init();
            mCompleteTime = Time.time;
        }

        public void Load()
        {
            if (!Enable) {
                return;
            }
            
            // A loaded ad is kept until FinishShow clears the state, so repeated calls do not
            // replace it.
            if (State == M_AdLoadState.Loaded)
            {
                return;
            }

            // The boxed enum's type picks the load call, and AdProvider must implement the
            // matching interface or the cast throws. Any other enum type leaves State unchanged
            // and starts nothing.
            if (ProviderEnum is M_InterstitialProvider)
            {
                mStartLoadTime = Time.time;
                State = M_AdLoadState.InProgress;
                AdManager.Log("Load:" + ProviderEnum);
                ((AdProviderInterstitial)AdProvider).LoadInterstitial();
            }
            else if (ProviderEnum is M_VideoProvider)
            {
                mStartLoadTime = Time.time;
                State = M_AdLoadState.InProgress;
                AdManager.Log("Load:" + ProviderEnum);
                ((AdProviderVideo)AdProvider).LoadVideo();
            }
            else if (ProviderEnum is M_WallProvider)
            {
                mStartLoadTime = Time.time;
                State = M_AdLoadState.InProgress;
                AdManager.Log("Load:" + ProviderEnum);
                ((AdProviderWall)AdProvider).LoadWall();
            }
        }

        public bool IsReady()
        {
            if (!Enable) {
                return false;
            }
            return State == M_AdLoadState.Loaded;
        }
        
        public void Update()
        {
            if (!Enable) {
                return;
            }
            
            if (State == M_AdLoadState.Loaded) {
                return;
            }
            
            if (State == M_AdLoadState.InProgress)
            {
                if (Time.time - mStartLoadTime > LOAD_TIMEOUT) {
                    mCompleteTime = Time.time;
                    State = M_AdLoadState.Failed;
                    mLoadFailedCount++;
                }
                return;
            }

            if (State == M_AdLoadState.Failed)
            {
                if (mLoadFailedCount > LOAD_MAXCOUNT) {
                    AdManager.Log("[Load Failed Count Exceed]" +ProviderEnum.GetType().ToString()+ ProviderEnum.ToString());
                    mLoadFailedCount = 0;
                    return;
                }

                if (Time.time - mCompleteTime > LOAD_RETRY_INTERVAL)
                {
                    AdManager.Log("[Load Failed]" + ProviderEnum.GetType().ToString() + ProviderEnum.ToString());
                    Load();
                }
                return;
            }

            // Undefined, as set by Init or FinishShow, starts a load at once without waiting for
            // the retry interval.
            if (State == M_AdLoadState.Undefined)
            {
                Load();
            }
        }

        public void FinishShow()
        {
            State = M_AdLoadState.Undefined;
        }

        internal void OnLoadComplete(bool succeed, TENUM pe,string extra)
        {
            AdManager.Log(pe.ToString() + "-load complete:" + succeed);
            // Results tagged with another provider value are ignored and change nothing.
            if (!this.ProviderEnum.Equals(pe)) {
                return;
            }

            if (succeed) {
                State = M_AdLoadState.Loaded;
                // A success clears the failure count. A failure adds to it, the same as a timeout
                // in Update.
                mLoadFailedCount = 0;
            } else {
                State = M_AdLoadState.Failed;
                mLoadFailedCount++;
            }
            
            mCompleteTime = Time.time;
            
            if (!Enable)
                return;
            
            onLoadCompleteHandler(succeed, pe);
            
        }

        /// <summary>
        /// Finds the class "PELTARO.&lt;MapEnum name&gt;Provider" in T's assembly and creates it
        /// with its parameterless constructor. Returns null if that type is missing or does not
        /// implement T. Init runs only on an instance that was created.
        /// </summary>
        public static T GetProvider(TENUM ptype)
        {
            Assembly assembly = System.Reflection.Assembly.GetAssembly(typeof(T));
            T provider = null;
            Type providerType = assembly.GetType(string.Format("PELTARO.{0}Provider", AdSDKInfo.MapEnum(ptype.ToString())));
            if (providerType != null)
            {
                provider = Activator.CreateInstance(providerType) as T;
            }
            else {
                AdManager.Log("reflection null:" + ptype.ToString());
                return null;
            }
            if (provider != null) {
                provider.Init();
            } else {
                AdManager.Log("GetProvider Null:" + ptype.ToString());

            }
            return provider;
        }
    }

}
