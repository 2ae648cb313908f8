/*
 * Simulates a video ad inside Unity with no external SDK. Init creates one persistent GameObject
 * carrying a DummyADRunner, which runs delayed callbacks through coroutines and paints a
 * full-screen white overlay while its ShowVideo flag is on. IsVideoReady always returns true, and
 * sends OnVideoLoaded the first time it is called after each finished show. ShowVideo schedules
 * two callbacks: at 0.2 s the overlay appears and AdManager gets OnVideoShowing; at 3 s the
 * overlay goes, AdManager gets a successful finish and the ready flag is cleared. Init must run
 * before ShowVideo, because m_adrunner is created only there.
 */
using UnityEngine;
using System;
using System.Collections;

namespace PELTARO
{
    public class DummyAdProvider : AdProvider,IAdProviderVideo
    {
        static DummyAdProvider mInst;

        bool mInited = false;
        private bool m_isReady = false;

        /// <summary>
        /// Static, so one runner object is shared by the process; the null check in Init prevents a
        /// second one.
        /// </summary>
        private static GameObject m_dummyobj;
        private static DummyADRunner m_adrunner;

        public override string SDKInfoName
        {
            get
            {
                return "DummyAdSDKInfo";
            }
        }

        public static DummyAdProvider Inst
        {
            get
            {
                if (mInst == null)
                {
                    mInst = new DummyAdProvider();
                }
                return mInst;
            }
        }

        public override string ProviderName
        {
            get { return "Dummy"; }
        }


        private class DummyADRunner : MonoBehaviour
        {
            public DummyADRunner()
            {
                this.ShowVideo = false;
            }

            /// <summary>
            /// Each delay counts from its own call, not from the previous one: calls with 0.2 and
            /// 3.0 fire at 0.2 s and 3 s after ShowVideo.
            /// </summary>
            public void Call(System.Action method, float time = 5f)
            {
                StartCoroutine(this.DelayCall(method, time));
            }

            IEnumerator DelayCall(System.Action method, float time = 5f)
            {
                // WaitForSeconds runs on scaled game time, so with Time.timeScale at 0 the
                // callback waits.
                yield return new WaitForSeconds(time);
                method.Invoke();
            }

            public bool ShowVideo { get; set; }

            public void OnGUI()
            {
                if (this.ShowVideo)
                {
                    // The white texture is stretched over the whole screen; the colour is switched
                    // to black only afterwards, so the label is drawn in black on white.
                    GUI.depth = 0;

                    GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), Texture2D.whiteTexture, ScaleMode.StretchToFill, false);

                    GUI.color = Color.black;
                    GUILayout.Label("Show Dummy AD");
                }
            }

        }

        public override void Init()
        {
            if (mInited)
            {
                return;
            }


            Debug.Log("init dummy");

            if (m_dummyobj == null)
            {
                m_dummyobj = new GameObject("DummyADRunner");
                // DontDestroyOnLoad keeps the runner, and with it any pending coroutine, alive
                // across scene loads.
                GameObject.DontDestroyOnLoad(m_dummyobj);
                m_adrunner = m_dummyobj.AddComponent<DummyADRunner>();
            }

            mInited = true;
        }


        public bool IsVideoReady(string placement)
        {
            // OnVideoLoaded fires only on the change to ready, so repeated polls do not repeat it
            // until a finished show clears the flag.
            if (!this.m_isReady)
            {
                SingletonMonoBehaviourClass<AdManager>.instance.OnVideoLoaded();
                this.m_isReady = true;
            }
            return true;
        }

        public AdSDKEnum ShowVideo(string placement)
        {
            m_adrunner.Call(() =>
            {
                m_adrunner.ShowVideo = true;
                SingletonMonoBehaviourClass<AdManager>.instance.OnVideoShowing(ProviderName);
            }, 0.2f);

            // Fires about 2.8 s after the overlay appeared; clearing m_isReady makes the next
            // IsVideoReady call announce a load again.
            m_adrunner.Call(() =>
            {
                m_adrunner.ShowVideo = false;
                SingletonMonoBehaviourClass<AdManager>.instance.OnVideoFinish(new AdFinishResult(true, ProviderName));
                this.m_isReady = false;
            }, 3.0f);

            return AdSDKEnum.DummyAdSDKInfo;
        }

    }
}
