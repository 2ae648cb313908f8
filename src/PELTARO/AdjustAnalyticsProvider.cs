/*
 * Sends Adjust init, special events and transactions to the native side through
 * PELTAROAnalyticsManagerProtocol, each message tagged with this class's protocol name. InitSDK
 * must run first. It sends the configured event tokens along with the init message and caches the
 * transaction token. LogTransaction drops every transaction until that token is cached.
 */
using System.Collections;

namespace PELTARO
{
    /// <summary>
    /// Adjust provider: forwards init, special events and transactions to the native side under the
    /// "com.peltaro.adjust" protocol; every other interface call does nothing.
    /// </summary>
    public class AdjustAnalyticsProvider : SingletonClass<AdjustAnalyticsProvider>, IAnalyticsSDKProvider
    {
        /// <summary>
        /// Tag passed first in every native message this class sends.
        /// </summary>
        private const string PROTOCOL = "com.peltaro.adjust";
        private AdjustGASDKInfo m_info;
        /// <summary>
        /// Copied from the SDK info during InitSDK. While it is null or empty, LogTransaction sends
        /// nothing.
        /// </summary>
        private string m_transEventToken;

        private void Log(string msg)
        {
            AnalyticsManager.Log(msg);
        }

        public void InitSDK(Hashtable data, System.Action<GASDKEnum, bool, Hashtable> callback)
        {
            // The 'as' cast yields null if the registered info for this enum value is of another
            // type.
            m_info = SingletonMonoBehaviourClass<AnalyticsManager>.instance.GetSDKInfo(GASDKEnum.AdjustGASDKInfo) as AdjustGASDKInfo;

            // The native side receives the three tokens under these key names.
            Hashtable sendData = new Hashtable();
            sendData.Add("EvtTokenAdImpression", m_info.EvtTokenAdImpression);
            sendData.Add("EvtTokenCompletedTutorial", m_info.EvtTokenCompletedTutorial);
            sendData.Add("EvtTokenAchieveLevel", m_info.EvtTokenAchieveLevel);
            PELTAROAnalyticsManagerProtocol.Send_SDKInit(PROTOCOL, sendData);

            if (m_info != null)
            {
                m_transEventToken = m_info.transEventToken;
            }
        }

        public void LogEvent(string name, Hashtable data)
        { }

        public void LogException(string desc, bool isFatal, string exceptType, string stackTrace, Hashtable data)
        { }

        public void LogSpecialEvent(AnalyticsSpecialEvent eventType, Hashtable data)
        {
            PELTAROAnalyticsManagerProtocol.Send_LogSpecialEvent(PROTOCOL, eventType, data);
        }

        public void LogTransaction(string itemName, string transId, string sku, double price, string currencyCode, Hashtable data)
        {
            // With no cached token the transaction is dropped silently, for example before InitSDK
            // or when the info has no token.
            if (string.IsNullOrEmpty(m_transEventToken)) return;
            // The cached token takes the slot after the protocol, and itemName is not forwarded at
            // all.
            PELTAROAnalyticsManagerProtocol.Send_LogTransection(PROTOCOL, m_transEventToken, transId, sku, price, currencyCode, data);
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
        { }

        public void EndSession(string userId)
        { }

        public void FlushEvent()
        { }
    }
}
