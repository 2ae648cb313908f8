using System.Collections.Generic;

namespace PELTARO.KeyChain
{
    public static class KeychainSharingClient
    {
        /// <summary>
        /// 将 Key 添加到 Keychain 中，如果已经存在将会被覆盖
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <param name="category">分类</param>
        /// <param name="options">可选的配置值</param>
        /// <param name="type">配置的值为什么类型（暂时还没有用）</param>
        public static void Put(string key, string value, string category = DefaultCategory, List<string> options = null, string type = DefaultType)
        {
            // Null key or value writes nothing. Use Remove to delete an entry.
            if (key == null || value == null)
            {
                return;
            }
            var configItem = new ConfigItem();
            configItem.Key = key;
            configItem.Value = value;
            configItem.Category = category;
            configItem.Options = options;
            configItem.Type = type;

            KeychainManager.PutConfigItem(configItem);
        }

        public const string DefaultCategory = "DefaultCategory";
        public const string DefaultType = "string";

        /// <summary>
        /// 往 KeyChain 中添加 key value 如果已经存在 KeyChain 不会添加。返回已经存在的对应值或者新建的值。
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <param name="category"></param>
        /// <param name="options"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static string GetWithDefaultValue(string key, string value, string category = DefaultCategory, List<string> options = null, string type = DefaultType)
        {
            if (key == null || value == null)
            {
                return string.Empty;
            }
            // Null means the key is missing or the stored value cannot be read; either way the
            // default replaces it.
            var configItem = KeychainManager.GetConfigItem(key);
            if (configItem == null)
            {
                configItem = new ConfigItem();

                configItem.Key = key;
                configItem.Value = value;
                configItem.Category = category;
                configItem.Options = options;
                configItem.Type = type;

                // The default is stored only when it has a Value or options; the value is returned
                // even when nothing was saved.
                KeychainManager.PutConfigItem(configItem);
            }
            // An existing entry keeps its stored Value; the given default and options are ignored.
            return configItem.Value;
        }

        /// <summary>
        /// 从 Keychain 中获取数据。如果不存在则返回 null
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string Get(string key)
        {
            // Returns null on a missing key or on stored text that is not a readable ConfigItem.
            var configItem = KeychainManager.GetConfigItem(key);
            if (configItem != null)
            {
                return configItem.Value;
            }
            return null;
        }
        /// <summary>
        /// 注册当前包下当前 Key 值变化的委托
        /// </summary>
        /// <param name="key"></param>
        /// <param name="handler"></param>
        public static void RegisterHandler(string key, KeychainMessageHandler handler)
        {
            // Handlers run only on app resume, when the stored string differs from the cached
            // copy.
            KeychainManager.RegisterHandler(key, handler, ApplicationHelper.BundleIdentifier);
        }
    }
}
