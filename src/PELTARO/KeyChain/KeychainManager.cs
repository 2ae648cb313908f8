/*
 * Static facade over a private KeychainHelper singleton that persists key/value strings per
 * identifier through ReinstallPersistent, and caches them in memory. The list of known
 * identifiers, and each identifier's list of keys, are each stored as one comma-joined string in
 * the "default" group. The cached values let OnApplicationResumed, triggered by the focus
 * listener, spot values changed in storage, call the handlers registered for those keys, and
 * announce newly seen identifiers. Overloads without an identifier use
 * ApplicationHelper.BundleIdentifier.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Newtonsoft.Json;

namespace PELTARO.KeyChain
{
    public static class KeychainManager
    {
        static KeychainManager()
        {
            // The value is discarded; the line exists only for the effect of fetching the listener
            // instance on first use of this class, so that focus events reach
            // OnApplicationResumed.
            var listener = SingletonMonoBehaviourClass<KeychainManagerEventListener>.instance;
        }


        /// <summary>
        /// 获取列表内最新的 KeyChain
        /// </summary>
        /// <returns></returns>
        public static List<string> GetIdentifierList()
        {
            return SingletonClass<KeychainHelper>.instance.GetIdentifierList();
        }


        public static void Put(string key, string value, string identifier)
        {
            SingletonClass<KeychainHelper>.instance.Put(key, value, identifier);
        }

        public static string Get(string key, string identifier)
        {
            return SingletonClass<KeychainHelper>.instance.Get(key, identifier);
        }
        public static void Remove(string key, string identifier)
        {
            SingletonClass<KeychainHelper>.instance.Remove(key, identifier);
        }

        /// <summary>
        /// Reads the stored JSON and fills a missing Value with the first option. Any exception
        /// yields null, for example bad JSON, a null result, or Options being null or empty.
        /// </summary>
        public static ConfigItem GetConfigItem(string key, string identifier)
        {
            var jsonString = Get(key, identifier);
            ConfigItem configitem;
            try
            {
                configitem = JsonConvert.DeserializeObject<ConfigItem>(jsonString);
                if(configitem.Value == null)
                {
                    configitem.Value = configitem.Options[0];
                }
            }
            catch (Exception)
            {
                configitem = null;
            }
            return configitem;
        }

        /// <summary>
        /// Nothing is written for a null item, a null key, or a null Value with no options.
        /// Otherwise a null Value is set to Options[0] on the caller's own object; for example
        /// Options ["a","b"] stores Value "a". The item is then stored as JSON under its Key.
        /// </summary>
        public static void PutConfigItem(ConfigItem item, string identifier)
        {
            if (item == null || item.Key == null)
            {
                return;
            }
            if (item.Value == null)
            {
                if (item.Options == null || item.Options.Count <= 0)
                {
                    return;
                }
            }
            if (item.Value == null)
            {
                item.Value = item.Options[0];
            }
            var jsonString = JsonConvert.SerializeObject(item);
            Put(item.Key, jsonString, identifier);
        }

        /// <summary>
        /// 清除指定 identifier 下所有的数据
        /// </summary>
        /// <param name="identifier"></param>
        public static void ClearAllData(string identifier)
        {
            SingletonClass<KeychainHelper>.instance.ClearIdentifierData(identifier);
        }

        /// <summary>
        /// 通过对应的 key 调用对应 identifier 下的 handler
        /// </summary>
        /// <param name="key"></param>
        /// <param name="handler"></param>
        /// <param name="identifier"></param>
        public static void RegisterHandler(string key, KeychainMessageHandler handler, string identifier)
        {
            SingletonClass<KeychainHelper>.instance.RegisterHandler(key, handler, identifier);
        }



        /// <summary>
        /// 当发现一个新的 identifier 时调用
        /// </summary>
        /// <param name="handler"></param>
        public static void RegisterIdentifiersChangedHandler(KeychainIdentifierChangeHandler handler)
        {
            SingletonClass<KeychainHelper>.instance.RegisterIdentifierHandler(handler);
        }

        public static Dictionary<string, string> GetAllValue(string identifier)
        {
            return SingletonClass<KeychainHelper>.instance.GetAllValues(identifier);
        }

        public static List<ConfigItem> GetAllConfigItem(string identifier)
        {
            return SingletonClass<KeychainHelper>.instance.GetAllConfigItems(identifier);
        }





        /// <summary>
        /// This overload and the four after it forward to the identifier overloads with the app's
        /// bundle identifier.
        /// </summary>
        public static void Remove(string key)
        {
            Remove(key, ApplicationHelper.BundleIdentifier);
        }


        public static void Put(string key, string value)
        {
            Put(key, value, ApplicationHelper.BundleIdentifier);
        }
        public static string Get(string key)
        {
            return Get(key, ApplicationHelper.BundleIdentifier);
        }

        public static void PutConfigItem(ConfigItem item)
        {
            PutConfigItem(item, ApplicationHelper.BundleIdentifier);
        }
        public static ConfigItem GetConfigItem(string key)
        {
            return GetConfigItem(key, ApplicationHelper.BundleIdentifier);
        }


        /// <summary>
        /// Unlike GetConfigItem, this applies no Options fallback, so Value can come back null.
        /// </summary>
        public static ConfigItem JsonToConfigItem(string jsonString)
        {
            try
            {
                return JsonConvert.DeserializeObject<ConfigItem>(jsonString);
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static void OnApplicationResumed()
        {
            SingletonClass<KeychainHelper>.instance.OnApplicationResumed();
        }


        /// <summary>
        /// Because of Conditional, calls to Log, and the evaluation of their arguments, are
        /// compiled in only when the KEYCHIAN_LOG symbol is defined.
        /// </summary>
        [Conditional("KEYCHIAN_LOG")]
        static void Log(string info)
        {
            PELTAROFramework.Log(info);
        }

        private class KeychainHelper
        {
            /// <summary>
            /// Multicast delegate called once for each identifier first seen during
            /// OnApplicationResumed.
            /// </summary>
            KeychainIdentifierChangeHandler identifierAddedHandler;
            /// <summary>
            /// identifier → key → handlers called when that key's stored value changes.
            /// </summary>
            Dictionary<string, Dictionary<string, KeychainMessageHandler>> messageHandlersDic = new Dictionary<string, Dictionary<string, KeychainMessageHandler>>();
            /// <summary>
            /// identifier → key → last known raw stored string, usually ConfigItem JSON;
            /// OnApplicationResumed compares fresh reads against it.
            /// </summary>
            Dictionary<string, Dictionary<string, string>> messageKeeperDic = new Dictionary<string, Dictionary<string, string>>();
            /// <summary>
            /// identifier → persisted list of that identifier's keys; only identifiers present here
            /// are accepted by Put and Remove.
            /// </summary>
            Dictionary<string, KeychainListWrapper> keysDic = new Dictionary<string, KeychainListWrapper>();
            KeychainListWrapper identifierList = new KeychainListWrapper("identifiers");

            public KeychainHelper()
            {
                // The bundle identifier is added to the persisted list before Init reads it, so
                // the app's own identifier is always initialised.
                identifierList.Put(ApplicationHelper.BundleIdentifier);
                Init();
            }
            /// <summary>
            /// Rereads the identifier list from storage. Unknown identifiers are loaded and
            /// reported through identifierAddedHandler with their current values. For known ones,
            /// every key is reread, and handlers fire for values that differ from the cache.
            /// </summary>
            public void OnApplicationResumed()
            {
                var tempIdentifierList = identifierList.ReadKeychain();

                foreach (var identifier in tempIdentifierList)
                {
                    if (!messageKeeperDic.ContainsKey(identifier))
                    {
                        InitIdentifier(identifier);
                        OnIdentifierChanged(identifier, messageKeeperDic[identifier]);
                        continue;
                    }

                    var dic = messageKeeperDic[identifier];

                    // GetAllKeys merges cached and freshly stored key names, so a key dropped from
                    // storage since the last read is still compared once.
                    foreach (var key in keysDic[identifier].GetAllKeys())
                    {
                        var value = Get(key, identifier);
                        // Example: cache holds "a" and storage now holds {"Value":"b",...}; the
                        // handler gets ("k","b") and the cache takes the new JSON. A plain
                        // non-JSON string is passed through as is.
                        if (!dic.ContainsKey(key) || value != dic[key])
                        {
                            var configItem = JsonToConfigItem(value);
                            var realValue = configItem == null ? value : configItem.Value;

                            // A key with no handler keeps its old cached value, so the same
                            // difference is found again on every resume until a handler is
                            // registered.
                            if (!messageHandlersDic[identifier].ContainsKey(key))
                            {
                                PELTAROFramework.Log("Not register handler: " + key);
                                continue;
                            }

                            messageHandlersDic[identifier][key](key, realValue);
                            dic[key] = value;
                            // An empty value means the key is gone, so it is dropped from the
                            // cache instead of kept as an empty string.
                            if (string.IsNullOrEmpty(value))
                            {
                                dic.Remove(key);
                            }
                        }
                    }

                }
            }

            ConfigItem JsonToConfigItem(string jsonString)
            {
                try
                {
                    return JsonConvert.DeserializeObject<ConfigItem>(jsonString);
                }
                catch (Exception)
                {
                    return null;
                }
            }


            /// <summary>
            /// An identifier not yet initialised is silently ignored.
            /// </summary>
            public void Put(string key, string value, string identifier)
            {
                if (string.IsNullOrEmpty(key) || string.IsNullOrEmpty(identifier) || !keysDic.ContainsKey(identifier))
                {
                    return;
                }

                keysDic[identifier].Put(key);
                // The cache is updated together with the write, so OnApplicationResumed treats
                // this value as already known and does not call handlers for the app's own writes.
                ReinstallPersistent.SharedKeychainPut(key, value, identifier);
                //还需要设置当前key
                messageKeeperDic[identifier][key] = value;
            }

            /// <summary>
            /// Reads storage directly, not the cache, and needs no initialised identifier; an empty
            /// key or identifier yields string.Empty rather than null.
            /// </summary>
            public string Get(string key, string identifier)
            {
                if (string.IsNullOrEmpty(key) || string.IsNullOrEmpty(identifier))
                {
                    return string.Empty;
                }
                return ReinstallPersistent.SharedKeychainGet(key, identifier);
            }

            /// <summary>
            /// Returns the cache dictionary itself, so changes a caller makes to it alter what
            /// later change checks compare against.
            /// </summary>
            public Dictionary<string, string> GetAllValues(string identifier)
            {
                if (!messageKeeperDic.ContainsKey(identifier))
                {
                    UnityEngine.Debug.Log("Keychain Not Contain identifier:" + identifier);
                    return null;
                }

                return messageKeeperDic[identifier];
            }

            /// <summary>
            /// Cached strings that don't parse as ConfigItem JSON are skipped, and no Options
            /// fallback is applied.
            /// </summary>
            public List<ConfigItem> GetAllConfigItems(string identifier)
            {
                if (!messageKeeperDic.ContainsKey(identifier))
                {
                    UnityEngine.Debug.Log("Keychain Not Contain identifier:" + identifier);
                    return null;
                }
                var list = new List<ConfigItem>();
                foreach (var jsonString in messageKeeperDic[identifier].Values)
                {
                    var configItem = JsonToConfigItem(jsonString);
                    if (configItem != null) list.Add(configItem);
                }
                return list;
            }

            /// <summary>
            /// Uses the same guard as Put: an unknown identifier or an empty key does nothing.
            /// </summary>
            public void Remove(string key, string identifier)
            {
                if (string.IsNullOrEmpty(key) || string.IsNullOrEmpty(identifier) || !keysDic.ContainsKey(identifier))
                {
                    return;
                }
                // The storage entry, key list and cached value are all cleared.
                keysDic[identifier].Remove(key);
                ReinstallPersistent.SharedKeychainRemove(key, identifier);
                messageKeeperDic[identifier].Remove(key);
            }

            /// <summary>
            /// Registering a second handler for the same key combines both into one multicast
            /// delegate, so each is called in turn on a change.
            /// </summary>
            public void RegisterHandler(string key, KeychainMessageHandler handler, string identifier)
            {
                if (string.IsNullOrEmpty(key) || string.IsNullOrEmpty(identifier) || handler == null || !messageHandlersDic.ContainsKey(identifier))
                {
                    return;
                }

                if (messageHandlersDic[identifier].ContainsKey(key))
                {
                    messageHandlersDic[identifier][key] += handler;
                    return;
                }

                messageHandlersDic[identifier][key] = handler;
            }

            /// <summary>
            /// Subtracting the last handler leaves a null delegate under the key rather than
            /// removing the entry.
            /// </summary>
            public void DeleteHandler(string key, KeychainMessageHandler handler, string identifier)
            {
                if (string.IsNullOrEmpty(key) || string.IsNullOrEmpty(identifier) || !messageHandlersDic.ContainsKey(identifier))
                {
                    return;
                }

                messageHandlersDic[identifier][key] -= handler;
            }

            public void RegisterIdentifierHandler(KeychainIdentifierChangeHandler identifierHandler)
            {
                if (identifierHandler == null)
                {
                    return;
                }
                identifierAddedHandler += identifierHandler;
            }

            /// <summary>
            /// Wipes the stored data and the identifier's place in the list, along with its cached
            /// values and key list. Its handler dictionary is kept, but Put and Remove ignore the
            /// identifier until it is initialised again.
            /// </summary>
            public void ClearIdentifierData(string identifier)
            {
                if (string.IsNullOrEmpty(identifier))
                {
                    return;
                }
                ReinstallPersistent.SharedKeychainClear(identifier);

                identifierList.Remove(identifier);
                if (messageKeeperDic.ContainsKey(identifier))
                {
                    messageKeeperDic.Remove(identifier);
                }
                if (keysDic.ContainsKey(identifier))
                {
                    keysDic.Remove(identifier);
                }
            }

            public List<string> GetIdentifierList()
            {
                return identifierList.ReadKeychain();
            }

            void OnIdentifierChanged(string identifier, Dictionary<string, string> message)
            {
                if (identifierAddedHandler != null)
                {
                    identifierAddedHandler(identifier, message);
                }
            }

            void OnValueChanged(string key, string value, string identifier)
            {

                if (messageHandlersDic[identifier].ContainsKey(key) && messageHandlersDic[identifier][key] != null)
                {
                    messageHandlersDic[identifier][key](key, value);
                }
            }


            /// <summary>
            /// Runs from the constructor, after the bundle identifier has been added to the list,
            /// and loads every identifier currently stored.
            /// </summary>
            void Init()
            {
                var identifiers = identifierList.ReadKeychain();
                foreach (var identifier in identifiers)
                {
                    InitIdentifier(identifier);
                }
            }


            /// <summary>
            /// Returns early for an identifier already in the cache, so repeated calls do not
            /// reload values or reset handlers.
            /// </summary>
            void InitIdentifier(string identifier)
            {
                if (messageKeeperDic.ContainsKey(identifier)) return;

                // Replaces any handler dictionary left behind by ClearIdentifierData, so handlers
                // registered before a clear are lost if the identifier is initialised again.
                messageHandlersDic[identifier] = new Dictionary<string, KeychainMessageHandler>();
                messageKeeperDic[identifier] = new Dictionary<string, string>();

                // The wrapper's constructor reads the identifier's stored key list, which ForEach
                // then walks to fill the cache.
                keysDic[identifier] = new KeychainListWrapper(identifier);
                keysDic[identifier].ForEach(s =>
                {
                    // Empty names, which Split yields for a leading, trailing or doubled comma,
                    // are not loaded into the cache.
                    if (string.IsNullOrEmpty(s))
                    {
                        keysDic[identifier].Remove(s);
                        return;
                    }

                    messageKeeperDic[identifier][s] = Get(s, identifier);
                });

            }

        }

        /// <summary>
        /// Keeps a list of strings persisted as one comma-joined value stored under name in the
        /// "default" group, with valueList as the in-memory copy. An entry that contains a comma
        /// comes back as several entries after a read.
        /// </summary>
        private class KeychainListWrapper
        {
            string name;
            List<string> valueList = new List<string>();
            public KeychainListWrapper(string name)
            {

                if (string.IsNullOrEmpty(name))
                {
                    // A null or empty name throws, because it would have no storage key.
                    throw new NullReferenceException();
                }
                this.name = name;
                ReadKeychain();
            }

            /// <summary>
            /// Duplicates and empty strings are ignored; otherwise the whole list is rewritten, for
            /// example ["a"] plus "b" stores "a,b".
            /// </summary>
            public void Put(string value)
            {
                if (valueList.Contains(value) || string.IsNullOrEmpty(value)) return;
                valueList.Add(value);
                string newValue = string.Join(",", valueList.ToArray());
                ReinstallPersistent.SharedKeychainPut(name, newValue, "default");
            }

            public void Remove(string value)
            {
                if (!valueList.Contains(value) || string.IsNullOrEmpty(value)) return;

                valueList.Remove(value);
                string newValue = string.Join(",", valueList.ToArray());

                ReinstallPersistent.SharedKeychainPut(name, newValue, "default");
            }

            /// <summary>
            /// Example: memory holds [a,b] and storage holds [b,c]; the result is {b,c,a}, and
            /// valueList becomes [b,c].
            /// </summary>
            public HashSet<string> GetAllKeys()
            {
                var oldKeys = valueList;
                var newKeys = ReadKeychain();
                newKeys.AddRange(oldKeys);
                var hashSet = new HashSet<string>(newKeys);
                // ReadKeychain returns the same list it assigns to valueList, so the AddRange
                // above also put the old keys into valueList; reading again replaces it with the
                // stored keys only.
                valueList = ReadKeychain();
                return hashSet;
            }

            public void ForEach(Action<string> action)
            {
                valueList.ForEach(action);
            }

            /// <summary>
            /// An empty stored value returns a fresh empty list and leaves valueList unchanged;
            /// otherwise "a,b" becomes ["a","b"] and replaces valueList.
            /// </summary>
            public List<string> ReadKeychain()
            {
                string value = ReinstallPersistent.SharedKeychainGet(name, "default");
                if (string.IsNullOrEmpty(value))
                {
                    return new List<string>();
                }
                string[] values = value.Split(',');
                valueList = new List<string>(values);
                return valueList;
            }

        }

    }
}
