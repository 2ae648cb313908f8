using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using PELTARO.API;
using UnityEngine;

namespace PELTARO
{
    /// <summary>
    /// Base of the SDK managers. Each TEnum value names its SDK info class; the manager makes one info per value
    /// and keeps, per platform, those whose AvailablePlatform covers it. Where no real SDK is active on the
    /// platform (always so off the phones: the native side is absent), the Dummy infos are the ones that run.
    /// Calls are dispatched to the manager's methods named prefix + info name (e.g. Init_DummySupplementarySDKInfo).
    /// </summary>
    [Serializable]
    public class BaseManager<TManager, TSDKInfo, TSDKEnum> : SingletonMonoBehaviourClass<TManager>
        where TManager : BaseManager<TManager, TSDKInfo, TSDKEnum>
        where TSDKInfo : BaseSDKInfo<TSDKEnum>
        where TSDKEnum : struct, Enum
    {
        /// <summary>The manager's global settings, one entry per [BaseManagerGlobalConfig] property.</summary>
        public Dictionary<string, object> config = new Dictionary<string, object>();

        private Dictionary<RuntimePlatform, List<TSDKInfo>> m_sdks;

        public RuntimePlatform Platform
        {
            get { return Application.platform; }
        }

        /// <summary>The SDK infos chosen for each platform the manager has been set up on.</summary>
        public Dictionary<RuntimePlatform, List<TSDKInfo>> SDKs
        {
            get
            {
                InitBaseManager();
                return m_sdks;
            }
        }

        protected BaseManager()
        {
            foreach (var prop in GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (prop.GetCustomAttributes(typeof(BaseManagerGlobalConfigAttribute), true).Length > 0)
                    config[prop.Name] = prop.PropertyType.IsValueType ? Activator.CreateInstance(prop.PropertyType) : null;
            }
        }

        /// <summary>Builds the SDK infos for the current platform, once.</summary>
        public void InitBaseManager()
        {
            if (m_sdks != null && m_sdks.ContainsKey(Platform))
                return;
            if (m_sdks == null)
                m_sdks = new Dictionary<RuntimePlatform, List<TSDKInfo>>();
            m_sdks[Platform] = SelectSDKInfos(CreateSDKInfos(), PlatformBit(Platform));
        }

        protected virtual void InitManager()
        {
            InitBaseManager();
        }

        public void Init(Hashtable args, Action<TSDKInfo, ResultEnum, Hashtable> callback)
        {
            InitManager();
            DispatchCall("Init_", args, callback);
        }

        public List<TSDKInfo> GetCurrentSDKInfos()
        {
            return SDKs[Platform];
        }

        public TSDKInfo GetSDKInfo(TSDKEnum sdkenum)
        {
            return GetCurrentSDKInfos().FirstOrDefault(i => i.SdkEnum.Equals(sdkenum));
        }

        /// <summary>The info's public fields by name (what a provider's InitSDK reads).</summary>
        public Hashtable GetSDKInfoFields(TSDKInfo info)
        {
            var fields = new Hashtable();
            if (info == null)
                return fields;
            foreach (var field in info.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                fields[field.Name] = field.GetValue(info);
            return fields;
        }

        /// <summary>The SDK whose name is sdkId, when the manager holds it on this platform; else null.</summary>
        public static TSDKEnum? QueryManagerContainsSDK(string sdkId)
        {
            TSDKEnum sdkenum;
            if (string.IsNullOrEmpty(sdkId) || !Enum.TryParse(sdkId, out sdkenum))
                return null;
            if (instance.GetSDKInfo(sdkenum) == null)
                return null;
            return sdkenum;
        }

        /// <summary>The protocol of each SDK that answered ProtocolSDKInit.</summary>
        public Dictionary<TSDKEnum, string> SDKProtocolMap { get; } = new Dictionary<TSDKEnum, string>();

        public string GetSDKProtocol(TSDKEnum sdkenum)
        {
            string protocol;
            return SDKProtocolMap.TryGetValue(sdkenum, out protocol) ? protocol : null;
        }

        /// <summary>
        /// Asks every protocol registered under the manager's category for its SDK id; each one that names an
        /// active SDK info of this manager is kept in SDKProtocolMap and sent that info's fields to init with.
        /// The SDKs answer with their init result on the manager's protocol. The manager is set up first (SMSManager
        /// inits its SDK infos there, which register their SDK sides).
        /// </summary>
        public void ProtocolSDKInit(IProtocolManager manager, string protocol)
        {
            InitManager();
            var category = manager.Protocol_Category;
            foreach (var sdkProtocol in APIDispatcher.instance.queryRemoteProtocols(category.ToString()) ?? new List<string>())
            {
                var query = APIMessage.Create(sdkProtocol, manager.Protocol_Method_GetSDKId);
                query.property("category", category);
                var reply = APIDispatcher.instance.call(query);
                string sdkId = reply == null ? null : reply.getProperty<string>("id");
                TSDKEnum sdkenum;
                if (string.IsNullOrEmpty(sdkId) || !Enum.TryParse(sdkId, out sdkenum))
                    continue;
                var info = GetSDKInfo(sdkenum);
                if (info == null || !info.IsActive)
                    continue;
                SDKProtocolMap[sdkenum] = sdkProtocol;
                BaseManagerLogger<TManager>.Log("sdk init " + sdkId + " on " + sdkProtocol + " for " + protocol);
                var init = APIMessage.Create(sdkProtocol, manager.Protocol_Method_SDKInit);
                init.property("data", GetSDKInfoFields(info));
                init.property("category", category);
                APIDispatcher.instance.send(init);
            }
        }

        /// <summary>The native side's init answer for one SDK: a failed SDK is no longer active.</summary>
        public void ProcessSDKInitResult(TSDKEnum sdkenum, bool success, Hashtable extra)
        {
            BaseManagerLogger<TManager>.Log("sdk init result " + sdkenum + ": " + success);
            var info = GetSDKInfo(sdkenum);
            if (info != null && !success)
                info.IsActive = false;
        }

        /// <summary>
        /// Calls, for each active SDK info, the manager's method named prefix + info name with args (skipping infos
        /// the manager has no such method for). Init_ methods receive the callback as the last argument.
        /// </summary>
        protected void DispatchCall(string prefix, params object[] args)
        {
            foreach (var info in GetCurrentSDKInfos().Where(i => i.IsActive).ToList())
            {
                var method = GetType().GetMethod(prefix + info.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (method == null || !ArgumentsFit(method.GetParameters(), args))
                {
                    BaseManagerLogger<TManager>.Log("no " + prefix + info.Name);
                    continue;
                }
                method.Invoke(this, args);
            }
        }

        static bool ArgumentsFit(ParameterInfo[] parameters, object[] args)
        {
            if (parameters.Length != args.Length)
                return false;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] != null && !parameters[i].ParameterType.IsInstanceOfType(args[i]))
                    return false;
            }
            return true;
        }

