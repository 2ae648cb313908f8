/*
 * Developer-tool page for trying out the runtime configuration service. It initialises the service
 * with a refresh interval and lets the timestamp used by config parameters be overridden. It reads
 * the cached or freshly fetched config set, then drills down from set to module to item to a value
 * queried under editable environment parameters. The drill-down is staged through fields:
 * setCfgSet fills the module list, choosing a module fills the item list, and choosing an item
 * enables the value query. Each callback sets IsDirty after changing state so the page redraws.
 */
using System;
using System.Collections.Generic;
using PELTARO.API;
using PELTARO.DevTool;
using PELTARO.Service;
using UnityEngine;

namespace PELTARO.Samples
{
    [DevTooUI("运行时配置v2", "runtimecfg")]
    public class DevSampleRuntimeConfig : DevToolUIPage
    {
        /// <summary>
        /// Text shown in the interval box. m_time holds the parsed number that is passed to
        /// RuntimeConfig.Init.
        /// </summary>
        private string m_initTimeInterval = "600000";
        private int m_time = 600000;
        private string curfigJson;
        private ConfigSet curCfg;


        //timestamp控制
        private bool m_useTimeStampDel;
        /// <summary>
        /// Starts at the current timestamp while m_setTimeStamp starts empty, so the delegate
        /// button shows a value before anything is typed.
        /// </summary>
        private long m_setTimeStampValue = BasisHelper.TimeStampNow();
        private string m_setTimeStamp;

        //currency
        private string m_currency;

        /// <summary>
        /// Enum names, each mapped to itself, used as the option list for picking a built-in
        /// parameter type.
        /// </summary>
        Dictionary<string, string> m_envparamSelItems = new Dictionary<string, string>();
        /// <summary>
        /// Module names of the current config set, each mapped to itself as its label for the
        /// module selector.
        /// </summary>
        Dictionary<string, string> m_cfgSetModules = new Dictionary<string, string>();
        ConfigModule cfgModule;
        string cfgModuleName;

        Dictionary<string, string> m_cfgModuleItems = new Dictionary<string, string>();
        ConfigItem cfgItem;
        string cfgItemName;
        object m_cfgItemValue;

        /// <summary>
        /// Parameters passed to queryValueString. DrawEnvParam edits them in place.
        /// </summary>
        RuntimeConfigParams m_cfgparam = RuntimeConfigParams.create();
        string m_newcustom_paramname;
        string m_newcustom_paramval;
        /// <summary>
        /// Holds the enum's zero value until a type is picked in the selector.
        /// </summary>
        RuntimeConfigParamType m_newenvPtype;
        string m_newparamVal;

        protected override void Init()
        {
            // Names rather than values are stored, so FormSelect hands back a string that
            // Enum.Parse later turns back into the type.
            var names = Enum.GetNames(typeof(RuntimeConfigParamType));
            foreach (var n in names)
            {
                m_envparamSelItems.Add(n, n);
            }

        }


