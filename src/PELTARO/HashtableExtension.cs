/*
 * These are helpers for reading, merging and printing Hashtable entries that tolerate null input.
 * PutValues sends every copied entry through PutValue, so merges follow its rule: a key already
 * present is overwritten even with null, while a new key with a null value is not added.
 */
using System.Collections;
namespace PELTARO
{
    public static class HashtableExtension
    {
        public static object GetValue(this Hashtable data, string key)
        {
            if (data == null) return null;
            return data.ContainsKey(key) ? data[key] : null;
        }
        public static void PutValues(this Hashtable data, Hashtable newdata, bool @override = true)
        {
            if (newdata == null) return;
            foreach (DictionaryEntry item in newdata)
            {
                // When override is false, keys already present keep their old value and only
                // absent keys are filled in.
                if (@override)
                    data.PutValue((string)item.Key, item.Value);
                else if (!data.ContainsKey(item.Key))
                {
                    data.PutValue((string)item.Key, item.Value);
                }
            }
        }
        /// <summary>
        /// 保证最笨的办法，不知道AOT会被裁掉什么
        /// </summary>
        public static void PutValue(this Hashtable data, string key, object value)
        {
            //直接赋值
            if (data.ContainsKey(key))
            {
                data[key] = value;
                return;
            }
            // A null value for a missing key is dropped, so GetValue returns null for that key
            // either way.
            if (value == null) return;
            data.Add(key, value);
        }
        public static string AllToString(this Hashtable data)
        {//格式化输出
            if (data == null) return "null";
            string res = "\n{\n";
            foreach (DictionaryEntry item in data)
            {
                string str1 = item.Key.ToString();
                // Null values print as the literal text null instead of throwing on ToString.
                string str2 = item.Value == null ? "null" : item.Value.ToString();
                res += "  " + str1 + " : " + str2 + "\n";
            }
            res += "}";
            return res;
        }

    }
}
