// Stand-in for CodeStage Anti-Cheat Toolkit's ObscuredPrefs: the same values kept in PlayerPrefs, unencrypted.
using System;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public static class ObscuredPrefs
    {
        public static void SetString(string key, string value) { PlayerPrefs.SetString(key, value); }
        public static string GetString(string key, string defaultValue = "") { return PlayerPrefs.GetString(key, defaultValue); }
        public static void SetBool(string key, bool value) { PlayerPrefs.SetInt(key, value ? 1 : 0); }
        public static bool GetBool(string key, bool defaultValue = false) { return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1; }
        public static void SetByteArray(string key, byte[] value) { PlayerPrefs.SetString(key, Convert.ToBase64String(value)); }

        // Without the key: defaultLength bytes of defaultValue, as the toolkit returns.
        public static byte[] GetByteArray(string key, byte defaultValue = 0, int defaultLength = 0)
        {
            if (PlayerPrefs.HasKey(key)) return Convert.FromBase64String(PlayerPrefs.GetString(key));
            var bytes = new byte[defaultLength];
            for (int i = 0; i < bytes.Length; i++) bytes[i] = defaultValue;
            return bytes;
        }

        public static bool HasKey(string key) { return PlayerPrefs.HasKey(key); }
        public static void DeleteKey(string key) { PlayerPrefs.DeleteKey(key); }
        public static void Save() { PlayerPrefs.Save(); }
    }
}
