/*
 * Reports ToutiaoGASDKInfo to the callback with a false flag when InitSDK runs, and takes no
 * action for any other interface call.
 */
using System;
using System.Collections;
using PELTARO;

namespace PELTARO
{
    public class ToutiaoAnalyticsProvider : SingletonClass<ToutiaoAnalyticsProvider>, IAnalyticsSDKProvider 
    {
        public void InitSDK(Hashtable data, Action<GASDKEnum, bool, Hashtable> callback)
        {
            // The callback is invoked without a null check, unlike in the other providers, so a
            // null callback throws here.
            callback.Invoke(GASDKEnum.ToutiaoGASDKInfo, false, null);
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
        /// Adds the "ToutiaoGA: " prefix before passing the message to AnalyticsManager.Log.
        /// </summary>
        private static void Log(string msg)
        {
            AnalyticsManager.Log("ToutiaoGA: " + msg);
        }

        public void FlushEvent()
        {
        }
    }
}
