/*
 * Manages the set of SMS provider SDKs. At manager start-up it initializes each active SDK info
 * and builds a map from SDK enum to priority. A priority map supplied by configuration is kept
 * when it is non-empty; otherwise the map built from the active SDKs replaces it. The other public
 * methods are obsolete markers that fail at compile time and point callers to CISSMS. A logging
 * helper tags its output for SMS.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PELTARO.API;
using Newtonsoft.Json;
using UnityEngine;

namespace PELTARO
{
    [Serializable]
    public class SMSManager : BaseManager<SMSManager,SMSSDKInfo,SMSSDKEnum>, IProtocolManager,IAPIReceiver
    {
        public string Protocol_Method_GetSDKId => "GetSDKId";
        public string Protocol_Method_SDKInit => "SDKInit";
        public ProtocolCategory Protocol_Category => ProtocolCategory.SMS;

        /// <summary>
        /// Map from SDK enum to priority; when it is null or empty at start-up, it is replaced by
        /// the priorities of the active SDKs.
        /// </summary>
        public Dictionary<SMSSDKEnum, int> SMS_Priority;
        
        private static float s_lastSuccessSendTime = 0;
        private static float s_sendTimeInterval = 5f;

        /// <summary>
        /// Marked obsolete with the error flag set, so any call fails to compile; the body does
        /// nothing.
        /// </summary>
        [Obsolete("Use CISSMS.Init() instead",true)]
        public void Init(Hashtable args = null, Action<SMSSDKInfo, ResultEnum, Hashtable> callback = null,
                         HashSet<SMSSDKEnum> list = null)
        {

        }

        protected override void InitManager()
        {
            base.InitManager();
            var idPriorityMap = new Dictionary<SMSSDKEnum, int>();
            var sdkInfos = GetCurrentSDKInfos();
            Log("current sdkinfos:" + JsonConvert.SerializeObject(sdkInfos));
            foreach (var sdk in sdkInfos)
            {
                if (sdk.IsActive)
                {
                    Log(sdk + " enabled");
                    // Dictionary.Add throws if two active infos share an SdkEnum, so neither the
                    // duplicate nor any later info is initialized.
                    idPriorityMap.Add(sdk.SdkEnum, sdk.Priority);
                    sdk.Init();
                }
            }

            // Example: an empty config map with active SDKs A (priority 1) and B (priority 2)
            // leaves SMS_Priority as {A:1, B:2}; a config map with any entry is kept unchanged,
            // even if it names inactive SDKs.
            if (SMS_Priority == null || SMS_Priority.Count == 0)
            {
                Log("use initialPriority " + JsonConvert.SerializeObject(idPriorityMap));
                SMS_Priority = idPriorityMap;
            }
            else
            {
                Log("use configpPriority");
            }
            
            
            Log("init SMS Manager config:" + JsonConvert.SerializeObject(SMS_Priority));
        }

        /// <summary>
        /// 刷新可输入的区号列表
        /// </summary>
        [Obsolete("Use CISSMS.RefreshSMSCountryCode() instead",true)]
        public void RefreshSupoortCountryCode()
        {

        }

        /// <summary>
        /// Obsolete without the error flag, so existing uses compile with a warning only.
        /// </summary>
        [Obsolete("deprecated",false)]
        public delegate void SMSCallback(SMSRetCode errorcode,string msg);

        /// <summary>
        /// 获取短信验证码
        /// </summary>
        /// <param name="zone">区域</param>
        /// <param name="phone">手机号</param>
        /// <param name="callback">回调</param>
        [Obsolete("Use CISSMS.RequestVerification() instead",true)]
        public void SendSMS(string zone, string phone,string template, Hashtable extra, SMSCallback callback)
        {

        }

        /// <summary>
        /// 校验验证码
        /// </summary>
        /// <param name="phone">手机号</param>
        /// <param name="code">验证码</param>
        [Obsolete("Use CISSMS.Init() instead",true)]
        public void VerifySMS(string zone, string phone, string code,  string provider)
        {

        }

        /// <summary>
        /// 设置平台优先级
        /// </summary>
        /// <param name="prioritydata">key为SDK type string</param>
        /// <returns></returns>
        [Obsolete("Use CISSMS.SetSDKPriorityTypeSMS() instead",true)]
        public bool SetSMSPriority(Dictionary<string, int> prioritydata)
        {
            return false;
        }

        /// <summary>
        /// 获取当前支持的国家区号
        /// </summary>
        /// <returns></returns>
        [Obsolete("Use CISSMS.GetSMSCountryCodes() instead",true)]
        public List<string> GetCountryCode()
        {
            return null;
        }

        /// <summary>
        /// Sends messages to the shared logger with the SMS tag; the provider receiver above also
        /// logs through this method.
        /// </summary>
        public static void Log(object info)
        {
            BaseManagerLogger<SMSManager>.Log(info,LogTag.SMS);
        }
    }
}
