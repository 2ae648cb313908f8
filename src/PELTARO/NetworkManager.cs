using System;
using UnityEngine;

namespace PELTARO
{
    /// <summary>Finds whether the network sits in China or elsewhere (the maker's DNS probe).</summary>
    public class DnsLocationDetector
    {
        public enum ResultEnum
        {
            China,
            Global,
            Faild,
        }
    }

    /// <summary>
    /// Region check. The maker's probe host is not in the source, so the check ends Global (the
    /// stand-in servers are not in China) unless PELTARO_REGION says China.
    /// </summary>
    public class DnsChecker : SingletonMonoBehaviourClass<DnsChecker>
    {
        public DnsLocationDetector.ResultEnum result { get; private set; } = DnsLocationDetector.ResultEnum.Global;

        public void Init()
        {
        }

        public void MakeCheck(Action<DnsLocationDetector.ResultEnum> callback)
        {
            result = Environment.GetEnvironmentVariable("PELTARO_REGION") == "China"
                ? DnsLocationDetector.ResultEnum.China : DnsLocationDetector.ResultEnum.Global;
            SingletonMonoBehaviourClass<NetworkManager>.instance.SetLocation(result);
            callback?.Invoke(result);
        }
    }

    public class NetworkManager : SingletonMonoBehaviourClass<NetworkManager>
    {
        public event Action<PELTARONetworkStatus> evtNetworkReachabilityChanged;
        public event Action<DnsLocationDetector.ResultEnum> evtNetworkLocationChanged;

        public DnsLocationDetector.ResultEnum LastDNSLocation { get; private set; } = DnsLocationDetector.ResultEnum.Global;

        PELTARONetworkStatus m_lastStatus;

        public PELTARONetworkStatus getNetworkStatus()
        {
            switch (Application.internetReachability)
            {
                case NetworkReachability.ReachableViaLocalAreaNetwork: return PELTARONetworkStatus.LocalAreaNetwork;
                case NetworkReachability.ReachableViaCarrierDataNetwork: return PELTARONetworkStatus.CarrierNetwork;
                default: return PELTARONetworkStatus.NotReachable;
            }
        }

        void Update()
        {
            var status = getNetworkStatus();
            if (status != m_lastStatus)
            {
                m_lastStatus = status;
                evtNetworkReachabilityChanged?.Invoke(status);
            }
        }

        internal void SetLocation(DnsLocationDetector.ResultEnum location)
        {
            if (location == DnsLocationDetector.ResultEnum.Faild || location == LastDNSLocation) return;
            LastDNSLocation = location;
            evtNetworkLocationChanged?.Invoke(location);
        }
    }

    /// <summary>
    /// Leaving the game: listeners of QuitingEvent run (an SDK may show its own exit dialog and
    /// confirm through SDKConfirmQuitGame), then the quit action.
    /// </summary>
    public class QuitingGame : SingletonMonoBehaviourClass<QuitingGame>
    {
        public event Action QuitingEvent;
        Action m_quitAction;

        public void Quit(Action quitAction)
        {
            m_quitAction = quitAction;
            if (QuitingEvent != null) QuitingEvent();
            else SDKConfirmQuitGame();
        }

        public void SDKConfirmQuitGame()
        {
            var action = m_quitAction;
            m_quitAction = null;
            action?.Invoke();
        }
    }
}
