// Stand-in for UnityEngine.Video.VideoPlayer, VideoClip, VideoSource, VideoRenderMode and
// VideoAudioOutputMode (Unity's video module): nothing is decoded. Prepare completes on the next
// frame (or reports an error for a local file that is not there); Play advances `time` on the frame
// loop in real time times playbackSpeed, and at `length` (the clip's, or what the host set for a
// URL; unknown length never ends) raises loopPointReached, then loops or stops. Events are raised
// on the frame loop, as the engine raises them on its main thread.
using System;
using System.IO;
using UnityEngine.StandIn;

namespace UnityEngine.Video
{
    public enum VideoSource
    {
        VideoClip = 0,
        Url = 1
    }

    public enum VideoRenderMode
    {
        CameraFarPlane = 0,
        CameraNearPlane = 1,
        RenderTexture = 2,
        MaterialOverride = 3,
        APIOnly = 4
    }

    public enum VideoAudioOutputMode
    {
        None = 0,
        AudioSource = 1,
        Direct = 2,
        APIOnly = 3
    }

    public class VideoClip : Object
    {
        public VideoClip()
        {
        }

        /// <summary>The clip's length in seconds (nothing is decoded; the host may set it).</summary>
        public double length { get; internal set; }

        /// <summary>
        /// These values are fixed defaults in this stub, because nothing is decoded; Unity reads a
        /// clip's frame rate and size from the video file.
        /// </summary>
        public double frameRate { get; internal set; } = 30.0;
        public uint width { get; internal set; } = 1920;
        public uint height { get; internal set; } = 1080;
        public string originalPath { get; internal set; } = "";

        public ulong frameCount
        {
            get { return (ulong)Math.Max(0.0, Math.Round(length * frameRate)); }
        }
    }

    public class VideoPlayer : Behaviour, IMediaTicking
    {
        public delegate void EventHandler(VideoPlayer source);
        public delegate void ErrorEventHandler(VideoPlayer source, string message);
        public delegate void FrameReadyEventHandler(VideoPlayer source, long frameIdx);
        public delegate void TimeEventHandler(VideoPlayer source, double seconds);

        public event EventHandler prepareCompleted;
        public event EventHandler loopPointReached;
        public event EventHandler started;
        /// <summary>
        /// Like clockResyncOccurred, this event is never raised in this stub; Unity raises them on
        /// dropped frames and on clock resyncs.
        /// </summary>
        public event EventHandler frameDropped;
        public event EventHandler seekCompleted;
        public event ErrorEventHandler errorReceived;
        public event FrameReadyEventHandler frameReady;
        public event TimeEventHandler clockResyncOccurred;

        private bool preparing;
        private bool prepared;
        private bool playing;
        private bool paused;
        private bool playWhenPrepared;
        private bool startPending;
        private bool seekPending;
        private double timeValue;
        private float[] trackVolumes = { 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f };
        private bool[] trackMutes = new bool[8];
        private string urlValue = "";
        private VideoClip clipValue;

