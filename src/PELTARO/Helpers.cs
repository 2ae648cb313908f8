using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using UnityEngine;

namespace PELTARO
{
    public static class JsonHelper
    {
        public static string jsonEncode(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }

        public static T jsonDecode<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }
    }

    /// <summary>Preferences on PlayerPrefs; a null string removes the key.</summary>
    public static class PrefHelper
    {
        public static string GetString(string key, string defaultValue = null)
        {
            return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetString(key) : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            if (value == null) PlayerPrefs.DeleteKey(key);
            else PlayerPrefs.SetString(key, value);
            PlayerPrefs.Save();
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return PlayerPrefs.GetInt(key, defaultValue);
        }

        public static void SetInt(string key, int value)
        {
            PlayerPrefs.SetInt(key, value);
            PlayerPrefs.Save();
        }
    }

    public static class Helper
    {
        /// <summary>Upper-case hex MD5 of the UTF-8 text (callers lower-case it).</summary>
        public static string CalculateMD5Hash(string input)
        {
            byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(input ?? ""));
            return Convert.ToHexString(hash);
        }

        public static string GenGUIDBase64()
        {
            return Convert.ToBase64String(Guid.NewGuid().ToByteArray());
        }

        /// <summary>The advertising ids exist only on iOS; elsewhere they are empty.</summary>
        public static string GetiOS_IDFA()
        {
            return Application.platform == RuntimePlatform.IPhonePlayer ? PELTARONative.GetSharedPref("idfa") ?? "" : "";
        }

        public static string GetiOS_IDFV()
        {
            return Application.platform == RuntimePlatform.IPhonePlayer ? PELTARONative.GetSharedPref("idfv") ?? "" : "";
        }

        public static string reverse(string text)
        {
            if (text == null) return null;
            char[] chars = text.ToCharArray();
            Array.Reverse(chars);
            return new string(chars);
        }

        public static void SafeExec(Action action)
        {
            try
            {
                action?.Invoke();
            }
            catch (Exception e)
            {
                Debug.LogError("SafeExec exception: " + e);
            }
        }
    }

    public static class BasisHelper
    {
        static int s_onceToken = 0;

        public static string EscapeURL(string text)
        {
            return Uri.EscapeDataString(text ?? "");
        }

        /// <summary>Unix time in seconds.</summary>
        public static long TimeStampNow()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        /// <summary>A new token for each call, to match a native reply with its request.</summary>
        public static int NewOnceToken()
        {
            return System.Threading.Interlocked.Increment(ref s_onceToken);
        }
    }

    public static class ReflectionHelper
    {
        /// <summary>The assembly that holds the SDK and the game code.</summary>
        public static Assembly AssemblyEngine
        {
            get { return typeof(ReflectionHelper).Assembly; }
        }

        public static List<Type> GetTypesByAttribute(Type attributeType, Assembly assembly)
        {
            return assembly.GetTypes().Where(t => t.IsDefined(attributeType, false)).ToList();
        }

        public static T GetAttributeFirst<T>(Type type) where T : Attribute
        {
            return type.GetCustomAttributes(typeof(T), false).FirstOrDefault() as T;
        }

        public static object GetFieldValue(Type type, string fieldName, BindingFlags flags)
        {
            FieldInfo field = type.GetField(fieldName, flags);
            return field == null ? null : field.GetValue(null);
        }
    }

    /// <summary>
    /// Verifies RSA (PKCS#1 v1.5, SHA-256) signatures with a public key given as base64 DER
    /// (SubjectPublicKeyInfo), PEM or XML. With no key, or a key that does not load, nothing
    /// verifies.
    /// </summary>
    public class RSAHelper
    {
        RSA m_rsa;

        public RSAHelper(string publicKey)
        {
            if (string.IsNullOrEmpty(publicKey)) return;
            try
            {
                var rsa = RSA.Create();
                string key = publicKey.Trim();
                if (key.StartsWith("<")) rsa.FromXmlString(key);
                else if (key.StartsWith("-----")) rsa.ImportFromPem(key);
                else rsa.ImportSubjectPublicKeyInfo(Convert.FromBase64String(key), out _);
                m_rsa = rsa;
            }
            catch (Exception e)
            {
                Debug.LogError("RSAHelper: public key not usable: " + e.Message);
                m_rsa = null;
            }
        }

        public bool VerifyData(byte[] data, byte[] signature)
        {
            if (m_rsa == null || data == null || signature == null) return false;
            try
            {
                return m_rsa.VerifyData(data, signature, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>The signature is base64 text over the UTF-8 bytes of data.</summary>
        public bool VerifyData(string data, string signatureBase64)
        {
            if (data == null || string.IsNullOrEmpty(signatureBase64)) return false;
            byte[] sig;
            try
            {
                sig = Convert.FromBase64String(signatureBase64);
            }
            catch (FormatException)
            {
                return false;
            }
            return VerifyData(Encoding.UTF8.GetBytes(data), sig);
        }
    }

    public static class ApplicationHelper
    {
        public static string BundleIdentifier
        {
            get { return Application.identifier; }
        }

        public static string OS_VERSION
        {
            get { return SystemInfo.operatingSystem; }
        }
    }

    /// <summary>The device id: the engine's unique identifier, stable per data folder.</summary>
    public static class DeviceID
    {
        public static string GetDeviceID()
        {
            return SystemInfo.deviceUniqueIdentifier;
        }
    }

    /// <summary>Tracking id: a GUID kept in the preferences until a new one is made.</summary>
    public static class TrackingID
    {
        const string KEY_TRACKING_ID = "PELTARO_TRACKING_ID";

        public static string CreateNewTrackingID()
        {
            string id = Guid.NewGuid().ToString("N");
            PrefHelper.SetString(KEY_TRACKING_ID, id);
            return id;
        }

        public static string GetTrackingID()
        {
            string id = PrefHelper.GetString(KEY_TRACKING_ID);
            return string.IsNullOrEmpty(id) ? CreateNewTrackingID() : id;
        }
    }

    /// <summary>
    /// Converters for native-reply JSON whose field names the obfuscator renamed. No obfuscator runs
    /// on this build, so the names are as written and there is nothing to convert.
    /// </summary>
    public static class ObfuscationJsonConverter<T>
    {
        public static readonly JsonConverter[] Converter = new JsonConverter[0];
    }

    /// <summary>
    /// The SDK's common settings: {category: {key: value}} from the TextAsset
    /// "PELTAROCommonConfigDatabase"; a missing file, category or key gives the default.
    /// </summary>
    public static class PELTAROCommonConfigDatabaseRuntime
    {
        static Dictionary<string, Dictionary<string, string>> s_database;

        static Dictionary<string, Dictionary<string, string>> Database
        {
            get
            {
                if (s_database == null)
                {
                    TextAsset asset = Resources.Load<TextAsset>("PELTAROCommonConfigDatabase");
                    s_database = asset == null ? new Dictionary<string, Dictionary<string, string>>()
                        : JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, string>>>(asset.text);
                }
                return s_database;
            }
        }

        public static string GetString(string category, string key, string defaultValue = null)
        {
            Dictionary<string, string> values;
            string value;
            if (Database.TryGetValue(category, out values) && values != null && values.TryGetValue(key, out value))
                return value;
            return defaultValue;
        }

        public static int GetInt(string category, string key, int defaultValue = 0)
        {
            int value;
            return int.TryParse(GetString(category, key), out value) ? value : defaultValue;
        }
    }

    public delegate void KeychainMessageHandler(string key, string value);
    public delegate void KeychainIdentifierChangeHandler(string identifier, Dictionary<string, string> message);
}

namespace PELTARO.Log
{
    /// <summary>
    /// Log switches of the framework's classes. Editor output is on for every class (no switch is turned off);
    /// the native copy goes to the phone's own log, which off the phones does not exist, so it is dropped.
    /// </summary>
    public static class PELTAROFrameworkLogHub
    {
        public static bool IsEditorLogEnable<T>()
        {
            return true;
        }

        public static void LogToNative<T>(string content)
        {
        }
    }
}
