using System;
using System.Collections;

namespace PELTARO
{
    /// <summary>
    /// Forwards CMTrack init, plain and special events, transactions and session starts to the
    /// native side under its protocol name. InitSDK acts once, and only for an active
    /// configuration. It sends init, keeps the info, calls back with success and then sets
    /// m_inited. Each forwarding method returns early until that flag is set, so calls made before
    /// init are lost.
    /// </summary>
    public class CMTrackAnalyticsProvider : SingletonClass<CMTrackAnalyticsProvider>, IAnalyticsSDKProvider
    {
        private const string PROTOCOL = "com.peltaro.cmtrack";
        private CMTrackGASDKInfo m_info;
        private string m_transEventToken;
        /// <summary>
        /// False until an active config has been initialized. An inactive one keeps it false, so
        /// InitSDK can run its checks again.
        /// </summary>
        private bool m_inited;

        private void Log(string msg)
        {
            AnalyticsManager.Log(msg);
        }

        public void InitSDK(Hashtable data, System.Action<GASDKEnum, bool, Hashtable> callback)
        {
            if (m_inited) return;

            var info = SingletonMonoBehaviourClass<AnalyticsManager>.instance.GetSDKInfo(GASDKEnum.CMTrackGASDKInfo) as CMTrackGASDKInfo;
            // For an inactive config it logs and returns with no callback, leaving the provider
            // uninitialized.
            if (!info.IsActive)
            {
                Log("[C#] CMTrack not active");
                return;
            }

            PELTAROAnalyticsManagerProtocol.Send_SDKInit(PROTOCOL);
            m_info = info;
            Log("CMTrack Init");

            if (callback != null) callback.Invoke(GASDKEnum.CMTrackGASDKInfo, true, null);
            m_inited = true;
        }

        public void LogEvent(string name, Hashtable data)
        {
            if (!m_inited) return;
            // The event name and Hashtable go through unchanged, with no conversion of values
            // here.
            PELTAROAnalyticsManagerProtocol.Send_LogEvent(PROTOCOL, name, data);
        }

        public void LogException(string desc, bool isFatal, string exceptType, string stackTrace, Hashtable data)
        { }

        public void LogSpecialEvent(AnalyticsSpecialEvent eventType, Hashtable data)
        {
            if (!m_inited) return;
            // Special events are sent with their original data table.
            PELTAROAnalyticsManagerProtocol.Send_LogSpecialEvent(PROTOCOL, eventType, data);
        }

        public void LogTransaction(string itemName, string transId, string sku, double price, string currencyCode, Hashtable data)
        {
            if (!m_inited) return;
            // The event token goes in the item-name slot when set; m_transEventToken is never
            // assigned here, so the given item name is sent instead.
            PELTAROAnalyticsManagerProtocol.Send_LogTransection(PROTOCOL, m_transEventToken ?? itemName, transId, sku, price, currencyCode, data);
        }

        public void LogUserData(int age, string gender, string userId, string version)
        { }

        public void RegistSuperProperty(Hashtable data)
        { }

        public void UnregisterSuperProperty(string[] keys)
        { }

        public void RegisterAccount(string userId)
        { }

        public void StartSession(string userId)
        {
            if (!m_inited) return;

            // Session starts before init are dropped. The userId is passed on as given.
            PELTAROAnalyticsManagerProtocol.Send_StartSession(PROTOCOL, userId);
        }

        public void EndSession(string userId)
        { }

        public void FlushEvent()
        { }
    }
}
