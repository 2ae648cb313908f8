/*
 * Sends AppsFlyer init, account registration, session starts and transactions to the native side,
 * each tagged with its protocol name. InitSDK takes effect once. It checks that the configured
 * AppsFlyer info is active, sends init, reports success through the callback and only then sets
 * m_inited. Every forwarding method checks that flag. LogEvent and LogSpecialEvent pass the check
 * but send nothing.
 */
using System;
using System.Collections;

namespace PELTARO
{
    public class AppsFlyerAnalyticsProvider : SingletonClass<AppsFlyerAnalyticsProvider>, IAnalyticsSDKProvider
    {
        private const string PROTOCOL = "com.peltaro.appsflyer";
        private AppsFlyerGASDKInfo m_info;
        private string m_transEventToken;
        /// <summary>
        /// Set only after a successful init. An inactive config leaves it false, so a later InitSDK
        /// call checks the config again.
        /// </summary>
        private bool m_inited;

        private void Log(string msg)
        {
            AnalyticsManager.Log(msg);
        }

        public void InitSDK(Hashtable data, System.Action<GASDKEnum, bool, Hashtable> callback)
        {
            if (m_inited) return;

            var info = SingletonMonoBehaviourClass<AnalyticsManager>.instance.GetSDKInfo(GASDKEnum.AppsFlyerGASDKInfo) as AppsFlyerGASDKInfo;
            // For an inactive config it logs and returns without invoking the callback or marking
            // the provider initialized.
            if (!info.IsActive)
            {
                Log("[C#] AppsFlyer not active");
                return;
            }

            PELTAROAnalyticsManagerProtocol.Send_SDKInit(PROTOCOL);
            m_info = info;
            Log("AppsFlyer Init");

            // The callback gets the AppsFlyer enum value and true, with no extra data.
            if (callback != null) callback.Invoke(GASDKEnum.AppsFlyerGASDKInfo, true, null);
            m_inited = true;
        }

        public void LogEvent(string name, Hashtable data)
        {
            if (!m_inited) return;
        }

        public void LogException(string desc, bool isFatal, string exceptType, string stackTrace, Hashtable data)
        { }

        public void LogSpecialEvent(AnalyticsSpecialEvent eventType, Hashtable data)
        {
            if (!m_inited) return;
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
        {
            // Accounts registered before a successful InitSDK are dropped, not queued.
            if (!m_inited) return;

            PELTAROAnalyticsManagerProtocol.Send_RegisterAccount(PROTOCOL, userId);
        }

        public void StartSession(string userId)
        {
            // Session starts before init are likewise dropped. The userId is passed on unchanged.
            if (!m_inited) return;

            PELTAROAnalyticsManagerProtocol.Send_StartSession(PROTOCOL, userId);
        }

        public void EndSession(string userId)
        { }

        public void FlushEvent()
        { }
    }
}
