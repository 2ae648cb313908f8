/*
 * Merges a second dictionary into self in place and returns self so calls can chain; a null source
 * leaves self unchanged.
 */
using System.Collections.Generic;
namespace PELTARO
{
    public static class DictionaryExtension
    {
        public static Dictionary<TKey, TVal> AddRange<TKey, TVal>(this Dictionary<TKey, TVal> self, Dictionary<TKey, TVal> other)
        {
            if (other == null) return self;
            foreach (KeyValuePair<TKey, TVal> item in other)
            {
                // A key already in self is overwritten with the incoming value rather than added,
                // because Add throws on a duplicate key.
                if (self.ContainsKey(item.Key))
                {
                    self[item.Key] = item.Value;
                }
                else
                {
                    self.Add(item.Key, item.Value);
                }
            }
            return self;
        }
    }
}
