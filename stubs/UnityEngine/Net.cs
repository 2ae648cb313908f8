// Stand-in for Unity's networking (WWW, WWWForm, UnityEngine.Networking.UnityWebRequest and its handlers): real HTTP through HttpClient.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// Sends every request through one HttpClient with no client-wide timeout, so WWW and
    /// UnityWebRequest make real HTTP calls, read file: URLs straight from disk and, when
    /// GAME_HOSTS is set, rewrite the host while keeping the original Host header. Send counts
    /// requests in flight so that WaitForReplies can hold a frame for up to ten seconds. WWW stores
    /// the response when the task ends, and UnityWebRequest queues Finish on the main thread, which
    /// hands the body to the download handler once. Failures never throw; they become a Response
    /// with networkError set and a message.
    /// </summary>
    internal static class Http
    {
        internal class Response { public long code; public string reason; public byte[] body = new byte[0]; public Dictionary<string, string> headers = new Dictionary<string, string>(); public string error; public bool networkError; }
        static readonly HttpClient client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };

        /// <summary>Env GAME_HOSTS="host1=127.0.0.1:8000;host2=http://127.0.0.1:9000": rewrites a URL's host[:port] (and scheme, when given) before sending.</summary>
        internal static string MapUrl(string url)
        {
            var env = Environment.GetEnvironmentVariable("GAME_HOSTS");
            if (string.IsNullOrEmpty(env) || !Uri.TryCreate(url, UriKind.Absolute, out var u)) return url;
            foreach (var entry in env.Split(';'))
            {
                var kv = entry.Split(new[] { '=' }, 2);
                if (kv.Length != 2) continue;
                var key = kv[0].Trim();
                if (!key.Equals(u.Host, StringComparison.OrdinalIgnoreCase) && !key.Equals(u.Authority, StringComparison.OrdinalIgnoreCase)) continue;
                var target = kv[1].Trim();
                var b = new UriBuilder(u);
                if (target.Contains("://")) { var t = new Uri(target); b.Scheme = t.Scheme; b.Host = t.Host; b.Port = t.Port; }
                else { var parts = target.Split(':'); b.Host = parts[0]; if (parts.Length > 1) b.Port = int.Parse(parts[1]); }
                return b.Uri.AbsoluteUri;
            }
            return url;
        }

        /// <summary>Requests on their way; a frame waits for them (loopback answers at once), so a reply comes in the next frame.</summary>
        internal static int inFlight;
        internal static void WaitForReplies()
        {
            var until = DateTime.UtcNow.AddSeconds(10);
            while (Volatile.Read(ref inFlight) > 0 && DateTime.UtcNow < until) Thread.Sleep(2);
        }

        internal static async Task<Response> Send(string method, string url, byte[] body, string contentType, Dictionary<string, string> headers, int timeoutSeconds)
        {
            var r = new Response();
            Interlocked.Increment(ref inFlight);
            try
            {
                if (url.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
                {
                    var path = Uri.UnescapeDataString(url.Substring(5));
                    while (path.StartsWith("//")) path = path.Substring(1);
                    if (File.Exists(path)) { r.code = 200; r.body = File.ReadAllBytes(path); }
                    else { r.networkError = true; r.error = "Cannot open file " + path; }
                    return r;
                }
                var mapped = MapUrl(url);
                var req = new HttpRequestMessage(new HttpMethod(method), mapped);
                if (mapped != url) req.Headers.Host = new Uri(url).Authority;
                if (body != null) { req.Content = new ByteArrayContent(body); if (contentType != null) req.Content.Headers.TryAddWithoutValidation("Content-Type", contentType); }
                if (headers != null)
                    foreach (var h in headers)
                    {
                        if (h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)) { if (req.Content != null) { req.Content.Headers.Remove("Content-Type"); req.Content.Headers.TryAddWithoutValidation("Content-Type", h.Value); } }
                        else if (!req.Headers.TryAddWithoutValidation(h.Key, h.Value) && req.Content != null) req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    }
                using (var cts = timeoutSeconds > 0 ? new CancellationTokenSource(TimeSpan.FromSeconds(timeoutSeconds)) : new CancellationTokenSource())
                using (var resp = await client.SendAsync(req, cts.Token).ConfigureAwait(false))
                {
                    r.code = (long)resp.StatusCode; r.reason = resp.ReasonPhrase;
                    r.body = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    foreach (var h in resp.Headers.Concat(resp.Content.Headers)) r.headers[h.Key] = string.Join(", ", h.Value);
                    if (r.code >= 400) r.error = "HTTP/1.1 " + r.code + " " + r.reason;
                }
            }
            catch (OperationCanceledException) { r.networkError = true; r.error = "Request timeout"; }
            catch (Exception) { r.networkError = true; r.error = "Cannot connect to destination host"; }
            finally { Interlocked.Decrement(ref inFlight); }
            return r;
        }
        internal static string Text(byte[] data)
        {
            if (data == null) return null;
            int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
            return Encoding.UTF8.GetString(data, skip, data.Length - skip);
        }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        volatile Http.Response response;
        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
        public WWW(string url, byte[] postData) : this(url, postData, null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            Http.Send(postData == null ? "GET" : "POST", url, postData, postData == null ? null : "application/x-www-form-urlencoded", headers, 0).ContinueWith(t => response = t.Result);
        }
        public string url { get; private set; }
        public bool isDone { get { return response != null; } }
        public override bool keepWaiting { get { return response == null; } }
        /// <summary>
        /// Progress is only ever 0 or 1 here, while Unity reports the fraction downloaded so far.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0f; } }
        public float uploadProgress { get { return isDone ? 1f : 0f; } }
        public int bytesDownloaded { get { return bytes.Length; } }
        public string error { get { var r = response; return r == null ? null : r.error; } }
        public byte[] bytes { get { var r = response; return r == null ? new byte[0] : r.body; } }
        public string text { get { return isDone ? Http.Text(bytes) : ""; } }
        public Dictionary<string, string> responseHeaders { get { var r = response; return r == null ? new Dictionary<string, string>() : r.headers; } }
        public Texture2D texture { get { var t = new Texture2D(2, 2); t.LoadImage(bytes); return t; } }
        public Texture2D textureNonReadable { get { return texture; } }
        public void LoadImageIntoTexture(Texture2D tex) { tex.LoadImage(bytes); }
        /// <summary>
        /// Unity decodes the downloaded audio, but this returns an empty clip named after the URL
        /// and ignores the bytes.
        /// </summary>
        public AudioClip GetAudioClip() { return AudioClip.Create(url, 0, 1, 44100, false); }
        public void Dispose() { }
        public static string EscapeURL(string s) { return Networking.UnityWebRequest.EscapeURL(s); }
        /// <summary>
        /// The encoding argument is ignored, so text is always escaped as UTF-8; Unity escapes with
        /// the given encoding.
        /// </summary>
        public static string EscapeURL(string s, Encoding e) { return Networking.UnityWebRequest.EscapeURL(s); }
        public static string UnEscapeURL(string s) { return Networking.UnityWebRequest.UnEscapeURL(s); }
        public static string UnEscapeURL(string s, Encoding e) { return Networking.UnityWebRequest.UnEscapeURL(s); }
    }

    public class WWWForm
    {
        class Field { public string name, fileName, mimeType; public byte[] data; }
        readonly List<Field> fields = new List<Field>();
        readonly string boundary = "----UnityFormBoundary" + Guid.NewGuid().ToString("N");
        bool multipart;
        public void AddField(string fieldName, string value) { AddField(fieldName, value, Encoding.UTF8); }
        public void AddField(string fieldName, string value, Encoding e) { fields.Add(new Field { name = fieldName, data = e.GetBytes(value ?? "") }); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
        public void AddBinaryData(string fieldName, byte[] contents) { AddBinaryData(fieldName, contents, null, null); }
        public void AddBinaryData(string fieldName, byte[] contents, string fileName) { AddBinaryData(fieldName, contents, fileName, null); }
        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
        {
            multipart = true;
            fields.Add(new Field { name = fieldName, data = contents, fileName = fileName ?? fieldName + ".dat", mimeType = mimeType ?? "application/octet-stream" });
        }
        internal string contentType { get { return multipart ? "multipart/form-data; boundary=\"" + boundary + "\"" : "application/x-www-form-urlencoded"; } }
        public Dictionary<string, string> headers { get { return new Dictionary<string, string> { { "Content-Type", contentType } }; } }
        public byte[] data
        {
            get
            {
                if (!multipart) return Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => Uri.EscapeDataString(f.name) + "=" + Uri.EscapeDataString(Encoding.UTF8.GetString(f.data)))));
                var ms = new MemoryStream();
                void W(string s) { var b = Encoding.UTF8.GetBytes(s); ms.Write(b, 0, b.Length); }
                foreach (var f in fields)
                {
                    W("--" + boundary + "\r\n");
                    if (f.fileName == null) W("Content-Type: text/plain; charset=\"utf-8\"\r\nContent-disposition: form-data; name=\"" + f.name + "\"\r\n\r\n");
                    else W("Content-Type: " + f.mimeType + "\r\nContent-disposition: form-data; name=\"" + f.name + "\"; filename=\"" + f.fileName + "\"\r\n\r\n");
                    ms.Write(f.data, 0, f.data.Length); W("\r\n");
                }
                W("--" + boundary + "--\r\n");
                return ms.ToArray();
            }
        }
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler : IDisposable
    {
        internal byte[] received;
        bool complete;
        public bool isDone { get { return complete; } }
        public byte[] data { get { return GetData(); } }
        public string text { get { return GetText(); } }
        protected virtual byte[] GetData() { return received; }
        protected virtual string GetText() { return Http.Text(GetData()); }
        protected virtual bool ReceiveData(byte[] data, int dataLength) { return true; }
        protected virtual void ReceiveContentLengthHeader(ulong contentLength) { ReceiveContentLength((int)contentLength); }
        protected virtual void ReceiveContentLength(int contentLength) { }
        protected virtual void CompleteContent() { }
        protected virtual float GetProgress() { return complete ? 1f : 0f; }
        internal virtual void Deliver(byte[] body)
        {
            received = body;
            ReceiveContentLengthHeader((ulong)body.Length);
            // Unity passes the body to ReceiveData in chunks as they arrive, but here the whole
            // body comes in one call after the response has ended.
            if (body.Length > 0) ReceiveData(body, body.Length);
            complete = true;
            CompleteContent();
        }
        public virtual void Dispose() { }
    }
    public sealed class DownloadHandlerBuffer : DownloadHandler { public static string GetContent(UnityWebRequest www) { return www.downloadHandler.text; } }
    public class DownloadHandlerScript : DownloadHandler
    {
        public DownloadHandlerScript() { }
        /// <summary>
        /// The preallocated buffer is ignored; Unity reuses it for each chunk it passes to
        /// ReceiveData.
        /// </summary>
        public DownloadHandlerScript(byte[] preallocatedBuffer) { }
        protected override byte[] GetData() { return null; }
    }
    public sealed class DownloadHandlerTexture : DownloadHandler
    {
        public DownloadHandlerTexture() { }
        /// <summary>
        /// Unity makes the texture unreadable when readable is false, but here the argument is
        /// ignored.
        /// </summary>
        public DownloadHandlerTexture(bool readable) { }
        public Texture2D texture { get { var t = new Texture2D(2, 2); t.LoadImage(received); return t; } }
        public static Texture2D GetContent(UnityWebRequest www) { return ((DownloadHandlerTexture)www.downloadHandler).texture; }
    }
    public sealed class DownloadHandlerFile : DownloadHandler
    {
        readonly string path;
        public DownloadHandlerFile(string path) { this.path = path; }
        /// <summary>
        /// removeFileOnAbort is only stored, and the file is written in one go once the whole body
        /// has arrived, while Unity streams the body to disk.
        /// </summary>
        public bool removeFileOnAbort { get; set; }
        internal override void Deliver(byte[] body) { File.WriteAllBytes(path, body); base.Deliver(body); }
    }
    public class UploadHandler : IDisposable
    {
        public byte[] data { get; protected set; }
        public string contentType { get; set; }
        /// <summary>
        /// This is 1 even before sending, while Unity reports upload progress from 0 to 1.
        /// </summary>
        public float progress { get { return 1f; } }
        public void Dispose() { }
    }
    public sealed class UploadHandlerRaw : UploadHandler { public UploadHandlerRaw(byte[] data) { this.data = data; } }
    public class CertificateHandler : IDisposable
    {
        protected virtual bool ValidateCertificate(byte[] certificateData) { return true; }
        public void Dispose() { }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
        public override bool isDone { get { return webRequest.isDone; } }
    }

    public class UnityWebRequest : IDisposable
    {
        public const string kHttpVerbGET = "GET", kHttpVerbHEAD = "HEAD", kHttpVerbPOST = "POST", kHttpVerbPUT = "PUT", kHttpVerbCREATE = "CREATE", kHttpVerbDELETE = "DELETE";
        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }
        readonly Dictionary<string, string> requestHeaders = new Dictionary<string, string>();
        readonly object gate = new object();
        volatile Http.Response arrived;
        Http.Response response;
        UnityWebRequestAsyncOperation operation;
        bool aborted;

        public UnityWebRequest() { method = kHttpVerbGET; }
        public UnityWebRequest(string url) : this() { this.url = url; }
        public UnityWebRequest(Uri uri) : this(uri.AbsoluteUri) { }
        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }
        public UnityWebRequest(Uri uri, string method) : this(uri.AbsoluteUri, method) { }
        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler) : this(url, method) { this.downloadHandler = downloadHandler; this.uploadHandler = uploadHandler; }

        public string url { get; set; }
        public Uri uri { get { return new Uri(url); } set { url = value.AbsoluteUri; } }
        public string method { get; set; }
        public int timeout { get; set; }
        /// <summary>
        /// redirectLimit, chunkedTransfer and useHttpContinue are only stored and never reach Send,
        /// so HttpClient follows redirects by its own default instead of this limit.
        /// </summary>
        public int redirectLimit { get; set; } = 32;
        public bool chunkedTransfer { get; set; }
        public bool useHttpContinue { get; set; } = true;
        public bool disposeDownloadHandlerOnDispose { get; set; } = true;
        public bool disposeUploadHandlerOnDispose { get; set; } = true;
        public bool disposeCertificateHandlerOnDispose { get; set; } = true;
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public CertificateHandler certificateHandler { get; set; }
        public bool isModifiable { get { return operation == null; } }

        public void SetRequestHeader(string name, string value) { requestHeaders[name] = value; }
        public string GetRequestHeader(string name) { return requestHeaders.TryGetValue(name, out var v) ? v : ""; }
        public string GetResponseHeader(string name) { return response == null ? null : response.headers.FirstOrDefault(h => h.Key.Equals(name, StringComparison.OrdinalIgnoreCase)).Value; }
        public Dictionary<string, string> GetResponseHeaders() { return response == null ? null : new Dictionary<string, string>(response.headers); }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (operation != null) throw new InvalidOperationException("UnityWebRequest has already been sent; cannot begin sending the request again");
            operation = new UnityWebRequestAsyncOperation { webRequest = this };
            byte[] body = uploadHandler?.data;
            string contentType = uploadHandler == null ? null : uploadHandler.contentType ?? "application/octet-stream";
            Http.Send(method, url, body, contentType, requestHeaders, timeout).ContinueWith(t => { arrived = t.Result; Engine.mainThread.Enqueue(Finish); });
            return operation;
        }
        public UnityWebRequestAsyncOperation Send() { return SendWebRequest(); }
        void Finish()
        {
            lock (gate)
            {
                if (response != null || arrived == null) return;
                var r = arrived;
                if (aborted) r = new Http.Response { networkError = true, error = "Request aborted" };
                else if (downloadHandler != null && !r.networkError) downloadHandler.Deliver(r.body);
                response = r;
            }
            operation.RaiseCompleted();
        }
        public void Abort() { aborted = true; if (arrived == null) arrived = new Http.Response { networkError = true, error = "Request aborted" }; Finish(); }
        public bool isDone { get { if (response == null && arrived != null) Finish(); return response != null; } }
        public bool isNetworkError { get { return isDone && response.networkError; } }
        public bool isHttpError { get { return isDone && !response.networkError && response.code >= 400; } }
        public Result result { get { return !isDone ? Result.InProgress : response.networkError ? Result.ConnectionError : response.code >= 400 ? Result.ProtocolError : Result.Success; } }
        public string error { get { return isDone ? response.error : null; } }
        public long responseCode { get { return isDone ? response.code : 0; } }
        public float downloadProgress { get { return isDone ? 1f : operation == null ? -1f : 0f; } }
        public float uploadProgress { get { return isDone ? 1f : operation == null ? -1f : 0f; } }
        public ulong downloadedBytes { get { return isDone ? (ulong)response.body.Length : 0; } }
        public ulong uploadedBytes { get { return isDone && uploadHandler?.data != null ? (ulong)uploadHandler.data.Length : 0; } }
        public void Dispose()
        {
            if (disposeDownloadHandlerOnDispose) downloadHandler?.Dispose();
            if (disposeUploadHandlerOnDispose) uploadHandler?.Dispose();
        }

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null); }
        public static UnityWebRequest Get(Uri uri) { return Get(uri.AbsoluteUri); }
        public static UnityWebRequest Delete(string uri) { return new UnityWebRequest(uri, kHttpVerbDELETE); }
        public static UnityWebRequest Head(string uri) { return new UnityWebRequest(uri, kHttpVerbHEAD); }
        public static UnityWebRequest Put(string uri, byte[] bodyData) { return new UnityWebRequest(uri, kHttpVerbPUT, new DownloadHandlerBuffer(), new UploadHandlerRaw(bodyData)); }
        public static UnityWebRequest Put(string uri, string bodyData) { return Put(uri, Encoding.UTF8.GetBytes(bodyData)); }
        public static UnityWebRequest Post(string uri, string postData)
        {
            var r = new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), new UploadHandlerRaw(Encoding.UTF8.GetBytes(postData ?? "")));
            r.uploadHandler.contentType = "application/x-www-form-urlencoded";
            return r;
        }
        public static UnityWebRequest Post(string uri, string postData, string contentType) { var r = Post(uri, postData); r.uploadHandler.contentType = contentType; return r; }
        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            var r = new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), new UploadHandlerRaw(formData.data));
            r.uploadHandler.contentType = formData.contentType;
            return r;
        }
        public static UnityWebRequest Post(string uri, Dictionary<string, string> formFields)
        {
            var f = new WWWForm();
            foreach (var kv in formFields) f.AddField(kv.Key, kv.Value);
            return Post(uri, f);
        }
        public static string EscapeURL(string s) { return s == null ? null : Uri.EscapeDataString(s).Replace("%20", "+"); }
        public static string EscapeURL(string s, Encoding e) { return EscapeURL(s); }
        public static string UnEscapeURL(string s) { return s == null ? null : Uri.UnescapeDataString(s.Replace("+", " ")); }
        public static string UnEscapeURL(string s, Encoding e) { return UnEscapeURL(s); }
    }
}
