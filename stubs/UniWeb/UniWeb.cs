// Stand-in for UniWeb (namespace HTTP): Request/Response sent as real HTTP through HttpClient, answered on the game's frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace HTTP
{
    /// <summary>
    /// Send hands Transfer's task to a coroutine that checks it once per frame, then calls back
    /// with the result, or with null after storing the inner exception on the request. Transfer
    /// rewrites the URL through UnityEngine.Http.MapUrl and keeps the original authority as Host
    /// when the URL changes. It moves Content- headers onto the body and turns a cancellation by
    /// the timeout into a TimeoutException. UnityEngine.Http.inFlight counts the transfers under
    /// way.
    /// </summary>
    public class Headers
    {
        readonly List<KeyValuePair<string, string>> items = new List<KeyValuePair<string, string>>();
        internal IEnumerable<KeyValuePair<string, string>> Items { get { return items; } }

        public void Add(string name, string value) { items.Add(new KeyValuePair<string, string>(name, value)); }
        public bool Contains(string name) { return items.Any(h => string.Equals(h.Key, name, StringComparison.OrdinalIgnoreCase)); }
        public void Set(string name, string value) { items.RemoveAll(h => string.Equals(h.Key, name, StringComparison.OrdinalIgnoreCase)); Add(name, value); }
    }

    public class Request
    {
        public string method;
        public Uri uri;
        public Headers headers = new Headers();
        public byte[] bytes;
        public float timeout;
        public Exception exception;
        public object requestProxy;

        public Request(string method, string uri) { this.method = method.ToUpperInvariant(); this.uri = new Uri(uri); }

        public string Text { get { return bytes == null ? null : Encoding.UTF8.GetString(bytes); } set { bytes = value == null ? null : Encoding.UTF8.GetBytes(value); } }
        public byte[] Bytes { get { return bytes; } set { bytes = value; } }
    }

    public class Response
    {
        public int status;
        public byte[] Bytes;
        public string Text { get { return Bytes == null ? null : Encoding.UTF8.GetString(Bytes); } }
    }

    public class UniWeb : MonoBehaviour
    {
        static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseCookies = false }) { Timeout = Timeout.InfiniteTimeSpan };
        static UniWeb instance;

        public static UniWeb Instance
        {
            get
            {
                if (instance == null)
                {
                    var holder = new GameObject("UniWeb");
                    DontDestroyOnLoad(holder);
                    instance = holder.AddComponent<UniWeb>();
                }
                return instance;
            }
        }

        // Sends in the background; the callback runs in a later frame with the response (null when the request failed,
        // with request.exception set: a TimeoutException past request.timeout seconds).
        public void Send(Request request, Action<Response> callback)
        {
            StartCoroutine(Wait(request, Transfer(request), callback));
        }

        IEnumerator Wait(Request request, Task<Response> task, Action<Response> callback)
        {
            while (!task.IsCompleted) yield return null;
            if (task.IsFaulted) request.exception = task.Exception.InnerException;
            callback?.Invoke(task.IsFaulted ? null : task.Result);
        }

        static async Task<Response> Transfer(Request request)
        {
            // The engine stand-in's GAME_HOSTS map (UnityEngine.Http.MapUrl) applies here too.
            string mapped = UnityEngine.Http.MapUrl(request.uri.AbsoluteUri);
            var message = new HttpRequestMessage(new HttpMethod(request.method), mapped);
            if (mapped != request.uri.AbsoluteUri) message.Headers.Host = request.uri.Authority;
            if (request.bytes != null) message.Content = new ByteArrayContent(request.bytes);
            foreach (var header in request.headers.Items)
            {
                if (header.Key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase))
                {
                    if (message.Content == null) message.Content = new ByteArrayContent(new byte[0]);
                    message.Content.Headers.Remove(header.Key);
                    message.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
                else message.Headers.TryAddWithoutValidation(header.Key, header.Value);
            }
            using (var cancel = request.timeout > 0 ? new CancellationTokenSource(TimeSpan.FromSeconds(request.timeout)) : new CancellationTokenSource())
            {
                Interlocked.Increment(ref UnityEngine.Http.inFlight);
                try
                {
                    using (var answer = await client.SendAsync(message, cancel.Token).ConfigureAwait(false))
                        return new Response { status = (int)answer.StatusCode, Bytes = await answer.Content.ReadAsByteArrayAsync(cancel.Token).ConfigureAwait(false) };
                }
                catch (OperationCanceledException) when (cancel.IsCancellationRequested) { throw new TimeoutException("request timed out after " + request.timeout + " s"); }
                finally { Interlocked.Decrement(ref UnityEngine.Http.inFlight); }
            }
        }
    }
}
