// Stand-in for UnityEngine.Networking.DownloadHandlerTexture (Unity's web request texture module):
// keeps the downloaded image and gives it as a Texture2D of the image's size (read from the PNG or
// JPEG header; the pixels are not decoded, the texture keeps the file's bytes as LoadImage does).
// Data that is neither PNG nor JPEG ends the request with DataProcessingError, and `texture` is then
// a blank 8x8 texture.
namespace UnityEngine.Networking
{
    public sealed class DownloadHandlerTexture : DownloadHandler
    {
        private readonly bool readable;
        private int imageWidth;
        private int imageHeight;
        private Texture2D made;

        public DownloadHandlerTexture()
            : this(true)
        {
        }

        public DownloadHandlerTexture(bool readable)
        {
            this.readable = readable;
        }

        // Null until the request is done; made on first use, on the caller's (main) thread.
        public Texture2D texture
        {
            get
            {
                if (!isDone)
                {
                    return null;
                }
                if (made == null)
                {
                    if (imageWidth > 0 && imageHeight > 0)
                    {
                        made = new Texture2D(imageWidth, imageHeight);
                        made.LoadImage(data);
                    }
                    else
                    {
                        made = new Texture2D(8, 8);
                    }
                }
                return made;
            }
        }

        public static Texture2D GetContent(UnityWebRequest www)
        {
            DownloadHandlerTexture handler = www.downloadHandler as DownloadHandlerTexture;
            if (handler == null)
            {
                throw new System.InvalidOperationException("The UnityWebRequest's download handler is not a DownloadHandlerTexture");
            }
            return handler.texture;
        }

        internal override string Finish()
        {
            base.Finish();
            byte[] bytes = data;
            if (!ImageSize(bytes, out imageWidth, out imageHeight))
            {
                return "Failed to decode texture: the data is neither PNG nor JPEG";
            }
            return null;
        }

        // Reads the size from a PNG's IHDR chunk or a JPEG's start-of-frame marker.
        internal static bool ImageSize(byte[] bytes, out int width, out int height)
        {
            width = 0;
            height = 0;
            if (bytes == null)
            {
                return false;
            }
            if (bytes.Length >= 24 && bytes[0] == 0x89 && bytes[1] == 0x50 && bytes[2] == 0x4E && bytes[3] == 0x47)
            {
                width = (bytes[16] << 24) | (bytes[17] << 16) | (bytes[18] << 8) | bytes[19];
                height = (bytes[20] << 24) | (bytes[21] << 16) | (bytes[22] << 8) | bytes[23];
                return width > 0 && height > 0;
            }
            if (bytes.Length >= 4 && bytes[0] == 0xFF && bytes[1] == 0xD8)
            {
                int i = 2;
                while (i + 9 < bytes.Length)
                {
                    if (bytes[i] != 0xFF)
                    {
                        i++;
                        continue;
                    }
                    byte marker = bytes[i + 1];
                    if (marker == 0xFF)
                    {
                        i++;
                        continue;
                    }
                    if (marker == 0xD8 || marker == 0x01 || (marker >= 0xD0 && marker <= 0xD7))
                    {
                        i += 2;
                        continue;
                    }
                    int length = (bytes[i + 2] << 8) | bytes[i + 3];
                    bool startOfFrame = marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC;
                    if (startOfFrame)
                    {
                        height = (bytes[i + 5] << 8) | bytes[i + 6];
                        width = (bytes[i + 7] << 8) | bytes[i + 8];
                        return width > 0 && height > 0;
                    }
                    i += 2 + length;
                }
            }
            return false;
        }
    }
}
