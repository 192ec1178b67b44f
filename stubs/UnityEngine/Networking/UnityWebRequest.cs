// Stand-in for UnityEngine.Networking.UnityWebRequest and its handlers (DownloadHandlerBuffer,
// DownloadHandlerTexture, DownloadHandlerAssetBundle, UploadHandlerRaw, UnityWebRequestTexture) and for
// UnityEngine.WWW.UnEscapeURL. Requests really go out, through HttpClient on a background task; file:// URLs
// read the local file at once, so that they end on the next frame however busy the machine is. The request is
// done on the frame that the frame loop finds the task ended. Runs contact no fixed address: a URL whose host
// is an IP address other than this machine's fails as unreachable.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = System.Threading.Timeout.InfiniteTimeSpan };
        readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        Task<(long code, string reason, byte[] data)> task;
        long received, expected;
        internal int cacheVersion = -1;

        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }

        public string url { get; }
        public string method { get; }
        /// <summary>Seconds; 0 waits without limit.</summary>
        public int timeout { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get; private set; }
        public string error { get; private set; }

        public void SetRequestHeader(string name, string value) { headers[name] = value; }

        public static UnityWebRequest GetAssetBundle(string uri, uint version, uint crc)
        {
            return new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerAssetBundle(uri), cacheVersion = (int)version };
        }

        public UnityWebRequestAsyncOperation Send() { return SendWebRequest(); }
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (timeout > 0) cancel.CancelAfter(TimeSpan.FromSeconds(timeout));
            task = new Uri(url).IsFile ? Transfer(cancel.Token) : Task.Run(() => Transfer(cancel.Token));
            return new UnityWebRequestAsyncOperation(this);
        }

        /// <summary>Called by the frame loop: false while the transfer runs, then takes its outcome.</summary>
        internal bool Poll(UnityWebRequestAsyncOperation operation)
        {
            if (!task.IsCompleted)
            {
                long total = Interlocked.Read(ref expected);
                if (total > 0) operation.progressValue = Math.Min(0.99f, Interlocked.Read(ref received) / (float)total);
                return false;
            }
            if (task.IsCompletedSuccessfully)
            {
                var (code, reason, data) = task.Result;
                isHttpError = code >= 400;
                if (isHttpError) error = "HTTP/1.1 " + code + " " + reason;
                downloadHandler?.Receive(data, !isHttpError);
                if (!isHttpError && cacheVersion >= 0) Caching.Add(url, cacheVersion);
            }
            else
            {
                isNetworkError = true;
                error = ErrorText(task.Exception?.GetBaseException());
            }
            return true;
        }

        string ErrorText(Exception e)
        {
            if (e == null || e is OperationCanceledException) return !disposed ? "Request timeout" : "Request aborted";
            if (e is SocketException s && s.SocketErrorCode == SocketError.HostNotFound) return "Cannot resolve destination host";
            return "Cannot connect to destination host";
        }

        async Task<(long, string, byte[])> Transfer(CancellationToken token)
        {
            var uri = new Uri(url);
            if (uri.IsFile) return (200, "OK", File.ReadAllBytes(uri.LocalPath));
            IPAddress address;
            if (IPAddress.TryParse(uri.Host.Trim('[', ']'), out address) && !IPAddress.IsLoopback(address))
                throw new SocketException((int)SocketError.HostUnreachable);
            var message = new HttpRequestMessage(new HttpMethod(method), uri);
            if (uploadHandler != null) message.Content = new ByteArrayContent(uploadHandler.data ?? new byte[0]);
            foreach (var header in headers)
                if (!message.Headers.TryAddWithoutValidation(header.Key, header.Value))
                {
                    message.Content = message.Content ?? new ByteArrayContent(new byte[0]);
                    message.Content.Headers.Remove(header.Key);
                    message.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
            try
            {
                using (var response = await client.SendAsync(message, HttpCompletionOption.ResponseHeadersRead, token))
                {
                    Interlocked.Exchange(ref expected, response.Content.Headers.ContentLength ?? 0);
                    var buffer = new MemoryStream();
                    using (var stream = await response.Content.ReadAsStreamAsync(token))
                    {
                        var chunk = new byte[81920];
                        int n;
                        while ((n = await stream.ReadAsync(chunk, 0, chunk.Length, token)) > 0)
                        {
                            buffer.Write(chunk, 0, n);
                            Interlocked.Add(ref received, n);
                        }
                    }
                    return ((long)response.StatusCode, response.ReasonPhrase, buffer.ToArray());
                }
            }
            catch (HttpRequestException e) when (e.InnerException is SocketException)
            {
                throw e.InnerException;
            }
        }

        bool disposed;
        public void Dispose()
        {
            if (disposed) return;
            disposed = true;
            cancel.Cancel();
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation(UnityWebRequest request)
        {
            poll = () => request.Poll(this);
            Runtime.AddOperation(this);
        }
    }

    public class UploadHandler
    {
        public byte[] data { get; protected set; }
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { this.data = data; }
    }

    public class DownloadHandler
    {
        public byte[] data { get; private set; }
        public string text { get { return data == null ? "" : System.Text.Encoding.UTF8.GetString(data); } }
        /// <summary>The body the request received; success is false for an HTTP error.</summary>
        internal virtual void Receive(byte[] body, bool success) { data = body; }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
    }

    public sealed class DownloadHandlerTexture : DownloadHandler
    {
    }

    public sealed class DownloadHandlerAssetBundle : DownloadHandler
    {
        readonly string bundleName;
        internal DownloadHandlerAssetBundle(string url) { bundleName = Path.GetFileName(new Uri(url).AbsolutePath); }
        public AssetBundle assetBundle { get; private set; }
        internal override void Receive(byte[] body, bool success)
        {
            base.Receive(body, success);
            if (success) assetBundle = new AssetBundle(bundleName);
        }
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri)
        {
            return new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerTexture() };
        }
    }
}

namespace UnityEngine
{
    public class WWW
    {
        public static string UnEscapeURL(string s) { return Uri.UnescapeDataString(s.Replace('+', ' ')); }
    }
}
