/*
 * Holds remotely supplied settings and converts them to and from a line-based text form. ToString
 * writes one "name:json" line per public field, separated by CRLF, using JsonTool. TryParse splits
 * text into lines, cuts each at its first colon and hands key and value to ParseToValue.
 * ParseToValue deserializes the JSON into the field of that name on a fresh instance. Keys absent
 * from the text leave the defaults set by the initializers and constructor, while a single value
 * that fails to deserialize rejects the whole text.
 */
using System;
using System.Reflection;
using System.Text;
using System.Collections.Generic;

[System.Serializable]
public class RemoteConfig
{
    public int m_announceNum = 0;
    public Dictionary<string, string> m_announceText = new Dictionary<string, string>();
    public string m_annouceImageUrl = "";
    public List<RewardVO> m_announceReward = new List<RewardVO>();
    public DateTime m_announceTime = DateTime.Now;
    public List<string> m_announceLanguage = new List<string>();
    public List<string> m_announceVersion = new List<string>();
    public Dictionary<string, bool> m_remoteSwitcher = new Dictionary<string, bool>();
    public Dictionary<string, int> m_remoteParam1 = new Dictionary<string, int>();
    public Dictionary<string, string> m_remoteText = new Dictionary<string, string>();             // 支持多语言 V1.3.0
    public string m_minVersion = "1.0.0";
    public string m_downloadUrl = "";
    public string m_downloadQrCodeUrl = "";
    public string m_downloadQrCodeMd5 = "";

    public List<string> m_blacklist = new List<string>(); // 黑名单
    /// <summary>
    /// Has no initializer because the constructor fills it. A parsed config lacking this key still
    /// has empty lists under "Interstitial" and "Video". A key present in the text replaces the
    /// whole dictionary, so either entry can then be missing.
    /// </summary>
    public Dictionary<string, List<Dictionary<string, int>>> m_adWeightCfg;

    public Dictionary<string, List<string>> m_logFilter = new Dictionary<string, List<string>>();
    public Dictionary<string, string> m_cfgAdJust = new Dictionary<string, string>();

    public RemoteConfig()
    {
        m_adWeightCfg = new Dictionary<string, List<Dictionary<string, int>>> {
            { "Interstitial", new List<Dictionary<string, int>>() },
            { "Video", new List<Dictionary<string, int>>() }
        };
    }

    public override string ToString()
    {
        StringBuilder builder = new StringBuilder();
        // GetFields() with no binding flags returns the public fields. Their names are the keys
        // ParseToValue switches on, so every key written here is one it recognises.
        FieldInfo[] fields = typeof(RemoteConfig).GetFields();
        foreach (var field in fields)
        {
            if (field.IsPublic)
            {
                // Field names contain no colon, so TryParse's split at the first colon separates
                // name from JSON even when the JSON has colons: "m_remoteParam1:{"a":1}" gives key
                // "m_remoteParam1" and value "{"a":1}".
                builder.AppendFormat("{0}:{1}\r\n", field.Name, SerializeJson(field.GetValue(this)));
            }
        }
        return builder.ToString();
    }

    public static bool TryParse(string str, out RemoteConfig config)
    {
        RemoteConfig config1 = new RemoteConfig();
        // The LF split is only tried when the CRLF split gives null or no parts; if both do, the
        // parse fails with config null.
        string[] parts = FastSplit.StringSplit(str, "\r\n");
        if (parts == null || parts.Length == 0)
            parts = FastSplit.StringSplit(str, "\n");
        if (parts == null || parts.Length == 0)
        {
            config = null;
            return false;
        }
        for (int i = 0; i < parts.Length; i++)
        {
            string s = parts[i];
            // Empty lines and lines without a colon are skipped rather than rejected.
            if (string.IsNullOrEmpty(s)) continue;
            int index = s.IndexOf(':');
            if (index != -1)
            {
                string key = s.Substring(0, index);
                string value = s.Substring(index + 1);
                // The first value that fails aborts everything: config is set to null and the
                // partly filled instance is dropped.
                if (!ParseToValue(config1, key, value))
                {
                    UnityEngine.Debug.Log("Config parse fail ====>" + key + " - " + value);
                    config = null;
                    return false;
                }
            }
        }
        config = config1;
        return true;
    }

    /// <summary>
    /// Any exception from deserialization is caught and reported as false. Keys not matched by a
    /// case fall through to return true, so unknown keys are ignored. A repeated key is
    /// deserialized again and the later value wins.
    /// </summary>
    private static bool ParseToValue(RemoteConfig config, string key, string value)
    {
        try
        {
            switch (key)
            {
                case "m_announceNum":
                    config.m_announceNum = DeserializeJson<int>(value);
                    break;
                case "m_announceText":
                    config.m_announceText = DeserializeJson<Dictionary<string, string>>(value);
                    break;
                case "m_annouceImageUrl":
                    config.m_annouceImageUrl = DeserializeJson<string>(value);
                    break;
                case "m_announceReward":
                    config.m_announceReward = DeserializeJson<List<RewardVO>>(value);
                    break;
                case "m_announceTime":
                    config.m_announceTime = DeserializeJson<DateTime>(value);
                    break;
                case "m_announceLanguage":
                    config.m_announceLanguage = DeserializeJson<List<string>>(value);
                    break;
                case "m_announceVersion":
                    config.m_announceVersion = DeserializeJson<List<string>>(value);
                    break;
                case "m_remoteSwitcher":
                    config.m_remoteSwitcher = DeserializeJson<Dictionary<string, bool>>(value);
                    break;
                case "m_remoteParam1":
                    config.m_remoteParam1 = DeserializeJson<Dictionary<string, int>>(value);
                    break;
                case "m_minVersion":
                    config.m_minVersion = DeserializeJson<string>(value);
                    break;
                case "m_downloadUrl":
                    config.m_downloadUrl = DeserializeJson<string>(value);
                    break;
                case "m_downloadQrCodeUrl":
                    config.m_downloadQrCodeUrl = DeserializeJson<string>(value);
                    break;
                case "m_downloadQrCodeMd5":
                    config.m_downloadQrCodeMd5 = DeserializeJson<string>(value);
                    break;
                case "m_blacklist":
                    config.m_blacklist = DeserializeJson<List<string>>(value);
                    break;
                case "m_adWeightCfg":
                    config.m_adWeightCfg = DeserializeJson<Dictionary<string, List<Dictionary<string, int>>>>(value);
                    break;
                case "m_logFilter":
                    config.m_logFilter = DeserializeJson<Dictionary<string, List<string>>>(value);
                    break;
                case "m_cfgAdJust":
                    config.m_cfgAdJust = DeserializeJson<Dictionary<string, string>>(value);
                    break;
                case "m_remoteText":
                    config.m_remoteText = DeserializeJson< Dictionary<string, string> >(value);
                    break;
            }
            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }

    /// <summary>
    /// The default(T) start is always replaced by JsonTool's result; any exception it throws
    /// propagates to ParseToValue's catch.
    /// </summary>
    protected static T DeserializeJson<T>(string json)
    {
        T result = default(T);
        result = JsonTool.Deserialize<T>(json);

        return result;
    }

    protected static string SerializeJson(object obj)
    {
        return JsonTool.Serialize(obj);
    }
}
