// Stand-in for UnityEngine.WebCamTexture, WebCamDevice, WebCamKind, SystemInfo, DeviceType, Cursor,
// CursorMode and CursorLockMode (the Unity engine): there is no camera hardware (the host may add
// fake devices; a playing webcam texture gives blank frames), the system facts are this machine's
// (the device id is stable per machine), and the cursor keeps what is set on it.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine.StandIn;

namespace UnityEngine
{
    /// <summary>
    /// WebCamTexture reads its device list from the host. On Play it takes its size from the
    /// request and registers for media ticks, which go on while it plays. SystemInfo computes its
    /// id once and caches it for the process.
    /// </summary>
    public enum WebCamKind
    {
        WideAngle = 1,
        Telephoto = 2,
        ColorAndDepth = 3,
        UltraWideAngle = 4
    }

    public struct WebCamDevice
    {
        private readonly string deviceName;
        private readonly bool frontFacing;
        private readonly WebCamKind deviceKind;

        internal WebCamDevice(string name, bool isFrontFacing, WebCamKind kind)
        {
            deviceName = name;
            frontFacing = isFrontFacing;
            deviceKind = kind;
        }

        public WebCamKind kind
        {
            get { return deviceKind; }
        }

        public string name
        {
            get { return deviceName; }
        }

        public bool isFrontFacing
        {
            get { return frontFacing; }
        }
    }

    public class WebCamTexture : Texture, IMediaTicking
    {
        private bool playing;
        private int playFrame = -1;

        public WebCamTexture() : this("", 0, 0, 0)
        {
        }

        public WebCamTexture(string deviceName) : this(deviceName, 0, 0, 0)
        {
        }

        public WebCamTexture(int requestedWidth, int requestedHeight) : this("", requestedWidth, requestedHeight, 0)
        {
        }

        public WebCamTexture(int requestedWidth, int requestedHeight, int requestedFPS) : this("", requestedWidth, requestedHeight, requestedFPS)
        {
        }

        public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight) : this(deviceName, requestedWidth, requestedHeight, 0)
        {
        }

