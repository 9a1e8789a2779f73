// Stand-in for UnityEngine.Networking.UploadHandler and UploadHandlerRaw (Unity's web request module):
// the body a UnityWebRequest sends, held as bytes, with the content type it goes out with unless the
// request sets its own Content-Type header.
using System;

namespace UnityEngine.Networking
{
    public class UploadHandler : IDisposable
    {
        private byte[] bytes;
        private string type;

        internal UploadHandler(byte[] data)
        {
            bytes = data;
        }

        public byte[] data
        {
            get { return bytes; }
        }

        public string contentType
        {
            get { return type; }
            set { type = value; }
        }

        public float progress { get; internal set; }

        public void Dispose()
        {
        }
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data)
            : base(data)
        {
        }
    }
}