        public VideoSource source { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool waitForFirstFrame { get; set; } = true;
        public bool skipOnDrop { get; set; } = true;
        public bool isLooping { get; set; }
        public float playbackSpeed { get; set; } = 1f;
        public bool sendFrameReadyEvents { get; set; }
        public RenderTexture targetTexture { get; set; }
        public VideoRenderMode renderMode { get; set; } = VideoRenderMode.MaterialOverride;
        public Camera targetCamera { get; set; }
        public Renderer targetMaterialRenderer { get; set; }
        public string targetMaterialProperty { get; set; } = "_MainTex";
        public VideoAudioOutputMode audioOutputMode { get; set; } = VideoAudioOutputMode.AudioSource;
        public ushort controlledAudioTrackCount { get; set; } = 1;
        public float targetCameraAlpha { get; set; } = 1f;

        public string url
        {
            get { return urlValue; }
            set
            {
                urlValue = value ?? "";
                Unload();
            }
        }

        public VideoClip clip
        {
            get { return clipValue; }
            set
            {
                clipValue = value;
                Unload();
            }
        }

        public bool isPrepared
        {
            get { return prepared; }
        }

        public bool isPlaying
        {
            get { return playing; }
        }

        public bool isPaused
        {
            get { return paused; }
        }

        /// <summary>
        /// These capability checks all give true in this stub; Unity reports whether the current
        /// source and platform allow each action.
        /// </summary>
        public bool canSetTime
        {
            get { return true; }
        }

        public bool canSetSkipOnDrop
        {
            get { return true; }
        }

        public bool canSetPlaybackSpeed
        {
            get { return true; }
        }

        public bool canStep
        {
            get { return true; }
        }

        public Texture texture
        {
            get { return prepared ? targetTexture : null; }
        }

        /// <summary>The length in seconds: the clip's, or what the host set for the URL (0 while unknown).</summary>
        public double length
        {
            get
            {
                if (source == VideoSource.VideoClip) return clipValue != null ? clipValue.length : 0.0;
                return Host.VideoLength(urlValue);
            }
        }

        public float frameRate
        {
            // Without a clip this stub uses a fixed 30 frames per second; Unity uses the rate of
            // the opened media.
            get { return source == VideoSource.VideoClip && clipValue != null ? (float)clipValue.frameRate : 30f; }
        }

        public ulong frameCount
        {
            get { return (ulong)Math.Max(0.0, Math.Round(length * frameRate)); }
        }

        public long frame
        {
            get { return (long)Math.Floor(timeValue * frameRate); }
            set { time = value / (double)frameRate; }
        }

        /// <summary>The playback position in seconds; setting it seeks (seekCompleted on the next frame).</summary>
        public double time
        {
            get { return timeValue; }
            set
            {
                double len = length;
                timeValue = Math.Max(0.0, len > 0.0 ? Math.Min(value, len) : value);
                seekPending = true;
                Host.StartMediaTicking(this);
            }
        }

        public double clockTime
        {
            get { return timeValue; }
        }

        private void Unload()
        {
            preparing = false;
            prepared = false;
            playing = false;
            paused = false;
            playWhenPrepared = false;
            startPending = false;
            timeValue = 0.0;
        }

        public void Prepare()
        {
            if (prepared || preparing) return;
            preparing = true;
            Host.StartMediaTicking(this);
        }

        public void Play()
        {
            if (playing) return;
            if (paused)
            {
                paused = false;
                playing = true;
                Host.StartMediaTicking(this);
                return;
            }
            if (!prepared)
            {
                playWhenPrepared = true;
                Prepare();
                return;
            }
            playing = true;
            startPending = true;
            Host.StartMediaTicking(this);
        }

        public void Pause()
        {
            if (!prepared && !preparing) return;
            if (preparing && !prepared) playWhenPrepared = false;
            playing = false;
            paused = true;
        }

        /// <summary>Stops and releases the video: time goes back to 0 and it must be prepared again.</summary>
        public void Stop()
        {
            Unload();
        }

        public void StepForward()
        {
            time = timeValue + 1.0 / frameRate;
        }

        public void SetDirectAudioVolume(ushort trackIndex, float volume)
        {
            if (trackIndex < trackVolumes.Length) trackVolumes[trackIndex] = Math.Max(0f, Math.Min(1f, volume));
        }

        public float GetDirectAudioVolume(ushort trackIndex)
        {
            return trackIndex < trackVolumes.Length ? trackVolumes[trackIndex] : 0f;
        }

        public void SetDirectAudioMute(ushort trackIndex, bool mute)
        {
            if (trackIndex < trackMutes.Length) trackMutes[trackIndex] = mute;
        }

        public bool GetDirectAudioMute(ushort trackIndex)
        {
            return trackIndex < trackMutes.Length && trackMutes[trackIndex];
        }

        /// <summary>
        /// This does nothing in this stub, so no AudioSource receives the track; Unity routes the
        /// track's audio to the given source.
        /// </summary>
        public void SetTargetAudioSource(ushort trackIndex, AudioSource source)
        {
        }

        /// <summary>
        /// This is ignored in this stub; in Unity it chooses which audio tracks are decoded and
        /// played.
        /// </summary>
        public void EnableAudioTrack(ushort trackIndex, bool enabled)
        {
        }

        /// <summary>Why the source can't be opened, or null: no source, or a local file that is not there.</summary>
        private string SourceError()
        {
            if (source == VideoSource.VideoClip) return clipValue == null ? "VideoPlayer cannot play: no clip" : null;
            if (string.IsNullOrEmpty(urlValue)) return "VideoPlayer cannot play url: the url is empty";
            string path = null;
            if (urlValue.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                path = Uri.UnescapeDataString(urlValue.Substring(7));
            }
            else if (!urlValue.Contains("://") && Path.IsPathRooted(urlValue))
            {
                path = urlValue;
            }
            if (path != null && !File.Exists(path)) return "VideoPlayer cannot play url : " + urlValue + " (Cannot read file.)";
            return null;
        }

        bool IMediaTicking.MediaTick()
        {
            if (this == null) return false;
            if (!isActiveAndEnabled) return preparing || playing || seekPending;
            if (preparing)
            {
                preparing = false;
                string error = SourceError();
                if (error != null)
                {
                    playWhenPrepared = false;
                    if (errorReceived != null) errorReceived(this, error);
                    return playing || seekPending;
                }
                prepared = true;
                if (prepareCompleted != null) prepareCompleted(this);
                if (playWhenPrepared && !playing && !paused)
                {
                    playWhenPrepared = false;
                    playing = true;
                    startPending = true;
                }
            }
            if (seekPending)
            {
                seekPending = false;
                if (seekCompleted != null) seekCompleted(this);
            }
            if (!playing) return preparing || seekPending;
            if (startPending)
            {
                startPending = false;
                if (started != null) started(this);
                if (sendFrameReadyEvents && frameReady != null) frameReady(this, frame);
                return true;
            }
            timeValue += Time.unscaledDeltaTime * playbackSpeed;
            double len = length;
            if (sendFrameReadyEvents && frameReady != null) frameReady(this, frame);
            if (len > 0.0 && timeValue >= len)
            {
                if (isLooping)
                {
                    timeValue = len > 0.0 ? timeValue % len : 0.0;
                    if (loopPointReached != null) loopPointReached(this);
                    return true;
                }
                timeValue = len;
                playing = false;
                if (loopPointReached != null) loopPointReached(this);
                return false;
            }
            return true;
        }
    }
}
