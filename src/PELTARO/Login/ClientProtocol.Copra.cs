using System;
using System.Collections.Generic;
using System.Net;
using Newtonsoft.Json;
using UnityEngine;

namespace PELTARO
{
    /// <summary>
    /// The COPRA game-save half of the account client (profiles, bindings, real-name state), on the
    /// same component as the account API. Its server protocol is not in the source: the calls
    /// belong to the online save job.
    /// </summary>
    public partial class ClientProtocol
    {
        public static void SetAppId(string appId)
        {
            ClientProtocolHelper.appId = appId;
        }

        /// <summary>Uploads the save bytes (PUT) to the address the server handed out.</summary>
        public static void UploadProfile(string url, Dictionary<string, string> headers, byte[] data, UploadDataCompletedEventHandler onDone)
        {
            var client = new WebClient();
            if (headers != null)
                foreach (var kv in headers) client.Headers[kv.Key] = kv.Value;
            client.UploadDataCompleted += onDone;
            client.UploadDataCompleted += (sender, e) => client.Dispose();
            client.UploadDataAsync(new Uri(url), "PUT", data);
        }

        public void GetProfile(string accountId, Action<string, _profileDBTable_> cb, object instance)
        {
            throw new NotImplementedException();
        }

        public void GetProfileLock(string accountId, Action<string, string> cb, object instance)
        {
            throw new NotImplementedException();
        }

        public void RequestSaveProfileUrl(string accountId, string profileToken, Action<string, string, Dictionary<string, string>> cb, object instance)
        {
            throw new NotImplementedException();
        }

        public void GetAccount(string accountId, Action<string, _accountDBTable_> cb, object instance)
        {
            throw new NotImplementedException();
        }

        public void BindSocial(string accountId, string providerType, string providerData, Action<string, _accountDBTable_> cb, object instance)
        {
            throw new NotImplementedException();
        }

        public void BindSocialOrTransfer(string accountId, string providerType, string providerData, string fromProviderType,
            Action<string, _accountDBTable_, string> cb, object instance)
        {
            throw new NotImplementedException();
        }

        public void UnbindSocial(string accountId, string providerType, Action<string> cb, object instance)
        {
            throw new NotImplementedException();
        }

        public void TransferAccount(string accountId, string providerToken, Action<string, _accountDBTable_> cb, object instance)
        {
            throw new NotImplementedException();
        }

        public void SignupWithSocial(string providerType, string providerData, Action<string, _accountDBTable_> cb, object instance)
        {
            throw new NotImplementedException();
        }

        public void CheckFCMRequired(string accountId, string profileToken, Action<string, bool, int, bool> cb, object instance)
        {
            throw new NotImplementedException();
        }

        public void UpdateFCM(string accountId, string profileToken, string sname, string sid, Action<string, bool, int> cb, object instance)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>The app id the COPRA client sends, and the channel for errors no request handled.</summary>
    public class ClientProtocolHelper
    {
        public static readonly ClientProtocolHelper instance = new ClientProtocolHelper();

        public static string appId;

        public event Action<string> ErrorHandler;

    }
}

namespace PELTARO.Login
{
    /// <summary>The account as the account server returns it (accounts/me).</summary>
    public class LoginData : ILoginData
    {
        public List<AuthData> auths { get; set; }
        public string userId { get; set; }
        public string trackingId { get; set; }
        public LoginSessionData session { get; set; }
        public LoginFCMData fcm { get; set; }

        const string DATA_KEY = "_CISLOGINDATA";

        public void SaveAccount()
        {
            PrefHelper.SetString(DATA_KEY, JsonConvert.SerializeObject(this));
        }

        public static LoginData Load()
        {
            string json = PrefHelper.GetString(DATA_KEY);
            return string.IsNullOrEmpty(json) ? new LoginData() : JsonConvert.DeserializeObject<LoginData>(json);
        }
    }
}
