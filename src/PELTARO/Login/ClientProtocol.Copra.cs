using System;
using System.Collections.Generic;
using System.Net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace PELTARO
{
    /// <summary>
    /// The COPRA game-save half of the account client (profiles, bindings, real-name state), on the
    /// same component as the account API. Its server protocol is not in the source: each call is a
    /// JSON POST to the game-save server (PELTAROServerConfig.GAMESAVE_SERVER_*), answered with a
    /// ReturnCode name in "Code", which the callers' ParseError reads.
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

        /// <summary>The game-save server for the region the DNS check found (global until it says China).</summary>
        static string GameSaveServer
        {
            get
            {
                return SingletonMonoBehaviourClass<NetworkManager>.instance.LastDNSLocation == DnsLocationDetector.ResultEnum.China
                    ? PELTAROServerConfig.currentConfig.GAMESAVE_SERVER_CHINA : PELTAROServerConfig.currentConfig.GAMESAVE_SERVER_GLOBAL;
            }
        }

        /// <summary>
        /// POSTs the call as JSON to {game-save server}{op}. The reply is JSON whose "Code" is a ReturnCode name; a
        /// reply that is missing or not JSON counts as ER_InternalError. The callback gets the code and the reply.
        /// </summary>
        void Call(string op, JObject body, Action<string, JObject> done)
        {
            body["appId"] = ClientProtocolHelper.appId;
            var req = PELTAROWebRequest.CreatePELTARORequest("Copra", "POST", GameSaveServer + op, body.ToString(Formatting.None));
            req.send(resp =>
            {
                JObject reply = null;
                try
                {
                    if (!string.IsNullOrEmpty(resp.Text)) reply = JObject.Parse(resp.Text);
                }
                catch (JsonException)
                {
                }
                JToken code = reply == null ? null : reply["Code"];
                done(code == null ? ReturnCode.ER_InternalError.ToString() : code.ToString(), reply ?? new JObject());
            });
        }

        static bool IsSuccess(string code)
        {
            return code == ReturnCode.success.ToString();
        }

        static _accountDBTable_ AccountOf(JObject reply)
        {
            var account = reply["account"] as JObject;
            return account == null ? null : account.ToObject<_accountDBTable_>();
        }

        public void GetProfile(string accountId, Action<string, _profileDBTable_> cb, object instance)
        {
            // Success with a null profile: the account has no cloud save yet.
            Call("profile/get", new JObject { ["accountId"] = accountId }, (code, reply) =>
            {
                var profile = reply["profile"] as JObject;
                cb(code, profile == null ? null : profile.ToObject<_profileDBTable_>());
            });
        }

        public void GetProfileLock(string accountId, Action<string, string> cb, object instance)
        {
            Call("profile/lock", new JObject { ["accountId"] = accountId }, (code, reply) => cb(code, (string)reply["token"]));
        }

        public void RequestSaveProfileUrl(string accountId, string profileToken, Action<string, string, Dictionary<string, string>> cb, object instance)
        {
            Call("profile/saveurl", new JObject { ["accountId"] = accountId, ["profileToken"] = profileToken }, (code, reply) =>
            {
                var headers = reply["headers"] as JObject;
                cb(code, (string)reply["url"], headers == null ? new Dictionary<string, string>() : headers.ToObject<Dictionary<string, string>>());
            });
        }

        public void GetAccount(string accountId, Action<string, _accountDBTable_> cb, object instance)
        {
            Call("account/get", new JObject { ["accountId"] = accountId }, (code, reply) => cb(code, AccountOf(reply)));
        }

        public void BindSocial(string accountId, string providerType, string providerData, Action<string, _accountDBTable_> cb, object instance)
        {
            Call("account/bind", new JObject { ["accountId"] = accountId, ["providerType"] = providerType, ["providerData"] = providerData },
                (code, reply) => cb(code, AccountOf(reply)));
        }

        public void BindSocialOrTransfer(string accountId, string providerType, string providerData, string fromProviderType,
            Action<string, _accountDBTable_, string> cb, object instance)
        {
            Call("account/bindortransfer", new JObject
            {
                ["accountId"] = accountId, ["providerType"] = providerType, ["providerData"] = providerData, ["fromProviderType"] = fromProviderType,
            }, (code, reply) => cb(code, AccountOf(reply), (string)reply["token"]));
        }

        public void UnbindSocial(string accountId, string providerType, Action<string> cb, object instance)
        {
            Call("account/unbind", new JObject { ["accountId"] = accountId, ["providerType"] = providerType }, (code, reply) => cb(code));
        }

        public void TransferAccount(string accountId, string providerToken, Action<string, _accountDBTable_> cb, object instance)
        {
            Call("account/transfer", new JObject { ["accountId"] = accountId, ["providerToken"] = providerToken },
                (code, reply) => cb(code, AccountOf(reply)));
        }

        public void SignupWithSocial(string providerType, string providerData, Action<string, _accountDBTable_> cb, object instance)
        {
            Call("account/signup", new JObject { ["providerType"] = providerType, ["providerData"] = providerData },
                (code, reply) => cb(code, AccountOf(reply)));
        }

        /// <summary>The callback carries no code: a failure goes to ClientProtocolHelper's error channel.</summary>
        public void CheckFCMRequired(string accountId, string profileToken, Action<string, bool, int, bool> cb, object instance)
        {
            Call("fcm/check", new JObject { ["accountId"] = accountId, ["profileToken"] = profileToken }, (code, reply) =>
            {
                if (!IsSuccess(code))
                {
                    ClientProtocolHelper.instance.RaiseError(code);
                    return;
                }
                cb(accountId, (bool)reply["validated"], (int)reply["age"], (bool)reply["required"]);
            });
        }

        /// <summary>The callback carries no code: a failure goes to ClientProtocolHelper's error channel.</summary>
        public void UpdateFCM(string accountId, string profileToken, string sname, string sid, Action<string, bool, int> cb, object instance)
        {
            Call("fcm/update", new JObject { ["accountId"] = accountId, ["profileToken"] = profileToken, ["sname"] = sname, ["sid"] = sid },
                (code, reply) =>
                {
                    if (!IsSuccess(code))
                    {
                        ClientProtocolHelper.instance.RaiseError(code);
                        return;
                    }
                    cb(accountId, (bool)reply["validated"], (int)reply["age"]);
                });
        }
    }

    /// <summary>The app id the COPRA client sends, and the channel for errors no request handled.</summary>
    public class ClientProtocolHelper
    {
        public static readonly ClientProtocolHelper instance = new ClientProtocolHelper();

        public static string appId;

        public event Action<string> ErrorHandler;

        /// <summary>Reports a failed call whose callback has no place for the code.</summary>
        public void RaiseError(string code)
        {
            ErrorHandler?.Invoke(code);
        }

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