        public override void OnGUI()
        {
            CardBegin("初始化");
            Input("配置刷新间隔", m_initTimeInterval, (val) =>
            {
                // Non-numeric input such as "abc" sets m_time to 60000 and rewrites the box to
                // "60000". Valid input such as "0300" becomes "300", so the box always shows the
                // number that will be used.
                if (!int.TryParse(val, out m_time))
                {
                    m_time = 60000;
                }
                m_initTimeInterval = m_time.ToString();
                IsDirty = true;
            });
            Button("初始化运行时配置", UIButtonTheme.primary, () =>
            {
                // Removing before adding keeps repeated presses from attaching the same handler
                // twice.
                RuntimeConfig.OnNewConfigCahced -= OnConfigRefreshed;
                RuntimeConfig.OnNewConfigCahced += OnConfigRefreshed;
                RuntimeConfig.OnScheduleGetCfgFailed -= OnScheduleGetCfgFailed;
                RuntimeConfig.OnScheduleGetCfgFailed += OnScheduleGetCfgFailed;

                RuntimeConfig.Init(m_time, (data) =>
                {
                    ActionToast("首次获取数据", JsonHelper.jsonEncode(data));
                }, true);

                // Shows whatever set the service holds right after Init, without waiting for the
                // first-fetch callback.
                setCfgSet(RuntimeConfig.GetConfigSet());
                IsDirty = true;
            });
            CardEnd();
            CardBegin("设置时间戳回调");
            Input("TimeStamp", m_setTimeStamp, (val) =>
            {
                long ts = 0;
                // Invalid text leaves both the stored value and the box unchanged, so the box goes
                // back to the last valid timestamp.
                if (long.TryParse(val, out ts))
                {
                    m_setTimeStampValue = ts;
                    m_setTimeStamp = m_setTimeStampValue.ToString();
                }
                IsDirty = true;
            });

            // The label names the action the next click will perform.
            string ractionType = m_useTimeStampDel ? "Remove" : "Register";
            Button(string.Format("{0} TimeStampDelegate:{1}", ractionType, m_setTimeStampValue), () =>
            {
                IsDirty = true;
                if (m_useTimeStampDel)
                {
                    RuntimeConfigParams.TimeStampNowDelegate = null;
                }
                else
                {
                    // The lambda reads the field on each call, so edits to the timestamp take
                    // effect while the delegate stays registered.
                    RuntimeConfigParams.TimeStampNowDelegate = () =>
                    {
                        return m_setTimeStampValue;
                    };
                }
                // Flipped after the assignment, so the next click undoes this one.
                m_useTimeStampDel = !m_useTimeStampDel;
            });
            CardEnd();


            CardBegin("刷新配置");
            Button("获取缓存", UIButtonTheme.primary, () =>
            {
                var cfg = RuntimeConfig.GetConfigSet();
                setCfgSet(cfg);
                IsDirty = true;
            });
            Button("实时拉取", UIButtonTheme.primary, async () =>
            {
                // Awaited inside the button callback. A failed fetch clears the view by passing
                // null.
                var result = await RuntimeConfig.FetchConfigSet();
                setCfgSet(result.success ? result.data : null);
                ActionToast("实时拉取结果:", result.success.ToString());
                IsDirty = true;
            });

            CardEnd();
            CardConfigQuery();
            CardCurrency();
        }

        void CardCurrency()
        {
            CardBegin("货币汇率");
            Button("Fetch", async () =>
            {
                var currencyAPI = RuntimeConfigAPI.ToolsUtilCurrency;
                // With no currency API available the click does nothing, and the previous result
                // stays shown.
                if (currencyAPI == null) return;
                var result = await currencyAPI.APIgetConfigWithCache();
                // A null result empties the text area.
                m_currency = result?.ToJson();
                IsDirty = true;
            });
            FormTextArea("结果", m_currency);
            CardEnd();
        }

        void setCfgSet(ConfigSet cfgset)
        {
            curCfg = cfgset;
            curfigJson = JsonHelper.jsonEncode(cfgset);

            // The module list is rebuilt from scratch. With a null set it stays empty, and
            // QueryModule shows its alert instead of the selector.
            m_cfgSetModules.Clear();
            if (curCfg != null)
            {
                foreach (var m in curCfg.modules)
                {
                    m_cfgSetModules.Add(m.Key, m.Key);
                }
            }
        }

        void CardConfigQuery()
        {
            CardBegin("配置查询");
            FormBegin();
            FormTextArea("当前配置数据", curfigJson, 5);
            FormEnd();
            Divider();
            // Each stage draws only when the previous one has produced a selection. Otherwise it
            // shows an alert and stops there.
            QueryModule();
            QueryItem();
            QueryValue();
            CardEnd();
        }

        void QueryModule()
        {
            if (curCfg == null)
            {
                Alert("ConfigSet 为空 无法查询ConfigModule", UIButtonTheme.primary);
                return;
            }
            FormSelect("查询模块名", m_cfgSetModules, (moduleName) =>
            {
                cfgModuleName = moduleName;
                // A null module empties the item list, and QueryItem then shows its alert.
                setCfgModule(RuntimeConfig.getConfigModule(curCfg, cfgModuleName));
                IsDirty = true;
            });

            this.Text("ConfigModule:  [" + (cfgModule == null ? "None" : cfgModule.ToString()) + "]");
            Divider();
        }

        void setCfgModule(ConfigModule module)
        {
            cfgModule = module;
            m_cfgModuleItems.Clear();
            if (module != null)
            {
                foreach (var item in module.items.Keys)
                {
                    m_cfgModuleItems.Add(item, item);
                }
            }
        }

