/*
 * Keeps the items of the runtime config's module-notice and turns them into notice objects for the
 * current environment. Init needs RuntimeConfig to be initialised, subscribes to its new-config
 * event and loads the current items; the event handler swaps in new items and raises
 * OnReceiveNoticeUpdate. QueryAllNotices evaluates each item against an environment parameter set,
 * falling back to the one given to SetDefaultEnvParam.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

namespace PELTARO.Service
{
	public class RuntimeNoticeData
	{
        /// <summary>
        /// Filled by QueryAllNotices from the item's key, not from the item's value.
        /// </summary>
        public string NoticeId {get;set;}
        /// <summary>
        /// Conditions of the value that matched the environment.
        /// </summary>
        public List<ConfigCondition> Conditions {get;set;}
		public string title { get; set; }
        public string type { get; set; }
        //公告内容
        public string content { get; set; }
        public int order { get; set; }
        //消息图片
        public string img_url { get; set; }
        //SDK_OPEN:CIS内置打开方式 OPEN_FUNC:透传给CIS SDK接入方打开方式
        //WEB,BROWER 打开网页
        //WEB直接跳转web。BROWSER浏览器打开
        public string link_url { get; set; }
        public string rewards { get; set; }
        //灵活json
        public string other { get; set; }
	}

    public static class RuntimeNotice
    {
        private const string MODULE_TAG = "module-notice";
        private static bool s_inited = false;
        private static Dictionary<string, ConfigItem> s_noticeItems;
        private static RuntimeConfigParams s_defEnvParam;
        public static APIResult Init()
        {
            if (s_inited)
                return APIResult.Success();

            if (!RuntimeConfig.IsInited)
            {
                return APIResult.Error(APICommonError.NotInited, "Runtime config not inited", 0);
            }

            // Removing first keeps repeated subscription from adding the handler twice.
            RuntimeConfig.OnNewConfigCahced -= RuntimeConfig_OnNewConfigCahced;
            RuntimeConfig.OnNewConfigCahced += RuntimeConfig_OnNewConfigCahced;
            ConfigModule noticeModule = RuntimeConfig.getConfigModule(MODULE_TAG);
            // Without a notice module s_noticeItems stays null, and queries return an empty list
            // until a new config brings one.
            if (noticeModule!=null)
            {
                s_noticeItems = noticeModule.items;
            }


            s_inited = true;
            return APIResult.Success();
        }

        //收到新的config配置消息
        private static void RuntimeConfig_OnNewConfigCahced(ConfigSet configset)
        {
            ConfigModule noticeModule = RuntimeConfig.getConfigModule(configset, "module-notice");
            // A new config without the module keeps the previous items and raises no update.
            if (noticeModule==null)
            {
                return;
            }
            s_noticeItems = noticeModule.items;
            OnReceiveNoticeUpdate();
        }

        public delegate void DelegateReceiveNoticeUpdate();
        /// <summary>
        /// Starts with an empty handler so it can be raised without a null check.
        /// </summary>
        public static event DelegateReceiveNoticeUpdate OnReceiveNoticeUpdate = ()=>{};
        public static void SetDefaultEnvParam(RuntimeConfigParams envparam)
        {
            s_defEnvParam = envparam;
        }

        public static Dictionary<string, ConfigItem> GetAllNoticesRaw()
        {
            // Returns the held dictionary itself, null when no notice module has been loaded.
            return s_noticeItems;
        }
        public static APIResult<List<RuntimeNoticeData>> QueryAllNotices(RuntimeConfigParams envparam = null,RuntimeConfig.ConfigExprEvaluator customFieldEvaluator = null)
        {
            if (s_noticeItems == null)
            {
                return APIResult<List<RuntimeNoticeData>>.Success(new List<RuntimeNoticeData>());
            }
            envparam = envparam ?? s_defEnvParam;
            if (envparam == null)
            {
                return APIResult<List<RuntimeNoticeData>>.Error(APICommonError.ParamMissing, "envparam missing", 0);
            }
            //attatch time using local time
            envparam.AttatchTime();

            List<RuntimeNoticeData> noticeDatas = new List<RuntimeNoticeData>();
            System.Exception exception = null;
            foreach (var kv in s_noticeItems)
            {
                string noticeId = kv.Key;
                ConfigItem item = kv.Value;
                try{
                    
                    RuntimeNoticeData data = RuntimeConfig.queryValueObject<RuntimeNoticeData>(item, envparam, null, out ConfigItemValue matched, customFieldEvaluator);
                   
                    // Only items for which both a value object and its matched ConfigItemValue
                    // come back are added.
                    if (data != null && matched != null)
                    {
                        data.NoticeId = noticeId;
                        data.Conditions = matched.conditions;
                        noticeDatas.Add(data);
                    }
                }
                catch (System.Exception e) {exception = e;}
            }

            // An exception in one item skips only that item; the list is still returned through
            // Success, with error set to ParseFailed and the message of the last exception caught.
            APIResult<List<RuntimeNoticeData>> res = APIResult<List<RuntimeNoticeData>>.Success(noticeDatas);
            if (exception != null)
            {
                res.error = APIError.create(APICommonError.ParseFailed, exception.Message);
            }
            return res;
        }

    }
}
