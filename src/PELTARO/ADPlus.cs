/*
 * Polls an ADPlatformQuery endpoint with MD5 hashes of the device identifiers and turns a parsed
 * ADPlusNode into an ad platform string. StartADPlusNodeWorkder starts the polling coroutine at
 * most once per process. GetADPlusNodeWorker calls GetAdPlusNode and then waits 600 seconds,
 * forever. GetAdPlusNode posts the request and hands the result string and the parsed node, or
 * null, to the callback. The callback writes a changed platform string into the shared header info
 * and registers it as the ADPlatform super property.
 */
using System.Collections;
using System;
using UnityEngine;
using Newtonsoft.Json.Linq;
using PELTARO;
using Newtonsoft.Json;

namespace PELTARO
{
    public class ADPlus : SingletonMonoBehaviourClass<ADPlus>
    {
        /// <summary>
        /// Static, so the worker starts at most once even if the singleton is created again; only
        /// this class sets it, and it is never reset.
        /// </summary>
        static bool s_adplusNodeStarted;
        /// <summary>
        /// Limits the ADPlus regSuperProperty event to the first platform change in the process;
        /// later changes still update the super property.
        /// </summary>
        static bool _umengADPlusEvent;

        /// <summary>
        /// Shape of the JSON reply. Only rp_name, m_name and chan_name are read here.
        /// </summary>
        public class ADPlusNode
        {
            public String mid;
            public String active_id;
            public String type;
            public String active_date;
            public String click_date;
            public string rp_name;
            public string m_name;
            public string chan_name;
        }

        public void StartADPlusNodeWorkder()
        {
            if (s_adplusNodeStarted)
                return;
            s_adplusNodeStarted = true;
            // Read once and captured by the callback, so every poll checks enableDPlus on this
            // same config object.
            var info = SingletonMonoBehaviourClass<AnalyticsManager>.instance.GetSDKInfo(GASDKEnum.UMengGASDKInfo) as UMengGASDKInfo;
            StartCoroutine(GetADPlusNodeWorker((string result, ADPlusNode node) =>
            {
                Debug.Log("IDFA:"+ServiceHelper.GetHeaderInfo().addinfo.idfa);
                if(result == "OK" && info.enableDPlus)
                {
                    if (node != null)
                    {
                        // For example, rp_name "a", m_name "b" and chan_name "c" give "a:b:c". A
                        // null field joins as empty text, so a node with all three null gives
                        // "::".
                        string ad_platform = node.rp_name + ":" + node.m_name + ":" + node.chan_name;     // 媒体信息放到ADPlatform中
                        AnalyticsManager.Log("GetAdPlusNode:" + ad_platform);
                        if (ServiceHelper.GetHeaderInfo().adplatform != ad_platform)                    // 只有优量汇改变了才重新调registerSuperProperty，目的防止多次调该函数影响激活量算准确性
                        {
                            ServiceHelper.GetHeaderInfo().adplatform = ad_platform;
                            Hashtable TD = new Hashtable();
                            TD.Add("ADPlatform",ad_platform);
                            PELTAROAnalytics.RegistSuperProperty(TD);
                            if(!_umengADPlusEvent)
                            {
                                PELTAROAnalytics.LogEvent("ADPlus","regSuperProperty",ad_platform);
                                _umengADPlusEvent = true;
                            }
                        }
                    }
                }
            }));
        }

        IEnumerator GetADPlusNodeWorker( Action<string, ADPlusNode> callback)
        {
            // The first query runs at once. Later ones come 600 seconds apart in real time, so
            // Time.timeScale does not stretch the interval.
            while (true)
            {
                GetAdPlusNode(callback);
                yield return new WaitForSecondsRealtime(600);
            }
        }

        public static void GetAdPlusNode(Action<string, ADPlusNode> callback)
        {
            Debug.Log("ADPlatform Query");
            AnalyticsManager.Log("Try to get adplus node");
            JObject Query = new JObject();
            // Each identifier goes through Helper.CalculateMD5Hash and is then lowercased before
            // it becomes a JSON string field.
            Query["idfa_md5"] = Helper.CalculateMD5Hash(ServiceHelper.GetHeaderInfo().addinfo.idfa).ToLower();
            Query["idfv_md5"] = Helper.CalculateMD5Hash(ServiceHelper.GetHeaderInfo().addinfo.idfv).ToLower();
            Query["android_id_md5"] = Helper.CalculateMD5Hash(ServiceHelper.GetHeaderInfo().addinfo.android_id).ToLower();
            Query["google_adid_md5"] = Helper.CalculateMD5Hash(ServiceHelper.GetHeaderInfo().addinfo.google_adid).ToLower();

            string URL = ADService.URL + "ADPlatformQuery";

            // The callback gets the request's result string unchanged even when parsing fails, so
            // callers have to null-check the node as well as test for "OK".
            PELTAROHttpRequest.MakePELTARORequest("ADPlatformQuery", "Post", URL, Query.ToString(), null, 30, (string result, HTTP.Response response) =>
            {
                ADPlusNode node = null;
                if (result == "OK" && response != null)
                {
                    try
                    {
                        // A parse failure is logged and leaves node null instead of throwing out
                        // of the request callback.
                        node = JsonConvert.DeserializeObject<ADPlusNode>(response.Text);
                    }
                    catch (Exception e)
                    {
                        AnalyticsManager.Log("GetADPlusNode error:" + e.Message);
                        node = null;
                    }
                }

                if (callback != null)
                    callback(result, node);
            });
        }

    }
}
