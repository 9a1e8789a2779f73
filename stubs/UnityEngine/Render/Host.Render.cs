// Stand-in host part (not a Unity API): the frame-loop and reset hooks of the rendering, media,
// animation and physics stand-ins, the fake webcam devices and the device identity a test may set,
// and a log of the sounds that were started.
using System;
using System.Collections.Generic;

namespace UnityEngine.StandIn
{
    /// <summary>Something of the media stand-ins that moves on with the frame loop (audio, video, animation).</summary>
    internal interface IMediaTicking
    {
        /// <summary>Advances one frame; returns false once it no longer needs ticking.</summary>
        bool MediaTick();
    }

    public static partial class Host
    {
        private static readonly List<IMediaTicking> mediaTicking = new List<IMediaTicking>();
        private static readonly List<WebCamDevice> webCamDevices = new List<WebCamDevice>();
        private static readonly List<string> playedSounds = new List<string>();
        private static string deviceUniqueIdentifierOverride;
        private static string deviceModelOverride;
        private static readonly Dictionary<string, double> videoLengths = new Dictionary<string, double>();
        private static double anyVideoLength;

        /// <summary>Adds a fake camera device that WebCamTexture.devices lists (cleared by Reset).</summary>
        public static void AddWebCamDevice(string name, bool isFrontFacing = false, WebCamKind kind = WebCamKind.WideAngle)
        {
            EnsureRenderHooks();
            webCamDevices.Add(new WebCamDevice(name, isFrontFacing, kind));
        }

        /// <summary>Sets what SystemInfo.deviceUniqueIdentifier returns until Reset (null: the machine's own).</summary>
        public static void SetDeviceUniqueIdentifier(string id)
        {
            EnsureRenderHooks();
            deviceUniqueIdentifierOverride = id;
        }

        /// <summary>Sets what SystemInfo.deviceModel returns until Reset (null: the stand-in's own).</summary>
        public static void SetDeviceModel(string model)
        {
            EnsureRenderHooks();
            deviceModelOverride = model;
        }

        /// <summary>Sets the length in seconds that a VideoPlayer reports for that URL (null: for every URL without its own), until Reset.</summary>
        public static void SetVideoLength(string url, double seconds)
        {
            EnsureRenderHooks();
            if (url == null) anyVideoLength = seconds;
            else videoLengths[url] = seconds;
        }

        /// <summary>Sets the length in seconds of an AnimationClip or a VideoClip (the stand-in decodes neither).</summary>
        public static void SetClipLength(Object clip, double seconds)
        {
            AnimationClip animation = clip as AnimationClip;
            if (animation != null) animation.length = (float)seconds;
            UnityEngine.Video.VideoClip video = clip as UnityEngine.Video.VideoClip;
            if (video != null) video.length = seconds;
        }

        /// <summary>The state an Animator was last told to Play (null before any).</summary>
        public static string AnimatorState(Animator animator)
        {
            return animator == null ? null : animator.currentState;
        }

        /// <summary>The texture last given to Cursor.SetCursor (null: the system cursor).</summary>
        public static Texture2D CursorTexture
        {
            get { return Cursor.texture; }
        }

        /// <summary>A value set on a compute shader by name (int, float, bool, vector, texture, buffer...), or null.</summary>
        public static object ComputeShaderValue(ComputeShader shader, string name)
        {
            return shader == null ? null : shader.GetValue(name);
        }

        /// <summary>How many times Dispatch was called on a compute shader.</summary>
        public static int ComputeShaderDispatches(ComputeShader shader)
        {
            return shader == null ? 0 : shader.DispatchCount;
        }

        /// <summary>A collision as a collision handler gets it: `other` is the collider hit, `self` the handler's own (optional).</summary>
        public static Collision MakeCollision(Collider other, Collider self = null)
        {
            return MakeCollision(other, self, Vector3.zero, other != null ? other.transform.position : Vector3.zero);
        }

        public static Collision MakeCollision(Collider other, Collider self, Vector3 relativeVelocity, Vector3 point)
        {
            return new Collision(other, self, relativeVelocity, point);
        }

        /// <summary>A 2D collision as OnCollisionEnter2D gets it: `other` is the collider hit, `self` the handler's own (optional).</summary>
        public static Collision2D MakeCollision2D(Collider2D other, Collider2D self = null)
        {
            return MakeCollision2D(other, self, Vector2.zero, other != null ? (Vector2)other.transform.position : Vector2.zero);
        }

        public static Collision2D MakeCollision2D(Collider2D other, Collider2D self, Vector2 relativeVelocity, Vector2 point)
        {
            return new Collision2D(other, self, relativeVelocity, point);
        }

        /// <summary>Names of the clips started by AudioSource.Play, PlayOneShot and PlayClipAtPoint, in order (cleared by Reset).</summary>
        public static IReadOnlyList<string> PlayedSounds
        {
            get { return playedSounds; }
        }

        internal static double VideoLength(string url)
        {
            double seconds;
            if (url != null && videoLengths.TryGetValue(url, out seconds)) return seconds;
            return anyVideoLength;
        }

        internal static WebCamDevice[] WebCamDevices
        {
            get { return webCamDevices.ToArray(); }
        }

        internal static string DeviceUniqueIdentifierOverride
        {
            get { return deviceUniqueIdentifierOverride; }
        }

        internal static string DeviceModelOverride
        {
            get { return deviceModelOverride; }
        }

        internal static void RecordSound(AudioClip clip)
        {
            EnsureRenderHooks();
            playedSounds.Add(ReferenceEquals(clip, null) ? "" : clip.name);
        }

        internal static void StartMediaTicking(IMediaTicking item)
        {
            EnsureRenderHooks();
            if (!mediaTicking.Contains(item)) mediaTicking.Add(item);
        }

        /// <summary>Hooks the media tick and the reset of the render stand-ins on the host's events, once.</summary>
        internal static void EnsureRenderHooks()
        {
            Action tick = RenderTick;
            if (Ticks == null || Array.IndexOf(Ticks.GetInvocationList(), tick) < 0) Ticks += tick;
            Action reset = RenderReset;
            if (Resetting == null || Array.IndexOf(Resetting.GetInvocationList(), reset) < 0) Resetting += reset;
        }

        private static void RenderTick()
        {
            foreach (IMediaTicking item in mediaTicking.ToArray())
            {
                if (!item.MediaTick()) mediaTicking.Remove(item);
            }
        }

        private static void RenderReset()
        {
            mediaTicking.Clear();
            webCamDevices.Clear();
            playedSounds.Clear();
            deviceUniqueIdentifierOverride = null;
            deviceModelOverride = null;
            videoLengths.Clear();
            anyVideoLength = 0.0;
            RenderStatics.Reset();
        }
    }

    /// <summary>The static state of the render stand-ins that Host.Reset clears.</summary>
    internal static class RenderStatics
    {
        private static event Action Resetting;

        /// <summary>Registers a clear-up of static state to run on Host.Reset.</summary>
        internal static void OnReset(Action clear)
        {
            Host.EnsureRenderHooks();
            Resetting += clear;
        }

        internal static void Reset()
        {
            if (Resetting != null) Resetting();
        }
    }
}
