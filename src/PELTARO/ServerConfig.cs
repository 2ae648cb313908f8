using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace PELTARO
{
    /// <summary>
    /// Addresses of the maker's servers. The source names no host: every server sits under one base
    /// address taken from the environment variable PELTARO_SERVER (default http://127.0.0.1:18650),
    /// China and global alike. The RSA key parts come from PELTARO_PKEY_P0..P5 and are empty when
    /// unset, so nothing signed verifies.
    /// </summary>
    public class PELTAROServerConfig
    {
        public const string DEFAULT_SERVER = "http://127.0.0.1:18650";

        public static string ServerBase
        {
            get
            {
                string url = Environment.GetEnvironmentVariable("PELTARO_SERVER");
                return (string.IsNullOrEmpty(url) ? DEFAULT_SERVER : url).TrimEnd('/');
            }
        }

        public static readonly PELTAROServerConfig currentConfig = new PELTAROServerConfig();

        public string ACCOUNT_SERVER_CHINA = ServerBase + "/account/";
        public string ACCOUNT_SERVER_GLOBAL = ServerBase + "/account/";
        public string IAP_SERVER_CHINA = ServerBase + "/iap";
        public string IAP_SERVER_GLOBAL = ServerBase + "/iap";
        public string PORTAL_SERVER_CHINA = ServerBase + "/portal/";
        public string PORTAL_SERVER_GLOBAL = ServerBase + "/portal/";
        public string GAMESAVE_SERVER_CHINA = ServerBase + "/gamesave/";
        public string GAMESAVE_SERVER_GLOBAL = ServerBase + "/gamesave/";
        public string REDEEM_SERVER_CHINA = ServerBase + "/redeem/";
        public string REDEEM_SERVER_GLOBAL = ServerBase + "/redeem/";
        public string ADSERVICE_SERVER_CHINA = ServerBase + "/adservice/";
        public string ADSERVICE_SERVER_GLOBAL = ServerBase + "/adservice/";
        public string REFERRAL_SERVER_CHINA = ServerBase + "/referral/";
        public string REFERRAL_SERVER_GLOBAL = ServerBase + "/referral/";

        public static readonly string DEF_RUNTIME_CFG_CHINA = ServerBase + "/runtimecfg/";
        public static readonly string DEF_RUNTIME_CFG_GLOBAL = ServerBase + "/runtimecfg/";
        public static readonly string DEF_PELTARO_CFG_CHINA = ServerBase + "/peltarocfg/";
        public static readonly string DEF_PELTARO_CFG_GLOBAL = ServerBase + "/peltarocfg/";

        public static readonly string PKEY_P0 = KeyPart(0);
        public static readonly string PKEY_P1 = KeyPart(1);
        public static readonly string PKEY_P2 = KeyPart(2);
        public static readonly string PKEY_P3 = KeyPart(3);
        public static readonly string PKEY_P4 = KeyPart(4);
        public static readonly string PKEY_P5 = KeyPart(5);

        static string KeyPart(int index)
        {
            return Environment.GetEnvironmentVariable("PELTARO_PKEY_P" + index) ?? "";
        }

        /// <summary>The account server for the region the DNS check found (global until it says China).</summary>
        public static string AccountServer
        {
            get
            {
                return SingletonMonoBehaviourClass<NetworkManager>.instance.LastDNSLocation == DnsLocationDetector.ResultEnum.China
                    ? currentConfig.ACCOUNT_SERVER_CHINA : currentConfig.ACCOUNT_SERVER_GLOBAL;
            }
        }
    }

    /// <summary>The ad service (ADPlatformQuery) base address.</summary>
    public static class ADService
    {
        public static string URL
        {
            get
            {
                return SingletonMonoBehaviourClass<NetworkManager>.instance.LastDNSLocation == DnsLocationDetector.ResultEnum.China
                    ? PELTAROServerConfig.currentConfig.ADSERVICE_SERVER_CHINA : PELTAROServerConfig.currentConfig.ADSERVICE_SERVER_GLOBAL;
            }
        }
    }

    /// <summary>
    /// The application's identity on the maker's servers. Id and Sig are issued by the maker and are
    /// not in the source: they come from PELTARO_APP_ID and PELTARO_APP_SIG (empty when unset).
    /// </summary>
    public static class AppIdentifier
    {
        public static string Id
        {
            get { return Environment.GetEnvironmentVariable("PELTARO_APP_ID") ?? ""; }
        }

        public static string Sig
        {
            get { return Environment.GetEnvironmentVariable("PELTARO_APP_SIG") ?? ""; }
        }

        public static string GetGameChannel()
        {
            return global::GameChannel.SubChannel;
        }
    }

    /// <summary>Headers sent with every request to the maker's servers.</summary>
    public static class ServiceHelper
    {
        public class AddInfo
        {
            public string idfa = "";
            public string idfv = "";
            public string android_id = "";
            public string google_adid = "";
        }

        public class Header
        {
            public string userid;
            public string usertoken;
            public string apiid;
            public string apisig;
            public string trackingid;
            public string abtestingname;
            public string adplatform;
            public string channelversion;
            public AddInfo addinfo;
        }

        static Header s_header = new Header();

        public static bool isIOSSandbox { get; private set; }
        public static bool SDKDebug { get; set; }

        public static void Init(string userId, string userToken, string abTestingName = null, string adPlatform = null,
            string channelVersion = "", Hashtable extra = null, bool replaceAll = false)
        {
            s_header.userid = userId;
            s_header.usertoken = userToken;
            s_header.abtestingname = abTestingName;
            s_header.adplatform = adPlatform;
            s_header.channelversion = channelVersion;
        }

        public static Header GetHeaderInfo()
        {
            s_header.apiid = AppIdentifier.Id;
            s_header.apisig = AppIdentifier.Sig;
            s_header.trackingid = TrackingID.GetTrackingID();
            s_header.addinfo = new AddInfo { idfa = Helper.GetiOS_IDFA(), idfv = Helper.GetiOS_IDFV() };
            return s_header;
        }

        public static string GetChannelName()
        {
            return AppIdentifier.GetGameChannel();
        }
    }

    /// <summary>
    /// The account server's JSON API: POST/GET {account server}{path}. The reply is a JSON object;
    /// its "code" (0 = success) and "info" go to the callback with the whole object.
    /// </summary>
    public static class ClientAPI
    {
        public class Result : Dictionary<string, object>
        {
            public object GetValue(string key)
            {
                object value;
                return TryGetValue(key, out value) ? value : null;
            }

            public bool Contains(string key)
            {
                return ContainsKey(key);
            }
        }

        /// <summary>The account session token from the last sign-in.</summary>
        public static string SESSION { get; set; }

        public static void HttpPost(MonoBehaviour owner, string path, string json, Action<int, string, Result> callback,
            string session = null, Dictionary<string, string> dic = null)
        {
            Send("POST", path, json, callback, session, dic);
        }

        public static void HttpGet(MonoBehaviour owner, string path, string json, Action<int, string, Result> callback,
            string session = null, Dictionary<string, string> dic = null)
        {
            Send("GET", path, null, callback, session, dic);
        }

        static void Send(string method, string path, string json, Action<int, string, Result> callback,
            string session, Dictionary<string, string> dic)
        {
            var headers = new Dictionary<string, string>();
            string token = session ?? SESSION;
            if (!string.IsNullOrEmpty(token)) headers["Authorization"] = token;
            if (dic != null) foreach (var kv in dic) headers[kv.Key] = kv.Value;
            var req = PELTAROWebRequest.CreatePELTARORequest("ClientAPI", method, PELTAROServerConfig.AccountServer + path, json, headers);
            req.send(resp =>
            {
                Result result = null;
                try
                {
                    if (!string.IsNullOrEmpty(resp.Text)) result = JsonConvert.DeserializeObject<Result>(resp.Text);
                }
                catch (Exception e)
                {
                    Debug.Log("ClientAPI reply not JSON: " + e.Message);
                }
                if (result == null)
                {
                    callback?.Invoke(resp.responseCode == 0 ? -1 : (int)resp.responseCode, "no reply", new Result());
                    return;
                }
                int code = result.ContainsKey("code") ? Convert.ToInt32(result["code"]) : (resp.responseCode == 200 ? 0 : (int)resp.responseCode);
                callback?.Invoke(code, result.GetValue("info") as string, result);
            });
        }
    }

    /// <summary>Forwards SDK events to the analytics providers once PELTAROAnalytics wires them.</summary>
    public static class Delegater
    {
        public static class ExceptSDK
        {
            public const string UMengGA = "UMengGASDKInfo";
            public const string AdjustGA = "AdjustGASDKInfo";
        }

        public static readonly List<string> ToCoconutOnly = new List<string>() { "CoconutGASDKInfo" };

        public static Action<string, string, string, int, Hashtable, List<string>> AnalyticsDelegateLogEventWithValue;
        public static Action<string, string, string, Hashtable, List<string>> AnalyticsDelegateLogEvent;
        public static Action<string, bool, string, string, Hashtable, List<string>> AnalyticsDelegateLogException;
        public static Action<Hashtable> AnalyticsSetSuperProperty;
        public static Action<string[]> AnalyticsRemoveSuperProperty;
        public static Action<string> AnalyticsDelegateRegisterAccount;
        public static Action<string> AnalyticsDelegateStartSession;
        public static Action<string> AnalyticsDelegateEndSession;
        public static Action<int, string, string, string, List<string>> AnalyticsDelegateLogUserData;
        public static Action<string, string, string, double, string, Hashtable, List<string>> AnalyticsDelegateLogTransaction;

        public static void LogEvent(string category, string action, string label, int value = 0, Hashtable data = null, List<string> specifiedSDKs = null)
        {
            AnalyticsDelegateLogEventWithValue?.Invoke(category, action, label, value, data, specifiedSDKs);
        }

        public static void LogEvent(string category, string action, string label, Hashtable data, List<string> specifiedSDKs = null)
        {
            AnalyticsDelegateLogEvent?.Invoke(category, action, label, data, specifiedSDKs);
        }
    }
}
