/*
 * Keeps the GoogleGASDKInfo config and the channel name when InitSDK runs, then reports
 * GoogleGASDKInfo to the callback with a false flag. The other interface members take no action.
 */
using System;
using System.Collections;
using UnityEngine;

namespace PELTARO
{
    public class GoogleAnalyticsProvider : SingletonClass<GoogleAnalyticsProvider>, IAnalyticsSDKProvider 
    {
        /// <summary>
        /// Set by InitSDK.
        /// </summary>
        GoogleGASDKInfo m_info;
        string m_channelName;
        GameObject GoogleGAObj;
        float m_lastSessionTiming = -1;

        public void InitSDK(Hashtable data, Action<GASDKEnum, bool, Hashtable> callback)
        {
            // If the stored config is another type, the as cast yields null and m_info is stored
            // as null.
            var info = SingletonMonoBehaviourClass<AnalyticsManager>.instance.GetSDKInfo(GASDKEnum.GoogleGASDKInfo) as GoogleGASDKInfo;
            m_channelName = ServiceHelper.GetChannelName();
            m_info = info;

            // The flag is false whatever the config's IsActive value is.
            callback?.Invoke(GASDKEnum.GoogleGASDKInfo, false, null);
        }

        public void LogEvent(string name, Hashtable data)
        {
        }
        
        public void LogException(string desc, bool isFatal, string exceptType, string stackTrace, Hashtable data)
        {
        }

        public void LogSpecialEvent(AnalyticsSpecialEvent eventType, Hashtable data)
        {
        }

        public void LogTransaction(string itemName, string transId, string sku, double price, string currencyCode, Hashtable data)
        {
        }

        public void LogUserData(int age, string gender, string userId, string version)
        {
        }

        public void RegistSuperProperty(Hashtable data)
        {
        }

        public void RegisterAccount(string userId)
        {
        }

        public void StartSession(string userId)
        {
        }

        public void UnregisterSuperProperty(string[] keys)
        {
        }

        public void EndSession(string userId)
        {
        }
        
        public void CopyGooglyGAConfig(GASDKInfo info)
        {

        }
        
        /// <summary>
        /// Adds the "GoogleGA: " prefix before passing the message to AnalyticsManager.Log.
        /// </summary>
        private static void Log(string msg)
        {
            AnalyticsManager.Log("GoogleGA: " + msg);
        }

        public void FlushEvent()
        {
        }
    }
}
