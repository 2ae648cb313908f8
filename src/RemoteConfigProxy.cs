/*
 * Loads server-side switches, numeric parameters, texts and ad settings, caches the last good
 * config on disk and pushes it into other proxies. LoadSaveData applies the cached file right
 * away, so the other proxies must already be registered by then. FetchCheck downloads again at
 * most once per 7200 units of profile time. A download reaches disk only when it parses, and every
 * successful parse, from disk or network, runs TryParseCfg, which refreshes ad priorities, the
 * other proxies and the blacklist check, then stamps UPDATE_TIME.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using PureMVC.Patterns;
using System.IO;
using System.Xml.Serialization;
using CodeStage.AntiCheat.ObscuredTypes;
using PELTARO;

public class RemoteConfigProxy : Proxy {

    /// <summary>
    /// Starts at the earliest DateTime, meaning no config applied yet, and is set to UTC now after
    /// each successful parse.
    /// </summary>
    public DateTime UPDATE_TIME { get; set; }

    protected Dictionary<string, bool> m_remoteSwitcher;
    protected Dictionary<string, int> m_remoteParam1;
    protected Dictionary<string, string> m_remoteText;

    protected ProfileVO m_profileVO;

    /// <summary>
    /// Profile time of the last fetch attempt, 0 until the first Fetch, so the first check fetches
    /// once the profile time reaches 7200.
    /// </summary>
    protected double m_lastFetchTime;

    public string m_localFilePath;

    public RemoteConfigProxy() : base("proxy_remote_config") {
        m_localFilePath = Application.persistentDataPath + "/RemoteConfig.cfg";
        UPDATE_TIME = new DateTime(1, 1, 1);
    }

    public void LoadSaveData(AllSaveData save) {
        m_profileVO = save.m_profileVO;
        ReadLocalRemoteConfig();
    }

    public void FetchCheck() {
        if(m_profileVO.m_time - m_lastFetchTime >= 2 * 3600) {
            Fetch();
        }
    }

    public void Fetch() {
        // Stamped before the download starts, so a failed download also waits the full interval
        // before FetchCheck retries.
        m_lastFetchTime = m_profileVO.m_time;
        string cfgUrl = GameChannelMgr.SharedInstance.RemoteConfigPath;
        Debug.Log("Download remoteConfig path: " + cfgUrl);
        GameFacade.Instance.DownloadFile(cfgUrl, onDownloadDone);
    }

    /// <summary>
    /// Before any config has parsed the dictionaries are null, so every getter returns the caller's
    /// default.
    /// </summary>
    public bool IsEnable(string key, bool defaultStatus = false) {
        if(null == m_remoteSwitcher)
            return defaultStatus;

        bool enable;
        if(m_remoteSwitcher.TryGetValue(key, out enable))
            return enable;

        return defaultStatus;
    }

    public float GetNumParam1(string key, float defaultVal)
    {
        if (null == m_remoteParam1)
            return defaultVal;

        int val;
        // The stored value is an int and is only widened to float on return.
        if (m_remoteParam1.TryGetValue(key, out val))
            return val;

        return defaultVal;
    }

    public int GetNumParam1ToInt(string key, int defaultVal = 0)
    {
        if (null == m_remoteParam1)
            return defaultVal;

        int val;
        if (m_remoteParam1.TryGetValue(key, out val))
            return val;

        return defaultVal;
    }

    public string GetRemoteText(string key, string defaultVal) {
        if(null == m_remoteText)
            return defaultVal;

        string val = defaultVal;
        // TryGetValue sets val to null on a miss, so the default has to be returned explicitly
        // below.
        if (m_remoteText.TryGetValue(key, out val))
            return val;

        return defaultVal;
    }

    protected void onDownloadDone(WWW www) {

        // A download error is dropped silently, leaving the cached config and the current settings
        // unchanged.
        if (!string.IsNullOrEmpty(www.error)) {
            return;
        }

        string data = www.text;
        try {
            if (TryParseCfg(data)) {
                // Only text that parsed is cached, encrypted, and the "10-15" notification follows
                // only a successful write.
                File.WriteAllText(m_localFilePath, EncryptTool.Encryptor(data));
                SendNotification("10-15");
            }
        } catch (Exception e) {
            Debug.LogError(e.Message);
        }
    }

    protected bool TryParseCfg(string data) {
        RemoteConfig rc = null;
        if (RemoteConfig.TryParse(data, out rc))
        {
            Debug.Log("刷新广告配置权重");
            try
            {
                if (GameChannelMgr.SharedInstance.AllowRewardedWall)
                {
                    Debug.Log("Ad:Add rewardWall config");
                    // A config that already has a "Wall" entry makes this Add throw; the catch
                    // below then skips the reorder, but the other settings still apply.
                    var list = new List<Dictionary<string, int>> { new Dictionary<string, int> { {"Tapjoy", 10 } } };
                    rc.m_adWeightCfg.Add("Wall", list);
                }
                SingletonMonoBehaviourClass<AdManager>.instance.ReorderProviderPriority(rc.m_adWeightCfg);
            }
            catch (Exception e)
            {
                Debug.Log(e.Message +"|"+e.StackTrace);
            }
            // Runs even when the ad setup above failed.
            RefreshAllSettings(rc);
            CheckBlackList(rc);
            UPDATE_TIME = System.DateTime.UtcNow;
            return true;
        }

        return false;
    }

    private void RefreshAllSettings(RemoteConfig rc) {
        // The dictionaries are replaced before the calls below, because those calls read them
        // through GetRemoteText.
        m_remoteSwitcher = rc.m_remoteSwitcher;
        m_remoteParam1 = rc.m_remoteParam1;
        m_remoteText = rc.m_remoteText;
        BillboardProxy billboardProxy = Facade.RetrieveProxy("proxy_billboard") as BillboardProxy;
        BridgeProxy bridgeProxy = Facade.RetrieveProxy("proxy_bridge") as BridgeProxy;
        TwoDcodeProxy twoDcodeProxy = Facade.RetrieveProxy("proxy_twodcode") as TwoDcodeProxy;
        LocalizationProxy localizationProxy = Facade.RetrieveProxy("proxy_localization") as LocalizationProxy;
        NarrativeProxy narrativeProxy = Facade.RetrieveProxy("proxy_narrative") as NarrativeProxy;
        GiftPackProxy giftPackProxy = Facade.RetrieveProxy("proxy_gift_pack") as GiftPackProxy;

        billboardProxy.UpdateAnnounce(rc);
        twoDcodeProxy.UpdateMarketUrl(rc.m_downloadQrCodeUrl, rc.m_downloadQrCodeMd5);
        bridgeProxy.LOG_FILTER = rc.m_logFilter;
        localizationProxy.UpdateLocalizationText(GetRemoteText("localizeUrl", string.Empty), GetRemoteText("localizeMd5", string.Empty));
        localizationProxy.UpdateStringTableText(GetRemoteText("stringTableUrl", string.Empty), GetRemoteText("stringTableMd5", string.Empty));
        GameFacade.Instance.UpdateAppMinVersion(rc);
        narrativeProxy.UpdateExJoke(GetRemoteText("exJokeUrl", string.Empty), GetRemoteText("exJokeMd5", string.Empty));
        narrativeProxy.UpdateExBoardcast(GetRemoteText("exBoardcastUrl", string.Empty), GetRemoteText("exBoardcastMd5", string.Empty));

        // 刷新礼包数据
        giftPackProxy.RefreshGiftPackData();
    }

    private void CheckBlackList(RemoteConfig rc)
    {
        if(null != rc.m_blacklist && rc.m_blacklist.Count > 0)
        {
            ProfileProxy profile = Facade.RetrieveProxy("proxy_profile") as ProfileProxy;
            // A profile already flagged is left as it is; otherwise a match on the saved device
            // id, the client id or the current device identifier flags it.
            if(!profile.IsCheater())
            {
                if (rc.m_blacklist.Contains(profile.PROFILE_VO.m_deviceID) ||
                    rc.m_blacklist.Contains(profile.PROFILE_VO.m_clientId) ||
                    rc.m_blacklist.Contains(SystemInfo.deviceUniqueIdentifier))
                {
                    profile.SetAsCheater("BlackList");
                }
            }
        }
    }

    protected bool ReadLocalRemoteConfig() {
        // 读取配置
        if (!File.Exists(m_localFilePath)) {
            return false;
        }

        try {
            string data = EncryptTool.Decryptor(File.ReadAllText(m_localFilePath));
            // A file that fails to decrypt or parse returns false and leaves the current settings
            // as they are.
            if (data != null && !string.IsNullOrEmpty(data)) {
                if (TryParseCfg(data)) {
                    return true;
                }
            }
        } catch (Exception e) {
            Debug.LogError(e.Message);
        }

        return false;
    }

    protected string GetLocalCfgMd5() {
        if (!File.Exists(m_localFilePath)) {
            return "";
        }

        try {
            // The hash is taken over the decrypted text, the same form the server sends; a missing
            // or unreadable file yields an empty string.
            return MD5Tool.GetMD5(EncryptTool.Decryptor(File.ReadAllText(m_localFilePath)));
        } catch (Exception e) {
            Debug.LogError(e.Message);
        }
        return "";
    }
}
