using System;
using System.Collections.Generic;

namespace PELTARO
{
    /// <summary>
    /// Cloud save on the maker's game-save server (main save and patch, by data type). The server's
    /// request paths are not in the source; only the DevTool pages and samples use this service.
    /// The protocol here is the stand-in server's (stubs/Server), not the maker's: each call is a JSON
    /// POST to {game-save server}persistent/{upload, download, friend} with the bytes in Base64 (the
    /// downloader named by the UserId header), answered with an APIResult as JSON.
    /// </summary>
    public static class PersistentService
    {
        public class DownloadDataInfo
        {
            public Dictionary<string, object> meta;
            public byte[] mainData;
            public byte[] patchData;
        }

        public class DownloadedData
        {
            public byte[] mainData;
            public byte[] patchData;
            public bool forceUpdate;
        }

        /// <summary>The game-save server; null picks the one for the region the DNS check found.</summary>
        public static string ServerURL { get; private set; }

        public static void Init(string serverURL = null)
        {
            ServerURL = serverURL ?? (SingletonMonoBehaviourClass<NetworkManager>.instance.LastDNSLocation == DnsLocationDetector.ResultEnum.China
                ? PELTAROServerConfig.currentConfig.GAMESAVE_SERVER_CHINA : PELTAROServerConfig.currentConfig.GAMESAVE_SERVER_GLOBAL);
        }

        /// <summary>The first form of UploadDataV2, for the signed-in account: callback(success).</summary>
        public static void UploadData(byte[] data, bool isMain, int dataType, Action<bool> callback)
        {
            UploadDataV2(SingletonMonoBehaviourClass<LoginManager>.instance.AccountID, data, isMain, dataType, result => callback?.Invoke(result.success));
        }

        /// <summary>The first form of DownloadDataV2: callback(success, main save, patch).</summary>
        public static void DownloadData(int dataType, Action<bool, byte[], byte[]> callback)
        {
            DownloadDataV2(dataType, result => callback?.Invoke(result.success, result.success ? result.data.mainData : null, result.success ? result.data.patchData : null));
        }

        /// <summary>Stores the data as the user's main save (isMain) or as its patch; signMethod, if given, signs the Base64 data.</summary>
        public static void UploadDataV2(string userId, byte[] data, bool isMain, int dataType, Action<APIResult<string>> callback,
            Func<string, string> signMethod = null)
        {
            string base64 = data == null ? null : Convert.ToBase64String(data);
            var body = new Dictionary<string, object> { { "userId", userId }, { "dataType", dataType }, { "isMain", isMain }, { "data", base64 } };
            if (signMethod != null && base64 != null) body["sign"] = signMethod(base64);
            Call("upload", body, callback);
        }

        /// <summary>The signed-in user's main save and patch of that data type.</summary>
        public static void DownloadDataV2(int dataType, Action<APIResult<DownloadedData>> callback)
        {
            Call("download", new Dictionary<string, object> { { "dataType", dataType } }, callback);
        }

        public static void DownloadFriendDataV2(int dataType, string friendId, Action<APIResult<DownloadedData>> callback)
        {
            Call("friend", new Dictionary<string, object> { { "dataType", dataType }, { "friendId", friendId } }, callback);
        }

        static void Call<T>(string op, Dictionary<string, object> body, Action<APIResult<T>> callback)
        {
            if (ServerURL == null)
            {
                callback?.Invoke(APIResult<T>.Error(APICommonError.NotInited));
                return;
            }
            var req = PELTAROWebRequest.CreatePELTARORequest("PersistentService", "POST", ServerURL + "persistent/" + op, JsonHelper.jsonEncode(body));
            req.send(resp =>
            {
                APIResult<T> result = null;
                if (resp.responseCode != 200)
                    result = APIResult<T>.Error(APICommonError.NetworkError, resp.Text, (int)resp.responseCode);
                else if (!resp.ParseData(ref result) || result == null)
                    result = APIResult<T>.Error(APICommonError.ParseFailed);
                callback?.Invoke(result);
            });
        }
    }

    /// <summary>
    /// Values that outlive a reinstall (on iOS the shared keychain), by identifier. Here they are kept
    /// in the preferences, one JSON map per identifier.
    /// </summary>
    public static class ReinstallPersistent
    {
        const string KEY_PREFIX = "PELTARO_KEYCHAIN_";

        static Dictionary<string, string> Read(string identifier)
        {
            string json = PrefHelper.GetString(KEY_PREFIX + identifier);
            return string.IsNullOrEmpty(json) ? new Dictionary<string, string>() : JsonHelper.jsonDecode<Dictionary<string, string>>(json);
        }

        public static void SharedKeychainPut(string key, string value, string identifier)
        {
            var values = Read(identifier);
            values[key] = value;
            PrefHelper.SetString(KEY_PREFIX + identifier, JsonHelper.jsonEncode(values));
        }

        /// <summary>The stored value, or "" when there is none.</summary>
        public static string SharedKeychainGet(string key, string identifier)
        {
            string value;
            return Read(identifier).TryGetValue(key, out value) && value != null ? value : string.Empty;
        }

        public static void SharedKeychainRemove(string key, string identifier)
        {
            var values = Read(identifier);
            if (values.Remove(key))
                PrefHelper.SetString(KEY_PREFIX + identifier, JsonHelper.jsonEncode(values));
        }

        public static void SharedKeychainClear(string identifier)
        {
            PrefHelper.SetString(KEY_PREFIX + identifier, null);
        }
    }
}
