// Stand-in for the Unity engine: UnityEngine.Networking.UnityWebRequest. It sends real HTTP through
// System.Net.Http on a worker thread; the operation that SendWebRequest returns completes (and raises
// `completed`) in the first EngineLoop.Step after the response has been read.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public const string kHttpVerbGET = "GET";
        private static readonly HttpClient Client = new HttpClient();

        private readonly Dictionary<string, string> _responseHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private readonly CancellationTokenSource _cancel = new CancellationTokenSource();
        private long _downloadedBytes;
        private long _expectedBytes = -1;
        private volatile bool _finished;

        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler)
        {
            this.url = url;
            this.method = method;
            this.downloadHandler = downloadHandler;
        }

        public string url { get; set; }

        public string method { get; set; } = kHttpVerbGET;

        public int timeout { get; set; }

        public DownloadHandler downloadHandler { get; set; }

        public long responseCode { get; private set; }

        public string error { get; private set; }

        public Result result { get; private set; } = Result.InProgress;

        public bool isDone => _finished;

        public ulong downloadedBytes => (ulong)Interlocked.Read(ref _downloadedBytes);

        public float downloadProgress
        {
            get
            {
                long expected = Interlocked.Read(ref _expectedBytes);
                return _finished ? 1f : expected > 0 ? Interlocked.Read(ref _downloadedBytes) / (float)expected : 0f;
            }
        }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer());
        }

        public string GetResponseHeader(string name) => _responseHeaders.TryGetValue(name, out string value) ? value : null;

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            UnityWebRequestAsyncOperation operation = new UnityWebRequestAsyncOperation(this);
            Task.Run(Send);
            return operation;
        }

        private async Task Send()
        {
            try
            {
                using (HttpRequestMessage request = new HttpRequestMessage(new HttpMethod(method), url))
                {
                    if (timeout > 0)
                    {
                        _cancel.CancelAfter(TimeSpan.FromSeconds(timeout));
                    }
                    using (HttpResponseMessage response = await Client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, _cancel.Token))
                    {
                        responseCode = (long)response.StatusCode;
                        foreach (KeyValuePair<string, IEnumerable<string>> header in response.Headers.Concat(response.Content.Headers))
                        {
                            _responseHeaders[header.Key] = string.Join(", ", header.Value);
                        }
                        Interlocked.Exchange(ref _expectedBytes, response.Content.Headers.ContentLength ?? -1);
                        using (Stream stream = await response.Content.ReadAsStreamAsync())
                        using (MemoryStream body = new MemoryStream())
                        {
                            byte[] buffer = new byte[81920];
                            int read;
                            while ((read = await stream.ReadAsync(buffer, 0, buffer.Length, _cancel.Token)) > 0)
                            {
                                body.Write(buffer, 0, read);
                                Interlocked.Add(ref _downloadedBytes, read);
                            }
                            downloadHandler?.Receive(body.ToArray());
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
            catch (OperationCanceledException)
            {
                result = Result.ConnectionError;
                error = "Request aborted";
            }
            catch (Exception e) when (e is HttpRequestException || e is IOException || e is InvalidOperationException || e is UriFormatException)
            {
                result = Result.ConnectionError;
                error = e.InnerException?.Message ?? e.Message;
            }
            finally
            {
                _finished = true;
            }
        }

        /// <summary>
        /// Only frees the cancellation source in this stub, whereas Unity's Dispose also disposes
        /// the download handler while disposeDownloadHandlerOnDispose is true, which it is by
        /// default.
        /// </summary>
        public void Dispose()
        {
            _cancel.Dispose();
        }

        public enum Result
        {
            InProgress,
            Success,
            ConnectionError,
            ProtocolError
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation(UnityWebRequest request)
            : base(() => request.isDone)
        {
            webRequest = request;
        }

        public UnityWebRequest webRequest { get; }

        internal override float Progress => webRequest.downloadProgress;
    }

    public abstract class DownloadHandler : IDisposable
    {
        private byte[] _data;

        public byte[] data => _data;

        /// <summary>
        /// Always decodes as UTF-8 in this stub, whereas Unity's handler takes the text encoding
        /// from the charset in the response's Content-Type header.
        /// </summary>
        public string text => _data == null ? null : System.Text.Encoding.UTF8.GetString(_data);

        public bool isDone { get; private set; }

        internal void Receive(byte[] body)
        {
            _data = body;
            isDone = true;
        }

        /// <summary>
        /// Does nothing in this stub, whereas Unity's handler frees its native buffer when it is
        /// disposed.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
    }
}
