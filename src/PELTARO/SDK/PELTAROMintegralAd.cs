/*
 * Initialises the video-ad SDK once with the app id, API key and video ad unit from the supplied
 * info. Native callbacks are then turned into calls on the request proxy, the analytics reporter
 * and the shared AdManager. InitSDK must run before any callback arrives, because the callbacks
 * use the stored proxy, provider name and SDK info without null checks.
 */
using System.Collections;
using PELTARO.API;

namespace PELTARO.SDK
{
    public class PELTAROMintegralAd: PELTAROMintegralAdProtocol<PELTAROMintegralAd>, IAPIReceiver
    {
        bool m_inited = false;
        string m_providerName;
        AdRequestProxy m_proxy;
        MobvistaAdSDKInfo sdkinfo;

        public void InitSDK(MobvistaAdSDKInfo sdkinfo, string providerName, AdRequestProxy proxy)
        {
            // Repeat calls are ignored, so the first proxy, provider name and SDK info stay in
            // effect.
            if (m_inited)
                return;

            m_proxy = proxy;
            m_providerName = providerName;
            this.sdkinfo = sdkinfo;

            Hashtable extra = new Hashtable();
            extra.Add("AppId", sdkinfo.AppId);
            extra.Add("ApiKey", sdkinfo.ApiKey);
            extra.Add("AdUnitIdVideo", sdkinfo.AdUnitIdVideo);
            UnityEngine.Debug.Log("Mintegral initSDK");
            PELTAROAdManagerProtocol.Send_SDKInit(PROTOCOL, extra);
            // Set only after the init message has been sent.
            m_inited = true;
        }

        #region PELTAROAdSDKReceiver
        public override void Receive_OnVideoAdFinish(bool success, string placement)
        {
            AdManager.Log("Mintegral videoAdFinished:" + success);

            m_proxy.onPlayFinished();
            // The provider name and the video ad unit id are each passed twice.
            AdAnalysis.EventVideoResult(success, m_providerName, m_providerName, sdkinfo.AdUnitIdVideo, sdkinfo.AdUnitIdVideo);//上报ADT埋点
            AdManager.instance.OnVideoFinish(new AdFinishResult(success, m_providerName));
        }

        public override void Receive_OnVideoAdLoad(bool success, string placement)
        {
            // Only a successful load notifies AdManager. A failed load goes to the proxy alone.
            if(success){
            m_proxy.onReqSuccess();
			AdManager.instance.OnVideoLoaded();
            }
            else{
				m_proxy.onReqFailure();
            }
        }

        public override void Receive_OnVideoAdShow(string placement)
        {
            m_proxy.onPlayStart();
            AdManager.instance.OnVideoShowing(m_providerName);
        }
        #endregion
    }
}
