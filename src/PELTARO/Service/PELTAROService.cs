/*
 * Fetches signed JSON configuration over HTTP with ETag caching and region-dependent server URLs.
 * RuntimeConfigAPI builds its config URL from the app id and lowercased channel, creates the RSA
 * helper it shares with its ToolsConfigFile, and decodes the download into a ConfigSet.
 * ToolsConfigFile fetches one JSON file as a JObject and keeps the last good copy and its ETag in
 * PlayerPrefs, serving that copy on 304 or on failure. Both check the body by removing the
 * _signature_ value from the raw text and verifying the remaining UTF-8 bytes against it; both map
 * 304 to a notChanged success and 404 to NotFound.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Concurrent;
using UnityEngine;
using Newtonsoft.Json.Linq;
using System.Threading.Tasks;
using System.Security.Cryptography;


namespace PELTARO.Service
{
    public static class RuntimeConfigAPI
    {
        // 公共header
		private static string s_appid;
		private static string s_channel;
        /// <summary>
        /// Base URL for the region; SetNetworkLocationChanged replaces it and falls back to the
        /// China value when the chosen one is empty.
        /// </summary>
        private static string SERVER_RELEASE = PELTAROServerConfig.DEF_RUNTIME_CFG_CHINA;
        private static string s_runtime_config_url;
		private static Dictionary<string, string> s_commonHeader = new Dictionary<string, string>();


        private static RSAHelper s_rsa;
        private static bool s_inited = false;
        /// <summary>
        /// Created in Init with the same RSA helper and then given a region by Init's
        /// SetNetworkLocationChanged call; null before Init.
        /// </summary>
        public static ToolsConfigFile ToolsUtilCurrency {get;private set;}

        /// <summary>
        /// s_inited is set only at the end, after the currency file exists and the URLs are
        /// computed.
        /// </summary>
        public static void Init()
        {
            if (s_inited)
                return;
            //init
			s_appid = AppIdentifier.Id; 
			s_channel = AppIdentifier.GetGameChannel()?.ToLower();
            // E.g. app id 123 and channel "Store" give SERVER_RELEASE followed by 123/store.json.
            s_runtime_config_url = SERVER_RELEASE + s_appid + "/" + s_channel + ".json";

			s_commonHeader.Add("app_id", s_appid);
			s_commonHeader.Add("tag", s_channel);
            s_rsa = new RSAHelper(PELTAROServerConfig.PKEY_P3 + PELTAROServerConfig.PKEY_P4 + Helper.reverse(PELTAROServerConfig.PKEY_P5));

            ToolsUtilCurrency = new ToolsConfigFile("util.currency", "util/currency.json", s_rsa);

			// The region always starts as China here; a later call with Global switches both this
			// URL and the currency file.
			SetNetworkLocationChanged(DnsLocationDetector.ResultEnum.China);

            s_inited = true;
        }

        /// <summary>
        /// Can run before Init; the app id and channel are then still null, and the URL is rebuilt
        /// when Init calls this method.
        /// </summary>
        public static void SetNetworkLocationChanged(DnsLocationDetector.ResultEnum obj)
        {
            if (obj == DnsLocationDetector.ResultEnum.China)
            {
                SERVER_RELEASE = PELTAROServerConfig.DEF_RUNTIME_CFG_CHINA;
            } 
            else if (obj == DnsLocationDetector.ResultEnum.Global)
            {
                SERVER_RELEASE = PELTAROServerConfig.DEF_RUNTIME_CFG_GLOBAL;
            }
            if (string.IsNullOrEmpty(SERVER_RELEASE))
            {
                SERVER_RELEASE = PELTAROServerConfig.DEF_RUNTIME_CFG_CHINA;
            }
            //2020-2-13 新增适配appid
            s_runtime_config_url = SERVER_RELEASE + s_appid + "/" + s_channel + ".json";
            UnityEngine.Debug.Log("Update runtime config url:"+s_runtime_config_url);


            // Null-conditional because the currency file only exists once Init has created it.
            ToolsUtilCurrency?.SetNetworkLocationChanged(obj);
        }
        public class RuntimeConfigResult
        {
            public string etag;
            public ConfigSet data;
            public bool notChanged;
        }

        /// <summary>
        /// Calls Init itself, so it works without prior setup; Init returns at once after the first
        /// time.
        /// </summary>
        public static async Task<APIResult<RuntimeConfigResult>> APIgetConfig(string ETag = null)
        {
            Init();
            string URL = s_runtime_config_url;
            Dictionary<string, string> customHeader = null;
            if (!string.IsNullOrEmpty(ETag))
            {
                customHeader = new Dictionary<string, string>();
                // Passing the last ETag lets the server answer 304 without a body.
                customHeader.Add("If-None-Match", ETag);
            }
            var task = PELTAROWebRequest.Create("GET", URL, "", customHeader, 30);
            
            PELTAROWebResponse response = null;
            try {
               response = await task.sendAsync();
            } catch (Exception e)
            {
                // Only failures while sending land here; HTTP error statuses come back through
                // responseCode below.
                return APIResult<RuntimeConfigResult>.Error(APIError.create(APICommonError.RequestError, "requestError:"+e.Message));
            }  
            long httpCode = response.responseCode;
            if (httpCode == 200)
            {
                ConfigSet cfgSet = null;
                try
                {
                   cfgSet = JsonHelper.jsonDecode<ConfigSet>(response.Text);
                }
                catch (Exception e){
                    Hashtable errMsg = new Hashtable();
                    errMsg.Add("error_msg",e.ToString());
                    Delegater.LogEvent("RuntimeConfig", "parse_failed", ETag, 0, errMsg, Delegater.ToCoconutOnly);
                    return APIResult<RuntimeConfigResult>.Error(APIError.create(APICommonError.ParseFailed, "data parse failed"));
                }

                string sig = cfgSet._signature_;
                if (string.IsNullOrEmpty(sig))
                {
                    return APIResult<RuntimeConfigResult>.Error(APICommonError.SigInvalid, "sig is null");
                }
                // The server signs the body with the signature value itself removed; e.g. a body
                // ending "_signature_":"XYZ"} is verified as if it ended "_signature_":""}.
                string rawData = response.Text.Replace(sig,"");
                if (!s_rsa.VerifyData(System.Text.Encoding.UTF8.GetBytes(rawData), Convert.FromBase64String(sig)))
                {
                    return APIResult<RuntimeConfigResult>.Error(APICommonError.SigInvalid, "invalid data");
                }
                RuntimeConfigResult res = new RuntimeConfigResult();
                string etag = null;
                // The ETag header is optional; when it is absent, etag stays null and a caller
                // passing it back sends no If-None-Match.
                response.responseHeader.TryGetValue("ETag", out etag);
                res.etag = etag;
                res.data = cfgSet;
                return APIResult<RuntimeConfigResult>.Success(res);

            } else if (httpCode == 304)
            {
                // A 304 carries no body, so data stays null and the caller's own ETag is handed
                // back with notChanged set.
                return APIResult<RuntimeConfigResult>.Success(
                    new RuntimeConfigResult()
                    {
                        etag = ETag,
                        notChanged = true
                    }
                );
            }else if (httpCode == 404)
            {
                return APIResult<RuntimeConfigResult>.Error(APIError.create(APICommonError.NotFound, "data not found", httpCode));
            }

            // Any other status uses the response's own NetworkError when it has one, else a
            // generic NetworkError with the HTTP code.
            return APIResult<RuntimeConfigResult>.Error(response.NetworkError ??
                APIError.create(APICommonError.NetworkError, "network error", httpCode));
        }
    }

    public class ToolsConfigResult
    {
        public string etag;
        public JObject data;
        public bool notChanged;
    }
    /// <summary>
    /// One signed JSON file with a memory and PlayerPrefs cache, keyed by label.
    /// </summary>
    public class ToolsConfigFile
    {
        private static readonly string KEY_TOOLCFG_ETAG = "com.peltaro.toolcfg.etag";
        private static readonly string KEY_TOOLCFG_CACHE = "com.peltaro.toolcfg.cache";

        private string m_server_url;
        private string m_cfgfile_url;
        private string m_cfgPath;
        private string m_label;
        private RSAHelper m_rsaHelper;
        private string m_key_etag;
        private string m_key_cache;
        private string m_etag;

        private ToolsConfigResult m_cacheResult;
        public ToolsConfigFile(string label, string configPath, RSAHelper rsaHelper)
        {
            m_cfgPath = configPath;
            m_label = label;
            m_rsaHelper = rsaHelper;
            // Keys are suffixed with the label, e.g. util.currency gives
            // com.peltaro.toolcfg.etag.util.currency, so several files don't share cache entries.
            m_key_etag = KEY_TOOLCFG_ETAG+"."+label;
            m_key_cache = KEY_TOOLCFG_CACHE+"."+label;
            m_etag = UnityEngine.PlayerPrefs.GetString(m_key_etag);

            string configStr = UnityEngine.PlayerPrefs.GetString(m_key_cache);
            // The stored ETag is kept only if the cached JSON parses; otherwise both entries are
            // cleared, so no If-None-Match is sent for data that isn't held and a 304 is not
            // requested with nothing to serve.
            if (!string.IsNullOrEmpty(configStr))
            {
                try{
                    JObject config = JObject.Parse(configStr);
                    if (config != null)
                    {
                        m_cacheResult = new ToolsConfigResult();
                        m_cacheResult.data = config;
                        m_cacheResult.etag = m_etag;
                    }
                    else
                    {
                        ClearCacheData();
                    }
                }catch (Exception e)
                {
                    UnityEngine.Debug.LogError(e);
                    ClearCacheData();
                }
               
            }
            else{
                ClearCacheData();
            }
        }
        /// <summary>
        /// Resets the in-memory ETag and overwrites both PlayerPrefs entries with null;
        /// m_cacheResult is left as it is.
        /// </summary>
        private void ClearCacheData()
        {
            m_etag = null;
            UnityEngine.PlayerPrefs.SetString(m_key_etag, null);
            UnityEngine.PlayerPrefs.SetString(m_key_cache, null);
        }

        public void SetNetworkLocationChanged(DnsLocationDetector.ResultEnum obj)
        {
            if (obj == DnsLocationDetector.ResultEnum.China)
            {
                m_server_url = PELTAROServerConfig.DEF_PELTARO_CFG_CHINA;
            } 
            else if (obj == DnsLocationDetector.ResultEnum.Global)
            {
                m_server_url = PELTAROServerConfig.DEF_PELTARO_CFG_GLOBAL;
            }
            if (string.IsNullOrEmpty(m_server_url))
            {
                m_server_url = PELTAROServerConfig.DEF_PELTARO_CFG_CHINA;
            }
            // m_cfgfile_url is set only here, so APIgetConfig needs this method to have run once;
            // RuntimeConfigAPI.Init does that right after construction.
            m_cfgfile_url = m_server_url + m_cfgPath;
        }


        /// <summary>
        /// Sends the cached ETag; a changed download replaces the memory and PlayerPrefs cache, a
        /// 304 returns the cached result, and a failed fetch also returns the cached result when
        /// there is one, otherwise the error.
        /// </summary>
        public async Task<APIResult<ToolsConfigResult>> APIgetConfigWithCache()
        {
            try{
                APIResult<ToolsConfigResult> res = await APIgetConfig(m_etag); 
                if (res.success)
                {
                    ToolsConfigResult result = res.data;
                    if (!result.notChanged)
                    {
                        m_cacheResult = result;
                        m_etag = result.etag;
                        UnityEngine.PlayerPrefs.SetString(m_key_etag, result.etag);
                        // Saved as the JObject's text so the constructor can parse it back on the
                        // next start.
                        UnityEngine.PlayerPrefs.SetString(m_key_cache, result.data?.ToString());
                    }
                    return APIResult<ToolsConfigResult>.Success(m_cacheResult);
                }
                else
                {
                    if (m_cacheResult != null)
                    {
                        return APIResult<ToolsConfigResult>.Success(m_cacheResult);
                    }
                    return res;
                }
            }
            catch (Exception e)
            {
                // Anything thrown while fetching or updating the cache is reported as Unknown with
                // its message.
                return APIResult<ToolsConfigResult>.Error(APICommonError.Unknown,e.Message);
            } 
        }

        public async Task<APIResult<ToolsConfigResult>> APIgetConfig(string ETag = null)
        {
            string URL = m_cfgfile_url;
            Dictionary<string, string> customHeader = null;
            if (!string.IsNullOrEmpty(ETag))
            {
                customHeader = new Dictionary<string, string>();
                customHeader.Add("If-None-Match", ETag);
            }
            var task = PELTAROWebRequest.Create("GET", URL, "", customHeader, 30);
            
            PELTAROWebResponse response = null;
            try {
               response = await task.sendAsync();
            } catch (Exception e)
            {
                return APIResult<ToolsConfigResult>.Error(APIError.create(APICommonError.RequestError, "requestError:"+e.Message));
            }  
            long httpCode = response.responseCode;
            if (httpCode == 200)
            {
                JObject cfgSet = null;
                try
                {
                    cfgSet = JObject.Parse(response.Text);
                    // GetValue returns null when the field is missing, so ToString throws and the
                    // catch below reports ParseFailed rather than SigInvalid; a non-Base64
                    // signature or unparsable body ends the same way.
                    string sig = cfgSet.GetValue("_signature_").ToString();
                    if (string.IsNullOrEmpty(sig))
                    {
                        return APIResult<ToolsConfigResult>.Error(APICommonError.SigInvalid, "sig is null");
                    }
                    // Same signing rule as RuntimeConfigAPI: the signature text is removed from
                    // the raw body before verifying.
                    string rawData = response.Text.Replace(sig,"");
                    if (!m_rsaHelper.VerifyData(System.Text.Encoding.UTF8.GetBytes(rawData), Convert.FromBase64String(sig)))
                    {
                        return APIResult<ToolsConfigResult>.Error(APICommonError.SigInvalid, "invalid data");
                    }
                }
                catch (Exception ){
                    return APIResult<ToolsConfigResult>.Error(APIError.create(APICommonError.ParseFailed, "data parse failed"));
                }

                ToolsConfigResult res = new ToolsConfigResult();
                string etag = null;
                response.responseHeader.TryGetValue("ETag", out etag);
                res.etag = etag;
                res.data = cfgSet;
                return APIResult<ToolsConfigResult>.Success(res);
            } else if (httpCode == 304)
            {
                // data is null here; APIgetConfigWithCache substitutes its cached copy.
                return APIResult<ToolsConfigResult>.Success(
                    new ToolsConfigResult()
                    {
                        etag = ETag,
                        notChanged = true
                    }
                );
            }else if (httpCode == 404)
            {
                return APIResult<ToolsConfigResult>.Error(APIError.create(APICommonError.NotFound, "data not found", httpCode));
            }

            return APIResult<ToolsConfigResult>.Error(response.NetworkError ??
                APIError.create(APICommonError.NetworkError, "network error", httpCode));
        }
    }
}
