// Stand-in for Unity's UnityWebRequest: real HTTP through HttpClient on a background task. A URL that
// starts with a "from" prefix of StandIn.Settings.ServerMap ("from=to[;from=to]") is sent to "to" instead.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    /// <summary>
    /// One HTTP request.
    /// </summary>
    public class UnityWebRequest : IDisposable
    {
        /// <summary>
        /// Unity's Result also has DataProcessingError, which this stub lacks.
        /// </summary>
        public enum Result
        {
            InProgress,
            Success,
            ConnectionError,
            ProtocolError
        }

        /// <summary>
        /// The shared HttpClient keeps its default timeout of 100 seconds, after which the request
        /// ends as ConnectionError; Unity's request has no timeout unless its timeout property is
        /// set.
        /// </summary>
        private static readonly HttpClient _client = new HttpClient();
        private readonly Dictionary<string, string> _headers = new Dictionary<string, string>();
        private volatile bool _isDone;

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
            result = Result.InProgress;
        }

        public string url { get; set; }
        public string method { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public bool isDone { get { return _isDone; } }
        public Result result { get; private set; }
        public string error { get; private set; }
        public long responseCode { get; private set; }

        public void SetRequestHeader(string name, string value)
        {
            _headers[name] = value;
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            string target = MapUrl(url);
            StandIn.Host.Print("[Web] " + method + " " + target);
            byte[] body = uploadHandler != null ? uploadHandler.data : null;
            Task.Run(() => Send(target, body));
            return new UnityWebRequestAsyncOperation(this);
        }

        /// <summary>
        /// Does nothing here; Unity's Dispose frees the request's native memory and, by default,
        /// its upload and download handlers.
        /// </summary>
        public void Dispose()
        {
        }

        private async Task Send(string inUrl, byte[] inBody)
        {
            try
            {
                using (HttpRequestMessage request = new HttpRequestMessage(new HttpMethod(method), inUrl))
                {
                    string contentType = null;
                    foreach (KeyValuePair<string, string> header in _headers)
                    {
                        if (string.Equals(header.Key, "Content-Type", StringComparison.OrdinalIgnoreCase))
                        {
                            contentType = header.Value;
                        }
                        else
                        {
                            request.Headers.TryAddWithoutValidation(header.Key, header.Value);
                        }
                    }
                    if (inBody != null)
                    {
                        request.Content = new ByteArrayContent(inBody);
                        request.Content.Headers.TryAddWithoutValidation("Content-Type", contentType ?? "application/octet-stream");
                    }
                    using (HttpResponseMessage response = await _client.SendAsync(request))
                    {
                        byte[] data = await response.Content.ReadAsByteArrayAsync();
                        responseCode = (long)response.StatusCode;
                        if (downloadHandler != null)
                        {
                            downloadHandler.data = data;
                        }
                        if (response.IsSuccessStatusCode)
                        {
                            result = Result.Success;
                        }
                        else
                        {
                            result = Result.ProtocolError;
                            error = "HTTP/1.1 " + responseCode + " " + response.ReasonPhrase;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                result = Result.ConnectionError;
                error = e.Message;
            }
            _isDone = true;
        }

        private static string MapUrl(string inUrl)
        {
            string map = StandIn.Settings.ServerMap;
            if (string.IsNullOrEmpty(map) || inUrl == null)
            {
                return inUrl;
            }
            foreach (string pair in map.Split(';'))
            {
                int index = pair.IndexOf('=');
                if (index <= 0)
                {
                    continue;
                }
                string from = pair.Substring(0, index);
                if (inUrl.StartsWith(from, StringComparison.Ordinal))
                {
                    return pair.Substring(index + 1) + inUrl.Substring(from.Length);
                }
            }
            return inUrl;
        }
    }

    /// <summary>
    /// The yieldable operation of a sent request; done when the request is.
    /// </summary>
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation(UnityWebRequest inRequest)
        {
            webRequest = inRequest;
        }

        public UnityWebRequest webRequest { get; private set; }

        public override bool isDone { get { return webRequest.isDone; } }
    }

    /// <summary>
    /// Body of a request.
    /// </summary>
    public abstract class UploadHandler
    {
        public byte[] data { get; protected set; }
    }

    /// <summary>
    /// A body given as bytes.
    /// </summary>
    public class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data)
        {
            this.data = data;
        }
    }

    /// <summary>
    /// Receiver of an answer's body.
    /// </summary>
    public abstract class DownloadHandler
    {
        public byte[] data { get; internal set; }
        public string text { get { return data != null ? Encoding.UTF8.GetString(data) : null; } }
    }

    /// <summary>
    /// Keeps the answer's body in memory.
    /// </summary>
    public class DownloadHandlerBuffer : DownloadHandler
    {
    }
}
