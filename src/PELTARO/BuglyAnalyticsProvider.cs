/*
 * Bugly adapter whose only forwarded call is StartSession; the other logging methods are empty.
 * InitSDK acts once, and only when the configured Bugly info is active. It sends the init message,
 * keeps the info, reports success through the callback and then sets m_inited, which StartSession
 * checks before sending.
 */
using System;
using System.Collections;

namespace PELTARO
{
    public class BuglyAnalyticsProvider : SingletonClass<BuglyAnalyticsProvider>, IAnalyticsSDKProvider
    {
        private const string PROTOCOL = "com.peltaro.bugly";
        private BuglyGASDKInfo m_info;
        /// <summary>
        /// Stays false while the config is inactive, so InitSDK can be tried again later.
        /// </summary>
        private bool m_inited;

        private void Log(string msg)
        {
            AnalyticsManager.Log(msg);
        }

        public void InitSDK(Hashtable data, System.Action<GASDKEnum, bool, Hashtable> callback)
        {
            if (m_inited) return;

            var info = SingletonMonoBehaviourClass<AnalyticsManager>.instance.GetSDKInfo(GASDKEnum.BuglyGASDKInfo) as BuglyGASDKInfo;
            // An inactive config returns before the callback, so the caller gets no report for
            // Bugly.
            if (!info.IsActive)
            {
                Log("[C#] Bugly not active");
                return;
            }

            PELTAROAnalyticsManagerProtocol.Send_SDKInit(PROTOCOL);
            m_info = info;
            Log("Bugly Init");

            // The callback runs before m_inited is set.
            if (callback != null) callback.Invoke(GASDKEnum.BuglyGASDKInfo, true, null);
            m_inited = true;
        }

        public void LogEvent(string name, Hashtable data)
        { }

        public void LogException(string desc, bool isFatal, string exceptType, string stackTrace, Hashtable data)
        { }

        public void LogSpecialEvent(AnalyticsSpecialEvent eventType, Hashtable data)
        { }

        public void LogTransaction(string itemName, string transId, string sku, double price, string currencyCode, Hashtable data)
        { }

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
            // Sessions started before InitSDK succeeds are dropped, not queued.
            if (!m_inited) return;

            PELTAROAnalyticsManagerProtocol.Send_StartSession(PROTOCOL, userId);
        }

        public void EndSession(string userId)
        { }

        public void FlushEvent()
        { }
    }
}
