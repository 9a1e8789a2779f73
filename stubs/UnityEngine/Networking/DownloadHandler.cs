// Stand-in for UnityEngine.Networking.DownloadHandler, DownloadHandlerBuffer and DownloadHandlerFile
// (Unity's web request module): where a UnityWebRequest puts the response body. The buffer keeps the
// bytes in memory (data, text); the file handler writes them to a path. The request's worker thread
// feeds the handler; the caller reads it once the request is done.
using System;
using System.IO;
using System.Text;

namespace UnityEngine.Networking
{
    public class DownloadHandler : IDisposable
    {
        private MemoryStream buffer;
        private byte[] bytes;
        private string charset;
        private volatile bool done;

        public bool isDone
        {
            get { return done; }
        }

        public byte[] data
        {
            get { return GetData(); }
        }

        public string text
        {
            get { return GetText(); }
        }

        public virtual void Dispose()
        {
        }

        protected virtual byte[] GetData()
        {
            return bytes;
        }

        protected virtual string GetText()
        {
            byte[] raw = GetData();
            if (raw == null)
            {
                return null;
            }
            Encoding encoding = Encoding.UTF8;
            if (!string.IsNullOrEmpty(charset))
            {
                try
                {
                    encoding = Encoding.GetEncoding(charset);
                }
                catch (ArgumentException)
                {
                    encoding = Encoding.UTF8;
                }
            }
            return encoding.GetString(raw);
        }

        // Called on the request's worker thread when the response headers are in.
        internal virtual void Begin(long contentLength, string contentType)
        {
            charset = CharsetOf(contentType);
            buffer = contentLength > 0 && contentLength < int.MaxValue ? new MemoryStream((int)contentLength) : new MemoryStream();
        }

        // Called on the worker thread for each piece of the body.
        internal virtual void Receive(byte[] chunk, int count)
        {
            buffer.Write(chunk, 0, count);
        }

        // Called on the worker thread when the whole body is in. Returns an error text if the handler
        // could not process what it received, else null.
        internal virtual string Finish()
        {
            bytes = buffer != null ? buffer.ToArray() : new byte[0];
            buffer = null;
            done = true;
            return null;
        }

        // Called on the worker thread when the request failed or was aborted before the body was in.
        internal virtual void Fail(bool aborted)
        {
            bytes = buffer != null ? buffer.ToArray() : new byte[0];
            buffer = null;
            done = true;
        }

        internal void MarkDone()
        {
            done = true;
        }

        private static string CharsetOf(string contentType)
        {
            if (string.IsNullOrEmpty(contentType))
            {
                return null;
            }
            foreach (string part in contentType.Split(';'))
            {
                string p = part.Trim();
                if (p.StartsWith("charset=", StringComparison.OrdinalIgnoreCase))
                {
                    return p.Substring(8).Trim().Trim('"');
                }
            }
            return null;
        }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
        public DownloadHandlerBuffer()
        {
        }

        public static string GetContent(UnityWebRequest www)
        {
            return www.downloadHandler != null ? www.downloadHandler.text : null;
        }
    }

    public sealed class DownloadHandlerFile : DownloadHandler
    {
        private readonly string path;
        private FileStream stream;

        public DownloadHandlerFile(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                throw new ArgumentNullException("path", "Path cannot be null or empty");
            }
            this.path = path;
        }

        // Delete the file if the request is aborted.
        public bool removeFileOnAbort { get; set; }

        protected override byte[] GetData()
        {
            throw new NotSupportedException("Raw data access is not supported");
        }

        protected override string GetText()
        {
            throw new NotSupportedException("String access is not supported");
        }

        internal override void Begin(long contentLength, string contentType)
        {
            string dir = Path.GetDirectoryName(Path.GetFullPath(path));
            if (!string.IsNullOrEmpty(dir))
            {
                Directory.CreateDirectory(dir);
            }
            stream = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.Read);
        }

        internal override void Receive(byte[] chunk, int count)
        {
            stream.Write(chunk, 0, count);
        }

        internal override string Finish()
        {
            Close();
            MarkDone();
            return null;
        }

        internal override void Fail(bool aborted)
        {
            Close();
            if (aborted && removeFileOnAbort && File.Exists(path))
            {
                File.Delete(path);
            }
            MarkDone();
        }

        public override void Dispose()
        {
            Close();
        }

        private void Close()
        {
            FileStream s = stream;
            stream = null;
            if (s != null)
            {
                s.Dispose();
            }
        }
    }
}
