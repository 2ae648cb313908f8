/*
 * Implements IAnalyticsSDKProvider for TDM with empty members. InitSDK returns without calling its
 * callback, and every other call returns at once.
 */
using System;
using System.Collections;
using PELTARO;

namespace PELTARO
{
    public class TDMAnalyticsProvider : SingletonClass<TDMAnalyticsProvider>, IAnalyticsSDKProvider 
    {
        public void InitSDK(Hashtable data, Action<GASDKEnum, bool, Hashtable> callback)
        {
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

        public void EndSession(string userId)
        {

        }
        
        public void UnregisterSuperProperty(string[] keys)
        {
        }

        /// <summary>
        /// Adds the "TDM: " prefix before passing the message to AnalyticsManager.Log.
        /// </summary>
        private static void Log(string msg)
        {
            AnalyticsManager.Log("TDM: " + msg);
        }

        public void FlushEvent()
        {
        }
    }
}
