/*
 * Redirects an outgoing UnityWebRequest to a debug proxy endpoint and attaches headers telling the
 * proxy which real URL to call and what status, timeout or canned body to return.
 * PELTAROWebRequest.send and sendAsync pass each prepared request to HookRequest just before
 * sending it, so the settings on one proxy object apply to every request it hooks. SetResponseData
 * must run before hooking for a canned body to be sent.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;

namespace PELTARO
{
    //用于开发调试使用,不会影响正常的CIS流程
    public class PELTARORequestProxy : ICISRequestProxy
    {
        public const string HEADER_PROXY_REQURL = "X-PROXY-REQURL";
        public const string HEADER_PROXY_STATUS = "X-PROXY-STATUS";
        public const string HEADER_PROXY_TIMEOUT = "X-PROXY-TIMEOUT";
        public const string HEADER_PROXY_RESP = "X-PROXY-RESP";
        public const string HEADER_PROXY_RESPTYPE = "X-PROXY-RESPTYPE";
        public const string HEADER_URL_NONE = "none";

        public string proxy_url { get; set; }

        public int? proxy_status { get; set; }
        public int? proxy_timeout { get; set; }
        public string resp_data { get; private set; }
        public string resp_type { get; private set; }

        public UnityWebRequest HookRequest(UnityWebRequest request)
        {
            Debug.Log(request.url);
            // The method is lowercased for the check and for the proxy path, so only GET and POST
            // are redirected in any letter case. Any other method leaves the request unchanged.
            string method = request.method.ToLower();
            if (method != "get" && method != "post")
                return request;

            //重定向
            request.SetRequestHeader(HEADER_PROXY_REQURL, proxy_url ?? request.url);
            // The original URL has already been copied into the request header above, which is why
            // that happens before these lines replace it. The proxy path ends in the lowercased
            // method, e.g. .../req/proxy/post.
            var url = "http://203.0.113.37:4150/req/proxy/" + method;
            request.url = url;
            request.uri = new Uri(url);

            //添加调试用HEADER
            if (proxy_status != null)
            {
                request.SetRequestHeader(HEADER_PROXY_STATUS, proxy_status.Value.ToString());
            }
            if (proxy_timeout != null)
            {
                request.SetRequestHeader(HEADER_PROXY_TIMEOUT, proxy_timeout.Value.ToString());
            }
            // resp_type is null until one of the SetResponseData overloads runs, so the two
            // response headers are sent together or not at all.
            if (resp_type != null)
            {
                request.SetRequestHeader(HEADER_PROXY_RESPTYPE, resp_type);
                request.SetRequestHeader(HEADER_PROXY_RESP, resp_data);
            }

            return request;
        }

        /// <summary>
        /// 设置期望返回的数据
        /// </summary>
        /// <param name="text"></param>
        public void SetResponseData(string text)
        {
            resp_data = text;
            resp_type = "text";
        }

        public void SetResponseData(byte[] data)
        {
            // Binary data travels as Base64 text in a header, e.g. bytes {1,2,3} become "AQID".
            string text = System.Convert.ToBase64String(data);
            resp_data = text;
            resp_type = "base64";
        }

    }
}
