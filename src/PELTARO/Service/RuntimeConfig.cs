/*
 * Evaluates remote configuration against the runtime environment. RuntimeConfig.Init restores the
 * last cached ConfigSet and ETag from prefs and starts a timer that fetches the set through
 * RuntimeConfigAPI, sending the ETag so an unchanged set is not downloaded again. New sets are
 * cached and announced through OnNewConfigCahced. A ConfigSet holds modules, each module holds
 * items, and each item holds an ordered list of candidate values, each guarded by conditions.
 * Queries return the first candidate whose conditions all pass. They use an evaluator built from
 * RuntimeConfigParams, where a parameter with a preset evaluator (such as version) uses it, other
 * parameters go through EvaluateExpr, and unknown types go to an optional custom evaluator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PELTARO.Core;
using Newtonsoft.Json;
using UnityEngine;

namespace PELTARO.Service
{
    /// <summary>
    /// PELTARO Runtime Config Params
    /// <para>should only contains serializeable data</para>
    /// </summary>
    public class RuntimeConfigParams
    {
        /// <summary>
        /// Parameter values keyed by the enum name or a custom string. Conditions find their
        /// parameter by matching cond.type against these keys.
        /// </summary>
        public Dictionary<string, object> data = new Dictionary<string, object>();

        /// <summary>
        /// When set, supplies the timestamp that AttatchTime stores in place of
        /// BasisHelper.TimeStampNow.
        /// </summary>
        public static Func<long> TimeStampNowDelegate;

        /// <summary>
        /// The constructor is private, so instances are built through create, which registers the
        /// version parameter and its evaluator.
        /// </summary>
        private RuntimeConfigParams() { }
        private Dictionary<string, EvaluatorExprFunction> m_presetEvaluator = new Dictionary<string, EvaluatorExprFunction>();
        /// <summary>
        /// Compares through System.Version, so parts are compared numerically: app "1.10.0" against
        /// value "1.9.0" with "&gt;" is true, whereas a string comparison would say false. A
        /// condition of another type, an unknown op, or a string that Version cannot parse (logged)
        /// yields false.
        /// </summary>
        public static readonly EvaluatorExprFunction InternalEvaluator_Version = (object val, ConfigCondition cond) =>
        {
            if (cond.type != RuntimeConfigParamType.version.ToString())
                return false;
            try
            {
                Version cv = new Version(val.ToString());
                Version cref = new Version(cond.value.ToString());
                switch (cond.op)
                {
                    case ">":
                        return cv > cref;
                    case ">=":
                        return cv >= cref;
                    case "<":
                        return cv < cref;
                    case "<=":
                        return cv <= cref;
                    case  "=":
                        return cv == cref;
                    case "!=":
                        return cv != cref;
                }
            }
            catch (System.Exception e)
            {
                UnityEngine.Debug.LogError(e.Message);
                return false;
            }
            return false;
        };
        /// <summary>
        /// Read once when the class is initialised, and stored as the version parameter of every
        /// params object made by create.
        /// </summary>
        private static readonly string s_version = Application.version;
        public static RuntimeConfigParams create()
        {
            var ret = new RuntimeConfigParams();
            ret.setParam(RuntimeConfigParamType.version, s_version, InternalEvaluator_Version);
            return ret;
        }
        public delegate bool EvaluatorExprFunction(object val, ConfigCondition cond);

        public void setParam(RuntimeConfigParamType type, object val, EvaluatorExprFunction presetEvaluator = null)
        {
            setParam(type.ToString(), val, presetEvaluator);
        }
        /// <summary>
        /// Overwrites an existing value for the key. Passing no evaluator keeps any evaluator
        /// already registered for that key instead of clearing it.
        /// </summary>
        public void setParam(string type, object val, EvaluatorExprFunction presetEvaluator = null)
        {
            if (data.ContainsKey(type))
            {
                data[type] = val;
            }
            else
            {
                data.Add(type, val);
            }
            if (presetEvaluator != null)
            {
                if (!m_presetEvaluator.ContainsKey(type))
                {
                    m_presetEvaluator.Add(type, presetEvaluator);
                }
                else
                {
                    m_presetEvaluator[type] = presetEvaluator;
                }
            }
        }
        public EvaluatorExprFunction getPresetEvaluator(string type)
        {
            if (m_presetEvaluator.ContainsKey(type))
            {
                return m_presetEvaluator[type];
            }
            return null;
        }
        public object getParam(RuntimeConfigParamType type)
        {
            return getParam(type.ToString());
        }
        /// <summary>
        /// Uses the indexer, so a missing key throws KeyNotFoundException. Use tryGetValue when the
        /// parameter may be absent.
        /// </summary>
        public object getParam(string type)
        {
            return data[type];
        }
        public bool tryGetValue(RuntimeConfigParamType type, out object val)
        {
            return tryGetValue(type.ToString(), out val);
        }
        public bool tryGetValue(string type, out object val)
        {
            return data.TryGetValue(type, out val);
        }
        /// <summary>
        /// Overwrites the time parameter with the current timestamp. getExpreEvaluator calls this
        /// each time it builds an evaluator, so every query mutates the params object it is given.
        /// </summary>
        public void AttatchTime()
        {
            setParam(RuntimeConfigParamType.time, TimeStampNowDelegate == null ? BasisHelper.TimeStampNow() : TimeStampNowDelegate());
        }
    }

    public static class RuntimeConfig
    {
        /// <summary>
        /// In seconds (2 * 60 = 120). Init multiplies it by 1000 to compare with its millisecond
        /// interval.
        /// </summary>
        const int MIN_FETCH_INTERVAL = 2 * 60;
        const string KEY_RUNTIME_CONFIG_CACHE = "com.peltaro.runtimecfg.cache";
        const string KEY_RUNTIME_CONFIG_ETAG = "com.peltaro.runtimecfg.etag";
        /// <summary>
        /// Starts as a create() instance with only the version parameter. SetDefaultConfigParams
        /// replaces it and ignores null.
        /// </summary>
        public static RuntimeConfigParams DefaultConfigParams { get; private set; } = RuntimeConfigParams.create();
        public static ConfigSet s_configSet;
        public static string s_cofigETag;
        public static bool IsInited => s_inited;
        private static bool s_inited = false;
        private static PELTAROTimer s_timer;
        /// <summary>
        /// Invoked once after the first scheduled fetch finishes, then cleared.
        /// </summary>
        private static DelegateReceiveNewConfigCache s_firstGetConfigCallback;
        public delegate void DelegateReceiveNewConfigCache(ConfigSet configset);
        public static event DelegateReceiveNewConfigCache OnNewConfigCahced = (ConfigSet configset) => { };

        /// <summary>
        /// 以时间驱动远程加载
        /// </summary>
        public static void Init(int refreshIntervalms = 10 * 60 * 1000, DelegateReceiveNewConfigCache firstGetConfigCallback = null, bool initFetch = true)
        {
            // The flag is set before any work, so a second call returns immediately even if the
            // first one threw partway through.
            if (s_inited) return;
            s_inited = true;
            s_firstGetConfigCallback = firstGetConfigCallback;

            RuntimeConfigAPI.Init();
            // Seeds the API with the current DNS check result, then subscribes so later network
            // location changes reach it.
            RuntimeConfigAPI.SetNetworkLocationChanged(SingletonMonoBehaviourClass<DnsChecker>.instance.result);
            SingletonMonoBehaviourClass<NetworkManager>.instance.evtNetworkLocationChanged += RuntimeConfigAPI.SetNetworkLocationChanged;

            // Example: an interval of 60000 ms is raised to 120000 ms with a warning. The default
            // 600000 ms (10 minutes) passes unchanged.
            if (refreshIntervalms < MIN_FETCH_INTERVAL * 1000)
            {
                refreshIntervalms = Mathf.Max(refreshIntervalms, MIN_FETCH_INTERVAL * 1000);
                UnityEngine.Debug.LogWarning("[RuntimeConfig] auth refresh too frequently");
            }

            // A cache that fails to decode is cleared. The ETag read just before it is kept, which
            // ScheduledGetConfig handles by not sending it.
            try
            {
                s_cofigETag = PrefHelper.GetString(KEY_RUNTIME_CONFIG_ETAG);
                string fromcache = PrefHelper.GetString(KEY_RUNTIME_CONFIG_CACHE);
                if (!string.IsNullOrEmpty(fromcache))
                    s_configSet = JsonHelper.jsonDecode<ConfigSet>(fromcache);
            }
            catch (System.Exception e)
            {
                PELTAROFramework.Log(e.Message);
                //remove wrong cache 
                PrefHelper.SetString(KEY_RUNTIME_CONFIG_CACHE, null);
            }

            // ScheduledGetConfig is handed to the timer as its callback, together with the
            // interval and the initFetch flag.
            s_timer = new PELTAROTimer(refreshIntervalms, initFetch, ScheduledGetConfig);
            s_timer.Start();
        }

        public static void SetDefaultConfigParams(RuntimeConfigParams configParams)
        {
            if (configParams == null)
                return;
            DefaultConfigParams = configParams;
        }

        public delegate void DelegateScheduledGetConfigFailed(APIError error);
        public static event DelegateScheduledGetConfigFailed OnScheduleGetCfgFailed = (APIError error) => { };

        /// <summary>
        /// Async void, so a timer tick does not wait for the fetch. Results are reported only
        /// through the events and the first-fetch callback.
        /// </summary>
        private async static void ScheduledGetConfig(PELTAROTimer timer)
        {
            APIResult<RuntimeConfigAPI.RuntimeConfigResult> getConfig;
            // The ETag is sent only when a cached set also exists. A "not changed" reply to an
            // ETag with no restored set would leave nothing to use.
            if (s_configSet == null || string.IsNullOrEmpty(s_cofigETag))
            {
                getConfig = await RuntimeConfigAPI.APIgetConfig(null);
            }
            else
            {
                getConfig = await RuntimeConfigAPI.APIgetConfig(s_cofigETag);
            }

            if (getConfig.success)
            {
                var configResult = getConfig.data;
                // When notChanged is true, the server has matched the ETag and the cached set
                // stays as it is.
                if (configResult.notChanged == false)
                {
                    // The set is cached before the event fires, so handlers that call GetConfigSet
                    // see the new set.
                    cacheConfigSet(configResult.data, configResult.etag);
                    OnNewConfigCahced(configResult.data);
                }
                PELTAROFramework.Log("[RuntimeConfig] fetch success: " + s_cofigETag);
            }
            else
            {
                PELTAROFramework.Log("[RuntimeConfig] update failed: " + JsonHelper.jsonEncode(getConfig.error));
                OnScheduleGetCfgFailed(getConfig.error);
            }

            //首次获取回调
            if (s_firstGetConfigCallback != null)
            {
                s_firstGetConfigCallback(GetConfigSet());
                s_firstGetConfigCallback = null;
            }
        }

        /// <summary>
        /// A null set is ignored, so the stored set and ETag never get out of step. Prefs are
        /// written before the static fields are updated.
        /// </summary>
        private static void cacheConfigSet(ConfigSet cfgset, string etag)
        {
            if (cfgset == null)
                return;
            string cacheEncoded = JsonHelper.jsonEncode(cfgset);
            PrefHelper.SetString(KEY_RUNTIME_CONFIG_CACHE, cacheEncoded);
            PrefHelper.SetString(KEY_RUNTIME_CONFIG_ETAG, etag);
            s_configSet = cfgset;
            s_cofigETag = etag;
        }
        public static ConfigModule getConfigModule(string moduleName)
        {
            return getConfigModule(s_configSet, moduleName);
        }

        /// <summary>
        /// Returns null for a null set, an empty name or an unknown module.
        /// </summary>
        public static ConfigModule getConfigModule(this ConfigSet cfgSet, string moduleName)
        {
            if (cfgSet == null)
                return null;
            if (string.IsNullOrEmpty(moduleName))
                return null;
            if (cfgSet.modules.ContainsKey(moduleName))
            {
                return cfgSet.modules[moduleName];
            }
            return null;
        }

        public static ConfigSet GetConfigSet()
        {
            return s_configSet;
        }

        /// <summary>
        /// 强制拉取配置
        /// </summary>
        public async static Task<APIResult<ConfigSet>> FetchConfigSet()
        {
            var getConfig = await RuntimeConfigAPI.APIgetConfig(s_cofigETag);
            if (getConfig.success)
            {
                var configResult = getConfig.data;
                if (configResult.notChanged == false)
                {
                    cacheConfigSet(configResult.data, configResult.etag);
                }
                return APIResult<ConfigSet>.Success(s_configSet);
            }
            else
            {
                return APIResult<ConfigSet>.Error(getConfig.error);
            }
        }

        /// <summary>
        /// 强制拉取配置
        /// </summary>
        public async static void FetchConfigSet(Action<APIResult<ConfigSet>> callback)
        {
            var result = await FetchConfigSet();
            callback?.Invoke(result);
        }
        /// <summary>
        /// Returns null for a null module, null items or a missing key.
        /// </summary>
        public static ConfigItem getConfigItem(this ConfigModule module, string key)
        {
            if (module == null || module.items == null)
                return null;
            var arr = module.items;
            if (arr.ContainsKey(key))
            {
                return arr[key];
            }
            return null;
        }

        public delegate bool ConfigExprEvaluator(ConfigCondition condition);

        /// <summary>
        /// Candidates are tried in list order and the priority field is not consulted, so list
        /// order decides. A candidate with null conditions, or an empty list of them, matches
        /// unconditionally. Example: [{version &gt;= 2.0 → A}, {no conditions → B}] with app
        /// version 1.5 gives B.
        /// </summary>
        public static ConfigItemValue queryValueRaw(this ConfigItem item, ConfigExprEvaluator validationFunc)
        {
            if (validationFunc == null)
                throw new Exception("validationFunc should not be null");
            if (item == null)
                return null;
            var values = item.values;
            if (values == null)
                return null;
            foreach (var itm in values)
            {
                var conds = itm.conditions;
                if (conds == null)
                {
                    return itm;
                }
                else
                {
                    bool tmp = true;
                    foreach (var cond in conds)
                    {
                        if (!validationFunc(cond))
                        { tmp = false; break; }
                    }
                    if (tmp)
                        return itm;
                }
            }
            return null;
        }
        /// <summary>
        /// Same walk as queryValueRaw, but it returns the value. It gives defval for a null item or
        /// when nothing matches, but null when the values list itself is null.
        /// </summary>
        public static object queryValue(this ConfigItem item, ConfigExprEvaluator validationFunc, object defval = null)
        {
            if (validationFunc == null)
                throw new Exception("validationFunc should not be null");
            if (item == null)
                return defval;
            var values = item.values;
            if (values == null)
                return null;
            foreach (var itm in values)
            {
                var conds = itm.conditions;
                if (conds == null)
                {
                    return itm.value;
                }
                else
                {
                    bool tmp = true;
                    foreach (var cond in conds)
                    {
                        if (!validationFunc(cond))
                        { tmp = false; break; }
                    }
                    if (tmp)
                        return itm.value;
                }
            }
            return defval;
        }
        public static bool queryValueBool(this ConfigItem item, ConfigExprEvaluator validationFunc, bool defval)
        {
            var val = item.queryValue(validationFunc, defval);
            // Only a real bool passes. A string such as "true" is not converted and gives defval.
            if (val is bool bval)
            {
                return bval;
            }
            return defval;
        }

        public static string queryValueString(this ConfigItem item, ConfigExprEvaluator validationFunc, string defval)
        {
            var val = item.queryValue(validationFunc, defval);
            if (val is string sval)
            {
                return sval;
            }
            return defval;
        }

        public static int queryValueInt(this ConfigItem item, ConfigExprEvaluator validationFunc, int defval)
        {
            // When nothing matches, queryValue returns the boxed defval, which parses back to
            // itself.
            var val = item.queryValue(validationFunc, defval);
            if (val == null)
                return defval;
            int tmpval = defval;
            // Parses the value's ToString, so 42 and "42" both give 42, while "4.2" fails, is
            // logged and gives defval.
            if (!int.TryParse(val.ToString(), out tmpval))
            {
                PELTAROFramework.Log($"can not convert {val} to int");
                return defval;
            }
            return tmpval;
        }

        public static float queryValueFloat(this ConfigItem item, ConfigExprEvaluator validationFunc, float defval)
        {
            var val = item.queryValue(validationFunc, defval);
            if (val == null)
                return defval;
            float tmpval = defval;
            // Parses the value's ToString, so 3 and "2.5" both convert. Text that does not parse
            // is logged and gives defval.
            if (!float.TryParse(val.ToString(), out tmpval))
            {
                PELTAROFramework.Log($"can not convert {val} to float");
                return defval;
            }
            return tmpval;
        }

        /// <summary>
        /// Despite its name, this does the same float conversion as queryValueFloat.
        /// </summary>
        public static float queryValueObject(this ConfigItem item, ConfigExprEvaluator validationFunc, float defval)
        {
            var val = item.queryValue(validationFunc, defval);
            if (val == null)
                return defval;
            float tmpval = defval;
            if (!float.TryParse(val.ToString(), out tmpval))
            {
                PELTAROFramework.Log($"can not convert {val} to float");
                return defval;
            }
            return tmpval;
        }

        public static T queryValueObject<T>(this ConfigItem item, ConfigExprEvaluator validationFunc, T defval)
        {
            var val = item.queryValue(validationFunc, defval);
            if (val == null)
                return defval;
            try
            {
                // Round-trips the value through JSON, so a parsed object or array can become T. A
                // failed conversion is logged and gives defval.
                return JsonHelper.jsonDecode<T>(JsonHelper.jsonEncode(val));
            }
            catch (Exception e)
            {
                PELTAROFramework.Log(e.Message);
            }
            return defval;
        }

        /// <summary>
        /// Also returns the matched candidate through rawval, or null when nothing matched. A null
        /// candidate list, no match or a null value all give defval.
        /// </summary>
        public static T queryValueObject<T>(this ConfigItem item, ConfigExprEvaluator validationFunc, T defval, out ConfigItemValue rawval)
        {
            rawval = item.queryValueRaw(validationFunc);
            if (rawval == null)
            {
                return defval;
            }
            var val = rawval.value;
            if (val == null)
                return defval;
            try
            {
                return JsonHelper.jsonDecode<T>(JsonHelper.jsonEncode(val));
            }
            catch (Exception e)
            {
                PELTAROFramework.Log(e.Message);
            }
            return defval;
        }

        /// <summary>
        /// Stamps the time before building the closure, so time conditions compare against the
        /// moment the evaluator was made. A type present in the params takes its preset evaluator
        /// or EvaluateExpr, and the custom evaluator is not consulted. A type absent from the
        /// params goes to the custom evaluator, or is false when there is none.
        /// </summary>
        private static ConfigExprEvaluator getExpreEvaluator(RuntimeConfigParams envparam, ConfigExprEvaluator customFieldEvaluator = null)
        {
            envparam.AttatchTime();
            return (ConfigCondition cond) =>
            {
                if (!envparam.tryGetValue(cond.type, out var val))
                {
                    return customFieldEvaluator != null && customFieldEvaluator(cond);
                }
                var presetEvaluator = envparam.getPresetEvaluator(cond.type);
                if (presetEvaluator != null)
                {
                    return presetEvaluator(val, cond);
                }
                else
                {
                    return RuntimeConfig.EvaluateExpr(val, cond);
                }
            };
        }

        /// <summary>
        /// Each of these overloads builds a fresh evaluator per call, so every query refreshes the
        /// time parameter.
        /// </summary>
        public static ConfigItemValue queryValueRaw(this ConfigItem item, RuntimeConfigParams envparam, ConfigExprEvaluator customFieldEvaluator = null) => item.queryValueRaw(getExpreEvaluator(envparam, customFieldEvaluator));

        public static object queryValue(this ConfigItem item, RuntimeConfigParams envparam, object defVal, ConfigExprEvaluator customFieldEvaluator = null) => item.queryValue(getExpreEvaluator(envparam, customFieldEvaluator), defVal);

        public static string queryValueString(this ConfigItem item, RuntimeConfigParams envparam, string defVal = null, ConfigExprEvaluator customFieldEvaluator = null) => item.queryValueString(getExpreEvaluator(envparam, customFieldEvaluator), defVal);

        public static bool queryValueBool(this ConfigItem item, RuntimeConfigParams envparam, bool defVal, ConfigExprEvaluator customFieldEvaluator = null) => item.queryValueBool(getExpreEvaluator(envparam, customFieldEvaluator), defVal);


        public static int queryValueInt(this ConfigItem item, RuntimeConfigParams envparam, int defVal, ConfigExprEvaluator customFieldEvaluator = null) => item.queryValueInt(getExpreEvaluator(envparam, customFieldEvaluator), defVal);


        public static float queryValueFloat(this ConfigItem item, RuntimeConfigParams envparam, float defVal, ConfigExprEvaluator customFieldEvaluator = null) => item.queryValueFloat(getExpreEvaluator(envparam, customFieldEvaluator), defVal);

        public static T queryValueObject<T>(this ConfigItem item, RuntimeConfigParams envparam, T defVal, ConfigExprEvaluator customFieldEvaluator = null) => item.queryValueObject(getExpreEvaluator(envparam, customFieldEvaluator), defVal);

        public static T queryValueObject<T>(this ConfigItem item, RuntimeConfigParams envparam, T defVal, out ConfigItemValue rawvalue, ConfigExprEvaluator customFieldEvaluator = null) => item.queryValueObject(getExpreEvaluator(envparam, customFieldEvaluator), defVal, out rawvalue);
        /// <summary>
        /// "=" and "!=" use object.Equals, so the boxed types must match. An int 5 against a long 5
        /// is unequal under "=", yet "&gt;=" parses both to 5.0 and returns true.
        /// </summary>
        private static bool EvaluateExpr(object val, ConfigCondition cond)
        {
            // key,       "=" | "<=" | "<" | ">" | ">=" | "!=" 
            string op = cond.op;
            var cmpItem = cond.value;
            // A null parameter value fails every op, "!=" included.
            if (val == null)
            {
                UnityEngine.Debug.LogError("param missing: " + cond.type);
                return false;
            }

            if (op == "=")
            {
                return val.Equals(cmpItem);
            }
            else if (op == "!=")
            {
                return (val.Equals(cmpItem) == false);
            }

            // Ordered comparisons need both sides to parse as double. Otherwise, or for an
            // unrecognised op, the result is false.
            if (cmpItem == null)
                return false;

            double dcmpVal = 0;
            double dVal = 0;

            if (!double.TryParse(cmpItem.ToString(), out dcmpVal))
                return false;
            if (!double.TryParse(val.ToString(), out dVal))
                return false;

            switch (op)
            {
                case "<=":
                    return dVal <= dcmpVal;
                case ">=":
                    return dVal >= dcmpVal;
                case "<":
                    return dVal < dcmpVal;
                case ">":
                    return dVal > dcmpVal;
            }
            return false;
        }
    }

    public class ConfigSet
    {
        public Dictionary<string, ConfigModule> modules;
        public string _signature_;
    }

    public class ConfigModule
    {
        public Dictionary<string, ConfigItem> items;
    }

    public class ConfigItem
    {
        public List<ConfigItemValue> values;
    }
    /// <summary>
    /// priority is carried in the data, but the queries here do not read it.
    /// </summary>
    public class ConfigItemValue
    {
        public object value;
        public List<ConfigCondition> conditions;
        public int priority;
    }

    public class ConfigCondition
    {
        public string op;//=| < | <= | > | >= | !=
        public string type;
        public object value;

        /// <summary>
        /// Converts op through ConfigExprOp's implicit operator, so an op string outside the six
        /// registered ones throws when read. JsonIgnore also keeps it out of the JSON round-trip in
        /// queryValueObject.
        /// </summary>
        [JsonIgnore]
        public ConfigExprOp expr => op;
    }

    public sealed class ConfigExprOp
    {
        /// <summary>
        /// Static initialisers run in declaration order, so Values must stay above the instances.
        /// Otherwise each constructor would add to a null list.
        /// </summary>
        public static readonly SortedList<string, ConfigExprOp> Values = new SortedList<string, ConfigExprOp>();

        public static readonly ConfigExprOp Equal = new ConfigExprOp("=");
        public static readonly ConfigExprOp Less = new ConfigExprOp("<");
        public static readonly ConfigExprOp LessEqual = new ConfigExprOp("<=");
        public static readonly ConfigExprOp Greater = new ConfigExprOp(">");
        public static readonly ConfigExprOp GreaterEqual = new ConfigExprOp(">=");
        public static readonly ConfigExprOp NotEqual = new ConfigExprOp("!=");

        private readonly string Value;
        private ConfigExprOp(string value)
        {
            this.Value = value;
            Values.Add(value, this);
        }

        /// <summary>
        /// Looks up the registered instance. An unknown string throws KeyNotFoundException and null
        /// throws ArgumentNullException.
        /// </summary>
        public static implicit operator ConfigExprOp(string value) => Values[value];
        public static implicit operator string(ConfigExprOp value) => value.Value;
    }

}
