/*
 * Baidu rewarded-video adapter built on the same AdProvider pattern. It is a lazily created
 * singleton whose Init builds an AdRequestProxy and emits a first request, and its callbacks log
 * and forward finish and show events to AdManager. Its IAdProviderVideo methods are implemented
 * explicitly and report that no video is ready.
 */
using UnityEngine;

namespace PELTARO
{
    public class BaiduAdProvider:AdProvider,IAdProviderVideo
    {
        static private BaiduAdProvider m_Inst;
        AdRequestProxy m_reqproxy;
        bool m_inited = false;
        public static BaiduAdProvider Inst
        {
            get
            {
                if (m_Inst == null)
                {
                    m_Inst = new BaiduAdProvider();
                }
                return m_Inst;
            }
        }

        public override string ProviderName
        {
            get
            {
                return "Baidu";
            }
        }

        public override string SDKInfoName
        {
            get { return "BaiduAdSDKInfo"; }
        }

        public override void Init()
        {
            // Init runs once; m_inited is set only after the first request has been emitted.
            if (m_inited)
            {
                return;
            }
            m_reqproxy = new AdRequestProxy("BaiduAD", rewardReqFunc,
                new AdRequestProxy.ProxyInitParams(5, 20, 30, 300));
            SingletonMonoBehaviourClass<AdManager>.instance.GetSDKInfo(AdSDKEnum.BaiduAdSDKInfo);
            m_reqproxy.emitRequest();
            m_inited = true;
        }

        void rewardReqFunc()
        {
        }

        void onRewardVideoFinish(bool suc)
        {
            if (suc)
            {
                AdManager.Log("BaiduAD finish success");
            }
            else
            {
                AdManager.Log("BaiduAD finish failed");
            }
            // The success flag is passed through unchanged as the finish result.
            SingletonMonoBehaviourClass<AdManager>.instance.OnVideoFinish(new AdFinishResult(suc,ProviderName));
        }

        void onReawrdVideoShow()
        {
            SingletonMonoBehaviourClass<AdManager>.instance.OnVideoShowing(ProviderName);
        }

        void onRewardVideoLoaded(bool suc)
        {
            // Only logs; neither the proxy nor AdManager is told about the load.
            AdManager.Log("BaiduAD load :"+suc);
        }

        #region IAdProviderVideo implementation
        /// <summary>
        /// Explicit implementation, so this is reachable only through an IAdProviderVideo
        /// reference.
        /// </summary>
        bool IAdProviderVideo.IsVideoReady (string placement)
        {
            return false;
        }

        AdSDKEnum IAdProviderVideo.ShowVideo (string placement)
        {
            return AdSDKEnum.BaiduAdSDKInfo;
        }
        #endregion
    }
}
