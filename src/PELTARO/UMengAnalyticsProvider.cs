/*
 * Forwards analytics calls for UMengGASDKInfo through PELTAROAnalyticsManagerProtocol under
 * "com.peltaro.umeng". InitSDK runs once, and only when the config is active. It sends the init
 * message, keeps enableDPlus and the config, and sets m_inited. It then registers super properties
 * built from the config's channel id and the header info's A/B test name and tracking id. Events,
 * exceptions, transactions, sessions and super property changes are forwarded only once m_inited
 * is set.
 */
using System;
using System.Collections;
using PELTARO;

namespace PELTARO
{
    public class UMengAnalyticsProvider : SingletonClass<UMengAnalyticsProvider>, IAnalyticsSDKProvider
    {
        const string PROTOCOL = "com.peltaro.umeng";
        bool m_enableDplus;
        UMengGASDKInfo m_info;
        bool m_inited = false;

        public void InitSDK(Hashtable args, Action<GASDKEnum, bool, Hashtable> callback)
        {
            if(m_inited)
                return;

            var info = SingletonMonoBehaviourClass<AnalyticsManager>.instance.GetSDKInfo(GASDKEnum.UMengGASDKInfo) as UMengGASDKInfo;
            // When inactive, the callback is not invoked and m_inited stays false, so a later
            // InitSDK checks the config again.
            if(!info.IsActive)
            {
                Log("Umeng not active");
                return;
            }
            PELTAROAnalyticsManagerProtocol.Send_SDKInit(PROTOCOL,null,ProtocolCategory.GA);
            m_enableDplus = info.enableDPlus;
            m_info = info;

            Log("UmengConfigure.Init");

            var headerInfo = ServiceHelper.GetHeaderInfo();
            var abtestName = headerInfo.abtestingname;
            var umengChannelId = info.channelid;
            var trackingId = headerInfo.trackingid;
            var TD = new Hashtable();
            // Null or empty values are left out, so TD can end up empty and is still sent. For
            // example, with only a tracking id of "t1", TD holds just userid = "t1".
            if (!string.IsNullOrEmpty(umengChannelId))
                TD.Add("channel",umengChannelId);
            if (!string.IsNullOrEmpty(abtestName))
                TD.Add("abtestingname",abtestName);
            if (!string.IsNullOrEmpty(trackingId))
                TD.Add("userid", trackingId);
            
            // Must come before RegistSuperProperty, which returns early while m_inited is false;
            // swapping the two lines would drop these initial properties.
            m_inited = true;
            RegistSuperProperty(TD);
            
            callback?.Invoke(GASDKEnum.UMengGASDKInfo, true, null);
        }

        public void LogEvent(string name, Hashtable data) 
        {
            if(!m_inited)
                return;

            // The caller's own Hashtable is changed, so the caller sees value 5 become "5"
            // afterwards. A null data throws at Contains.
            if(data.Contains("value") && data["value"] != null)
            {
                data["value"] = data["value"].ToString();
            }
            
            PELTAROAnalyticsManagerProtocol.Send_LogEvent(PROTOCOL,name,data);
        }

        public void LogException(string desc, bool isFatal, string exceptType, string stackTrace, Hashtable data) 
        {
            if(!m_inited)
                return;
            
            PELTAROAnalyticsManagerProtocol.Send_LogException(PROTOCOL,desc,isFatal,exceptType,stackTrace,data);
        }

        public void LogSpecialEvent(AnalyticsSpecialEvent eventType, Hashtable data) {}

        public void LogTransaction(string itemName, string transId, string sku, double price, string currencyCode, Hashtable data) 
        {
            if(!m_inited)
                return;

            PELTAROAnalyticsManagerProtocol.Send_LogTransection(PROTOCOL,itemName,transId,sku,price,currencyCode,data);
        }

        public void LogUserData(int age, string gender, string userId, string version)
        {
        }

        public void RegistSuperProperty(Hashtable data)
        {
            if(!m_inited)
                return;
            
            Log("Umeng reg superProperty");
            // data is sent as given, including an empty table.
            PELTAROAnalyticsManagerProtocol.Send_RegistSuperProperty(PROTOCOL,data);
        }
        
        public void RegisterAccount(string userId)
        {
        }

        public void StartSession(string userId)
        {
            if(!m_inited)
                return;

            PELTAROAnalyticsManagerProtocol.Send_StartSession(PROTOCOL,userId);
        }

        public void EndSession(string userId)
        {
            if(!m_inited)
                return;
            
            // Gated by m_inited, unlike the ungated StartSession in the TapDB provider.
            PELTAROAnalyticsManagerProtocol.Send_EndSession(PROTOCOL,userId);
        }

        public void UnregisterSuperProperty(string[] keys)
        {
            if(!m_inited)
                return;

            Log("Umeng unreg superProperty");
            // keys are sent as given, with no check for null or empty.
            PELTAROAnalyticsManagerProtocol.Send_UnregisterSuperProperty(PROTOCOL,keys);
        }

        private static void Log(string msg)
        {
            AnalyticsManager.Log("Umeng: " + msg);
        }

        public void FlushEvent()
        {
        }
    }
}
