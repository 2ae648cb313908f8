/*
 * Builds and sends HTTP requests through HTTP.UniWeb and turns their outcomes into analytics
 * events. Each public Make method chooses whether framework headers are added and whether the body
 * is text or bytes. _RequestInternal then creates and sends the request, and for a named request
 * reports Success, Timeout or Failed as PELTAROAnalyticsConfig allows. The singleton manager
 * tracks named requests until they finish, ages them across app pauses and saves them to prefs on
 * quit; SendMissedLogInfo later reports the saved ones as Lost. The async variants wrap the
 * callback in a task.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Linq;
using UnityEngine;

namespace PELTARO
{
    [MacroDependency("PELTARO_HTTPREQ_DEBUG")]
    public class PELTAROHttpRequest
    {
        /// <summary>The HTTP method names that requests take.</summary>
        public const string POST = "POST";

        /// <summary>
        /// Collects query parameters and joins them as escaped key=value pairs separated by
        /// "&amp;", in dictionary enumeration order.
        /// </summary>
        public class QueryString
        {
            public QueryString(Dictionary<string, string> data = null)
            {
                // A passed dictionary is kept by reference, so changes made through Add show up in
                // the caller's dictionary, and the reverse.
                if (data == null)
                    m_data = new Dictionary<string, string>();
                else
                    m_data = data;
            }

            public void Add(string key, string value)
            {
                // A repeated key replaces the earlier value and logs a warning, where
                // Dictionary.Add would throw.
                if (m_data.ContainsKey(key))
                {
                    m_data[key] = value; // In case of mission interface, use "lastest".
                    UnityEngine.Debug.LogWarning("duplicated querystring " + key);
                }
                else
                    m_data.Add(key, value);
            }

            public string FormatQueryStr()
            {
                // Keys and values are escaped separately, before the "=" and "&" separators are
                // added, so the separators themselves stay unescaped.
                List<string> list = m_data
                                   .Select(x => BasisHelper.EscapeURL(x.Key) + "=" + BasisHelper.EscapeURL(x.Value))
                                    .ToList();
                // An empty collection yields an empty string.
                return string.Join("&", list.ToArray());
            }

            public override string ToString()
            {
                return FormatQueryStr();
            }
            
            private Dictionary<string, string> m_data;
        }

        /// <summary>
        /// Reports requests that were still pending when the app last quit, as persisted by
        /// PELTAROHttpRequestManager.
        /// </summary>
        public static void SendMissedLogInfo()
        {
            // Any failure, including malformed JSON, is caught and logged. In that case the reset
            // below is skipped and the prefs entry stays as it was.
            try
            {
                string logcontent = PrefHelper.GetString("HttpRequestLogInfo", "{}");
                // The default "{}" marks that nothing was saved. An empty set saved on quit is
                // "[]", which passes this check, deserializes to no entries and is then reset to
                // "{}".
                if (string.IsNullOrEmpty(logcontent) || logcontent == "{}")
                    return;

                PELTAROFramework.Log("SendPELTAROHttpReqeustMissedLogInfo:" + logcontent);
                if(PELTAROAnalyticsConfig.config.ReportPELTAROHttpReqLost)
                {
                    // Each entry is a fresh object built from JSON and is reported with its url
                    // and the number of pauses that happened while it was pending.
                    HashSet<HttpRequestLogInfo> missedinfo = JsonConvert.DeserializeObject<HashSet<HttpRequestLogInfo>>(logcontent);
                    foreach(HttpRequestLogInfo info in missedinfo)
                    {
                        Hashtable ht = new Hashtable();
                        ht.Add("Url", info.url);
                        ht.Add("BackgroundCount", info.backgroundcount);
                        Delegater.LogEvent("PELTAROHttpReq", "Lost", info.requestname, 0, ht);
                    }
                }
                // The entry is cleared even when Lost reporting is off, so saved entries are
                // dropped unreported.
                PrefHelper.SetString("HttpRequestLogInfo", "{}");
            }
            catch (Exception e)
            {
                Debug.Log("SendMissed exception:" + e.Message);
            }
        }
        
        /// <summary>
        /// Extra argument that is passed to Delegater.LogEvent only for Success events.
        /// </summary>
        private static readonly List<string> ReqSuccessGAExpect = new List<string>()
        {
            "CoconutGASDKInfo"
        };
        
        #region Add PELTARO Headers
        /// <summary>
        /// Only requests made through MakePELTARORequest get these headers. The body kind picks the
        /// Content-Type: JSON for text, application/octet-stream for bytes.
        /// </summary>
        private static void _AddPELTAROHeaders(HTTP.Request request, bool isjsonrequest)
        {
            if (request == null)
                return;
            // User id, token, api id, signature and tracking id come from ServiceHelper's header
            // info, read again for each request.
            ServiceHelper.Header headers = ServiceHelper.GetHeaderInfo();
            request.headers.Add("Accept", "application/json");
            if (isjsonrequest)
                request.headers.Add("Content-Type", "application/json");
            else
                request.headers.Add("Content-Type", "application/octet-stream");
            request.headers.Add("UserId", headers.userid);
            request.headers.Add("Authorization", headers.usertoken);
            request.headers.Add("X-API-ID", headers.apiid);
            request.headers.Add("X-API-SIG", headers.apisig);
            request.headers.Add("TRACKINGID", headers.trackingid);
            request.headers.Add("DEVICEID", DeviceID.GetDeviceID());
            request.headers.Add("X-UDID", SystemInfo.deviceUniqueIdentifier);
            // The test-environment header is added only when ServiceHelper reports an iOS sandbox.
            if (ServiceHelper.isIOSSandbox)
                request.headers.Add("X-PELTARO-TESTENV", "TestFlight");
        }

        /// <summary>
        /// Runs after the PELTARO headers, so caller headers replace any PELTARO header with the
        /// same key.
        /// </summary>
        private static void _AddOtherHeaders(HTTP.Request request, System.Collections.Generic.Dictionary<string, string> otherheader)
        {
            if (request == null)
                return;
            if(otherheader != null)
            {
                List<string> keys = new List<string>(otherheader.Keys);
                foreach (string key in keys)
                {
                    // Existing keys are replaced with Set instead of Add, so a caller's
                    // Content-Type or Authorization, for example, replaces the framework value.
                    if(request.headers.Contains(key))
                    {
                        request.headers.Set(key, otherheader[key]);
                    }
                    else
                    {
                        request.headers.Add(key, otherheader[key]);
                    }
                }
            }
        }
        #endregion Add PELTARO Headers

        #region Create PELTARO HTTP Request
        private static HTTP.Request _CreateHttpRequest(bool iscisrequest, bool isstringbody, string method, string url, object body, Dictionary<string, string> otherheader = null)
        {
            HTTP.Request request = new HTTP.Request(method, url);
            if(iscisrequest && isstringbody)
                _AddPELTAROHeaders(request, true);
            else if(iscisrequest && !isstringbody)
                _AddPELTAROHeaders(request, false);
            // Must follow the PELTARO headers so that caller overrides win.
            _AddOtherHeaders(request, otherheader);
            // The public Make overloads pass a body whose type matches isstringbody, so these
            // casts hold. A null body, the async default, casts to null without error.
            if (isstringbody)
                request.Text = (string)body;
            else
                request.Bytes = (byte[])body;
            return request;
        }
        #endregion Create PELTARO HTTP Request

        #region Send Request Task
        private static void _SendRequest(HTTP.Request req, float timeout, Action<HTTP.Response> callback)
        {
            // The timeout is stored on the request before it is sent, and a null callback is
            // tolerated when the response arrives.
            req.timeout = timeout;
            HTTP.UniWeb.Instance.Send(req, (HTTP.Response resp) =>
            {
                if (callback != null)
                    callback(resp);
            });
        }
        #endregion Send Request Task

        /// <summary>
        /// One tracked request: datetime is when the current foreground interval began, escapedtime
        /// holds the seconds gathered before earlier pauses, and backgroundcount counts the pauses
        /// while the request was pending.
        /// </summary>
        public class HttpRequestLogInfo
        {
            public string requestname;
            public string url;
            public DateTime datetime;
            public double escapedtime;
            public int backgroundcount;
            public HttpRequestLogInfo(string _name, string _url)
            {
                // The start time is taken when the record is built, before the request is created
                // and sent.
                this.requestname = _name;
                this.url = _url;
                this.datetime = PELTAROHttpRequestManager.GetTime();
                this.backgroundcount = 0;
                this.escapedtime = 0;
            }
        }

        public class PELTAROHttpRequestManager : SingletonMonoBehaviourClass<PELTAROHttpRequestManager>
        {
            /// <summary>
            /// All tracking timestamps come from here, so start, pause and completion times share
            /// one clock.
            /// </summary>
            static public DateTime GetTime()
            {
                return System.DateTime.Now;
            }
            
            /// <summary>
            /// HttpRequestLogInfo has no Equals or GetHashCode override, so the set tracks each
            /// record by reference. Two requests with the same name and url are therefore kept
            /// separately.
            /// </summary>
            HashSet<HttpRequestLogInfo> _MissedRequests = new HashSet<HttpRequestLogInfo>();

            public void addLogInfo(HttpRequestLogInfo info)
            {
                // The Contains checks make repeated add or remove calls harmless.
                if(!_MissedRequests.Contains(info))
                    _MissedRequests.Add(info);
            }

            public void removeLogInfo(HttpRequestLogInfo info)
            {
                if (_MissedRequests.Contains(info))
                    _MissedRequests.Remove(info);
            }

            /// <summary>
            /// Pending records are saved only on quit, so SendMissedLogInfo sees just the requests
            /// that had not finished by then.
            /// </summary>
            protected override void OnApplicationQuit()
            {
                base.OnApplicationQuit();
                _WriteLogInfoToPrefs();
            }

            void _WriteLogInfoToPrefs()
            {
                // The set is stored as a JSON array of records, which SendMissedLogInfo reads back
                // as a HashSet.
                string data = JsonConvert.SerializeObject(_MissedRequests);
                PrefHelper.SetString("HttpRequestLogInfo", data);
            }

            private void OnApplicationPause(bool pauseStatus)
            {
                // Worked example: a request starts at t=0, and the app pauses at t=3, giving
                // escapedtime 3 and backgroundcount 1. It resumes at t=60, which resets datetime
                // to 60. A response at t=62 then gives ResponseTime 2 + 3 = 5 seconds, so the time
                // in the background is left out.
                foreach(HttpRequestLogInfo info in _MissedRequests)
                {
                    if(pauseStatus)
                    {
                        info.backgroundcount += 1;
                        info.escapedtime += (GetTime() - info.datetime).TotalSeconds;
                    }
                    else
                    {
                        info.datetime = GetTime();
                    }
                }
            }
        }

        #region Core PELTARO HTTP Request
        /// <summary>
        /// Returns the request, or null when creating it threw. The callback receives "OK" with the
        /// response on success, or a "Failed==&gt;" message on failure; only the synchronous catch
        /// path passes a null response.
        /// </summary>
        private static HTTP.Request _RequestInternal(bool iscisrequest, bool isstringbody, string requestname, string method, string url, object body, Dictionary<string, string> otherheader, 
            float timeout, Action<string, HTTP.Response> callback, ICISRequestProxy proxy = null)
        {
            HTTP.Request request = null;
            HttpRequestLogInfo loginfo = null;
            // Without a request name there is no log record, so nothing is tracked or reported,
            // but the callback still runs.
            if(!String.IsNullOrEmpty(requestname))
                loginfo = new HttpRequestLogInfo(requestname, url);
            try
            {
                request = _CreateHttpRequest(iscisrequest, isstringbody, method, url, body, otherheader);
                // The record is registered before sending, so a request still in flight when the
                // app quits is saved for SendMissedLogInfo.
                request.requestProxy = proxy;
                if (loginfo != null)
                    PELTAROHttpRequestManager.instance.addLogInfo(loginfo);
                _SendRequest(request, timeout, (resp) =>
                {
                    // The outcome is judged only by request.exception, not by the response status
                    // code.
                    if(request.exception == null)
                    {
                        if (loginfo != null)
                        {
                            if (PELTAROAnalyticsConfig.config.ReportPELTAROHttpReqSuccess)
                            {
                                Hashtable ht = new Hashtable();
                                ht.Add("Url", url);
                                double escapedtime = (PELTAROHttpRequestManager.GetTime() - loginfo.datetime).TotalSeconds + loginfo.escapedtime;
                                ht.Add("ResponseTime", escapedtime);
                                ht.Add("BackgroundCount", loginfo.backgroundcount);
                                Delegater.LogEvent("PELTAROHttpReq", "Success", requestname, 0, ht, ReqSuccessGAExpect);
                            }
                            // The record is removed whether or not the event is reported, so
                            // finished requests are not saved as Lost.
                            PELTAROHttpRequestManager.instance.removeLogInfo(loginfo);
                        }
                        if (callback != null)
                            callback("OK", resp);
                    }
                    else
                    {
                        // A TimeoutException on the request is reported as Timeout; any other
                        // exception is reported as Failed with its message.
                        if (request.exception is TimeoutException)
                        {
                            // Timeout events carry the url and background count, but no response
                            // time.
                            if (loginfo != null)
                            {
                                if (PELTAROAnalyticsConfig.config.ReportPELTAROHttpReqTimeout)
                                {
                                    Hashtable ht = new Hashtable();
                                    ht.Add("Url", url);
                                    ht.Add("BackgroundCount", loginfo.backgroundcount);
                                    Delegater.LogEvent("PELTAROHttpReq", "Timeout", requestname, 0, ht);
                                }
                                PELTAROHttpRequestManager.instance.removeLogInfo(loginfo);
                            }
                        }
                        else
                        {
                            if (loginfo != null)
                            {
                                if (PELTAROAnalyticsConfig.config.ReportPELTAROHttpReqFailed)
                                {
                                    Hashtable ht = new Hashtable();
                                    // Failed events also carry the exception message under
                                    // "Error".
                                    ht.Add("Error", request.exception.Message);
                                    ht.Add("Url", url);
                                    ht.Add("BackgroundCount", loginfo.backgroundcount);
                                    Delegater.LogEvent("PELTAROHttpReq", "Failed", requestname, 0, ht);
                                }
                                PELTAROHttpRequestManager.instance.removeLogInfo(loginfo);
                            }
                        }
                        if (callback != null)
                            callback("Failed==>" + request.exception.Message + " url:" + request.uri.Host, resp);
                    }
                });
            }
            catch (Exception e)
            {
                // Exceptions thrown while building or sending are handled like response errors,
                // except that the callback gets only the message and a null response. It also runs
                // synchronously, before this method returns.
                if (e is TimeoutException)
                {
                    if (loginfo != null)
                    {
                        if (PELTAROAnalyticsConfig.config.ReportPELTAROHttpReqTimeout)
                        {
                            Hashtable ht = new Hashtable();
                            ht.Add("Url", url);
                            ht.Add("BackgroundCount", loginfo.backgroundcount);
                            Delegater.LogEvent("PELTAROHttpReq", "Timeout", requestname, 0, ht);
                        }
                        // This cleanup mirrors the response path, so no record stays tracked after
                        // a synchronous failure.
                        PELTAROHttpRequestManager.instance.removeLogInfo(loginfo);
                    }
                }
                else
                {
                    if (loginfo != null)
                    {
                        if (PELTAROAnalyticsConfig.config.ReportPELTAROHttpReqFailed)
                        {
                            Hashtable ht = new Hashtable();
                            ht.Add("Error", e.Message);
                            ht.Add("Url", url);
                            ht.Add("BackgroundCount", loginfo.backgroundcount);
                            Delegater.LogEvent("PELTAROHttpReq", "Failed", requestname, 0, ht);
                        }
                        PELTAROHttpRequestManager.instance.removeLogInfo(loginfo);
                    }
                }
                if (callback != null)
                    callback("Failed==>" + e.Message, null);
            }
            return request;
        }
        #endregion Core PELTARO HTTP Request

        #region PELTARO Http Request Methods
        
        /// <summary>
        /// Normal requests add only caller headers. PELTARO requests also add the PELTARO headers.
        /// </summary>
        public static HTTP.Request MakeNormalRequest(string requestname, string method, string url, string body, Dictionary<string, string> otherheader, float timeout, Action<string, HTTP.Response> callback, ICISRequestProxy proxy = null)
        {
            // The wrapping lambda only guards against a null callback.
            return _RequestInternal(false, true, requestname, method, url, body, otherheader, timeout, (result, resp) => 
            {
                if (callback != null)
                    callback(result, resp);
            }, proxy);
        }
        public static HTTP.Request MakeNormalRequest(string requestname, string method, string url, byte[] body, Dictionary<string, string> otherheader, float timeout, Action<string, HTTP.Response> callback, ICISRequestProxy proxy = null)
        {
            return _RequestInternal(false, false, requestname, method, url, body, otherheader, timeout, (result, resp) =>
            {
                if (callback != null)
                    callback(result, resp);
            }, proxy);
        }
        public static HTTP.Request MakePELTARORequest(string requestname, string method, string url, string body, Dictionary<string, string> otherheader, float timeout, Action<string, HTTP.Response> callback, ICISRequestProxy proxy = null)
        {
            return _RequestInternal(true, true, requestname, method, url, body, otherheader, timeout, (result, resp) =>
            {
                if (callback != null)
                    callback(result, resp);
            }, proxy);
        }
        public static HTTP.Request MakePELTARORequest(string requestname, string method, string url, byte[] body, Dictionary<string, string> otherheader, float timeout, Action<string, HTTP.Response> callback, ICISRequestProxy proxy = null)
        {
            return _RequestInternal(true, false, requestname, method, url, body, otherheader, timeout, (result, resp) =>
            {
                if (callback != null)
                    callback(result, resp);
            }, proxy);
        }
        /// <summary>
        /// Completes a task with the same (result, response) pair the callback would get. If the
        /// request fails synchronously, the task is already complete when awaited, and TrySetResult
        /// ignores any second completion.
        /// </summary>
        public static async Task<(string, HTTP.Response)> MakePELTARORequestWithString(string requestName, string method, string url, string body = null, Dictionary<string, string> otherheader = null, float timeout = 20, ICISRequestProxy proxy = null)
        {
            var tasksource = new TaskCompletionSource<(string, HTTP.Response)>();
            MakePELTARORequest(requestName, method, url, body, otherheader, timeout, (result, resp) =>
            {
                tasksource.TrySetResult((result, resp));
            }, proxy);
            return await tasksource.Task;
        }
        /// <summary>
        /// Works like the string form but sends a byte body, which defaults to null.
        /// </summary>
        public static async Task<(string, HTTP.Response)> MakePELTARORequestWithBytes(string requestName, string method, string url, byte[] body = null, Dictionary<string, string> otherheader = null, float timeout = 20, ICISRequestProxy proxy = null)
        {
            var tasksource = new TaskCompletionSource<(string, HTTP.Response)>();
            MakePELTARORequest(requestName, method, url, body, otherheader, timeout, (result, resp) =>
            {
                tasksource.TrySetResult((result, resp));
            }, proxy);
            return await tasksource.Task;
        }
        public static async Task<(string, HTTP.Response)> MakeNormalRequestWithString(string requestName, string method, string url, string body = null, Dictionary<string, string> otherheader = null, float timeout = 20, ICISRequestProxy proxy = null)
        {
            var tasksource = new TaskCompletionSource<(string, HTTP.Response)>();
            MakeNormalRequest(requestName, method, url, body, otherheader, timeout, (result, resp) =>
            {
                tasksource.TrySetResult((result, resp));
            }, proxy);
            return await tasksource.Task;
        }
        public static async Task<(string, HTTP.Response)> MakeNormalRequestWithBytes(string requestName, string method, string url, byte[] body = null, Dictionary<string, string> otherheader = null, float timeout = 20, ICISRequestProxy proxy = null)
        {
            var tasksource = new TaskCompletionSource<(string, HTTP.Response)>();
            MakeNormalRequest(requestName, method, url, body, otherheader, timeout, (result, resp) =>
            {
                tasksource.TrySetResult((result, resp));
            }, proxy);
            return await tasksource.Task;
        }
        #endregion PELTARO Http Request Methods
    }
}