        public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight, int requestedFPS) : base(16, 16)
        {
            this.deviceName = deviceName ?? "";
            this.requestedWidth = requestedWidth;
            this.requestedHeight = requestedHeight;
            this.requestedFPS = requestedFPS;
        }

        /// <summary>The devices the host added (none unless it did).</summary>
        public static WebCamDevice[] devices
        {
            get { return Host.WebCamDevices; }
        }

        public string deviceName { get; set; }
        public int requestedWidth { get; set; }
        public int requestedHeight { get; set; }
        public float requestedFPS { get; set; }
        /// <summary>
        /// These are fixed at 0 and false in this stub, while Unity reports the device's rotation
        /// and mirroring.
        /// </summary>
        public int videoRotationAngle { get { return 0; } }
        public bool videoVerticallyMirrored { get { return false; } }

        public bool isPlaying
        {
            get { return playing; }
        }

        /// <summary>True on every frame after the one Play was called in, while playing.</summary>
        public bool didUpdateThisFrame
        {
            get { return playing && Time.frameCount > playFrame; }
        }

        private bool DeviceExists()
        {
            foreach (WebCamDevice d in devices)
            {
                if (deviceName == "" || d.name == deviceName) return true;
            }
            return false;
        }

        /// <summary>Starts when a device of that name (or any, for no name) was added by the host.</summary>
        public void Play()
        {
            if (playing) return;
            if (!DeviceExists())
            {
                Debug.LogError("Cannot start webcam: no device" + (deviceName == "" ? "" : " named " + deviceName));
                return;
            }
            playing = true;
            playFrame = Time.frameCount;
            // The requested size is taken exactly, or 640x480 when none is given, unlike Unity,
            // which picks the closest resolution the device supports.
            width = requestedWidth > 0 ? requestedWidth : 640;
            height = requestedHeight > 0 ? requestedHeight : 480;
            pixelData = null;
            Host.StartMediaTicking(this);
        }

        public void Pause()
        {
            playing = false;
        }

        public void Stop()
        {
            playing = false;
        }

        bool IMediaTicking.MediaTick()
        {
            return playing;
        }

        internal override bool HoldsPixels
        {
            get { return playing; }
        }

        public Color GetPixel(int x, int y)
        {
            Color[] p = Pixels(true);
            return p[WrapIndex(y, height) * width + WrapIndex(x, width)];
        }

        public Color[] GetPixels()
        {
            return (Color[])Pixels(true).Clone();
        }

        public Color32[] GetPixels32()
        {
            Color[] p = Pixels(true);
            Color32[] result = new Color32[p.Length];
            for (int i = 0; i < p.Length; i++) result[i] = p[i];
            return result;
        }

        public Color32[] GetPixels32(Color32[] colors)
        {
            Color32[] p = GetPixels32();
            if (colors == null || colors.Length < p.Length) return p;
            Array.Copy(p, colors, p.Length);
            return colors;
        }
    }

    public enum DeviceType
    {
        Unknown = 0,
        Handheld = 1,
        Console = 2,
        Desktop = 3
    }

    public static class SystemInfo
    {
        private static string machineId;

        /// <summary>A hex id made from this machine's id (or its name), the same on every run; the host may set another.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                if (Host.DeviceUniqueIdentifierOverride != null) return Host.DeviceUniqueIdentifierOverride;
                if (machineId == null)
                {
                    string seed = Environment.MachineName;
                    try
                    {
                        if (File.Exists("/etc/machine-id")) seed = File.ReadAllText("/etc/machine-id").Trim() + seed;
                    }
                    catch (IOException)
                    {
                    }
                    catch (UnauthorizedAccessException)
                    {
                    }
                    byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(seed));
                    machineId = Convert.ToHexString(hash).ToLowerInvariant();
                }
                return machineId;
            }
        }

        public static string deviceModel
        {
            get { return Host.DeviceModelOverride ?? "StandIn PC"; }
        }

        public static string deviceName
        {
            get { return Environment.MachineName; }
        }

        public static DeviceType deviceType
        {
            // Always Desktop here, while Unity reports Handheld or Console on those platforms.
            get { return DeviceType.Desktop; }
        }

        public static string operatingSystem
        {
            get { return System.Runtime.InteropServices.RuntimeInformation.OSDescription; }
        }

        public static int systemMemorySize
        {
            // The value comes from the GC's available-memory figure, which a memory limit on the
            // process can lower below the machine's RAM that Unity reports.
            get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); }
        }

        public static int processorCount
        {
            get { return Environment.ProcessorCount; }
        }

        public static string processorType
        {
            // This gives the process architecture name, not the processor model string Unity
            // reports.
            get { return System.Runtime.InteropServices.RuntimeInformation.ProcessArchitecture.ToString(); }
        }

        /// <summary>
        /// This value and the next two are fixed in this stub, while Unity reports the graphics
        /// device's memory, name and compute-shader support.
        /// </summary>
        public static int graphicsMemorySize
        {
            get { return 1024; }
        }

        public static string graphicsDeviceName
        {
            get { return "StandIn Null Device"; }
        }

        public static bool supportsComputeShaders
        {
            get { return true; }
        }
    }

    public enum CursorMode
    {
        Auto = 0,
        ForceSoftware = 1
    }

    public enum CursorLockMode
    {
        None = 0,
        Locked = 1,
        Confined = 2
    }

    /// <summary>Keeps the cursor's settings; nothing is shown.</summary>
    public static class Cursor
    {
        static Cursor()
        {
            RenderStatics.OnReset(() =>
            {
                visible = true;
                lockState = CursorLockMode.None;
                texture = null;
                hotspot = Vector2.zero;
                mode = CursorMode.Auto;
            });
        }

        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }

        /// <summary>The texture last set by SetCursor (null: the system cursor).</summary>
        internal static Texture2D texture { get; private set; }
        internal static Vector2 hotspot { get; private set; }
        internal static CursorMode mode { get; private set; }

        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
        {
            Cursor.texture = texture;
            Cursor.hotspot = hotspot;
            mode = cursorMode;
        }
    }
}
