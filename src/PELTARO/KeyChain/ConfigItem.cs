using System.Collections.Generic;

namespace PELTARO.KeyChain
{
    /// <summary> 多个 ConfigItem </summary>
    public class ConfigItems
    {
        /// <summary>
        /// Starts as an empty list, so a new instance never holds a null list.
        /// </summary>
        public List<ConfigItem> items = new List<ConfigItem>();
    }

    /// <summary> Config Key 的类型及相关属性 (不写为Class的方式，兼容之前获取数据的格式) </summary>
    public class ConfigItem
    {
        /// <summary> 该 key 属于哪个分类 </summary>
        public string Category;
        /// <summary> 配置的值为什么类型, 该参数暂时无用 </summary>
        public string Type;
        /// <summary> 配置的键 </summary>
        public string Key;
        /// <summary> 选择的值 </summary>
        public string Value;
        /// <summary> 可选择的配置列表 </summary>
        public List<string> Options;
    }
}
