/*
 * Acts as the public entry point of the ad layer: game code asks it whether video, interstitial or
 * wall ads are ready and asks it to show them, and it forwards almost every call to
 * AdDispatcher.instance, while ad callbacks come back through its On* methods and go out to
 * subscribers as C# events. Init must run once before the config path is live; it starts a
 * DNS-based region check, applies the cached banned SDK list, processes the mediation config first
 * synchronously and then asynchronously, and initializes the dispatcher. Each Update drains a
 * deferred video-loaded flag, polls video readiness every 5 seconds while nothing is showing, and
 * starts a config refresh when the pull timer fires. Accepted configs are persisted through
 * PrefHelper so a later parse failure falls back to the last good one, and the persisted region,
 * "china" or "global", picks which priority tiers reach the dispatcher.
 */
using PELTARO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace PELTARO
{
    public class AdManager : BaseManager<AdManager, AdSDKInfo, AdSDKEnum>
    {
        /// <summary>
        /// Gates the [Config] and cache trace logs throughout the class; failure and state logs
        /// such as parse errors are written regardless of this flag.
        /// </summary>
        public static bool LOG_VERBOSE = false;

        /// <summary>
        /// Every event starts with an empty delegate, so raising it with no subscribers does not
        /// throw a NullReferenceException. EventVideoLoaded is raised from Update with a null
        /// argument, not directly from OnVideoLoaded.
        /// </summary>
        public event Action<AdLoadResult> EventVideoLoaded = delegate { };
        public event Action<AdFinishResult> EventVideoFinish = delegate { };

        public event Action<string> EventVideoShowing = delegate { };

        /// <summary>
        /// Raised synchronously from OnInterstitialLoaded, OnInterstitialFinish and
        /// OnInterstitalShowing; the loaded event always carries null.
        /// </summary>
        public event Action<AdLoadResult> EventInterstitialLoaded = delegate { };
        public event Action<AdFinishResult> EventInterstitialFinish = delegate { };
        public event Action<string> EventInterstitialShowing = delegate { };

        public event Action<AdFinishResult> EventWallFinished = delegate { };
        public event Action<AdLoadResult> EventWallLoaded = delegate { };
        public event Action<bool> EventWallRewardDelivered = delegate { };

        public event Action<string> AnalysisSuccessRate = delegate { };

        /// <summary>
        /// Backed by the base class config dictionary under the key "DisablePriorityReorder"; when
        /// true, ReorderProviderPriority returns without touching the dispatcher.
        /// </summary>
        [BaseManagerGlobalConfig]
        public bool DisablePriorityReorder
        {
            get { return (bool)config["DisablePriorityReorder"]; }
            set { config["DisablePriorityReorder"] = value; }
        }

        public bool IsInited { get; private set; }

        /// <summary>
        /// Order matters: the DNS check starts first so its region can be persisted before config
        /// processing reads it, the pull timer starts at the 300 second minimum until a config sets
        /// its own interval, and the cached banned list is applied before LoadFrameworkConfig
        /// processes the mediation config. IsInited turns true only at the end, so a throw from
        /// TryApplyCachedConfigData leaves the guard open and a later call runs the whole sequence
        /// again.
        /// </summary>
        public void Init()
        {
            if (IsInited)
                return;
            InitialDNSCheck();

            m_pullConfigTimer = new AdTimer(m_pullConfigInterval);

            // Starting point for the 5 second readiness poll in Update.
            t = Time.time;

            InitManager();
            TryApplyCachedConfigData();

            LoadFrameworkConfig();
            AdDispatcher.instance.Init();
            Log("Init AdManager Version:" + PELTAROModuleAd.Version);
            IsInited = true;
        }
        /// <summary>
        /// One priority tier: a provider name mapped to its priority value, passed as part of a
        /// list to AdDispatcher.ApplyConfig.
        /// </summary>
        public class ADOrderTier
        {
            public Dictionary<string, int> Priority = new Dictionary<string, int>();
        }

        /// <summary>
        /// Per-region override of the tier lists; ProcessConfig matches Region case-insensitively
        /// against "china" and, on a match, uses these lists together with the top-level
        /// BannedADProviders and ADConfigID.
        /// </summary>
        public class ADSubConfig
        {
            public string Region;
            public bool FirstImpression;
            public List<ADOrderTier> FirstImpressionTiers = new List<ADOrderTier>();
            public List<ADOrderTier> PriorityOrder = new List<ADOrderTier>();
        }

        /// <summary>
        /// Shape that ProcessConfig deserializes the mediation JSON into and that SetValidConfig
        /// stores; fields missing from the JSON keep these defaults, so an empty object still means
        /// ads enabled, a 600 second refresh and a 30 second play timeout, while BannedADProviders
        /// stays null.
        /// </summary>
        public class ADConfig
        {
            public string ADConfigID = "0";
            public bool ADEnable = true;
            public bool ADConfigEnable = true;
            public float ADConfigUpdateInterval = 600f;
            public float ADPlayTimeout = 30;
            
            public bool FirstImpression;

            public List<ADOrderTier> FirstImpressionTiers = new List<ADOrderTier>();

            public List<string> BannedADProviders;
            
            public List<ADOrderTier> PriorityOrder = new List<ADOrderTier>();

            public List<ADSubConfig> RegionConfig = new List<ADSubConfig>();
            /// <summary>
            /// Linear search of the current platform's SDK list for an exact, case-sensitive Name
            /// match; the first match wins, and an empty name, a null list or no match gives null.
            /// </summary>
            public AdSDKInfo ParseSDKInfo(string pname)
            {
                if (string.IsNullOrEmpty(pname))
                {
                    return null;
                }
                var plist = AdManager.instance.SDKs[AdManager.instance.Platform];
                if (plist == null)
                {
                    return null;
                }
                foreach (var p in plist)
                {
                    if (p.Name == pname)
                    {
                        return p;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Returns false before the dispatcher exists; a null placement is passed through
        /// unchanged, as Update's poll does.
        /// </summary>
        public bool IsVideoReady(string placement = null)
        {
            if(AdDispatcher.instance == null)
            {
                return false;
            }
            return AdDispatcher.instance.IsVideoReady(placement);
        }

        public bool IsInterstitialReady(string placement = null)
        {
            if (AdDispatcher.instance == null)
            {
                return false;
            }
            return AdDispatcher.instance.IsInterstitialReady(placement);
        }

        /// <summary>
        /// Unlike the two readiness checks, this and the show methods below do not guard against a
        /// missing dispatcher.
        /// </summary>
        public bool IsShowingVideoAd()
        {
            return AdDispatcher.instance.IsShowing;
        }

        /// <summary>
        /// Marked obsolete as an error, so any call fails to compile; ShowVideoWithExtraInfo
        /// returns an ADShowInfo instead of a string.
        /// </summary>
        [Obsolete("use ShowVideoWithExtraInfo instead", true)]
        public string ShowVideo(string placement = null)
        {
            return AdDispatcher.instance.ShowVideo(placement);
        }

        public ADShowInfo ShowVideoWithExtraInfo(string placement = null)
        {
            return AdDispatcher.instance.ShowVideoWithExtraInfo(placement);
        }

        public string ShowInterstitial(string placement = null)
        {
            return AdDispatcher.instance.ShowInterstitial(placement);
        }

        /// <summary>
        /// The outer key and list shape go straight to AdDispatcher.Reorder; each inner dictionary
        /// maps a provider name to its priority.
        /// </summary>
        public void ReorderProviderPriority(Dictionary<string, List<Dictionary<string,int>>> orderdic)
        {
            if (DisablePriorityReorder)
            {
                Debug.Log("[PELTARO.AdManager]======== AdManager manager disable priority reorder ========");
                return;
            }
            AdDispatcher.instance.Reorder(orderdic);
        }

        /// <summary>
        /// Starts at the 300 second minimum; only SetUpdateInterval changes it, and it never drops
        /// below PullConfigMinInterval.
        /// </summary>
        private float m_pullConfigInterval = PullConfigMinInterval;
        private static readonly float PullConfigMinInterval = 300f;

        /// <summary>
        /// A changed value is clamped to at least 300 seconds and replaces the timer, restarting
        /// the countdown; an unchanged value leaves the running timer alone. Example:
        /// ADConfigUpdateInterval 600 differs from 300, so the interval becomes 600 and a new 600
        /// second timer starts; 120 is raised to 300.
        /// </summary>
        public void SetUpdateInterval(float newtimeout)
        {
            if(Mathf.Abs(m_pullConfigInterval - newtimeout) > float.Epsilon)
            {
                m_pullConfigInterval = newtimeout;
                m_pullConfigInterval = Mathf.Max(m_pullConfigInterval, PullConfigMinInterval);
                m_pullConfigTimer = new AdTimer(m_pullConfigInterval);
                if (LOG_VERBOSE)
                    Log("[Config] Set New UpdateTimeout :" + m_pullConfigInterval);
            }
        }

        /// <summary>
        /// PrefHelper keys: the first holds the region from the last DNS result, the second the
        /// JSON of the last config ProcessConfig accepted.
        /// </summary>
        private static readonly string KEY_LAST_CONFIG_REGION = "CISAD_KEY_LAST_CONFIG_REGION";
        private static readonly string KEY_LAST_VALID_CONFIG = "CISAD_KEY_LAST_VALID_CONFIG";
        /// <summary>
        /// The only two region values kept under KEY_LAST_CONFIG_REGION; GetLastConfigRegion
        /// rewrites anything else to global.
        /// </summary>
        private static readonly string KEY_GLOBAL = "global";
        private static readonly string KEY_CHINA = "china";

        AdTimer m_pullConfigTimer;
        float t;

        private void Update()
        {
            // Several OnVideoLoaded calls between two frames collapse into the single event raised
            // here, always with a null AdLoadResult.
            if(m_eventVideoLoadedFlag)
            {
                EventVideoLoaded(null);
                m_eventVideoLoadedFlag = false;
            }

            // t advances by exactly 5 rather than jumping to the current time, so after a long
            // pause the poll runs once per frame until t catches up. Example: t is 10 and
            // Time.time is 16.2, so t becomes 15 and one poll runs; the next frame at 16.3 is only
            // 1.3 past t. The returned readiness is discarded.
            if (Time.time - t > 5)
            {
                t += 5;
                if (!AdDispatcher.instance.IsShowing)
                {
                    AdDispatcher.instance.IsVideoReady(null);
                }
            }

            // The timer is null until Init runs, so no refresh happens before that; each firing
            // only starts an asynchronous fetch.
            if (m_pullConfigTimer != null && m_pullConfigTimer.Check())
            {
                if (LOG_VERBOSE)
                    Log("[Config] check config");
                UpdateADMediationConfig();
            }
        }

        /// <summary>
        /// Set by OnVideoLoaded and cleared in Update right after EventVideoLoaded is raised.
        /// </summary>
        private bool m_eventVideoLoadedFlag = false;

        public void OnVideoLoaded()
        {
            m_eventVideoLoadedFlag = true;
        }

        /// <summary>
        /// IsShowing is cleared before subscribers run, so a handler that checks IsShowingVideoAd
        /// or shows another video sees the finished state; the dispatcher's pending
        /// _playVideoTimeout invoke is cancelled last.
        /// </summary>
        public void OnVideoFinish(AdFinishResult res)
        {
            AdDispatcher.instance.IsShowing = false;
            Log("onVideoFinish:" + res.AdNetwork + " " + res.IsSuccess.ToString());
            AdManagerDebugTool.OnAdStart(res.AdNetwork);
            EventVideoFinish(res);
            AdDispatcher.instance.CancelInvoke("_playVideoTimeout");
        }

        internal void OnVideoClick(string Provider)
        {
            AdAnalysis.EventVideoClick(Provider);
        }

        /// <summary>
        /// Reports the start to the debug tool, raises EventVideoShowing, then calls
        /// SetFirstImpressionUsed on the dispatcher after every show.
        /// </summary>
        public void OnVideoShowing(string adtype)
        {
            AdManagerDebugTool.OnAdStart(adtype);
            EventVideoShowing(adtype);
            AdDispatcher.instance.SetFirstImpressionUsed();
        }

        public bool ResetADStatus()
        {
            return AdDispatcher.instance.ResetADStatus();
        }

        /// <summary>
        /// Calls the dispatcher's Init before setting the list, so this can be used before
        /// AdManager.Init has initialized the dispatcher.
        /// </summary>
        public void SetBannedSDK(List<string> bannedSDK)
        {
            AdDispatcher.instance.Init();
            AdDispatcher.instance.SetBannedADSDKs(bannedSDK);
        }

        public void SetADSDKEnabled(string sdkenumName,bool enable)
        {
            AdDispatcher.instance.SetADSDKEnabled(sdkenumName,enable);
        }
        public void SetADSDKEnabled(AdSDKEnum sdkenum, bool enable)
        {
            AdDispatcher.instance.SetADSDKEnabled(sdkenum, enable);
        }

        /// <summary>
        /// Interstitial callbacks raise their events right away, unlike the video-loaded path that
        /// waits for Update.
        /// </summary>
        public void OnInterstitialLoaded()
        {
            EventInterstitialLoaded(null);
        }

        public void OnInterstitialFinish(AdFinishResult res)
        {
            EventInterstitialFinish(res);
        }

        public void OnInterstitalShowing(string adtype)
        {
            EventInterstitialShowing(adtype);
        }

        public void OnWallLoaded()
        {
            
        }

        public void OnWallFinish(AdFinishResult res)
        {
            
        }

        public void OnWallShowing(string adtype)
        {
            
        }

        public static void Log(System.Object info)
        {
            BaseManagerLogger<AdManager>.Log(info);
        }

        /// <summary>
        /// Obsolete as a warning only, so existing callers still compile; its arguments are
        /// ignored.
        /// </summary>
        [Obsolete("use SetNetworkStatus instead", false)]
        public void SetCarrierEnable(bool insterstitial, bool video, bool wall)
        {
        }

        /// <summary>
        /// Both flags are written before RefreshNetworkSettings so the dispatcher recomputes with
        /// the wifi and carrier values together.
        /// </summary>
        public void SetNetworkStatus(bool wifi,bool carrier)
        {
            AdDispatcher.instance.mWifiEnable = wifi;
            AdDispatcher.instance.mCarrierEnable = carrier;
            AdDispatcher.instance.RefreshNetworkSettings();
        }

        #region Wall

        /// <summary>
        /// Wall calls forward to the dispatcher with no check that it exists.
        /// </summary>
        public void GetWallReward()
        {
            AdDispatcher.instance.WallGetReward();
        }

        public bool IsWallReady
        {
            get
            {
                return AdDispatcher.instance.IsWallReady();
            }
        }

        public void ShowWall(string placement)
        {
            AdDispatcher.instance.ShowWall(placement);
        }

        public void SpendCurrencyWall(int count)
        {
            AdDispatcher.instance.WallSpendCurrency(count);
        }
        #endregion
        #region DNS region
        /// <summary>
        /// On a China or Global result the region is persisted and s_initialDNSCheckGet is set,
        /// which tells ProcessConfig to skip its own DNS check; a failed check leaves both
        /// untouched, so the next ProcessConfig runs a check again. The callback may arrive after
        /// Init returns, so the first config pass can still use the region persisted in an earlier
        /// session.
        /// </summary>
        private void InitialDNSCheck()
        {
            DnsChecker.instance.Init();
            DnsChecker.instance.MakeCheck(delegate(DnsLocationDetector.ResultEnum result)
            {
                switch (result)
                {
                    case DnsLocationDetector.ResultEnum.China:
                        SetConfigRegion(KEY_CHINA);
                        s_initialDNSCheckGet = true;
                        break;
                    case DnsLocationDetector.ResultEnum.Global:
                        SetConfigRegion(KEY_GLOBAL);
                        s_initialDNSCheckGet = true;
                        break;
                    case DnsLocationDetector.ResultEnum.Faild:
                    default:
                        break;
                }

            });
        }

        /// <summary>
        /// Maps the persisted region to one of the two known keys. An empty value returns global
        /// without storing it; any other unknown value is overwritten with global in PrefHelper and
        /// global is returned.
        /// </summary>
        private string GetLastConfigRegion()
        {
            var last = PrefHelper.GetString(KEY_LAST_CONFIG_REGION, "");
            if (string.IsNullOrEmpty(last))
            {
                //默认强制设置一次global region，防止分区时首次进入china区服
                return KEY_GLOBAL;
            }
            else if (last != KEY_CHINA && last != KEY_GLOBAL)
            {
                SetConfigRegion(KEY_GLOBAL);
                return KEY_GLOBAL;
            }
            return last;
        }

        private void SetConfigRegion(string region)
        {
            PrefHelper.SetString(KEY_LAST_CONFIG_REGION, region);
        }

        /// <summary>
        /// Stores the config as JSON; ProcessConfig calls it for every accepted config, including
        /// one restored from this same cache, and before checking ADEnable.
        /// </summary>
        private void SetValidConfig(ADConfig config)
        {
            var conf_str = JsonConvert.SerializeObject(config);
            if (LOG_VERBOSE)
                Log(">>>> SetValid Config "+conf_str);
            PrefHelper.SetString(KEY_LAST_VALID_CONFIG, conf_str);
        }

        /// <summary>
        /// Returns null when nothing is stored or the stored JSON fails to deserialize, and
        /// ProcessConfig then leaves the dispatcher's current settings in place.
        /// </summary>
        private ADConfig GetLastValidConfig()
        {
            var conf_str = PrefHelper.GetString(KEY_LAST_VALID_CONFIG, null);
            if (LOG_VERBOSE)
                Log("<<<< GetValid Config " + conf_str);
            if (string.IsNullOrEmpty(conf_str))
            {
                return null;
            }
            try
            {
                return JsonConvert.DeserializeObject<ADConfig>(conf_str);
            }
            catch (Exception)
            {
                Log("Parse Last Valid Config Failed!");
                return null;
            }
        }

        #endregion

        #region AD Config

        /// <summary>
        /// Synchronous startup pass: applies the legacy banned list, processes the mediation config
        /// available now, then starts the asynchronous refresh. An exception at any step skips the
        /// remaining steps and is reported as a parse failure; the refresh still comes later from
        /// the pull timer.
        /// </summary>
        private void LoadFrameworkConfig()
        {
            if (LOG_VERBOSE)
                Log("[Config]Start Load AD Config");
            try
            {
                var frameworkData = FrameworkConfig.GetFrameworkConfig();
                if (LOG_VERBOSE)
                    Log("[Config]Load FrameworkConfig :" + frameworkData);
                ProcessLegacyConfig(frameworkData);

                var configData = FrameworkConfig.GetAdMediationConfig();
                ProcessConfig(configData);

                UpdateADMediationConfig();
            }
            catch (Exception e)
            {
                Log("[Config]LoadFrameworkConfig exception: " + e.Message + e.StackTrace);
                AdAnalysis.EventUpdateADMediationConfigFailed("ParseFail-"+e.Message);
            }
        }
        /// <summary>
        /// Reads the AdManager_BannedSDKs property, whose value as text must deserialize to a list
        /// of provider names, and passes that list to the dispatcher; a null config or a missing
        /// property changes nothing.
        /// </summary>
        private void ProcessLegacyConfig(JObject config)
        {
            //read banned providers first because sometime initsdk will less than 1s
            if (config != null)
            {
                var jsonkey = config.Property("AdManager_BannedSDKs");
                if (jsonkey != null)
                {
                    var bannedAD = JsonConvert.DeserializeObject<List<string>>(jsonkey.Value.ToString());

                    AdDispatcher.instance.SetBannedADSDKs(bannedAD);

                }
            }
        }

        /// <summary>
        /// Reads the same framework config as LoadFrameworkConfig, but before the dispatcher's
        /// Init; returns quietly when there is no config or no matching key.
        /// </summary>
        private void TryApplyCachedConfigData()
        {
            var configData = FrameworkConfig.GetFrameworkConfig();
            if(configData == null)
            {
                return;
            }
            // Example: typeof(AdManager).ToString() gives "PELTARO.AdManager", which becomes
            // "AdManager_BannedSDKs", the same key ProcessLegacyConfig reads. A parse exception
            // here is not caught, so Init stops with IsInited still false.
            var key = (typeof(AdManager)).ToString() + "_BannedSDKs";//切包外的名字带"PELTARO."
            key = key.Replace("PELTARO.", "");
            var jsonkey = configData.Property(key);
            if (jsonkey == null)
                return;
            var bannedAD = JsonConvert.DeserializeObject<List<string>>(jsonkey.Value.ToString());
            AdDispatcher.instance.SetBannedADSDKs(bannedAD);
        }

        /// <summary>
        /// Called from LoadFrameworkConfig and on each pull timer firing; the result arrives later
        /// through the callback. A null result is reported and leaves the current configuration in
        /// place.
        /// </summary>
        public void UpdateADMediationConfig()
        {
            FrameworkConfig.GetAdMediationConfigAsync(delegate (JObject data)
            {
                if (LOG_VERBOSE)
                    Log("===============Update Config Sync=================");
                if (data == null)
                {
                    Log("[Config]UpdateAdMediationConfig Is null");
                    AdAnalysis.EventUpdateADMediationConfigFailed("ParseFailed: data is null");
                    return;
                }
                ProcessConfig(data);
                if (LOG_VERBOSE)
                    Log("[Config]UpdateAdMediationConfig Success");
            });
        }

        /// <summary>
        /// Turns one mediation JSON object into dispatcher settings. A null input returns at once;
        /// a parse failure falls back to the cached last valid config; a null result from either
        /// path stops with no changes. After saving, a disabled config stops before any dispatcher
        /// call, so play timeout, refresh interval and tiers all keep their previous values.
        /// </summary>
        private void ProcessConfig(JObject config)
        {
            ADConfig adconfig = null;
            try
            {
                if (config == null)
                {
                    return;
                }
                adconfig = config.ToObject<ADConfig>();
            }
            catch (Exception e)
            {
                Log("[Config]ParseConfig failed: " + e.Message + e.StackTrace);
                AdAnalysis.EventUpdateADMediationConfigFailed("ParseConfigFailed-"+e.Message);
                //parse fail
                //try use cache
                adconfig = GetLastValidConfig();
                if (LOG_VERBOSE)
                    Log("Valid Config "+adconfig);
            }

            if (adconfig == null)
            {
                return;
            }

            SetValidConfig(adconfig);

            if (LOG_VERBOSE)
                Log("[Config]" + JsonConvert.SerializeObject(config));  //实际广告配置有很多对象的属性是只读的，这样打印会报错导致程序中断

            #region UsingCachedConfig
            // Read before the DNS check below, so this pass uses the region persisted earlier; the
            // value is also captured for the callback's comparison.
            var lastRegion = GetLastConfigRegion();
            if (LOG_VERBOSE)
                Log("[Config] LastRegion " + lastRegion);
            if (!adconfig.ADEnable)
            {
                Log("[Config] AdConfig not enabled!");
                return;
            }

            AdDispatcher.instance.SetPlayTimeOut(adconfig.ADPlayTimeout);

            SetUpdateInterval(adconfig.ADConfigUpdateInterval);

            // Records which region's tiers this pass actually applies, so the DNS callback can
            // skip a repeat. Example: lastRegion china but no china entry in RegionConfig applies
            // global and sets this to global.
            var lastApplyRegion = lastRegion;

            // China tiers are used only when the persisted region is china and RegionConfig has an
            // entry whose Region lowercases to "china"; every branch passes the top-level
            // BannedADProviders and ADConfigID.
            if (lastRegion == KEY_CHINA && adconfig.RegionConfig != null && adconfig.RegionConfig.Count != 0)
            {
                var china = adconfig.RegionConfig.Find(x => x.Region.ToLower() == "china");
                if (china != null)
                {
                    AdDispatcher.instance.ApplyConfig(china.FirstImpression, china.FirstImpressionTiers, adconfig.BannedADProviders, china.PriorityOrder, "china", adconfig.ADConfigID);
                    AdAnalysis.EventUseConfig(KEY_CHINA, adconfig.ADConfigID);
                }
                else
                {
                    AdDispatcher.instance.ApplyConfig(adconfig.FirstImpression, adconfig.FirstImpressionTiers, adconfig.BannedADProviders,
                        adconfig.PriorityOrder, "global", adconfig.ADConfigID);
                    AdAnalysis.EventUseConfig(KEY_GLOBAL, adconfig.ADConfigID);
                    lastApplyRegion = KEY_GLOBAL;
                }
            }
            else
            {
                AdDispatcher.instance.ApplyConfig(adconfig.FirstImpression, adconfig.FirstImpressionTiers, adconfig.BannedADProviders,
                    adconfig.PriorityOrder, "global", adconfig.ADConfigID);
                AdAnalysis.EventUseConfig(KEY_GLOBAL, adconfig.ADConfigID);
            }
            #endregion
            // The flag is static, so once any DNS callback has set it, every later config in this
            // process relies on the persisted region.
            if (s_initialDNSCheckGet)
            {
                //使用缓存的结果，不重新检测
                if (LOG_VERBOSE)
                    Log("DNS Already Checked: "+lastRegion);
                return;
            }
            // The callback captures this call's adconfig and lastApplyRegion, and reapplies only
            // when the detected region differs from what was just applied.
            DnsChecker.instance.MakeCheck(delegate(DnsLocationDetector.ResultEnum result)
            {
                if (LOG_VERBOSE)
                    Log("===========FetchDNS============");
                if (LOG_VERBOSE)
                    Log("[Config]Current DNS REGION: " + result);
                switch (result)
                {
                    // A China result with a null or empty RegionConfig applies nothing here,
                    // leaving the global tiers applied above. With entries present, china tiers
                    // are applied unless already applied, or global tiers when no china entry
                    // exists and global was not already applied.
                    case DnsLocationDetector.ResultEnum.China:
                        SetConfigRegion(KEY_CHINA);
                        s_initialDNSCheckGet = true;
                        if (adconfig.RegionConfig != null && adconfig.RegionConfig.Count != 0)
                        {
                            var china = adconfig.RegionConfig.Find(x => x.Region.ToLower() == "china");
                            if(china!=null)
                            {
                                if(lastApplyRegion == KEY_CHINA)
                                {
                                    //这里不apply，因为上次启动时已经apply一次china了
                                    if (LOG_VERBOSE)
                                        Log("[Config] skip apply. last apply region remains same. "+lastApplyRegion);
                                    break;
                                }
                                AdDispatcher.instance.ApplyConfig(china.FirstImpression, china.FirstImpressionTiers, adconfig.BannedADProviders, china.PriorityOrder, "china", adconfig.ADConfigID);
                                AdAnalysis.EventUseConfig(KEY_CHINA, adconfig.ADConfigID);
                            }
                            else
                            {
                                if (lastApplyRegion == KEY_GLOBAL)
                                {
                                    //这里不apply，因为上次启动时已经apply一次global了
                                    if (LOG_VERBOSE)
                                        Log("[Config] skip apply. last apply region remains same. " + lastApplyRegion);
                                    break;
                                }
                                AdDispatcher.instance.ApplyConfig(adconfig.FirstImpression, adconfig.FirstImpressionTiers, adconfig.BannedADProviders,
                                    adconfig.PriorityOrder, "global", adconfig.ADConfigID);
                                AdAnalysis.EventUseConfig(KEY_GLOBAL, adconfig.ADConfigID);
                            }
                        }
                        break;
                    // Example: lastRegion was china with a china entry, so china tiers were
                    // applied above; a Global result now persists global and applies the top-level
                    // tiers. If global was already applied, nothing is reapplied.
                    case DnsLocationDetector.ResultEnum.Global:
                        SetConfigRegion(KEY_GLOBAL);
                        s_initialDNSCheckGet = true;
                        if (lastApplyRegion == KEY_GLOBAL)
                        {
                            //这里不apply，因为上次启动时已经apply一次global了
                            if (LOG_VERBOSE)
                                Log("[Config] skip apply. last apply region remains same. " + lastApplyRegion);

                            break;
                        }
                        AdDispatcher.instance.ApplyConfig(adconfig.FirstImpression, adconfig.FirstImpressionTiers, adconfig.BannedADProviders,
                            adconfig.PriorityOrder, "global", adconfig.ADConfigID);
                        AdAnalysis.EventUseConfig(KEY_GLOBAL, adconfig.ADConfigID);
                        break;
                    // A failed check changes neither the persisted region nor the flag, so the
                    // next ProcessConfig checks again.
                    case DnsLocationDetector.ResultEnum.Faild:
                    default:
                        break;
                }
                
            });
        
        }
        #endregion
        /// <summary>
        /// Static, so once set it lasts for the process even across AdManager instances; only a
        /// China or Global DNS result sets it.
        /// </summary>
        private static bool s_initialDNSCheckGet = false;//第一次才强制apply,之后要用非第一次的规则

        private void OnChanceAdSDKInfoActiveChanged(AdSDKInfo info)
        {
        }

        private void OnChanceAdSDKInfoSettingChanged(AdSDKInfo info)
        {
        }

        /// <summary>
        /// Instantiates the prefab loaded from Resources under that name, renames the copy to drop
        /// Unity's "(Clone)" suffix, and parents it under a scene object named ThirdPartSdk when
        /// one exists, otherwise leaving it at the scene root.
        /// </summary>
        private GameObject TapjoyCreatePrefab()
        {
            GameObject s = Instantiate(Resources.Load("TapjoyUnity", typeof(GameObject))) as GameObject;
            s.name = "TapjoyUnity";
            GameObject goThirdPartSdk = GameObject.Find("ThirdPartSdk");
            if (goThirdPartSdk != null)
            {
                s.transform.SetParent(goThirdPartSdk.transform);
            }
            return s;
        }

        private void OnTapjoyAdSDKInfoActiveChanged(AdSDKInfo info)
        {
            
        }

        private void OnWZAdSDKInfoActiveChanged(AdSDKInfo info)
        {
        }
    }
}
