using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine.Networking;

namespace PELTARO.API
{
    /// <summary>
    /// A class whose [APIMethod] methods receive the native side's messages for a protocol.
    /// </summary>
    public interface IAPIReceiver
    {
    }
}

namespace PELTARO
{
    /// <summary>
    /// An SDK's settings record (every BaseSDKInfo).
    /// </summary>
    public interface ISDKInfo
    {
    }

    /// <summary>
    /// A manager that answers the native side's SDK-id and init protocol under its category.
    /// </summary>
    public interface IProtocolManager
    {
        string Protocol_Method_GetSDKId { get; }
        string Protocol_Method_SDKInit { get; }
        ProtocolCategory Protocol_Category { get; }
    }

    /// <summary>
    /// A class that stands for a native iOS/Android SDK.
    /// </summary>
    public interface ICISNativeSDK
    {
    }

    /// <summary>
    /// Rewrites a web request before it is sent (the development proxy).
    /// </summary>
    public interface ICISRequestProxy
    {
        UnityWebRequest HookRequest(UnityWebRequest request);
    }

    /// <summary>
    /// A type that reads and writes its own JSON (through PELTAROJsonCustomConverter).
    /// </summary>
    public interface ICISJsonConvertable
    {
        object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer);
        void WriteJson(JsonWriter writer, object value, JsonSerializer serializer);
    }

    /// <summary>
    /// One analytics service behind PELTAROAnalytics.
    /// </summary>
    public interface IAnalyticsSDKProvider
    {
        void InitSDK(Hashtable data, Action<GASDKEnum, bool, Hashtable> callback);
        void LogEvent(string name, Hashtable data);
        void LogTransaction(string itemName, string transId, string sku, double price, string currencyCode, Hashtable data);
        void LogException(string desc, bool isFatal, string exceptType, string stackTrace, Hashtable data);
        void LogSpecialEvent(AnalyticsSpecialEvent eventType, Hashtable data);
        void LogUserData(int age, string gender, string userId, string version);
        void RegisterAccount(string userId);
        void StartSession(string userId);
        void EndSession(string userId);
        void FlushEvent();
        void RegistSuperProperty(Hashtable data);
        void UnregisterSuperProperty(string[] keys);
    }

    /// <summary>
    /// Rewarded video of an AdProvider (the current contract; the obsolete AdProviderVideo has a property
    /// IsVideoReady and a void ShowVideo, so the two cannot be one interface).
    /// </summary>
    public interface IAdProviderVideo
    {
        bool IsVideoReady(string placement = null);
        AdSDKEnum ShowVideo(string placement);
    }

    public interface IAdProviderInterstitial
    {
        bool IsInterstitialReady(string placement);
        AdSDKEnum ShowInterstitial(string placement);
    }

    public interface IAdProviderWall
    {
        bool IsWallReady(string placement);
        AdSDKEnum ShowWall(string placement);
        void LoadWall();
        void GetWallReward();
        void SpendCurrency(int amount);
    }

    /// <summary>
    /// A store SDK that IAPManager buys through.
    /// </summary>
    public interface IIAPSDKProvider
    {
    }

    /// <summary>
    /// The signed-in account as saved on the device.
    /// </summary>
    public interface ILoginData
    {
        List<AuthData> auths { get; }
        LoginSessionData session { get; set; }
        string trackingId { get; }
        LoginFCMData fcm { get; set; }
        void SaveAccount();
    }

    /// <summary>
    /// One sign-in method of an account.
    /// </summary>
    [Serializable]
    public class AuthData
    {
        public string id;
        public string type;
        public string token;
        public string provider;
    }

    /// <summary>
    /// An account's link to one provider (the account table's ProviderData values).
    /// </summary>
    [Serializable]
    public class AuthProviderData
    {
        public string Id;
    }

    /// <summary>
    /// A store product as the game sells it.
    /// </summary>
    [Serializable]
    public class IAPProductInfo
    {
        public string sku;
        public string name;
        public string description;
        public double price;
        public string currencyCode;
        public IAPProductType type;
        public Dictionary<string, object> moreinfos;
        public CISIAPProductOrigin product_origin;

        public IAPProductInfo()
        {
        }

        public IAPProductInfo(string sku, string name, string description, double price, string currencyCode, IAPProductType type)
        {
            this.sku = sku;
            this.name = name;
            this.description = description;
            this.price = price;
            this.currencyCode = currencyCode;
            this.type = type;
        }
    }

    /// <summary>
    /// The 4399 SDK's account message (JSON from the native side).
    /// </summary>
    [Serializable]
    public class M4399Msg
    {
        public bool success;
        public string uid;
        public string name;
        public string session;
    }

    /// <summary>
    /// A Tencent MSDK user profile.
    /// </summary>
    [Serializable]
    public class MSDKUserInfo
    {
        public string openId;
        public string nickName;
        public string gender;
        public string pictureSmall;
        public string pictureMiddle;
        public string pictureLarge;
    }

    /// <summary>
    /// The hot-update SDK's answer to an update query (its fields are read only as JSON by DrawUIResult).
    /// </summary>
    [Serializable]
    public class QueryUpdateResult
    {
    }

    public delegate void ShareResultDelegate(SocialResponseState state, SocialType type, Hashtable data);

    #region mediation (old ad interfaces)

    public class M_Error
    {
    }

    /// <summary>
    /// Base of the ad results: a result without an error is a success.
    /// </summary>
    public class M_Result
    {
        public M_Error Error { get; private set; }

        public M_Result()
        {
        }

        public M_Result(M_Error e)
        {
            Error = e;
        }
    }

    /// <summary>
    /// Weights per provider for each ad kind (AdPriority).
    /// </summary>
    public class M_MediationProfile
    {
        public Dictionary<M_VideoProvider, int> VideoProviders = new Dictionary<M_VideoProvider, int>();
        public Dictionary<M_InterstitialProvider, int> InterstitialProviders = new Dictionary<M_InterstitialProvider, int>();
        public Dictionary<M_WallProvider, int> WallProviders = new Dictionary<M_WallProvider, int>();
    }

    public static class M_Logger
    {
        public static void Log(object info)
        {
            AdManager.Log(info);
        }
    }
    #endregion
}

namespace COPRA
{
    /// <summary>
    /// A COPRA server error: the code is the "Code" of a JSON reply, or the text itself.
    /// </summary>
    public class CopraError
    {
        public string Code { get; private set; }

        public static explicit operator CopraError(string error)
        {
            var err = new CopraError { Code = error == null ? "" : error.Trim() };
            if (err.Code.StartsWith("{"))
            {
                try
                {
                    var obj = Newtonsoft.Json.Linq.JObject.Parse(err.Code);
                    var code = obj["Code"] ?? obj["code"];
                    if (code != null) err.Code = code.ToString();
                }
                catch (JsonException)
                {
                }
            }
            return err;
        }
    }
}

/// <summary>
/// What a mainland China id number says: whether it is valid, and its area, birthday and gender.
/// </summary>
public class ChinaIDValidateResult
{
    public bool valid;
    public string area;
    public string birthday;
    public string gender;
}
