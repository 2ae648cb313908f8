/*
 * Collects analytics records as string key-value maps, enriches them with common device and
 * account fields plus any registered super properties, and uploads them over HTTP. The public
 * class only forwards to a private MonoBehaviour singleton, which is handed to an SLSEventLogger
 * as its submit handler. Submit queues messages under a lock. A coroutine started by InitSDK takes
 * one job every 0.1 seconds, wraps it in a JSON body, compresses it and POSTs it to the configured
 * report URL. It reports success to the job's callback only on HTTP 200.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Ionic.Zlib;
using UnityEngine;
using UnityEngine.Networking;

using System.Runtime.CompilerServices;

namespace PELTARO
{
    /// <summary>
    /// Plain class, not a singleton. Each instance has its own m_inited, while all instances share
    /// the inner singleton.
    /// </summary>
    public class CoconutAnalyticsProvider : IAnalyticsSDKProvider
    {
        public static void Log(string msg)
        {
            AnalyticsManager.Log("CoconutGA: " + msg);
        }

        /// <summary>
        /// Set before the inner InitSDK runs, so a second call on this instance does nothing even
        /// when the inner init returned early for an inactive config or empty URL.
        /// </summary>
        private bool m_inited;

        public void InitSDK(Hashtable data, System.Action<GASDKEnum, bool, Hashtable> callback)
        {
            if (m_inited) return;
            m_inited = true;

            CoconutAnalyticsProviderImpl.instance.InitSDK(data);
            // The callback reports success whether or not the inner logger actually started.
            if (callback != null) callback(GASDKEnum.CoconutGASDKInfo, true, null);
        }

        public void LogEvent(string name, Hashtable data)
        {
            CoconutAnalyticsProviderImpl.instance.LogEvent(name, data);
        }

        public void LogTransaction(string itemName, string transId, string sku, double price, string currencyCode, Hashtable data)
        {
            CoconutAnalyticsProviderImpl.instance.LogTransaction(itemName, transId, sku, price, currencyCode, data);
        }

        public void LogException(string desc, bool isFatal, string exceptType, string stackTrace, Hashtable data)
        {
            CoconutAnalyticsProviderImpl.instance.LogException(desc, isFatal, exceptType, stackTrace, data);
        }

        public void LogSpecialEvent(AnalyticsSpecialEvent eventType, Hashtable data)
        {
            CoconutAnalyticsProviderImpl.instance.LogSpecialEvent(eventType, data);
        }

        public void LogUserData(int age, string gender, string userId, string version)
        {
            CoconutAnalyticsProviderImpl.instance.LogUserData(age, gender, userId, version);
        }

        public void RegistSuperProperty(Hashtable data)
        {
            CoconutAnalyticsProviderImpl.instance.RegistSuperProperty(data);
        }

        public void UnregisterSuperProperty(string[] keys)
        {
            CoconutAnalyticsProviderImpl.instance.UnregisterSuperProperty(keys);
        }

        public void RegisterAccount(string userId)
        {
        }

        public void StartSession(string userId)
        {
            CoconutAnalyticsProviderImpl.instance.StartSession(userId);
        }

        public void EndSession(string userId)
        {
            CoconutAnalyticsProviderImpl.instance.EndSession(userId);
        }

        public void FlushEvent()
        {
            CoconutAnalyticsProviderImpl.instance.FlushEvent();
        }

        /// <summary>
        /// MonoBehaviour singleton that does the real work. It implements the logger's
        /// submit-handler interface so the logger can hand it messages for upload.
        /// </summary>
        private class CoconutAnalyticsProviderImpl : SingletonMonoBehaviourClass<CoconutAnalyticsProviderImpl>, SLSEventLogger.EventSubmmitHandler
        {
            /// <summary>
            /// Device id read once in onAwake. It is static, and it is added to records only when
            /// non-empty.
            /// </summary>
            private static string UNITY_UDID;
            private Hashtable m_superProperty;
            private string m_logURL;
            private SLSEventLogger logger;
            private bool m_inited;
            /// <summary>
            /// Kept so OnDestroy can stop the upload loop.
            /// </summary>
            private Coroutine m_submitCoroutine;

            /// <summary>
            /// Jobs waiting for upload. Submit fills it and SubmitReq drains it one job at a time,
            /// both under m_jobQueueLockObj, so jobs may be enqueued from other threads.
            /// </summary>
            private Queue<PendingJob> m_jobQueue = new Queue<PendingJob>();
            private System.Object m_jobQueueLockObj = new System.Object();

            protected override void onAwake()
            {
                base.onAwake();
                UNITY_UDID = SystemInfo.deviceUniqueIdentifier;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void InitSDK(Hashtable data)
            {
                if (m_inited) return;

                // The direct cast throws InvalidCastException if the registered info is not a
                // CoconutGASDKInfo.
                CoconutGASDKInfo info = (CoconutGASDKInfo)SingletonMonoBehaviourClass<AnalyticsManager>.instance.GetSDKInfo(GASDKEnum.CoconutGASDKInfo);
                if (!info.IsActive)
                    return;

                // Cache folder for the logger, under the app's persistent data path.
                string cachePath = $"{Application.persistentDataPath}/{"eventlog"}";
                // Trailing '?' characters are removed, so a URL ending in '?' or '??' is used
                // without them. A null reportURL stays null and stops init below.
                m_logURL = info.reportURL?.TrimEnd('?');

                if (string.IsNullOrEmpty(m_logURL))
                {
                    Debug.LogError("CoconutGA logURL null");
                    return;
                }

                // This instance is passed as the logger's submit handler.
                logger = new SLSEventLogger(cachePath, this);

                // The upload loop starts before m_inited is set, and it idles until Submit queues
                // a job.
                m_submitCoroutine = StartCoroutine(submitCoroutine());
                m_inited = true;

                // Asks the logger to flush once, as soon as the upload loop is running.
                FlushEvent();
            }

            string GetLogBody(string logs)
            {
                // Each message goes into a JSON array literal unchanged, so it must already be one
                // or more comma-separated JSON values. For example, {"a":"1"} becomes
                // {"__logs__":[{"a":"1"}]}.
                return "{\"__logs__\":[" + logs + "]}";
            }

            IEnumerator submitCoroutine()
            {
                // Runs until the coroutine is stopped. Each pass sends at most one job, so a
                // backlog of 50 jobs needs at least 5 seconds just to start all uploads.
                while (true)
                {
                    SubmitReq();
                    yield return new WaitForSeconds(0.1f);
                }
            }

            private static byte[] ZlibCompress(byte[] compress)
            {
                // Compresses the whole buffer in one call with Ionic.Zlib's ZlibStream.
                return ZlibStream.CompressBuffer(compress);
            }

            private void SubmitReq()
            {
                PendingJob job = null;
                // Only the dequeue is locked. The request below runs outside the lock, so Submit
                // is never blocked by network work.
                lock (m_jobQueueLockObj)
                {
                    if (m_jobQueue.Count > 0)
                    {
                        job = m_jobQueue.Dequeue();
                    }
                }

                if (job == null) return;

                Action<bool> done = job.callback;
                string log = GetLogBody(job.msg);

                try
                {
                    var rawBytes = System.Text.Encoding.UTF8.GetBytes(log);
                    Dictionary<string, string> headers = new Dictionary<string, string>();
                    headers.Add("x-log-apiversion", "0.6.0");
                    // This header carries the uncompressed UTF-8 byte count. A 1,000-byte body
                    // that compresses to 300 bytes still sends "1000".
                    headers.Add("x-log-bodyrawsize", rawBytes.Length.ToString());
                    headers.Add("x-log-compresstype", "deflate");
                    var bts = ZlibCompress(rawBytes);
                    var req = PELTAROWebRequest.Create("POST", m_logURL, bts, headers, 30);
                    req.skipErrorSubmit = true;
                    req.send((resp) =>
                    {
                        // A null response counts as failure, as does any status other than 200.
                        if (resp != null)
                        {
                            long code = resp.responseCode;
                            if (code == 200)
                            {
                                done(true);
                            }
                            else
                            {
                                Debug.Log("Coconut GA submit failed:  " + code + "  " + resp.Text);
                                done(false);
                            }
                        }
                        else
                        {
                            done(false);
                        }
                    });
                }
                catch (Exception ex)
                {
                    // An exception while building or sending is only logged, and the job has
                    // already left the queue.
                    Debug.LogError(ex);
                }
            }

            public class PendingJob
            {
                /// <summary>
                /// Raw message text, wrapped by GetLogBody before upload.
                /// </summary>
                public string msg;
                public Action<bool> callback;
            }

            public void Submit(string msg, Action<bool> done)
            {
                // Null or empty messages are reported as sent without being queued.
                if (string.IsNullOrEmpty(msg))
                {
                    done?.Invoke(true);
                    return;
                }

                var job = new PendingJob()
                {
                    callback = done,
                    msg = msg,
                };

                lock (m_jobQueueLockObj)
                {
                    m_jobQueue.Enqueue(job);
                }
            }

            public void FlushEvent()
            {
                // Does nothing before a successful InitSDK has created the logger.
                logger?.Flush();
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void LogEvent(string name, Hashtable data)
            {
                if (!m_inited) return;

                var dict = new Dictionary<string, string>();

                Hashtable targetHash = data;
                if (targetHash == null)
                {
                    // Null data becomes an empty table, so the record still gets a category.
                    targetHash = new Hashtable();
                }

                // When the caller supplied data, the category key is added to the caller's own
                // Hashtable, which keeps it afterwards. An existing category wins over the event
                // name.
                if (!targetHash.ContainsKey("category"))
                {
                    targetHash.Add("category", name);
                }

                foreach (DictionaryEntry de in targetHash)
                {
                    var value = de.Value;
                    // Bools become "1" or "0". Other values use ToString, and null values stay
                    // null. Keys are cast to string, so a non-string key throws.
                    if (value is bool)
                    {
                        bool v = (bool)value;
                        dict.Add((string)de.Key, v ? "1" : "0");
                    }
                    else
                    {
                        dict.Add((string)de.Key, de.Value?.ToString());
                    }
                }
                // Common fields, and super properties after them, only fill keys that are still
                // missing.
                var common = new Dictionary<string, string>();
                // AddCommonProperty uses Add, which throws on an existing key, so it fills a fresh
                // dictionary. That dictionary is merged without overwriting caller fields, so a
                // caller-supplied userid wins over the account one.
                AddCommonProperty(common);
                foreach (var kv in common)
                {
                    if (!dict.ContainsKey(kv.Key)) dict.Add(kv.Key, kv.Value);
                }
                AddSuperProperty(dict);
                // With no logger the record is dropped.
                logger?.Append(dict);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void LogException(string desc, bool isFatal, string exceptType, string stackTrace, in Hashtable data)
            {
                if (!m_inited) return;

                Log($"GACoconut: place holder sdk log execption isFatal:{isFatal} desc:{desc}");

                var dict = new Dictionary<string, string>();
                // These fixed keys must not collide with AddCommonProperty's, since Add would
                // throw on a duplicate. No super properties are added for exceptions.
                dict.Add("category","Exception");
                dict.Add("errormessage",desc);
                // bool.ToString gives "True" or "False" here, unlike LogEvent's "1" and "0".
                dict.Add("isFatal",isFatal.ToString());
                dict.Add("exceptiontype",exceptType);
                dict.Add("exceptionstacktrace",stackTrace);
                AddCommonProperty(dict);

                logger?.Append(dict);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void LogSpecialEvent(AnalyticsSpecialEvent eventType, Hashtable data)
            {
                // ignore special event
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void LogTransaction(string itemName, string transId, string sku, double price, string currencyCode, Hashtable data)
            {
                if (!m_inited) return;

                Log($"GACoconut: place holder sdk log transaction transId:{transId} sku:{sku} price:{price} currencyCode:{currencyCode}");

                var dict = new Dictionary<string, string>();
                dict.Add("itemName",itemName);
                dict.Add("category","Transaction");
                dict.Add("transID",transId);
                dict.Add("sku",sku);
                // double.ToString follows the current culture.
                dict.Add("price",price.ToString());
                dict.Add("currencycode",currencyCode);
                // Common fields are added with Add, so none of the fixed keys above may share
                // their names. Super properties only fill the remaining gaps.
                AddCommonProperty(dict);
                AddSuperProperty(dict);
                logger?.Append(dict);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void LogUserData(int age, string gender, string userId, string version)
            {
                // ignore user data
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void RegistSuperProperty(Hashtable data)
            {
                // Keeps the reference and replaces any earlier table. Later changes to that table
                // show up in later records, and null turns super properties off.
                m_superProperty = data;
            }

            private void AddSuperProperty(Dictionary<string, string> kvs)
            {
                if (m_superProperty == null)
                    return;

                if (kvs == null)
                    return;

                // Keys become strings via ToString. Existing record keys win, so super properties
                // never override event or common fields.
                foreach (object key in m_superProperty.Keys)
                {
                    string name = key.ToString();
                    if (!kvs.ContainsKey(name))
                    {
                        kvs.Add(name, m_superProperty[key]?.ToString());
                    }
                }
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void UnregisterSuperProperty(string[] keys)
            {
                // ignore unregist super property
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void StartSession(string userId)
            {
                if (!m_inited) return;
                // Null data makes the record's category the session event name.
                LogEvent("StartSession", null);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void EndSession(string userId)
            {
                if (!m_inited) return;
                LogEvent("EndSession", null);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static void Log(string msg)
            {
                AnalyticsManager.Log("CoconutGA: " + msg);
            }

            private void AddCommonProperty(Dictionary<string, string> kvs)
            {
                // Each field calls ServiceHelper.GetHeaderInfo() again. Add throws if kvs already
                // holds any of these keys.
                kvs.Add("channel", ServiceHelper.GetHeaderInfo().channelversion);
                kvs.Add("userid", ServiceHelper.GetHeaderInfo().userid);
                kvs.Add("trackingid", ServiceHelper.GetHeaderInfo().trackingid);
                kvs.Add("appid", ServiceHelper.GetHeaderInfo().apiid);
                kvs.Add("appversion", Application.version);
                kvs.Add("devicemodule", SystemInfo.deviceModel);
                // Whole seconds since the Unix epoch in UTC, truncated, so 12.9 seconds becomes
                // "12".
                kvs.Add("timestamp", ((long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds).ToString());
                // A fresh GUID for each record gives every record a distinct id.
                kvs.Add("guid", System.Guid.NewGuid().ToString());

                if (!string.IsNullOrEmpty(UNITY_UDID))
                {
                    kvs.Add("udid", UNITY_UDID);
                }
                kvs.Add("APIVersion", "0.6.0");

                // Ad platform and A/B test name are added only when non-empty, so records may lack
                // these keys.
                if (!string.IsNullOrEmpty(ServiceHelper.GetHeaderInfo().adplatform))
                {
                    kvs.Add("AdPlatform", ServiceHelper.GetHeaderInfo().adplatform);
                }
                if (!string.IsNullOrEmpty(ServiceHelper.GetHeaderInfo().abtestingname))
                {
                    kvs.Add("abtestingname", ServiceHelper.GetHeaderInfo().abtestingname);
                }
            }

            private void OnDestroy()
            {
                // Runs when the singleton object is destroyed. Jobs still queued are not sent.
                if (m_submitCoroutine != null)
                    StopCoroutine(m_submitCoroutine);

                logger?.Close();
            }
        }
    }
}