        void QueryItem()
        {
            if (cfgModule == null)
            {
                Alert("ConfigModule 为空 无法查询ConfigItem", UIButtonTheme.primary);
                return;
            }
            FormSelect("查询配置项", m_cfgModuleItems, (item) =>
            {
                cfgItemName = item;
                // The item is stored as returned. A null result makes QueryValue show its alert.
                cfgItem = RuntimeConfig.getConfigItem(cfgModule, cfgItemName);
                IsDirty = true;
            });
            FormTextArea("ConfigItem", " [" + (cfgItem == null ? "None" : JsonHelper.jsonEncode(cfgItem)) + "]", 4);
            Divider();
        }

        void QueryValue()
        {
            if (cfgItem == null)
            {
                Alert("CfgItem 为空", UIButtonTheme.primary);
                return;
            }
            //inject环境参数
            CardBegin("环境变量");
            DrawEnvParam(m_cfgparam);
            CardEnd();

            Button("查询值", UIButtonTheme.primary, () =>
            {
                // Evaluated only on click, so edits to the parameters do not change the shown
                // value until the query is run again.
                m_cfgItemValue = RuntimeConfig.queryValueString(cfgItem, m_cfgparam);
                IsDirty = true;
            });
            FormTextArea("Value", m_cfgItemValue == null ? "Null" : m_cfgItemValue.ToString());

        }

        void DrawEnvParam(RuntimeConfigParams envparam)
        {
            var envParamDict = envparam.data;
            // Keys are copied so the loop indexes a fixed list while the input and delete
            // callbacks assign to or remove from the dictionary.
            var keys = new List<string>(envParamDict.Keys);
            for (int i = 0; i < keys.Count; i++)
            {
                // Declared inside the loop so each closure captures its own key.
                var envKey = keys[i];
                Input(envKey, envParamDict[envKey].ToString(), (val) =>
                {
                    envParamDict[envKey] = val;
                    IsDirty = true;
                });
                Button("删除:" + envKey, UIButtonTheme.danger, () =>
                {
                    envParamDict.Remove(envKey);
                    IsDirty = true;
                });
            }
            Divider();
            FormSelect("添加新的内置变量", m_envparamSelItems, (ptype) =>
            {

                // The selector yields the enum name, which is parsed back into the parameter type.
                m_newenvPtype = (RuntimeConfigParamType)Enum.Parse(typeof(RuntimeConfigParamType), ptype);
                IsDirty = true;
            });
            Input("New Param Value", m_newparamVal, (val) =>
            {
                m_newparamVal = val;
                IsDirty = true;
            });
            Button("Add", UIButtonTheme.primary, () =>
            {
                // An empty value is ignored. An entry already keyed by the entered text is
                // rejected with a toast.
                if (String.IsNullOrEmpty(m_newparamVal)) return;
                if (m_cfgparam.data.ContainsKey(m_newparamVal))
                {
                    ActionToast("Error", "EnvType already added: " + m_newparamVal);
                    return;
                }
                m_cfgparam.setParam(m_newenvPtype, m_newparamVal);

                IsDirty = true;
            });
            Divider();
            FormInput("添加新的自定义变量", m_newcustom_paramname, UIInputType.text, (val) =>
             {
                 m_newcustom_paramname = val;
             });
            FormInput("值", m_newcustom_paramval, UIInputType.text, (val) =>
            {
                m_newcustom_paramval = val;
            });

            Button("添加", UIButtonTheme.primary, () =>
            {
                // Both the name and the value must be non-empty before the custom parameter is
                // added.
                if (String.IsNullOrEmpty(m_newcustom_paramval) || String.IsNullOrEmpty(m_newcustom_paramname)) return;
                m_cfgparam.setParam(m_newcustom_paramname, m_newcustom_paramval);
                IsDirty = true;
            });

            Button("添加Version求值器", () =>
            {
                // Registers the app version under the version type, together with the version
                // evaluator from RuntimeConfigParams.
                m_cfgparam.setParam(RuntimeConfigParamType.version, Application.version, RuntimeConfigParams.InternalEvaluator_Version);
            });
        }


        void OnConfigRefreshed(ConfigSet cfg)
        {
            // Only the JSON text is refreshed. The module list and selections still come from the
            // last set passed to setCfgSet.
            curfigJson = JsonHelper.jsonEncode(cfg);
            IsDirty = true;
        }

        /// <summary>
        /// Schedule failures are subscribed to in the init button but not acted on.
        /// </summary>
        void OnScheduleGetCfgFailed(APIError error)
        {
        }
    }
}
