/*
 * Shows network state on a developer-tool page: the current server endpoints, the DNS location
 * result and the reachability status. Init subscribes to location and reachability events from the
 * NetworkManager singleton and seeds reachability from its current status. The DNS check button
 * writes its answer into the same m_dnsResult field that the location event updates.
 */
using PELTARO.DevTool;
using UnityEngine;

namespace PELTARO.Samples
{
    [PELTARO.DevTool.DevTooUI("网络状态", "networkmgr")]
    public class DevSampleNetworkMgr : DevToolUIPage
    {
        /// <summary>
        /// Both start as "None" until an event, the DNS check or Init supplies a value.
        /// </summary>
        private string m_dnsResult = "None";
        private string m_networkReach = "None";

        protected override void Init()
        {
            SingletonMonoBehaviourClass<NetworkManager>.instance.evtNetworkLocationChanged += (DnsLocationDetector.ResultEnum loc) =>
            {
                string location = loc.ToString();
                // Only a changed value updates the field and sets IsDirty; a repeated location is
                // ignored.
                if (m_dnsResult != location)
                {
                    m_dnsResult = location;
                    IsDirty = true;
                }
            };
            SingletonMonoBehaviourClass<NetworkManager>.instance.evtNetworkReachabilityChanged += (PELTARONetworkStatus reach) =>
            {
                string reachability = reach.ToString();
                if (m_networkReach != reachability)
                {
                    m_networkReach = reachability;
                    IsDirty = true;
                }
            };
            // Read after subscribing, so the label has a value before the first reachability event
            // arrives.
            m_networkReach = SingletonMonoBehaviourClass<NetworkManager>.instance.getNetworkStatus().ToString();
        }

        public override void OnGUI()
        {
            Text("网络状态", "h3");
            Divider();
            PELTAROServerConfig config = PELTAROServerConfig.currentConfig;
            // Each endpoint is shown in an Input with no change handler, and the current config is
            // read again on every draw.
            Input("Account[CN]", config.ACCOUNT_SERVER_CHINA);
            Input("Account[G]", config.ACCOUNT_SERVER_GLOBAL);
            Input("IAP[CN]", config.IAP_SERVER_CHINA);
            Input("IAP[G]", config.IAP_SERVER_GLOBAL);
            Input("Portal[CN]", config.PORTAL_SERVER_CHINA);
            Input("Portal[G]", config.PORTAL_SERVER_GLOBAL);
            Input("Save[CN]", config.GAMESAVE_SERVER_CHINA);
            Input("Save[G]", config.GAMESAVE_SERVER_GLOBAL);
            Input("Redeem[CN]", config.REDEEM_SERVER_CHINA);
            Input("Redeem[G]", config.REDEEM_SERVER_GLOBAL);
            Input("AdSVC[CN]", config.ADSERVICE_SERVER_CHINA);
            Input("AdSVC[G]", config.ADSERVICE_SERVER_GLOBAL);
            Input("Ref[CN]", config.REFERRAL_SERVER_CHINA);
            Input("Ref[G]", config.REFERRAL_SERVER_GLOBAL);
            Divider();
            Button("DNS检测", UIButtonTheme.primary, () =>
            {
                SingletonMonoBehaviourClass<DnsChecker>.instance.MakeCheck((DnsLocationDetector.ResultEnum res) =>
                {
                    m_dnsResult = res.ToString();
                    IsDirty = true;
                });
            });
            Text("DNS结果: " + m_dnsResult, "p");
            Divider();
            Text("网络访问状态结果: " + m_networkReach, "p");
            Divider();
        }
    }
}
