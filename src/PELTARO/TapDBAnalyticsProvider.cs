/*
 * Forwards analytics calls through PELTAROAnalyticsManagerProtocol under the "com.peltaro.tapdb"
 * protocol key. InitSDK sends the init message once, and only when the TapDBGASDKInfo config is
 * active, then sets m_inited. Exceptions, transactions and super properties are forwarded only
 * after that. StartSession is forwarded without checking m_inited.
 */
using System;
using System.Collections;
using PELTARO;

namespace PELTARO
{
    public class TapDBAnalyticsProvider : SingletonClass<TapDBAnalyticsProvider>, IAnalyticsSDKProvider 
    {
        const string PROTOCOL = "com.peltaro.tapdb";
        TapDBGASDKInfo m_info;
        /// <summary>
        /// Set only by a successful InitSDK; the forwarding methods return early while it is false.
        /// </summary>
        bool m_inited = false;

        public void InitSDK(Hashtable args, Action<GASDKEnum, bool, Hashtable> callback)
        {
            // A repeat call after success returns without invoking the callback.
            if(m_inited)
                return;

            var info = SingletonMonoBehaviourClass<AnalyticsManager>.instance.GetSDKInfo(GASDKEnum.TapDBGASDKInfo) as TapDBGASDKInfo;
            // When the config is inactive, the callback is not invoked and m_inited stays false,
            // so a later InitSDK checks the config again.
            if(!info.IsActive)
            {
                Log("TapDB not active");
                return;
            }
            PELTAROAnalyticsManagerProtocol.Send_SDKInit(PROTOCOL,null,ProtocolCategory.GA);
            m_info = info;
            
            Log("TapDBConfigure.Init");
            // m_inited is set only after the callback returns, so gated calls made on this
            // provider from inside the callback are ignored.
            callback?.Invoke(GASDKEnum.TapDBGASDKInfo, true, null);
            m_inited = true;
        }

        public void LogEvent(string name, Hashtable data) 
        {
            if(!m_inited)
                return;
        }

        public void LogException(string desc, bool isFatal, string exceptType, string stackTrace, Hashtable data) 
        {
            if(!m_inited)
                return;
            
            PELTAROAnalyticsManagerProtocol.Send_LogException(PROTOCOL, desc, isFatal, exceptType, stackTrace, data);
        }

        public void LogSpecialEvent(AnalyticsSpecialEvent eventType, Hashtable data) 
        {
            
        }

        public void LogTransaction(string itemName, string transId, string sku, double price, string currencyCode, Hashtable data) 
        {
            if(!m_inited)
                return;

            // Every argument, data included, is passed through unchanged.
            PELTAROAnalyticsManagerProtocol.Send_LogTransection(PROTOCOL, itemName, transId, sku, price, currencyCode, data);
        }

        public void LogUserData(int age, string gender, string userId, string version)
        {
            
        }

        public void RegistSuperProperty(Hashtable data)
        {
            if(!m_inited)
                return;
            
            Log("TapDB reg superProperty");
            PELTAROAnalyticsManagerProtocol.Send_RegistSuperProperty(PROTOCOL, data);
        }
        
        public void RegisterAccount(string userId)
        {
            
        }

        public void StartSession(string userId)
        {
            // Not gated by m_inited, so this message is sent even before InitSDK or when the SDK
            // is inactive.
            PELTAROAnalyticsManagerProtocol.Send_StartSession(PROTOCOL,userId);
        }

        public void EndSession(string userId)
        {
            
        }
        
        public void UnregisterSuperProperty(string[] keys)
        {

        }

        private static void Log(string msg)
        {
            AnalyticsManager.Log("TapDB: " + msg);
        }

        public void FlushEvent()
        {
        }
    }
}