        /// <summary>One info per enum value, of the class named like the value.</summary>
        static List<TSDKInfo> CreateSDKInfos()
        {
            var types = typeof(TSDKInfo).Assembly.GetTypes()
                .Where(t => !t.IsAbstract && typeof(TSDKInfo).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null)
                .ToDictionary(t => t.Name, t => t);
            var infos = new List<TSDKInfo>();
            foreach (TSDKEnum value in Enum.GetValues(typeof(TSDKEnum)))
            {
                Type type;
                if (types.TryGetValue(value.ToString(), out type))
                    infos.Add((TSDKInfo)Activator.CreateInstance(type));
            }
            return infos;
        }

        static List<TSDKInfo> SelectSDKInfos(List<TSDKInfo> all, int platformBit)
        {
            var chosen = all.Where(i => (i.AvailablePlatform & platformBit) != 0 && i.AvailableType != 0).ToList();
            if (!chosen.Any(i => i.IsActive))
            {
                // The phone login runs on the Dummy SMS SDK here, so it comes with the Dummy infos.
                foreach (var dummy in all.Where(i => i.Name.StartsWith("Dummy") || i.Name == "SMSLoginSDKInfo"))
                {
                    dummy.IsActive = true;
                    if (!chosen.Contains(dummy))
                        chosen.Add(dummy);
                }
            }
            return chosen;
        }

        static int PlatformBit(RuntimePlatform platform)
        {
            switch (platform)
            {
                case RuntimePlatform.IPhonePlayer: return SDKPlatformMask.iOS;
                case RuntimePlatform.Android: return SDKPlatformMask.Android;
                case RuntimePlatform.WindowsPlayer: return SDKPlatformMask.Windows;
                case RuntimePlatform.WindowsEditor: return SDKPlatformMask.WindowsEditor;
                case RuntimePlatform.OSXEditor: return SDKPlatformMask.OSXEditor;
                default: return 0;
            }
        }
    }
}
