/*
 * Forwards Firebase init, plain events, session start and end, and exceptions on iOS to the native
 * side under its protocol name. InitSDK runs once and does not check whether the Firebase info is
 * active. Every forwarding method returns early until it has run.
 */
using System.Collections;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace PELTARO
{
    public class FirebaseAnalyticsProvider : SingletonClass<FirebaseAnalyticsProvider>, IAnalyticsSDKProvider
    {
        private const string PROTOCOL = "com.peltaro.firebase";
        private bool m_inited = false; 
        private FirebaseGASDKInfo m_sdkinfo;

        public void InitSDK(Hashtable data, System.Action<GASDKEnum, bool, Hashtable> callback)
        {
            if (m_inited) return;
            // Set first, so a repeat call returns even if a step below throws.
            m_inited = true;

            PELTAROAnalyticsManagerProtocol.Send_SDKInit(PROTOCOL);
            // The 'as' cast yields null when the registered info is of another type.
            var info = SingletonMonoBehaviourClass<AnalyticsManager>.instance.GetSDKInfo(GASDKEnum.FirebaseGASDKInfo) as FirebaseGASDKInfo;
            m_sdkinfo = info;
            // The callback reports success with the Firebase enum value; a null callback is
            // skipped.
            if (callback != null) callback.Invoke(GASDKEnum.FirebaseGASDKInfo, true, null);
        }

        public void LogEvent(string name, Hashtable data)
        {
            if (!m_inited) return;
            PELTAROAnalyticsManagerProtocol.Send_LogEvent(PROTOCOL, name, data);
        }

        public void LogException(string desc, bool isFatal, string exceptType, string stackTrace, Hashtable data)
        {
            if (!m_inited) return;

            // Exceptions are forwarded only on the iOS player; other platforms drop them here.
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                PELTAROAnalyticsManagerProtocol.Send_LogException(PROTOCOL, desc, isFatal, exceptType, stackTrace, data);
            }
        }

        public void LogSpecialEvent(AnalyticsSpecialEvent eventType, Hashtable data)
        { }

        public void LogTransaction(string itemName, string transId, string sku, double price, string currencyCode, Hashtable data)
        { }

        public void LogUserData(int age, string gender, string userId, string version)
        { }

        public void RegistSuperProperty(Hashtable data)
        { }

        public void RegisterAccount(string userId)
        { }

        public void StartSession(string userId)
        {
            if (!m_inited) return;

            // Session start and end are sent only after InitSDK, with the userId unchanged.
            PELTAROAnalyticsManagerProtocol.Send_StartSession(PROTOCOL, userId);
        }

        public void EndSession(string userId)
        {
            if (!m_inited) return;

            PELTAROAnalyticsManagerProtocol.Send_EndSession(PROTOCOL, userId);
        }

        public void UnregisterSuperProperty(string[] keys)
        { }

        public void FlushEvent()
        { }
    }
}
