// Stand-in for UnityEngine.WWWForm (Unity's web request module): form fields for a POST. With text
// fields only, `data` is the URL-encoded form (application/x-www-form-urlencoded); once binary data is
// added it is a multipart/form-data body, and `headers` carries the matching Content-Type.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace UnityEngine
{
    public class WWWForm
    {
        private readonly List<string> names = new List<string>();
        private readonly List<byte[]> values = new List<byte[]>();
        private readonly List<string> fileNames = new List<string>();
        private readonly List<string> types = new List<string>();
        private readonly string boundary;
        private bool multipart;

        public WWWForm()
        {
            boundary = Guid.NewGuid().ToString("N") + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        public void AddField(string fieldName, string value)
        {
            AddField(fieldName, value, Encoding.UTF8);
        }

        public void AddField(string fieldName, string value, Encoding e)
        {
            names.Add(fieldName);
            // A null value gives an empty field in this stub, unlike Unity, which passes it to
            // Encoding.GetBytes and throws.
            values.Add(e.GetBytes(value ?? string.Empty));
            fileNames.Add(null);
            types.Add("text/plain; charset=\"" + e.WebName + "\"");
        }

        public void AddField(string fieldName, int i)
        {
            AddField(fieldName, i.ToString());
        }

        public void AddBinaryData(string fieldName, byte[] contents)
        {
            AddBinaryData(fieldName, contents, null, null);
        }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName)
        {
            AddBinaryData(fieldName, contents, fileName, null);
        }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
        {
            multipart = true;
            names.Add(fieldName);
            values.Add(contents ?? new byte[0]);
            fileNames.Add(fileName ?? fieldName + ".dat");
            types.Add(mimeType ?? "application/octet-stream");
        }

        public Dictionary<string, string> headers
        {
            get
            {
                Dictionary<string, string> result = new Dictionary<string, string>();
                result["Content-Type"] = multipart
                    ? "multipart/form-data; boundary=\"" + boundary + "\""
                    : "application/x-www-form-urlencoded";
                return result;
            }
        }

        public byte[] data
        {
            get { return multipart ? Multipart() : UrlEncoded(); }
        }

        private byte[] UrlEncoded()
        {
            StringBuilder text = new StringBuilder();
            for (int i = 0; i < names.Count; i++)
            {
                if (i > 0)
                {
                    text.Append('&');
                }
                text.Append(WebUtility.UrlEncode(names[i]));
                text.Append('=');
                text.Append(WebUtility.UrlEncode(Encoding.UTF8.GetString(values[i])));
            }
            return Encoding.UTF8.GetBytes(text.ToString());
        }

        private byte[] Multipart()
        {
            using (MemoryStream body = new MemoryStream())
            {
                for (int i = 0; i < names.Count; i++)
                {
                    StringBuilder head = new StringBuilder();
                    head.Append("--").Append(boundary).Append("\r\n");
                    head.Append("Content-Type: ").Append(types[i]).Append("\r\n");
                    head.Append("Content-Disposition: form-data; name=\"").Append(names[i]).Append('"');
                    if (fileNames[i] != null)
                    {
                        head.Append("; filename=\"").Append(fileNames[i]).Append('"');
                    }
                    head.Append("\r\n\r\n");
                    Write(body, head.ToString());
                    body.Write(values[i], 0, values[i].Length);
                    Write(body, "\r\n");
                }
                Write(body, "--" + boundary + "--\r\n");
                return body.ToArray();
            }
        }

        private static void Write(MemoryStream stream, string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            stream.Write(bytes, 0, bytes.Length);
        }
    }
}
