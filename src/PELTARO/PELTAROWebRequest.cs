/*
 * Wraps UnityWebRequest so a request description (method, URI, headers, timeout, body bytes) is
 * built once, sent by callback, by task or by task with retry, and returned as a
 * PELTAROWebResponse. The Create factories only fill fields; CreatePELTARORequest also sets a
 * label and adds standard headers without overwriting caller-supplied ones. Each send builds the
 * UnityWebRequest through InternalMakeRequest and lets an optional requestProxy rewrite it. On
 * completion getResponse reads code, headers and download handler, reports code 0 and 5xx results
 * through Delegater.LogEvent unless skipErrorSubmit is set, and wraps them in a response.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using System.Text;
using System.Threading.Tasks;
using System.Collections;

namespace PELTARO
{
    //具体的策略相关数据根据自己项目进行扩展
    public class PELTAROWebResponse
    {
        public PELTAROWebRequest request { get; private set; }
        public long responseCode { get; private set; }
        public Dictionary<string, string> responseHeader { get; private set; }
        public APIError NetworkError { get; private set; }

        /// <summary>
        /// Null when no download handler was attached to the underlying request.
        /// </summary>
        public string Text
        {
            get
            {
                if (m_dh != null)
                    return m_dh.text;
                return null;
            }
        }
        public byte[] Data{
            get
            {
                if (m_dh != null)
                    return m_dh.data;
                return null;
            }
        }
        //https://docs.unity3d.com/ScriptReference/Networking.DownloadHandler-text.html
        //Accessing this property causes the internal raw data buffer to be copied and interpreted as a UTF-8 encoded character stream.
        DownloadHandler m_dh;
        /// <summary>
        /// networkError is only set when UnityWebRequest reported a network-level failure; HTTP
        /// error codes alone still arrive with it null.
        /// </summary>
        public PELTAROWebResponse(PELTAROWebRequest req, 
                              long code, 
                              Dictionary<string, string> respheader, 
                              DownloadHandler dh,
                              APIError networkError = null)
        {
            request = req;
            responseCode = code;
            responseHeader = respheader;
            m_dh = dh;
            this.NetworkError = networkError;
        }

        
        
        /// <summary>
        /// 将Http返回值Data解析成一个Json对象
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="data"></param>
        /// <returns></returns>
        public bool ParseData<T>(ref T data)
        {
            // A missing or empty body returns false and leaves data unchanged. A decode exception
            // is logged and also returns false with data unchanged, so callers must check the
            // result rather than the ref value.
            if (string.IsNullOrEmpty(this.Text))
                return false;
            try
            {
                data = JsonHelper.jsonDecode<T>(this.Text);
                return true;
            }
            catch (Exception ex)
            {
                Debug.LogError("HttpResp Parse Data Failed:" + typeof(T).Name + " " + ex.Message);
                return false;
            }
        }
    }

    //表示一个请求请求.
    //我们给每个请求分配了一个新的http请求.
    public class PELTAROWebRequest
    {
        /// <summary>
        /// Built by InternalMakeRequest; getResponse reads whichever request was built here last.
        /// </summary>
        UnityWebRequest m_req;
        public ICISRequestProxy requestProxy;
        public string method { get; private set; }
        public string uri { get; private set; }             //PELTAROHttpServ返回中必须告知的URL
        public Dictionary<string, string> headers { get; private set; }
        public int timeout { get; private set; }
        /// <summary>
        /// Body bytes reused by every send; null means a POST gets no upload handler.
        /// </summary>
        byte[] m_bodyBytes;
        /// <summary>
        /// Set only by the string-body Create, and makes AddPELTAROHeaders default Content-Type to
        /// application/json instead of application/octet-stream.
        /// </summary>
        bool m_jsonbody;

        public bool isPELTARORequest { get; private set; }
        public string PELTARORequestLabel { get; private set; }     //如果不为null,表示该请求需要完成CIS规范
        public bool skipErrorSubmit { get; set; }   //可选模块:用于CIS自动提交错误日志到服务器.如果不需要就设置为true
        public string PELTAROUserId { get { return GetHeaderPart("UserId"); } }


        /// <summary>
        /// The headers dictionary passed in is stored, not copied, so later additions such as
        /// AddPELTAROHeaders also change the caller's dictionary.
        /// </summary>
        public static PELTAROWebRequest Create(string method, string uri, byte[] bytes, Dictionary<string, string> headers = null, int timeout = 30)
        {
            return new PELTAROWebRequest
            {
                method = method,
                uri = uri,
                headers = headers ?? new Dictionary<string, string>(),
                timeout = timeout,
                m_bodyBytes = bytes,
            };
        }

        public static PELTAROWebRequest Create(string method, string uri, WWWForm form, Dictionary<string, string> headers = null, int timeout = 30)
        {
            var r = new PELTAROWebRequest
            {
                method = method,
                uri = uri,
            };
            // Any caller-supplied Content-Type is replaced with the urlencoded type, since the
            // body is the form's data.
            r.headers = headers ?? new Dictionary<string, string>();
            var h = r.headers;
            if (h.ContainsKey("Content-Type"))
                h["Content-Type"] = "application/x-www-form-urlencoded";
            else
                h.Add("Content-Type", "application/x-www-form-urlencoded");
            r.timeout = timeout;
            r.m_bodyBytes = form.data;
            return r;
        }

        public static PELTAROWebRequest CreatePELTARORequest(string label, string method, string uri, byte[] bytes, Dictionary<string, string> headers = null, int timeout = 30)
        {
            PELTAROWebRequest r = PELTAROWebRequest.Create(method, uri, bytes, headers, timeout);
            r.PELTARORequestLabel = label;
            r.AddPELTAROHeaders();
            return r;
        }

        /// <summary>
        /// The string is encoded with Encoding.Default; a null body leaves m_bodyBytes null.
        /// </summary>
        public static PELTAROWebRequest Create(string method, string uri, string body, Dictionary<string, string> headers = null, int timeout = 30)
        {
            return new PELTAROWebRequest
            {
                method = method,
                uri = uri,
                headers = headers ?? new Dictionary<string, string>(),
                timeout = timeout,
                m_jsonbody = true,
                m_bodyBytes = body == null ? null : System.Text.Encoding.Default.GetBytes(body),
            };
        }

        public static PELTAROWebRequest CreatePELTARORequest(string label, string method, string uri, string body, Dictionary<string, string> headers = null, int timeout = 30)
        {

            PELTAROWebRequest r = PELTAROWebRequest.Create(method, uri, body, headers, timeout);
            r.PELTARORequestLabel = label;
            r.AddPELTAROHeaders();
            return r;
        }


        /// <summary>
        /// Skips null or empty values and never overwrites an existing key, so headers supplied by
        /// the caller take precedence over the standard ones added here.
        /// </summary>
        void AddHeaderPart(string key, string val)
        {
            if (string.IsNullOrEmpty(val))
                return;

            if (!headers.ContainsKey(key))
            {
                headers.Add(key, val);
            }
        }

        /// <summary>
        /// Returns null when either the dictionary or the key is absent, so PELTAROUserId is null
        /// for requests without a UserId header.
        /// </summary>
        public string GetHeaderPart(string key)
        {
            if (headers == null)
                return null;
            if (!headers.ContainsKey(key))
                return null;
            return headers[key];
        }

        /// <summary>
        /// Called only by CreatePELTARORequest, after the body kind is fixed, so the Content-Type
        /// default matches the body.
        /// </summary>
        void AddPELTAROHeaders()
        {
            isPELTARORequest = true;
            AddHeaderPart("Accept", "application/json");
            //POST/PUT BODY
            AddHeaderPart("Content-Type", m_jsonbody? "application/json": "application/octet-stream");

            // Header info fields that are null or empty produce no header, because AddHeaderPart
            // skips them.
            var hinfo = ServiceHelper.GetHeaderInfo();
            AddHeaderPart("UserId", hinfo.userid);
            AddHeaderPart("Authorization", hinfo.usertoken);
            AddHeaderPart("X-API-ID", hinfo.apiid);
            AddHeaderPart("X-API-SIG", hinfo.apisig);
            AddHeaderPart("TRACKINGID", hinfo.trackingid);

            AddHeaderPart("DEVICEID", DeviceID.GetDeviceID());
            if (ServiceHelper.isIOSSandbox)
                AddHeaderPart("X-PELTARO-TESTENV", "TestFlight");

            string udid = UnityEngine.SystemInfo.deviceUniqueIdentifier;
            //iOS 11 及以上的设备会 disable 这个 id
            if(!string.IsNullOrEmpty(udid))
                AddHeaderPart("X-UDID", udid);
        }

        void InternalMakeRequest()
        {
            // The UnityWebRequest is reused only while it is still running; once it has finished,
            // a new one is built, so every retry sends a fresh m_req.
            if (m_req != null && !m_req.isDone)
                return;

            //InitUnityWebRequest
            UnityWebRequest req;
            // The method is matched case-insensitively, but the POST and default branches assign
            // its original spelling to req.method.
            switch (method.ToLower())
            {

                case "get":
                    // UnityWebRequest.Get supplies its own download handler and sends no body even
                    // if m_bodyBytes is set.
                    req = UnityWebRequest.Get(uri);
                    break;

                case "post":
                    // POST is built by hand so the raw bytes go up unchanged; a buffer download
                    // handler is always attached so Text and Data are available in the response.
                    req = new UnityWebRequest();
                    req.method = method;
                    if (m_bodyBytes != null)
                        req.uploadHandler = new UploadHandlerRaw(m_bodyBytes);
                    req.downloadHandler = new DownloadHandlerBuffer();
                    break;
                case "put":
                    req = UnityWebRequest.Put(uri, m_bodyBytes);
                    break;
                default:
                    // Methods other than GET, POST and PUT get no download handler, so
                    // PELTAROWebResponse.Text and Data stay null for them.
                    req = new UnityWebRequest();
                    req.method = method;
                    break;
            }

            // The URL is assigned for every method, covering the POST and default branches whose
            // constructor received none.
            req.url = uri;
            req.timeout = timeout;

            if (headers != null)
            {
                foreach (var kvp in headers)
                {
                    // Every stored header is applied, including the Content-Type chosen by the
                    // Create methods or AddPELTAROHeaders.
                    req.SetRequestHeader(kvp.Key, kvp.Value);
                }
            }
            this.m_req = req;
        }

        //我们给每一个请求维护了一个新的http请求.
        PELTAROWebRequest() {}


        public delegate void DelegateOnResponse(PELTAROWebResponse resp);
        /// <summary>
        /// The proxy edits req in place and its return value is ignored. The callback runs once the
        /// operation completes, whatever the outcome, with a response built from the same m_req.
        /// </summary>
        public void send(DelegateOnResponse callback)
        {
            InternalMakeRequest();
            var req = this.m_req;
            if(requestProxy != null)
            {
                requestProxy.HookRequest(req);
            }
            req.SendWebRequest().completed += (AsyncOperation op) =>
            {
                callback(getResponse());
            };
        }


        /// <summary>
        /// Same flow as send, but completion fills a TaskCompletionSource so callers can await it;
        /// network errors arrive inside the response rather than as exceptions.
        /// </summary>
        public async Task<PELTAROWebResponse> sendAsync()
        {
            InternalMakeRequest();
            var tasksource = new TaskCompletionSource<PELTAROWebResponse>();

            var req = this.m_req;
            if (requestProxy != null)
            {
                requestProxy.HookRequest(req);
            }
            req.SendWebRequest().completed += (AsyncOperation op) =>
            {
                tasksource.TrySetResult(getResponse());
            };

           return await tasksource.Task;
        }

        /// <summary>
        /// 带重试的ASYNC 请求，需要使用Unity YIELD进行不可以阻塞
        /// </summary>
        /// <param name="times"></param>
        /// <returns></returns>
        public async Task<PELTAROWebResponse> sendAsyncWithRetry(int times = 1)
        {
            PELTAROWebResponse response = null;
            int t = 0;
            while (t < times)
            {
                try
                {
                    response = await sendAsync();
                    if (response.responseCode == 200)
                        return response;
                }
                catch (System.Exception err)
                {
                    Debug.LogError(err.Message);
                }
                await Task.Delay(1000);
                t++;
            }
            return response;
        }

        /// <summary>
        /// Turns an error message into a lowercase token with underscores, e.g. "Request timeout"
        /// becomes "request_timeout"; null or empty gives null.
        /// </summary>
        string formatNetworkErrStr(string errmsg)
        {
            if (string.IsNullOrEmpty(errmsg))
                return null;
            return errmsg.Replace(" ", "_").ToLower();
        }


        PELTAROWebResponse getResponse()
        {
            var req = this.m_req;
            long code = req.responseCode;
            Dictionary<string, string> respheader = req.GetResponseHeaders();
            DownloadHandler dh = req.downloadHandler;
            APIError err = null;
            // Only network-level failures get an APIError; HTTP 4xx and 5xx responses leave err
            // null and are judged by code alone.
            if (req.isNetworkError)
            {

                err = APIError.create(APICommonError.NetworkError, req.error, code);
            }
            //脱离API规范的错误任务照常处理
            if (!skipErrorSubmit)
            {
                // Code 0 means no HTTP response arrived, so the formatted error text becomes the
                // event detail; a 5xx code uses the number itself, e.g. "503". Requests without a
                // label are logged as "normal".
                if (code == 0 || (code >= 500 && code < 600))        //对于各类 UnityWebRequest的错误,需要上报CIS 错误统计
                {
                    string sub = code == 0 ? formatNetworkErrStr(req.error) : code.ToString();
                    //上报错误给数据迷底!
                    Hashtable ht = new Hashtable();
                    // Only the host is reported, not the full URL; when a proxy has hooked the
                    // request, this is the proxy's host.
                    ht.Add("url", req.uri?.Host);
                    Delegater.LogEvent("PELTAROWebReqErr", PELTARORequestLabel ?? "normal", sub, ht, Delegater.ToCoconutOnly);
                }
            }
            return new PELTAROWebResponse(this, code, respheader, dh, err);
        }
    }

}
