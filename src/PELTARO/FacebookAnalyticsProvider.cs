/*
 * Sends analytics init, plain events and special events to PELTAROFacebookAPI; the remaining
 * interface methods are empty. LogEvent copies the Hashtable into a string-keyed dictionary. On
 * Android it turns the values into strings, and on other platforms it passes them through
 * unchanged.
 */
using System.Collections;
using System.Collections.Generic;
using PELTARO.SDK;
using UnityEngine;

namespace PELTARO
{
    public class FacebookAnalyticsProvider : SingletonClass<FacebookAnalyticsProvider>, IAnalyticsSDKProvider
    {
        public void InitSDK(Hashtable data, System.Action<GASDKEnum, bool, Hashtable> callback)
        {
            PELTAROFacebookAPI.instance.InitAnalytics();
            // Invoked without a null check, so callers must pass a callback. Success is reported
            // as soon as InitAnalytics returns.
            callback.Invoke(GASDKEnum.FacebookGASDKInfo, true, null);
        }

        public void LogEvent(string name, Hashtable data)
        {
            // Null data yields an empty dictionary, and the event is still sent.
            var dic = new Dictionary<string, object>();
            if (data != null)
            {
                // On Android each value becomes its ToString text, with null staying null, so an
                // int 5 is sent as "5". Keys are cast to string, so a non-string key throws.
                if (Application.platform == RuntimePlatform.Android)
                {
                    foreach (DictionaryEntry item in data)
                    {
                        var d = item.Value;
                        dic.Add((string)item.Key, d?.ToString());
                    }
                }
                else
                {
                    foreach (DictionaryEntry item in data)
                    {
                        // Other platforms receive the original value objects.
                        dic.Add((string)item.Key, item.Value);
                    }
                }
            }
            PELTAROFacebookAPI.instance.AnalyticsLogEvent(name, dic);
        }

        public void LogException(string desc, bool isFatal, string exceptType, string stackTrace, Hashtable data)
        { }

        public void LogSpecialEvent(AnalyticsSpecialEvent eventType, Hashtable data)
        {
            // Special events go through with the original Hashtable, unconverted.
            PELTAROFacebookAPI.instance.AnalyticsLogSpecialEvent(eventType, data);
        }

        public void LogTransaction(string itemName, string transId, string sku, double price, string currencyCode, Hashtable data)
        { }

        public void LogUserData(int age, string gender, string userId, string version)
        { }

        public void RegistSuperProperty(Hashtable data)
        { }

        public void RegisterAccount(string userId)
        { }

        public void StartSession(string userId)
        { }

        public void EndSession(string userId)
        { }

        public void UnregisterSuperProperty(string[] keys)
        { }

        public void FlushEvent()
        { }
    }
}
