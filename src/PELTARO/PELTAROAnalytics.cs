/*
 * Acts as a static facade that fans analytics calls out to one provider object per SDK enum.
 * InitSDKs builds the providers by reflection from a fixed enum-to-type table and initializes each
 * one. It then points the Delegater hooks at this class, feeds ad-tracking data in as super
 * properties, starts a session if an account id already exists, and flushes missed HTTP logs. Each
 * logging method builds its arguments and hands a lambda to ForAllProvider, which targets either
 * every created provider or only those named in a filter. All state is static. Before InitSDKs
 * runs, s_provider is empty, so every call does nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace PELTARO
{
    public class PELTAROAnalytics
    {
        /// <summary>
        /// Set before any provider is built, so a second InitSDKs call returns at once, even with a
        /// different SDK set; nothing in this class clears it.
        /// </summary>
        private static bool s_inited = false;
        /// <summary>
        /// Holds flattened ad-tracking values keyed "sdk_key" in lower case; the whole table is
        /// re-registered as super properties after every change.
        /// </summary>
        private static Hashtable s_adTrackingData = new Hashtable();

        public const string KEY_CATEGORY = "category";
        public const string KEY_ACTION = "action";
        public const string KEY_LABEL = "label";
        public const string KEY_VALUE = "value";
        public const string KEY_TRANSID = "transID";
        public const string KEY_SKU = "sku";
        public const string KEY_PRICE = "price";
        public const string KEY_CURRENCYCODE = "currencycode";
        public const string KEY_ERR_MSG = "errormessage";
        public const string KEY_IS_FATAL = "isFatal";
        public const string KEY_EXCEPTION_TYPE = "exceptiontype";
        public const string KEY_EXCEPTION_STACKTRACE = "stacktrace";
        public const string KEY_USER_GENDER = "gender";
        public const string KEY_USER_ID = "userId";
        public const string KEY_USER_VERSION = "version";
        public const string KEY_USER_AGE = "age";
        public const string KEY_CISHTTPREQ = "PELTAROHttpReq";
        public const string KEY_ITEMNAME = "itemName";
        public const string PARAM_CHANNEL = "channel";
        public const string PARAM_USERID = "userid";
        public const string PARAM_ABTEST_GAME = "abtestingname";
        public const string KEY_LEVEL = "level";
        public const string KEY_ADTYPE = "adType";
        public const string KEY_CONTENT_DATA = "contentData";
        public const string KEY_CONTENT_ID = "contentId";
        public const string KEY_SUCCESS = "success";
        public const string KEY_DESCRIPTION = "description";

        /// <summary>
        /// Holds the providers created by InitSDKs, one per enum. An entry stays here even when
        /// InitSDK finds the SDK inactive and skips provider.InitSDK, so such a provider still
        /// receives later calls.
        /// </summary>
        private static Dictionary<GASDKEnum, IAnalyticsSDKProvider> s_provider = new Dictionary<GASDKEnum, IAnalyticsSDKProvider>();
        /// <summary>
        /// InitSDKs ignores any enum that has no entry here. Each type is built with
        /// Activator.CreateInstance(Type), which needs a public parameterless constructor.
        /// </summary>
        private static readonly Dictionary<GASDKEnum, Type> s_providerTypes = new Dictionary<GASDKEnum, Type>
        {
            { GASDKEnum.AdjustGASDKInfo     , typeof(AdjustAnalyticsProvider)       },
            { GASDKEnum.CoconutGASDKInfo    , typeof(CoconutAnalyticsProvider)      },
            { GASDKEnum.DummyGASDKInfo      , typeof(DummyAnalyticsProvider)        },
            { GASDKEnum.FacebookGASDKInfo   , typeof(FacebookAnalyticsProvider)     },
            { GASDKEnum.FirebaseGASDKInfo   , typeof(FirebaseAnalyticsProvider)     },
            { GASDKEnum.GameGASDKInfo       , typeof(GameAnalyticsProvider)         },
            { GASDKEnum.GoogleGASDKInfo     , typeof(GoogleAnalyticsProvider)       },
            { GASDKEnum.TDMGASDKInfo        , typeof(TDMAnalyticsProvider)          },
            { GASDKEnum.ToutiaoGASDKInfo    , typeof(ToutiaoAnalyticsProvider)      },
            { GASDKEnum.UMengGASDKInfo      , typeof(UMengAnalyticsProvider)        },
            { GASDKEnum.CMTrackGASDKInfo    , typeof(CMTrackAnalyticsProvider)      },
            { GASDKEnum.TapDBGASDKInfo      , typeof(TapDBAnalyticsProvider)        },
            { GASDKEnum.TrackingIOGASDKInfo , typeof(TrackingIOAnalyticsProvider)   },
            { GASDKEnum.BuglyGASDKInfo      , typeof(BuglyAnalyticsProvider)        },
            { GASDKEnum.AppsFlyerGASDKInfo  , typeof(AppsFlyerAnalyticsProvider)    },
        };

        public static HashSet<GASDKEnum> GetAllIntegratedSDKs()
        {
            // because SingletonMonoBehaviourClass Methods can be used only in main thread
            SingletonMonoBehaviourClass<AnalyticsManager>.instance.InitBaseManager();
            return new HashSet<GASDKEnum>(SingletonMonoBehaviourClass<AnalyticsManager>.instance
                .GetCurrentSDKInfos().Where(t => t.IsActive).Select(t => t.SdkEnum).ToArray());
        }

        /// <summary>
        /// Returns null for a null or empty list. Names that fail to parse are skipped silently, so
        /// ["Foo"] yields an empty set; ForAllProvider treats both null and empty as "all
        /// providers".
        /// </summary>
        public static HashSet<GASDKEnum> GetGAEnumFromStringList(List<string> exceptions)
        {
            if (exceptions == null || exceptions.Count == 0) return null;

            var ret = new HashSet<GASDKEnum>();
            exceptions.ForEach(e => { if (Enum.TryParse<GASDKEnum>(e, out var result)) { ret.Add(result); } });
            return ret;
        }

        /// <summary>
        /// Returns the names of created providers that are not in the list, or null for a null or
        /// empty list. Example: providers {AdjustGASDKInfo, FirebaseGASDKInfo} and list
        /// ["FirebaseGASDKInfo"] give ["AdjustGASDKInfo"].
        /// </summary>
        public static List<string> GetExcludeSDKs(List<string> exceptions)
        {
            if (exceptions == null || exceptions.Count == 0) return null;

            var ret = new HashSet<GASDKEnum>(s_provider.Select(p => p.Key));

            exceptions.ForEach(e => { if (Enum.TryParse<GASDKEnum>(e, out var result) && ret.Contains(result)) { ret.Remove(result); } });

            return ret.Select(v => v.ToString()).ToList();
        }

        public static void InitSDKs(HashSet<GASDKEnum> sdks, PELTAROAnalyticsInitCallback initCallback = null)
        {
            // The guard runs before sdks is read, so once it is set, even a null set is never
            // touched on later calls.
            if (s_inited) return;
            s_inited = true;

            foreach (var sdk in sdks)
            {
                // Skips enums already built and enums missing from s_providerTypes.
                if (!s_provider.ContainsKey(sdk) && s_providerTypes.ContainsKey(sdk))
                {
                    // The as-cast yields null for a type that does not implement
                    // IAnalyticsSDKProvider; such a type is skipped without error.
                    var provider = Activator.CreateInstance(s_providerTypes[sdk]) as IAnalyticsSDKProvider;
                    if (provider != null)
                    {
                        // The provider is stored before InitSDK runs, so it stays registered
                        // whatever InitSDK reports.
                        s_provider.Add(sdk, provider);
                        InitSDK(provider, sdk, initCallback);
                    }
                }
            }

            // Hooks are assigned after the providers exist, so calls arriving through Delegater
            // reach them. Each LogEvent method group binds to the overload matching that
            // delegate's signature.
            Delegater.AnalyticsDelegateLogEventWithValue = LogEvent;
            Delegater.AnalyticsDelegateLogEvent = LogEvent;
            Delegater.AnalyticsDelegateLogException = LogException;
            Delegater.AnalyticsSetSuperProperty = RegistSuperProperty;
            Delegater.AnalyticsRemoveSuperProperty = UnregisterSuperProperty;
            Delegater.AnalyticsDelegateRegisterAccount = RegisterAccount;
            Delegater.AnalyticsDelegateStartSession = StartAccountSession;
            Delegater.AnalyticsDelegateEndSession = EndAccountSession;
            Delegater.AnalyticsDelegateLogUserData = LogUserData;
            Delegater.AnalyticsDelegateLogTransaction = LogTransaction;

            // Ad tracking is set up after the hooks, so its super properties go to the providers
            // just created.
            InitAdTracking();

            // If an account is already known at init, every provider starts a session for it now.
            string accId = PELTAROApp.AccountId;
            if (!string.IsNullOrEmpty(accId))
            {
                StartAccountSession(accId);
            }

            PELTAROHttpRequest.SendMissedLogInfo();
        }

        public static void InitSDKs(PELTAROAnalyticsInitCallback initCallback = null)
        {
            InitSDKs(GetAllIntegratedSDKs(), initCallback);
        }

        /// <summary>
        /// Subscribes before Init so that any change raised during Init is handled. It then pushes
        /// the current TrackingData once by hand, which also covers data that existed beforehand.
        /// </summary>
        private static void InitAdTracking()
        {
            PELTAROAdTracking.onDataChanged += PELTAROAdTracking_onDataChanged;
            PELTAROAdTracking.Init();
            PELTAROAdTracking_onDataChanged(null, PELTAROAdTracking.TrackingData);
        }

        /// <summary>
        /// The provider argument is not used. Example: {"Adjust": {"AdId": "x"}} becomes key
        /// "adjust_adid" with value "x".
        /// </summary>
        private static void PELTAROAdTracking_onDataChanged(string provider, Dictionary<string, Dictionary<string, string>> allData)
        {
            if (allData == null) return;
            foreach (KeyValuePair<string, Dictionary<string, string>> pair in allData)
            {
                string sdk = pair.Key;
                Dictionary<string, string> data = pair.Value;
                if (data == null || 0 == data.Count) continue;
                foreach (KeyValuePair<string, string> subPair in data)
                {
                    var v = subPair.Value;
                    var k = sdk.ToLower() + "_" + subPair.Key.ToLower();
                    // An existing key is overwritten even by a null or empty value, but a new key
                    // is added only when its value is non-empty.
                    if (s_adTrackingData.ContainsKey(k))
                    {
                        s_adTrackingData[k] = v;
                    }
                    else if (!string.IsNullOrEmpty(v))
                    {
                        s_adTrackingData.Add(k, v);
                    }
                }
            }
            // Sends the whole accumulated table, not just the changed entries.
            RegistSuperProperty(s_adTrackingData);
        }

        private static void InitSDK(IAnalyticsSDKProvider provider, GASDKEnum sdkenum, PELTAROAnalyticsInitCallback callback)
        {
            // For an inactive SDK the callback gets (sdkenum, false, null) and provider.InitSDK is
            // never called.
            var sdkInfo = SingletonMonoBehaviourClass<AnalyticsManager>.instance.GetSDKInfo(sdkenum);
            if (!sdkInfo.IsActive)
            {
                callback?.Invoke(sdkenum, false, null);
                return;
            }

            // Registers test cases for the ids made by GetSDKTestCaseId with "init", "logevt" and
            // "logerr".
            PELTAROUnitTestRecords.UnitTestRegister(GetSDKTestCaseId(sdkenum, "init"),
                $"统计SDK初始化{sdkenum}");
            PELTAROUnitTestRecords.UnitTestRegister(GetSDKTestCaseId(sdkenum, "logevt"),
                $"统计上报事件{sdkenum}");
            PELTAROUnitTestRecords.UnitTestRegister(GetSDKTestCaseId(sdkenum, "logerr"),
                $"统计上报错误{sdkenum}");

            var fields = SingletonMonoBehaviourClass<AnalyticsManager>.instance.GetSDKInfoFields(sdkInfo);
            // The provider's completion result is forwarded unchanged; a null callback is allowed
            // because of ?.Invoke.
            provider.InitSDK(fields, delegate (GASDKEnum senum, bool suc, Hashtable extra)
            {
                callback?.Invoke(senum, suc, extra);
            });
        }

        /// <summary>
        /// A null method does nothing. A null or empty filter targets every provider. Otherwise
        /// only providers whose enum is in the filter run, and filter enums with no created
        /// provider are ignored.
        /// </summary>
        private static void ForAllProvider(Action<IAnalyticsSDKProvider> method, HashSet<GASDKEnum> specifiedSDKs = null)
        {
            if (method == null) return;
            if (specifiedSDKs == null || specifiedSDKs.Count == 0)
            {
                foreach (var provider in s_provider.Values)
                {
                    method(provider);
                }
            }
            else
            {
                foreach (var sdk in s_provider)
                {
                    if (specifiedSDKs.Contains(sdk.Key))
                    {
                        method(sdk.Value);
                    }
                }
            }
        }

        public static void FlushEvents()
        {
            // GetGAEnumFromStringList(null) returns null, so every provider is flushed.
            ForAllProvider((p) =>
            {
                p.FlushEvent();
            }, GetGAEnumFromStringList(null));
        }

        /// <summary>
        /// The event name comes from FmtEventName(category, action). The standard keys are written
        /// first and data is merged in afterwards. One evtData table is shared by all providers.
        /// </summary>
        public static void LogEvent(string category, string action, string label, int value,
            Hashtable data = null, List<string> specifiedSDKs = null)
        {
            // fix for server side requirement
            var evtName = AnalyticsManager.FmtEventName(category, action);

            Hashtable evtData = new Hashtable();
            evtData.PutValue(KEY_VALUE, value);
            evtData.PutValue(KEY_CATEGORY, category);
            evtData.PutValue(KEY_ACTION, action);
            evtData.PutValue(KEY_LABEL, label);
            if (data != null) evtData.PutValues(data, true);

            ForAllProvider((p) => { p.LogEvent(evtName, evtData); }, GetGAEnumFromStringList(specifiedSDKs));
        }

        /// <summary>
        /// Same as the overload above, but without KEY_VALUE in the payload.
        /// </summary>
        public static void LogEvent(string category, string action, string label,
            Hashtable data = null, List<string> specifiedSDKs = null)
        {
            // fix for server side requirement
            var evtName = AnalyticsManager.FmtEventName(category, action);
            Hashtable evtData = new Hashtable();
            evtData.PutValue(KEY_CATEGORY, category);
            evtData.PutValue(KEY_ACTION, action);
            evtData.PutValue(KEY_LABEL, label);
            if (data != null) evtData.PutValues(data, true);

            ForAllProvider((p) => { p.LogEvent(evtName, evtData); }, GetGAEnumFromStringList(specifiedSDKs));
        }

        public static void LogTransaction(string itemName, string transId, string sku, double price, string currencyCode,
            Hashtable data = null, List<string> specifiedSDKs = null)
        {
            // data goes to each provider as given; no KEY_* entries are added here.
            ForAllProvider((p) => { p.LogTransaction(itemName, transId, sku, price, currencyCode, data); }, GetGAEnumFromStringList(specifiedSDKs));
        }

        public static void LogException(string desc, bool isFatal, string exceptType, string stackTrace = null,
            Hashtable data = null, List<string> specifiedSDKs = null)
        {
            ForAllProvider((p) => { p.LogException(desc, isFatal, exceptType, stackTrace, data); }, GetGAEnumFromStringList(specifiedSDKs));
        }

        public static void LogSpecialEvent(AnalyticsSpecialEvent eventType, Hashtable data,
            List<string> specifiedSDKs = null)
        {
            ForAllProvider((p) => { p.LogSpecialEvent(eventType, data); }, GetGAEnumFromStringList(specifiedSDKs));
        }

        public static void LogUserData(int age, string gender, string userId, string version,
            List<string> specifiedSDKs = null)
        {
            ForAllProvider((p) => { p.LogUserData(age, gender, userId, version); }, GetGAEnumFromStringList(specifiedSDKs));
        }

        /// <summary>
        /// Null or empty ids are ignored; there is no SDK filter, so every provider registers.
        /// </summary>
        internal static void RegisterAccount(string accountId)
        {
            if (string.IsNullOrEmpty(accountId) == true) return;
            ForAllProvider((p) =>
            {
                p.RegisterAccount(accountId);
            });
        }

        internal static void StartAccountSession(string accountId)
        {
            if (string.IsNullOrEmpty(accountId) == true) return;
            ForAllProvider((p) =>
            {
                p.StartSession(accountId);
            });
        }

        /// <summary>
        /// Unlike StartAccountSession, this does not check the id for null or empty.
        /// </summary>
        internal static void EndAccountSession(string accountId)
        {
            ForAllProvider((p) =>
            {
                p.EndSession(accountId);
            });
        }

        /// <summary>
        /// The error-level Obsolete attribute makes any direct call a compile error;
        /// StartAccountSession is the route used by InitSDKs and Delegater.
        /// </summary>
        [Obsolete("Framework Internal call only", true)]
        public static void StartSession(string userId)
        {
            ForAllProvider((p) =>
            {
                p.StartSession(userId);
            });
        }

        [Obsolete("Framework Internal call only", true)]
        public static void EndSession(string userId)
        {
            ForAllProvider((p) =>
            {
                p.EndSession(userId);
            });
        }

        /// <summary>
        /// Goes to every provider with no filter; the ad-tracking handler calls this with its full
        /// table.
        /// </summary>
        public static void RegistSuperProperty(Hashtable data)
        {
            ForAllProvider((p) => { p.RegistSuperProperty(data); });
        }

        public static void UnregisterSuperProperty(params string[] keys)
        {
            ForAllProvider((p) => { p.UnregisterSuperProperty(keys); });
        }

        /// <summary>
        /// Use the returned string as TestCaseID for PELTAROUnitTest class
        /// </summary>
        /// <returns>the PELTAROUnitTest's TestCaseID for corresponding cases</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static string GetSDKTestCaseId(GASDKEnum sdk, string evt)
        {
            // Example: (GASDKEnum.AdjustGASDKInfo, "init") gives "analytics.AdjustGASDKInfo.init".
            return $"analytics.{sdk}.{evt}";
        }

        /// <summary>
        /// For an inactive SDK, success is false and extra is null.
        /// </summary>
        public delegate void PELTAROAnalyticsInitCallback(GASDKEnum sdk, bool success, Hashtable extra);
    }
}
