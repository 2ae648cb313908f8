using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PELTARO
{
    /// <summary>
    /// Holds the providers of the ad SDK infos active on this platform (on the stand-in engine the
    /// Dummy one) and picks, for each show, a ready provider by the mediation config: the
    /// first-impression tiers until a first video has shown (when the config asks for them), else
    /// the priority tiers; in the first tier with a ready provider, one is drawn by weight. With no
    /// tier matching, any ready provider is used. Banned SDKs, disabled SDKs and a network the
    /// settings exclude give no ads.
    /// </summary>
    public class AdDispatcher : SingletonMonoBehaviourClass<AdDispatcher>
    {
        public bool IsShowing { get; set; }
        public bool mWifiEnable = true;
        public bool mCarrierEnable = true;

        bool m_inited;
        bool m_networkAllowed = true;
        float m_playTimeout = 30f;
        bool m_firstImpression;
        bool m_firstImpressionUsed;
        List<AdManager.ADOrderTier> m_firstImpressionTiers = new List<AdManager.ADOrderTier>();
        List<AdManager.ADOrderTier> m_priorityOrder = new List<AdManager.ADOrderTier>();
        HashSet<string> m_banned = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        readonly Dictionary<AdSDKInfo, AdProvider> m_providers = new Dictionary<AdSDKInfo, AdProvider>();
        string m_showingProvider;

        public void Init()
        {
            if (m_inited)
                return;
            m_inited = true;
            foreach (var info in AdManager.instance.GetCurrentSDKInfos().Where(i => i.IsActive))
            {
                var provider = info.GetProvider();
                if (provider == null)
                {
                    AdManager.Log("no provider for " + info.Name);
                    continue;
                }
                provider.Init();
                m_providers[info] = provider;
            }
            RefreshNetworkSettings();
        }

        /// <summary>Applies a mediation config; region and id are only logged.</summary>
        public void ApplyConfig(bool firstImpression, List<AdManager.ADOrderTier> firstImpressionTiers, List<string> bannedProviders,
            List<AdManager.ADOrderTier> priorityOrder, string region, string configId)
        {
            m_firstImpression = firstImpression;
            m_firstImpressionTiers = firstImpressionTiers ?? new List<AdManager.ADOrderTier>();
            m_priorityOrder = priorityOrder ?? new List<AdManager.ADOrderTier>();
            if (bannedProviders != null)
                SetBannedADSDKs(bannedProviders);
            AdManager.Log("apply config " + configId + " region " + region);
        }

        /// <summary>The legacy order: its "Video" list of {provider: weight} groups becomes the priority tiers.</summary>
        public void Reorder(Dictionary<string, List<Dictionary<string, int>>> orderdic)
        {
            List<Dictionary<string, int>> video;
            if (orderdic == null || !orderdic.TryGetValue("Video", out video) || video == null)
                return;
            m_priorityOrder = video.Select(g => new AdManager.ADOrderTier { Priority = g }).ToList();
        }

        public void SetBannedADSDKs(List<string> banned)
        {
            m_banned = new HashSet<string>(banned ?? new List<string>(), StringComparer.OrdinalIgnoreCase);
        }

        public void SetADSDKEnabled(string sdkenumName, bool enable)
        {
            AdSDKEnum sdkenum;
            if (Enum.TryParse(sdkenumName, out sdkenum))
                SetADSDKEnabled(sdkenum, enable);
            else
                AdManager.Log("unknown ad sdk " + sdkenumName);
        }

        public void SetADSDKEnabled(AdSDKEnum sdkenum, bool enable)
        {
            foreach (var pair in m_providers.Where(p => p.Key.SdkEnum.Equals(sdkenum)))
                pair.Value.Active = enable;
        }

        public void SetPlayTimeOut(float timeout)
        {
            m_playTimeout = timeout;
        }

        public void SetFirstImpressionUsed()
        {
            m_firstImpressionUsed = true;
        }

        /// <summary>Clears a showing state that never finished; true when there was one.</summary>
        public bool ResetADStatus()
        {
            bool wasShowing = IsShowing;
            IsShowing = false;
            CancelInvoke("_playVideoTimeout");
            return wasShowing;
        }

        /// <summary>Ads are allowed on Wi-Fi when mWifiEnable, on carrier data when mCarrierEnable.</summary>
        public void RefreshNetworkSettings()
        {
            var reach = Application.internetReachability;
            m_networkAllowed = reach == NetworkReachability.ReachableViaLocalAreaNetwork ? mWifiEnable
                : reach == NetworkReachability.ReachableViaCarrierDataNetwork ? mCarrierEnable : true;
        }

        #region video
        public bool IsVideoReady(string placement)
        {
            // Every usable provider is asked, as asking is also what lets a provider report its load.
            bool ready = false;
            foreach (var p in Usable<IAdProviderVideo>(p => p.VideoEnable))
                ready |= p.Value.IsVideoReady(placement);
            return ready;
        }

        public string ShowVideo(string placement)
        {
            var info = ShowVideoWithExtraInfo(placement);
            return info.Success ? info.Supplier : null;
        }

        public ADShowInfo ShowVideoWithExtraInfo(string placement)
        {
            if (IsShowing)
                return new ADShowInfo(false, "an ad is showing");
            bool first = m_firstImpression && !m_firstImpressionUsed && m_firstImpressionTiers.Count > 0;
            var provider = Pick(Usable<IAdProviderVideo>(p => p.VideoEnable).Where(p => p.Value.IsVideoReady(placement)).ToList(),
                first ? m_firstImpressionTiers : m_priorityOrder);
            if (provider.Key == null)
                return new ADShowInfo(false, "no video ready");
            IsShowing = true;
            m_showingProvider = provider.Key.ProviderName;
            provider.Value.ShowVideo(placement);
            CancelInvoke("_playVideoTimeout");
            Invoke("_playVideoTimeout", m_playTimeout);
            return new ADShowInfo(true, m_showingProvider);
        }

        /// <summary>A video that never reported its end counts as failed after the play timeout.</summary>
        void _playVideoTimeout()
        {
            if (!IsShowing)
                return;
            AdManager.Log("video timeout: " + m_showingProvider);
            AdManager.instance.OnVideoFinish(new AdFinishResult(false, m_showingProvider));
        }
        #endregion

        #region interstitial
        public bool IsInterstitialReady(string placement)
        {
            bool ready = false;
            foreach (var p in Usable<IAdProviderInterstitial>(p => p.InterstitialEnable))
                ready |= p.Value.IsInterstitialReady(placement);
            return ready;
        }

        public string ShowInterstitial(string placement)
        {
            var provider = Pick(Usable<IAdProviderInterstitial>(p => p.InterstitialEnable).Where(p => p.Value.IsInterstitialReady(placement)).ToList(),
                m_priorityOrder);
            if (provider.Key == null)
                return null;
            provider.Value.ShowInterstitial(placement);
            return provider.Key.ProviderName;
        }
        #endregion

        #region wall
        public bool IsWallReady()
        {
            return Usable<IAdProviderWall>(p => p.WallEnable).Any(p => p.Value.IsWallReady(null));
        }

        public void ShowWall(string placement)
        {
            var provider = Usable<IAdProviderWall>(p => p.WallEnable).FirstOrDefault(p => p.Value.IsWallReady(placement));
            if (provider.Value != null)
                provider.Value.ShowWall(placement);
        }

        public void WallGetReward()
        {
            foreach (var p in Usable<IAdProviderWall>(p => p.WallEnable))
                p.Value.GetWallReward();
        }

        public void WallSpendCurrency(int count)
        {
            foreach (var p in Usable<IAdProviderWall>(p => p.WallEnable))
                p.Value.SpendCurrency(count);
        }
        #endregion

        /// <summary>Providers of kind T that are enabled, not banned, on an allowed network.</summary>
        List<KeyValuePair<AdProvider, T>> Usable<T>(Func<AdProvider, bool> enabled) where T : class
        {
            Init();
            var list = new List<KeyValuePair<AdProvider, T>>();
            if (!m_networkAllowed)
                return list;
            foreach (var pair in m_providers)
            {
                var kind = pair.Value as T;
                if (kind != null && enabled(pair.Value) && !IsBanned(pair.Key, pair.Value))
                    list.Add(new KeyValuePair<AdProvider, T>(pair.Value, kind));
            }
            return list;
        }

        bool IsBanned(AdSDKInfo info, AdProvider provider)
        {
            return m_banned.Contains(info.Name) || m_banned.Contains(provider.ProviderName) || m_banned.Contains(AdSDKInfo.MapEnum(info.Name));
        }

        static bool NameMatches(string key, AdProvider provider)
        {
            return string.Equals(key, provider.ProviderName, StringComparison.OrdinalIgnoreCase)
                || string.Equals(key, provider.SDKInfoName, StringComparison.OrdinalIgnoreCase)
                || string.Equals(AdSDKInfo.MapEnum(key), AdSDKInfo.MapEnum(provider.SDKInfoName), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>In the first tier naming a ready provider with a weight above 0, a draw by weight; else any ready one.</summary>
        static KeyValuePair<AdProvider, T> Pick<T>(List<KeyValuePair<AdProvider, T>> ready, List<AdManager.ADOrderTier> tiers)
        {
            if (ready.Count == 0)
                return default(KeyValuePair<AdProvider, T>);
            foreach (var tier in tiers.Where(t => t != null && t.Priority != null))
            {
                var weighted = ready.Select(r => new { r, w = tier.Priority.Where(e => e.Value > 0 && NameMatches(e.Key, r.Key)).Sum(e => e.Value) })
                    .Where(x => x.w > 0).ToList();
                if (weighted.Count == 0)
                    continue;
                int roll = UnityEngine.Random.Range(0, weighted.Sum(x => x.w));
                foreach (var x in weighted)
                {
                    if (roll < x.w)
                        return x.r;
                    roll -= x.w;
                }
            }
            return ready[UnityEngine.Random.Range(0, ready.Count)];
        }
    }

    /// <summary>Ad analytics events ("ADT" category) through the SDK's analytics delegate.</summary>
    public static class AdAnalysis
    {
        const string CATEGORY = "ADT";

        public static void EventVideoStart(string adNetwork, string provider, string placement, string extra)
        {
            Delegater.LogEvent(CATEGORY, "VideoStart", provider, 0, new Hashtable { { "network", adNetwork }, { "placement", placement }, { "extra", extra } });
        }

        public static void EventVideoResult(bool success, string adNetwork, string provider, string placement, string extra)
        {
            Delegater.LogEvent(CATEGORY, success ? "VideoSuccess" : "VideoFailed", provider, success ? 1 : 0,
                new Hashtable { { "network", adNetwork }, { "placement", placement }, { "extra", extra } });
        }

        public static void EventVideoClick(string provider)
        {
            Delegater.LogEvent(CATEGORY, "VideoClick", provider);
        }

        public static void EventUseConfig(string region, string configId)
        {
            Delegater.LogEvent(CATEGORY, "UseConfig", region, 0, new Hashtable { { "config_id", configId } });
        }

        public static void EventUpdateADMediationConfigFailed(string reason)
        {
            Delegater.LogEvent(CATEGORY, "UpdateConfigFailed", reason);
        }
    }

    /// <summary>
    /// The SDK's framework and ad-mediation settings: JSON TextAssets "FrameworkConfig" and
    /// "AdMediationConfig" in Resources (null when absent). The maker's remote copy has no address
    /// in the source, so the asynchronous read answers with the same local settings.
    /// </summary>
    public static class FrameworkConfig
    {
        public static Newtonsoft.Json.Linq.JObject GetFrameworkConfig()
        {
            return Load(ConfigureEnum.FrameworkConfig.ToString());
        }

        public static Newtonsoft.Json.Linq.JObject GetAdMediationConfig()
        {
            return Load(ConfigureEnum.AdMediationConfig.ToString());
        }

        public static void GetAdMediationConfigAsync(Action<Newtonsoft.Json.Linq.JObject> callback)
        {
            callback?.Invoke(GetAdMediationConfig());
        }

        static Newtonsoft.Json.Linq.JObject Load(string name)
        {
            var asset = Resources.Load<TextAsset>(name);
            return asset == null || string.IsNullOrEmpty(asset.text) ? null : Newtonsoft.Json.Linq.JObject.Parse(asset.text);
        }
    }
}
