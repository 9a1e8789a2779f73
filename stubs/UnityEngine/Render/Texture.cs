// Stand-in for UnityEngine.Texture, Texture2D, RenderTexture, TextureFormat, RenderTextureFormat,
// FilterMode and TextureWrapMode (the Unity engine): textures keep their size and settings and a
// real pixel array (Texture2D always; a RenderTexture once something is copied into it), so colour
// checks on SetPixel/GetPixel, Graphics.Blit and ReadPixels work. Images are not decoded.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public enum FilterMode
    {
        Point = 0,
        Bilinear = 1,
        Trilinear = 2
    }

    public enum TextureWrapMode
    {
        Repeat = 0,
        Clamp = 1,
        Mirror = 2,
        MirrorOnce = 3
    }

    public enum TextureFormat
    {
        Alpha8 = 1,
        ARGB4444 = 2,
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5,
        RGB565 = 7,
        R16 = 9,
        DXT1 = 10,
        DXT5 = 12,
        RGBA4444 = 13,
        BGRA32 = 14,
        RHalf = 15,
        RGHalf = 16,
        RGBAHalf = 17,
        RFloat = 18,
        RGFloat = 19,
        RGBAFloat = 20,
        R8 = 63
    }

    public enum RenderTextureFormat
    {
        ARGB32 = 0,
        Depth = 1,
        ARGBHalf = 2,
        Shadowmap = 3,
        RGB565 = 4,
        ARGB4444 = 5,
        ARGB1555 = 6,
        Default = 7,
        ARGB2101010 = 8,
        DefaultHDR = 9,
        ARGB64 = 10,
        ARGBFloat = 11,
        RGFloat = 12,
        RGHalf = 13,
        RFloat = 14,
        RHalf = 15,
        R8 = 16,
        ARGBInt = 17,
        RGInt = 18,
        RInt = 19,
        BGRA32 = 20
    }

    public class Texture : Object
    {
        private int widthValue;
        private int heightValue;

        /// <summary>The pixels, bottom row first (null while the texture holds none).</summary>
        internal Color[] pixelData;

        public Texture()
        {
        }

        internal Texture(int width, int height)
        {
            widthValue = Math.Max(0, width);
            heightValue = Math.Max(0, height);
        }

        public virtual int width
        {
            get { return widthValue; }
            set { widthValue = Math.Max(0, value); }
        }

        public virtual int height
        {
            get { return heightValue; }
            set { heightValue = Math.Max(0, value); }
        }

        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; } = TextureWrapMode.Repeat;
        public int anisoLevel { get; set; } = 1;
        public float mipMapBias { get; set; }

        public Vector2 texelSize
        {
            get { return new Vector2(width == 0 ? 0f : 1f / width, height == 0 ? 0f : 1f / height); }
        }

        public IntPtr GetNativeTexturePtr()
        {
            // This stub always gives IntPtr.Zero, because no graphics device texture exists; Unity
            // gives the native GPU texture handle.
            return IntPtr.Zero;
        }

        /// <summary>The colour of pixels never written.</summary>
        internal Color blankColor;

        /// <summary>Whether the texture holds pixels to copy (a Texture2D always does, blank or not).</summary>
        internal virtual bool HoldsPixels
        {
            get { return pixelData != null && pixelData.Length == width * height; }
        }

        /// <summary>The pixel array; when asked to, it is made (filled with the blank colour) if missing or of another size.</summary>
        internal Color[] Pixels(bool create)
        {
            int count = width * height;
            if (pixelData != null && pixelData.Length == count) return pixelData;
            if (!create) return null;
            pixelData = new Color[count];
            if (!blankColor.Equals(default(Color)))
            {
                for (int i = 0; i < count; i++) pixelData[i] = blankColor;
            }
            return pixelData;
        }

        internal int WrapIndex(int v, int size)
        {
            if (size <= 0) return 0;
            if (wrapMode == TextureWrapMode.Clamp) return v < 0 ? 0 : (v >= size ? size - 1 : v);
            int m = v % size;
            return m < 0 ? m + size : m;
        }

        /// <summary>Copies pixels from one texture to another with nearest sampling; false when the source holds none.</summary>
        internal static bool CopyPixels(Texture source, Texture dest)
        {
            if (ReferenceEquals(source, null) || ReferenceEquals(dest, null)) return false;
            if (!source.HoldsPixels || source.width == 0 || source.height == 0) return false;
            if (dest.width == 0 || dest.height == 0) return false;
            Color[] from = source.Pixels(true);
            Color[] to = dest.Pixels(true);
            int sw = source.width, sh = source.height, dw = dest.width, dh = dest.height;
            for (int y = 0; y < dh; y++)
            {
                int sy = Math.Min(sh - 1, (int)((y + 0.5f) * sh / dh));
                for (int x = 0; x < dw; x++)
                {
                    int sx = Math.Min(sw - 1, (int)((x + 0.5f) * sw / dw));
                    to[y * dw + x] = from[sy * sw + sx];
                }
            }
            return true;
        }
    }

    public class Texture2D : Texture
    {
        private byte[] imageBytes;

        /// <summary>A blank 64x64 texture (what the host makes for unset fields).</summary>
        public Texture2D() : this(64, 64)
        {
        }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : base(width, height)
        {
            format = textureFormat;
            mipmapCount = mipChain ? 1 + (int)Math.Floor(Math.Log(Math.Max(1, Math.Max(width, height)), 2)) : 1;
            blankColor = new Color(1f, 1f, 1f, 1f);
        }

        internal override bool HoldsPixels
        {
            get { return true; }
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear) : this(width, height, textureFormat, mipChain)
        {
        }

        public TextureFormat format { get; private set; }
        public int mipmapCount { get; private set; }
        /// <summary>
        /// This stub always gives true, so every texture accepts CPU reads and writes. In Unity it
        /// is false for textures imported without Read/Write enabled, or made non-readable through
        /// Apply.
        /// </summary>
        public bool isReadable { get { return true; } }
        public bool alphaIsTransparency { get; set; }

        public static Texture2D whiteTexture
        {
            get
            {
                Texture2D t = new Texture2D(4, 4);
                t.name = "UnityWhite";
                return t;
            }
        }

        public static Texture2D blackTexture
        {
            get
            {
                Texture2D t = new Texture2D(4, 4);
                t.blankColor = new Color(0f, 0f, 0f, 0f);
                t.name = "UnityBlack";
                return t;
            }
        }

        private void Changed()
        {
            imageBytes = null;
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= width || y >= height) return;
            Pixels(true)[y * width + x] = color;
            Changed();
        }

        public Color GetPixel(int x, int y)
        {
            if (width == 0 || height == 0) return default(Color);
            Color[] p = Pixels(false);
            if (p == null) return blankColor;
            return p[WrapIndex(y, height) * width + WrapIndex(x, width)];
        }

        public Color GetPixelBilinear(float u, float v)
        {
            // This stub samples the single nearest pixel, taking u*width and v*height floored,
            // with no blending. Unity interpolates between the four neighbouring pixels. For
            // example, u 0.5 on a 4-wide texture reads only column 2 here.
            return GetPixel((int)Math.Floor(u * width), (int)Math.Floor(v * height));
        }

        public Color[] GetPixels()
        {
            return (Color[])Pixels(true).Clone();
        }

        public Color[] GetPixels(int miplevel)
        {
            // The mip level is ignored and the full-size pixels come back, as in the GetPixels32
            // overload below; Unity returns the pixels of the requested mip level.
            return GetPixels();
        }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            Color[] result = new Color[Math.Max(0, blockWidth) * Math.Max(0, blockHeight)];
            for (int j = 0; j < blockHeight; j++)
            {
                for (int i = 0; i < blockWidth; i++) result[j * blockWidth + i] = GetPixel(x + i, y + j);
            }
            return result;
        }

        public void SetPixels(Color[] colors)
        {
            SetPixels(0, 0, width, height, colors);
        }

        public void SetPixels(Color[] colors, int miplevel)
        {
            // The mip level is ignored and level 0 is written, as in the SetPixels32 overload
            // below; Unity writes the requested mip level.
            SetPixels(colors);
        }

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            if (colors == null) throw new ArgumentNullException("colors");
            if (colors.Length < blockWidth * blockHeight) throw new ArgumentException("Array size must be at least width*height");
            Color[] p = Pixels(true);
            for (int j = 0; j < blockHeight; j++)
            {
                for (int i = 0; i < blockWidth; i++)
                {
                    int px = x + i, py = y + j;
                    if (px < 0 || py < 0 || px >= width || py >= height) continue;
                    p[py * width + px] = colors[j * blockWidth + i];
                }
            }
            Changed();
        }

        public Color32[] GetPixels32()
        {
            Color[] p = Pixels(true);
            Color32[] result = new Color32[p.Length];
            for (int i = 0; i < p.Length; i++) result[i] = p[i];
            return result;
        }

        public Color32[] GetPixels32(int miplevel)
        {
            return GetPixels32();
        }

        public void SetPixels32(Color32[] colors)
        {
            if (colors == null) throw new ArgumentNullException("colors");
            Color[] p = Pixels(true);
            for (int i = 0; i < p.Length && i < colors.Length; i++) p[i] = colors[i];
            Changed();
        }

        public void SetPixels32(Color32[] colors, int miplevel)
        {
            SetPixels32(colors);
        }

        /// <summary>
        /// Every Apply overload does nothing in this stub: pixels are live as soon as they are set,
        /// and makeNoLongerReadable keeps them. Unity uploads the pixels to the GPU and, when
        /// asked, frees the CPU copy.
        /// </summary>
        public void Apply()
        {
        }

        public void Apply(bool updateMipmaps)
        {
        }

        public void Apply(bool updateMipmaps, bool makeNoLongerReadable)
        {
        }

        public bool Resize(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixelData = null;
            Changed();
            return true;
        }

        public bool Resize(int width, int height, TextureFormat format, bool hasMipMap)
        {
            this.format = format;
            return Resize(width, height);
        }

        public bool Reinitialize(int width, int height)
        {
            return Resize(width, height);
        }

        /// <summary>Keeps the image's bytes without decoding them; the size stays as it was.</summary>
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length == 0) return false;
            imageBytes = (byte[])data.Clone();
            return true;
        }

        public bool LoadImage(byte[] data, bool markNonReadable)
        {
            return LoadImage(data);
        }

        public void LoadRawTextureData(byte[] data)
        {
            if (data == null) throw new ArgumentNullException("data");
            Color[] p = Pixels(true);
            // The bytes are read as four per pixel, in r, g, b, a order, whatever the texture's
            // format is; Unity interprets them by the texture's format and mip chain.
            for (int i = 0; i < p.Length && i * 4 + 3 < data.Length; i++)
            {
                p[i] = new Color32(data[i * 4], data[i * 4 + 1], data[i * 4 + 2], data[i * 4 + 3]);
            }
            Changed();
        }

        /// <summary>
        /// This stub always gives four bytes per pixel for level 0 only; Unity returns the
        /// texture's own format layout, mips included.
        /// </summary>
        public byte[] GetRawTextureData()
        {
            Color32[] p = GetPixels32();
            byte[] data = new byte[p.Length * 4];
            for (int i = 0; i < p.Length; i++)
            {
                data[i * 4] = p[i].r;
                data[i * 4 + 1] = p[i].g;
                data[i * 4 + 2] = p[i].b;
                data[i * 4 + 3] = p[i].a;
            }
            return data;
        }

        /// <summary>The loaded image's bytes if nothing changed since; else the pixels as a PNG file.</summary>
        public byte[] EncodeToPNG()
        {
            if (imageBytes != null) return (byte[])imageBytes.Clone();
            return Png.Encode(width, height, GetPixels32());
        }

        public byte[] EncodeToJPG()
        {
            // Both JPG overloads give PNG bytes in this stub, and the quality is ignored; Unity
            // encodes a JPG.
            return EncodeToPNG();
        }

        public byte[] EncodeToJPG(int quality)
        {
            return EncodeToPNG();
        }

        /// <summary>Copies a block of RenderTexture.active's pixels (if it holds any) to (destX, destY).</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            RenderTexture active = RenderTexture.active;
            // With no active render texture this stub leaves the texture unchanged, whereas Unity
            // reads from the screen.
            if (ReferenceEquals(active, null) || !active.HoldsPixels) return;
            Color[] from = active.Pixels(false);
            Color[] to = Pixels(true);
            int sx0 = (int)source.x, sy0 = (int)source.y, w = (int)source.width, h = (int)source.height;
            for (int j = 0; j < h; j++)
            {
                for (int i = 0; i < w; i++)
                {
                    int sx = sx0 + i, sy = sy0 + j, dx = destX + i, dy = destY + j;
                    if (sx < 0 || sy < 0 || sx >= active.width || sy >= active.height) continue;
                    if (dx < 0 || dy < 0 || dx >= width || dy >= height) continue;
                    to[dy * width + dx] = from[sy * active.width + sx];
                }
            }
            Changed();
        }

        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
            ReadPixels(source, destX, destY);
        }

        protected internal override Object CloneObject()
        {
            Texture2D copy = (Texture2D)base.CloneObject();
            if (pixelData != null) copy.pixelData = (Color[])pixelData.Clone();
            return copy;
        }
    }

    public class RenderTexture : Texture
    {
        private static RenderTexture activeTexture;
        private static readonly List<RenderTexture> temporaries = new List<RenderTexture>();
        private bool created;

        static RenderTexture()
        {
            RenderStatics.OnReset(() =>
            {
                activeTexture = null;
                temporaries.Clear();
            });
        }

        /// <summary>A blank 256x256 render texture (what the host makes for unset fields).</summary>
        public RenderTexture() : this(256, 256, 24)
        {
        }

        public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default)
        {
        }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : base(width, height)
        {
            this.depth = depth;
            this.format = format;
        }

        public RenderTexture(RenderTexture other) : this(other.width, other.height, other.depth, other.format)
        {
        }

        /// <summary>The texture that ReadPixels reads from (null: the screen).</summary>
        public static RenderTexture active
        {
            get { return activeTexture; }
            set { activeTexture = value; }
        }

        public int depth { get; set; }
        public RenderTextureFormat format { get; set; }
        public bool enableRandomWrite { get; set; }
        public int antiAliasing { get; set; } = 1;
        public bool useMipMap { get; set; }
        public bool autoGenerateMips { get; set; } = true;
        public int volumeDepth { get; set; } = 1;

        public bool Create()
        {
            created = true;
            return true;
        }

        public void Release()
        {
            created = false;
            pixelData = null;
        }

        public bool IsCreated()
        {
            return created;
        }

        public void DiscardContents()
        {
            pixelData = null;
        }

        public static RenderTexture GetTemporary(int width, int height)
        {
            return GetTemporary(width, height, 0, RenderTextureFormat.Default);
        }

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer)
        {
            return GetTemporary(width, height, depthBuffer, RenderTextureFormat.Default);
        }

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format)
        {
            // Every call makes a new render texture in this stub. Unity reuses a pooled one with
            // matching settings that was released earlier, and its ReleaseTemporary returns the
            // texture to that pool instead of releasing it.
            RenderTexture rt = new RenderTexture(width, height, depthBuffer, format);
            rt.name = "TempBuffer " + width + "x" + height;
            rt.Create();
            temporaries.Add(rt);
            return rt;
        }

        public static void ReleaseTemporary(RenderTexture temp)
        {
            if (ReferenceEquals(temp, null)) return;
            temporaries.Remove(temp);
            temp.Release();
        }

        protected internal override Object CloneObject()
        {
            RenderTexture copy = (RenderTexture)base.CloneObject();
            if (pixelData != null) copy.pixelData = (Color[])pixelData.Clone();
            return copy;
        }
    }

    /// <summary>A plain PNG writer (8-bit RGBA, no filtering) for EncodeToPNG.</summary>
    internal static class Png
    {
        private static uint[] crcTable;

        internal static byte[] Encode(int width, int height, Color32[] pixels)
        {
            byte[] raw = new byte[(width * 4 + 1) * height];
            int k = 0;
            for (int y = height - 1; y >= 0; y--)
            {
                raw[k++] = 0;
                for (int x = 0; x < width; x++)
                {
                    Color32 c = pixels[y * width + x];
                    raw[k++] = c.r;
                    raw[k++] = c.g;
                    raw[k++] = c.b;
                    raw[k++] = c.a;
                }
            }
            byte[] compressed;
            using (MemoryStream ms = new MemoryStream())
            {
                using (ZLibStream z = new ZLibStream(ms, CompressionLevel.Fastest, true)) z.Write(raw, 0, raw.Length);
                compressed = ms.ToArray();
            }
            using (MemoryStream png = new MemoryStream())
            {
                png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
                byte[] header = new byte[13];
                WriteInt(header, 0, width);
                WriteInt(header, 4, height);
                header[8] = 8;
                header[9] = 6;
                Chunk(png, "IHDR", header);
                Chunk(png, "IDAT", compressed);
                Chunk(png, "IEND", new byte[0]);
                return png.ToArray();
            }
        }

        private static void WriteInt(byte[] b, int at, int v)
        {
            b[at] = (byte)(v >> 24);
            b[at + 1] = (byte)(v >> 16);
            b[at + 2] = (byte)(v >> 8);
            b[at + 3] = (byte)v;
        }

        private static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] len = new byte[4];
            WriteInt(len, 0, data.Length);
            s.Write(len, 0, 4);
            byte[] body = new byte[4 + data.Length];
            for (int i = 0; i < 4; i++) body[i] = (byte)type[i];
            Array.Copy(data, 0, body, 4, data.Length);
            s.Write(body, 0, body.Length);
            byte[] crc = new byte[4];
            WriteInt(crc, 0, (int)Crc(body));
            s.Write(crc, 0, 4);
        }

        private static uint Crc(byte[] data)
        {
            if (crcTable == null)
            {
                uint[] table = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int j = 0; j < 8; j++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    table[n] = c;
                }
                crcTable = table;
            }
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in data) crc = crcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
            return crc ^ 0xFFFFFFFFu;
        }
    }
}
