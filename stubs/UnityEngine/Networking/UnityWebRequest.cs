// Stand-in for UnityEngine.Networking.UnityWebRequest (Unity's web request module): it really sends
// HTTP through System.Net.Http.HttpClient (so the client talks to the server stand-in on 127.0.0.1),
// and reads local files for file:// URLs and plain paths. SendWebRequest starts a worker task; the
// request's own state (isDone, result, error, responseCode, the download handler's data) is filled in
// by the worker as soon as the response is in, and the returned UnityWebRequestAsyncOperation
// completes (isDone, `completed`, a waiting coroutine resumes) on the next frame of the host's loop
// (see Host.Networking.cs). HTTP status >= 400 gives ProtocolError with "HTTP/1.1 404 Not Found"
// style error text; a failed connection gives ConnectionError with the exception's message.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    /// <summary>
    /// Requests can be changed only until SendWebRequest; after that, ThrowIfSent rejects changes
    /// to the URL, the method and the headers. Sending starts Run on a thread-pool task. Run
    /// resolves the address, then either reads a local file or sends the request through
    /// HttpClient, feeding the download handler in reads of up to 64 KB. It ends through Finish,
    /// whose lock lets only the first ending, the worker's or Abort's, set the result and the
    /// error. Until that ending is recorded, the getters give InProgress and a null error, and they
    /// read the worker's counters through Interlocked. Requests without a certificate handler share
    /// one static HttpClient, and every request gets the one static cookie container until
    /// ResetShared replaces both.
    /// </summary>
    public class UnityWebRequest : IDisposable
    {
        public const string kHttpVerbGET = "GET";
        public const string kHttpVerbHEAD = "HEAD";
        public const string kHttpVerbPOST = "POST";
        public const string kHttpVerbPUT = "PUT";
        public const string kHttpVerbCREATE = "CREATE";
        public const string kHttpVerbDELETE = "DELETE";

        public enum Result
        {
            InProgress,
            Success,
            ConnectionError,
            ProtocolError,
            DataProcessingError
        }

        private static readonly object sharedLock = new object();
        private static HttpClient sharedClient;
        private static CookieContainer cookies = new CookieContainer();

        private readonly object stateLock = new object();
        private readonly Dictionary<string, string> requestHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private Dictionary<string, string> responseHeaders;
        private string address;
        private string verb = kHttpVerbGET;
        private bool sent;
        private bool disposed;
        private volatile bool done;
        private volatile bool aborting;
        private Result outcome = Result.InProgress;
        private string errorText;
        private long code;
        private long received;
        private long expected = -1;
        private volatile bool bodySent;
        private CancellationTokenSource cancel;
        private Task worker;

        public UnityWebRequest()
        {
            disposeDownloadHandlerOnDispose = true;
            disposeUploadHandlerOnDispose = true;
            disposeCertificateHandlerOnDispose = true;
        }

        public UnityWebRequest(string url)
            : this()
        {
            address = url;
        }

        public UnityWebRequest(Uri uri)
            : this(uri.AbsoluteUri)
        {
        }

        public UnityWebRequest(string url, string method)
            : this(url)
        {
            this.method = method;
        }

        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
            : this(url, method)
        {
            this.downloadHandler = downloadHandler;
            this.uploadHandler = uploadHandler;
        }

        // ---- Factories ----

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null);
        }

        public static UnityWebRequest Get(Uri uri)
        {
            return Get(uri.AbsoluteUri);
        }

        public static UnityWebRequest Delete(string uri)
        {
            return new UnityWebRequest(uri, kHttpVerbDELETE);
        }

        public static UnityWebRequest Head(string uri)
        {
            return new UnityWebRequest(uri, kHttpVerbHEAD);
        }

        public static UnityWebRequest Put(string uri, byte[] bodyData)
        {
            return new UnityWebRequest(uri, kHttpVerbPUT, new DownloadHandlerBuffer(), new UploadHandlerRaw(bodyData));
        }

        public static UnityWebRequest Put(string uri, string bodyData)
        {
            return Put(uri, Encoding.UTF8.GetBytes(bodyData ?? string.Empty));
        }

        // The form string is URL-encoded whole and sent as application/x-www-form-urlencoded.
        public static UnityWebRequest Post(string uri, string form)
        {
            return PostWwwForm(uri, form);
        }

        public static UnityWebRequest PostWwwForm(string uri, string form)
        {
            byte[] body = string.IsNullOrEmpty(form) ? null : Encoding.UTF8.GetBytes(WebUtility.UrlEncode(form));
            UploadHandlerRaw upload = new UploadHandlerRaw(body);
            upload.contentType = "application/x-www-form-urlencoded";
            return new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), upload);
        }

        // The data is sent as it is, with the given content type.
        public static UnityWebRequest Post(string uri, string postData, string contentType)
        {
            UploadHandlerRaw upload = new UploadHandlerRaw(Encoding.UTF8.GetBytes(postData ?? string.Empty));
            upload.contentType = contentType;
            return new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), upload);
        }

        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            UnityWebRequest request = new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), null);
            if (formData != null)
            {
                byte[] body = formData.data;
                UploadHandlerRaw upload = new UploadHandlerRaw(body.Length > 0 ? body : null);
                request.uploadHandler = upload;
                foreach (KeyValuePair<string, string> header in formData.headers)
                {
                    request.SetRequestHeader(header.Key, header.Value);
                }
            }
            return request;
        }

        public static UnityWebRequest Post(string uri, Dictionary<string, string> formFields)
        {
            WWWForm form = new WWWForm();
            if (formFields != null)
            {
                foreach (KeyValuePair<string, string> field in formFields)
                {
                    form.AddField(field.Key, field.Value);
                }
            }
            return Post(uri, form);
        }

        public static string EscapeURL(string s)
        {
            if (s == null)
            {
                throw new ArgumentNullException("s");
            }
            return WebUtility.UrlEncode(s);
        }

        public static string UnEscapeURL(string s)
        {
            if (s == null)
            {
                throw new ArgumentNullException("s");
            }
            return WebUtility.UrlDecode(s);
        }

        // ---- Settings ----

        public string url
        {
            get { return address; }
            set
            {
                ThrowIfSent();
                address = value;
            }
        }

        public Uri uri
        {
            get { return ResolveUri(address); }
            set { url = value.AbsoluteUri; }
        }

        public string method
        {
            get { return verb; }
            set
            {
                ThrowIfSent();
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentException("Cannot set a UnityWebRequest's method to an empty or null string");
                }
                verb = value.ToUpperInvariant();
            }
        }

        // Seconds; 0 is no time limit.
        public int timeout { get; set; }

        public UploadHandler uploadHandler { get; set; }

        public DownloadHandler downloadHandler { get; set; }

        public CertificateHandler certificateHandler { get; set; }

        public bool disposeDownloadHandlerOnDispose { get; set; }

        public bool disposeUploadHandlerOnDispose { get; set; }

        public bool disposeCertificateHandlerOnDispose { get; set; }

        public void SetRequestHeader(string name, string value)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentException("Cannot set a Request Header with a null or empty name");
            }
            if (value == null)
            {
                throw new ArgumentException("Cannot set a Request header with a null");
            }
            ThrowIfSent();
            requestHeaders[name] = value;
        }

        public string GetRequestHeader(string name)
        {
            string value;
            return requestHeaders.TryGetValue(name, out value) ? value : null;
        }

        // ---- State ----

        public bool isDone
        {
            get { return done; }
        }

        public bool isModifiable
        {
            get { return !sent; }
        }

        public Result result
        {
            get { return done ? outcome : Result.InProgress; }
        }

        public bool isNetworkError
        {
            get { return result == Result.ConnectionError; }
        }

        public bool isHttpError
        {
            get { return result == Result.ProtocolError; }
        }

        public string error
        {
            get { return done ? errorText : null; }
        }

        public long responseCode
        {
            get { return Interlocked.Read(ref code); }
        }

        public ulong downloadedBytes
        {
            get { return (ulong)Interlocked.Read(ref received); }
        }

        public ulong uploadedBytes
        {
            get
            {
                byte[] body = uploadHandler != null ? uploadHandler.data : null;
                return bodySent && body != null ? (ulong)body.Length : 0UL;
            }
        }

        public float downloadProgress
        {
            get
            {
                if (done)
                {
                    return 1f;
                }
                long total = Interlocked.Read(ref expected);
                if (total <= 0)
                {
                    return 0f;
                }
                return Math.Min(1f, (float)Interlocked.Read(ref received) / total);
            }
        }

        /// <summary>
        /// This value is only ever 0 or 1 in this stub. It jumps to 1 once the response headers are
        /// in or the request ends, unlike Unity, which reports the fraction of the body sent so
        /// far.
        /// </summary>
        public float uploadProgress
        {
            get { return bodySent || done ? 1f : 0f; }
        }

        public string GetResponseHeader(string name)
        {
            Dictionary<string, string> headers = responseHeaders;
            string value;
            if (headers != null && name != null && headers.TryGetValue(name, out value))
            {
                return value;
            }
            return null;
        }

        public Dictionary<string, string> GetResponseHeaders()
        {
            Dictionary<string, string> headers = responseHeaders;
            return headers != null ? new Dictionary<string, string>(headers, StringComparer.OrdinalIgnoreCase) : null;
        }

        // ---- Sending ----

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (disposed)
            {
                throw new ObjectDisposedException("UnityWebRequest");
            }
            if (sent)
            {
                throw new InvalidOperationException("UnityWebRequest has already been sent; cannot begin sending the request again");
            }
            sent = true;
            UnityWebRequestAsyncOperation operation = new UnityWebRequestAsyncOperation(this);
            cancel = new CancellationTokenSource();
            UnityEngine.StandIn.Host.TrackRequest(operation);
            CancellationToken token = cancel.Token;
            worker = Task.Run(() => Run(token));
            return operation;
        }

        // Stops the request as soon as possible: it ends at once with ConnectionError "Request aborted".
        public void Abort()
        {
            if (!sent || done)
            {
                return;
            }
            aborting = true;
            try
            {
                cancel.Cancel();
            }
            catch (ObjectDisposedException)
            {
            }
            // The worker stops at its next await; wait for it so that the handler has let go of its file.
            try
            {
                worker.Wait(TimeSpan.FromSeconds(5));
            }
            catch (AggregateException)
            {
            }
            Finish(Result.ConnectionError, "Request aborted");
        }

        public void Dispose()
        {
            if (disposed)
            {
                return;
            }
            if (sent && !done)
            {
                Abort();
            }
            disposed = true;
            if (disposeDownloadHandlerOnDispose && downloadHandler != null)
            {
                downloadHandler.Dispose();
            }
            if (disposeUploadHandlerOnDispose && uploadHandler != null)
            {
                uploadHandler.Dispose();
            }
            if (disposeCertificateHandlerOnDispose && certificateHandler != null)
            {
                certificateHandler.Dispose();
            }
        }

        // ---- The worker ----

        private async Task Run(CancellationToken token)
        {
            DownloadHandler handler = downloadHandler;
            bool receiving = false;
            try
            {
                Uri target = ResolveUri(address);
                if (target == null)
                {
                    throw new HttpRequestException("Cannot resolve destination host");
                }
                if (target.IsFile)
                {
                    receiving = true;
                    ReadFile(target.LocalPath, handler);
                    return;
                }
                if (target.Scheme != Uri.UriSchemeHttp && target.Scheme != Uri.UriSchemeHttps)
                {
                    throw new HttpRequestException("Unsupported Protocol");
                }

                using (HttpRequestMessage message = BuildMessage(target))
                using (CancellationTokenSource limit = CancellationTokenSource.CreateLinkedTokenSource(token))
                {
                    if (timeout > 0)
                    {
                        limit.CancelAfter(TimeSpan.FromSeconds(timeout));
                    }
                    CertificateHandler certificates = certificateHandler;
                    HttpClient client = certificates != null ? CreateClient(certificates) : SharedClient();
                    try
                    {
                        using (HttpResponseMessage response = await client.SendAsync(message, HttpCompletionOption.ResponseHeadersRead, limit.Token).ConfigureAwait(false))
                        {
                            bodySent = true;
                            Interlocked.Exchange(ref code, (long)response.StatusCode);
                            responseHeaders = CollectHeaders(response);
                            long length = response.Content.Headers.ContentLength ?? -1;
                            Interlocked.Exchange(ref expected, length);

                            string contentType = response.Content.Headers.ContentType != null ? response.Content.Headers.ContentType.ToString() : null;
                            receiving = true;
                            if (handler != null)
                            {
                                handler.Begin(length, contentType);
                            }
                            using (Stream body = await response.Content.ReadAsStreamAsync(limit.Token).ConfigureAwait(false))
                            {
                                byte[] chunk = new byte[64 * 1024];
                                int count;
                                while ((count = await body.ReadAsync(chunk, 0, chunk.Length, limit.Token).ConfigureAwait(false)) > 0)
                                {
                                    if (handler != null)
                                    {
                                        handler.Receive(chunk, count);
                                    }
                                    Interlocked.Add(ref received, count);
                                }
                            }
                            string processing = handler != null ? handler.Finish() : null;

                            int status = (int)response.StatusCode;
                            if (status >= 400)
                            {
                                string reason = string.IsNullOrEmpty(response.ReasonPhrase) ? ((HttpStatusCode)status).ToString() : response.ReasonPhrase;
                                Finish(Result.ProtocolError, "HTTP/" + response.Version.Major + "." + response.Version.Minor + " " + status + " " + reason);
                            }
                            else if (processing != null)
                            {
                                Finish(Result.DataProcessingError, processing);
                            }
                            else
                            {
                                Finish(Result.Success, null);
                            }
                        }
                    }
                    finally
                    {
                        if (certificates != null)
                        {
                            client.Dispose();
                        }
                    }
                }
            }
            catch (OperationCanceledException)
            {
                Fail(handler, aborting ? "Request aborted" : "Request timeout", Result.ConnectionError);
            }
            catch (HttpRequestException e)
            {
                Fail(handler, e.Message, Result.ConnectionError);
            }
            catch (IOException e)
            {
                // A broken connection while reading the body, or the file handler failing to write.
                Fail(handler, e.Message, receiving ? Result.DataProcessingError : Result.ConnectionError);
            }
            catch (Exception e)
            {
                Fail(handler, e.Message, receiving ? Result.DataProcessingError : Result.ConnectionError);
            }
        }

        private void ReadFile(string path, DownloadHandler handler)
        {
            if (!File.Exists(path))
            {
                Fail(handler, "Cannot connect to destination host", Result.ConnectionError);
                return;
            }
            byte[] bytes = File.ReadAllBytes(path);
            bodySent = true;
            Interlocked.Exchange(ref code, 200L);
            responseHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            Interlocked.Exchange(ref expected, bytes.LongLength);
            if (handler != null)
            {
                handler.Begin(bytes.LongLength, null);
                handler.Receive(bytes, bytes.Length);
            }
            Interlocked.Exchange(ref received, bytes.LongLength);
            string processing = handler != null ? handler.Finish() : null;
            if (processing != null)
            {
                Finish(Result.DataProcessingError, processing);
            }
            else
            {
                Finish(Result.Success, null);
            }
        }

        private HttpRequestMessage BuildMessage(Uri target)
        {
            HttpRequestMessage message = new HttpRequestMessage(new HttpMethod(verb), target);
            byte[] body = uploadHandler != null ? uploadHandler.data : null;
            if (body != null)
            {
                message.Content = new ByteArrayContent(body);
                string contentType = GetRequestHeader("Content-Type");
                if (contentType == null)
                {
                    contentType = !string.IsNullOrEmpty(uploadHandler.contentType) ? uploadHandler.contentType : "application/octet-stream";
                }
                message.Content.Headers.Remove("Content-Type");
                message.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
            }
            foreach (KeyValuePair<string, string> header in requestHeaders)
            {
                if (string.Equals(header.Key, "Content-Type", StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                if (!message.Headers.TryAddWithoutValidation(header.Key, header.Value) && message.Content != null)
                {
                    message.Content.Headers.Remove(header.Key);
                    message.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
            }
            return message;
        }

        private static Dictionary<string, string> CollectHeaders(HttpResponseMessage response)
        {
            Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (KeyValuePair<string, IEnumerable<string>> header in response.Headers)
            {
                headers[header.Key] = string.Join(", ", header.Value);
            }
            foreach (KeyValuePair<string, IEnumerable<string>> header in response.Content.Headers)
            {
                headers[header.Key] = string.Join(", ", header.Value);
            }
            return headers;
        }

        private void Fail(DownloadHandler handler, string message, Result kind)
        {
            if (handler != null)
            {
                try
                {
                    handler.Fail(aborting);
                }
                catch (IOException)
                {
                }
            }
            bodySent = true;
            Finish(kind, message);
        }

        // The first ending wins (an abort racing the worker's own end).
        private void Finish(Result kind, string message)
        {
            lock (stateLock)
            {
                if (done)
                {
                    return;
                }
                outcome = kind;
                errorText = message;
                done = true;
            }
        }

        private void ThrowIfSent()
        {
            if (sent)
            {
                throw new InvalidOperationException("UnityWebRequest has already been sent and its request parameters can no longer be altered");
            }
        }

        // Absolute http(s)/file URLs as they are, a local path as a file, and anything else as http.
        private static Uri ResolveUri(string url)
        {
            if (string.IsNullOrEmpty(url))
            {
                return null;
            }
            Uri result;
            if (Uri.TryCreate(url, UriKind.Absolute, out result) && (result.IsFile || result.Scheme == Uri.UriSchemeHttp || result.Scheme == Uri.UriSchemeHttps))
            {
                return result;
            }
            if (Path.IsPathRooted(url))
            {
                return new Uri(Path.GetFullPath(url));
            }
            if (result != null && url.Contains("://"))
            {
                return result;
            }
            if (Uri.TryCreate("http://" + url, UriKind.Absolute, out result))
            {
                return result;
            }
            return null;
        }

        // ---- The HTTP clients ----

        private static HttpClient SharedClient()
        {
            lock (sharedLock)
            {
                if (sharedClient == null)
                {
                    sharedClient = new HttpClient(CreateHandler(null));
                    sharedClient.Timeout = Timeout.InfiniteTimeSpan;
                }
                return sharedClient;
            }
        }

        private static HttpClient CreateClient(CertificateHandler certificates)
        {
            HttpClient client = new HttpClient(CreateHandler(certificates));
            client.Timeout = Timeout.InfiniteTimeSpan;
            return client;
        }

        private static HttpClientHandler CreateHandler(CertificateHandler certificates)
        {
            HttpClientHandler handler = new HttpClientHandler();
            handler.UseProxy = false;
            handler.AllowAutoRedirect = true;
            handler.UseCookies = true;
            lock (sharedLock)
            {
                handler.CookieContainer = cookies;
            }
            if (certificates != null)
            {
                handler.ServerCertificateCustomValidationCallback = (message, certificate, chain, errors) =>
                    certificate != null && certificates.Validate(certificate.GetRawCertData());
            }
            return handler;
        }

        // Called by Host.Reset: forgets the cookies and the shared connection.
        internal static void ResetShared()
        {
            lock (sharedLock)
            {
                if (sharedClient != null)
                {
                    sharedClient.Dispose();
                    sharedClient = null;
                }
                cookies = new CookieContainer();
            }
        }
    }
}
