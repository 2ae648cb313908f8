/*
 * Holds switches for which HTTP request events get reported. They are loaded once, on first use of
 * the type, from the common config store under category "PELTAROFramework" and key
 * "analyticsconfig".
 */
using System;
using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PELTARO
{
    [SerializeField]
    public class PELTAROAnalyticsConfig
    {
        public static string KEY_PELTARO_ANALYTICS_CONFIG = "analyticsconfig";
        public static string KEY_CATEGORY = "PELTAROFramework";

        [JsonIgnore]
        private static PELTAROAnalyticsConfig s_config;
        public static PELTAROAnalyticsConfig config
        {
            get
            {
                return s_config;
            }
        }

        /// <summary>
        /// A missing or empty entry, or JSON that fails to parse, leaves a default instance in
        /// place. So config is not null once this constructor has finished, and a parse failure is
        /// only logged.
        /// </summary>
        static PELTAROAnalyticsConfig()
        {
            string json = PELTAROCommonConfigDatabaseRuntime.GetString(KEY_CATEGORY, KEY_PELTARO_ANALYTICS_CONFIG, null);
            PELTAROAnalyticsConfig _config = new PELTAROAnalyticsConfig();
            if(!string.IsNullOrEmpty(json))
            {
                try
                {
                    _config = JsonConvert.DeserializeObject<PELTAROAnalyticsConfig>(json);
                }
                catch(Exception)
                {
                    Debug.LogError("parse " + nameof(PELTAROAnalyticsConfig) + " failed!");
                }
            }
            s_config = _config;
        }

        /// <summary>
        /// By default, failed, timed-out and lost requests are reported and successful ones are
        /// not. JSON fields with matching names override these values.
        /// </summary>
        public bool ReportPELTAROHttpReqStart = false;
        public bool ReportPELTAROHttpReqSuccess = false;
        public bool ReportPELTAROHttpReqFailed = true;
        public bool ReportPELTAROHttpReqTimeout = true;
        public bool ReportPELTAROHttpReqLost = true;
    }
}
