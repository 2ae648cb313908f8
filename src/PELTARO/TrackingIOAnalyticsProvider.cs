/*
 * Forwards analytics calls for TrackingIOGASDKInfo through PELTAROAnalyticsManagerProtocol under
 * "com.peltaro.trackingio". InitSDK first runs CurrencyTool.Init. When the config is active, it
 * then sends the init message, stores the config, reports true and sets m_inited. Special events,
 * transactions, account registration and session start are forwarded only after that; the other
 * members send nothing.
 */
using System;
using System.Collections;
using PELTARO;
using PELTARO.Service;

namespace PELTARO
{
    public class TrackingIOAnalyticsProvider : SingletonClass<TrackingIOAnalyticsProvider>, IAnalyticsSDKProvider 
    {
        const string PROTOCOL = "com.peltaro.trackingio";
        TrackingIOGASDKInfo m_info;
        string m_transEventToken;
        bool m_inited = false;

        /// <summary>
        /// Adds no prefix, unlike the Log helpers in the other providers.
        /// </summary>
        void Log(string msg)
        {
            AnalyticsManager.Log(msg);
        }

        public void InitSDK(Hashtable data, Action<GASDKEnum, bool, Hashtable> callback)
        {
            if(m_inited)
                return;
            
            // Runs on every call until init succeeds, including calls made while the config is
            // inactive.
            CurrencyTool.Init();
            
            var info = SingletonMonoBehaviourClass<AnalyticsManager>.instance.GetSDKInfo(GASDKEnum.TrackingIOGASDKInfo) as TrackingIOGASDKInfo;
            // When inactive, the callback is not invoked and m_inited stays false, so the next
            // call checks the config again.
            if(!info.IsActive)
            {
                Log("[C#] TrackingIO not active");
                return;
            }
            PELTAROAnalyticsManagerProtocol.Send_SDKInit(PROTOCOL,null,ProtocolCategory.GA);
            m_info = info;
            Log("TrackingIO Init");
            callback?.Invoke(GASDKEnum.TrackingIOGASDKInfo, true, null);
            // Set after the callback, so gated calls made from inside the callback are still
            // ignored.
            m_inited = true;
        }

        public void LogEvent(string name, Hashtable data) 
        {
            if(!m_inited)
                return;
        }

        public void LogException(string desc, bool isFatal, string exceptType, string stackTrace, Hashtable data) 
        {
        }

        public void LogSpecialEvent(AnalyticsSpecialEvent eventType, Hashtable data) 
        {
            if(!m_inited)
                return;

            // eventType and data pass through as given; nothing here filters by event type.
            PELTAROAnalyticsManagerProtocol.Send_LogSpecialEvent(PROTOCOL,eventType,data);
        }

        public void LogTransaction(string itemName, string transId, string sku, double price, string currencyCode, Hashtable data) 
        {
            if(!m_inited)
                return;

            // The event token goes in the item-name slot when set; m_transEventToken is never
            // assigned here, so the given item name is sent instead.
            PELTAROAnalyticsManagerProtocol.Send_LogTransection(PROTOCOL, m_transEventToken ?? itemName, transId, sku, price, currencyCode, data);
        }

        public void LogUserData(int age, string gender, string userId, string version)
        {
        }

        public void RegistSuperProperty(Hashtable data)
        {
        }

        public void UnregisterSuperProperty(string[] keys)
        {
        }

        public void RegisterAccount(string userId)
        {   
            if(!m_inited)
                return;
            
            // userId is passed as given, with no empty-string check.
            PELTAROAnalyticsManagerProtocol.Send_RegisterAccount(PROTOCOL,userId);
        }

        public void StartSession(string userId)
        {
            if(!m_inited)
                return;

            PELTAROAnalyticsManagerProtocol.Send_StartSession(PROTOCOL,userId);
        }

        public void EndSession(string userId)
        {
        }

        public void FlushEvent()
        {
        }
    }
}
