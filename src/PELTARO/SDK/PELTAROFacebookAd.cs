/*
 * Drives one video-ad placement through the ad-manager protocol. Init registers the placement and
 * unlocks the other calls, LoadVideoAd requests a video, IsVideoAdReady polls readiness and
 * ShowVideoAd plays it. Native results come back through the Receive_ overrides and go to the
 * Event delegates with only the success flag. Until Init has run, loading is skipped, readiness
 * reports false and showing reports an immediate failed finish.
 */
using System;
using PELTARO.API;

namespace PELTARO.SDK
{
    [APIProtocol("com.peltaro.facebookad")]
    public class PELTAROFacebookAd : PELTAROFacebookAdProtocol<PELTAROFacebookAd>, IAPIReceiver
    {
        /// <summary>
        /// Set by Init and never cleared afterwards. It gates every outgoing request in this class.
        /// </summary>
        private bool m_inited = false;

        public Action<bool> EventOnVideoLoad;
        public Action<bool> EventOnVideoFinish;
        public Action EventOnVideoShowing;

        public void Init(string placementId)
        {
            AdManager.Log("fbad init, placementId = " + placementId);

            // The placement id is wrapped in a one-element array, so each Init call registers
            // exactly that one placement.
            PELTAROAdManagerProtocol.Send_InitPlacements(PROTOCOL, new string[] { placementId });
            m_inited = true;
        }

        public void LoadVideoAd()
        {
            AdManager.Log("fbad LoadVideoAd(), m_inited = " + m_inited);

            if (!m_inited)
                return;
            PELTAROAdManagerProtocol.Send_LoadVideoAd(PROTOCOL, "");
        }

        public bool IsVideoAdReady()
        {
            if (!m_inited)
                return false;
            APIMessage message = PELTAROAdManagerProtocol.Send_IsVideoAdReady(PROTOCOL, "");

            if (message == null)
                return false;
            // A missing reply is treated as not ready. Otherwise the reply's "ready" property is
            // returned.
            return message.getProperty<bool>("ready");
        }

        public void ShowVideoAd()
        {
            if (!m_inited)
            {
                // Reports a failed finish locally, so listeners waiting on EventOnVideoFinish
                // still get a result when no request can be sent.
                Receive_OnVideoAdFinish(false, null);
                return;
            }
            PELTAROAdManagerProtocol.Send_ShowVideoAd(PROTOCOL, "");
        }

        public override void Receive_OnVideoAdFinish(bool success, string placement)
        {
            AdManager.Log("fbad finish: " + success);

            if (EventOnVideoFinish != null)
                EventOnVideoFinish(success);
        }

        public override void Receive_OnVideoAdShow(string placement)
        {
            AdManager.Log("fbad showing");

            if (EventOnVideoShowing != null)
                EventOnVideoShowing();
        }

        public override void Receive_OnVideoAdLoad(bool success, string placement)
        {
            AdManager.Log("fbad loaded: " + success);

            if (EventOnVideoLoad != null)
                EventOnVideoLoad(success);
        }
    }
}
