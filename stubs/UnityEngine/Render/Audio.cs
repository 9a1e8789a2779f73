// Stand-in for UnityEngine.AudioSource, AudioClip, AudioListener, AudioSettings and
// AudioConfiguration (the Unity engine): no sound is made. A source keeps its settings; Play sets
// isPlaying and Stop clears it; a clip with a length stops (or loops) after that length of real
// time on the frame loop. Every sound started is logged in Host.PlayedSounds.
using System;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public enum AudioDataLoadState
    {
        Unloaded = 0,
        Loading = 1,
        Loaded = 2,
        Failed = 3
    }

    public class AudioClip : Object
    {
        private float[] data;

        /// <summary>A blank clip of no length (what the host makes for unset fields).</summary>
        public AudioClip()
        {
            channels = 1;
            frequency = 44100;
        }

        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }

        public float length
        {
            get { return frequency > 0 ? (float)samples / frequency : 0f; }
        }

        /// <summary>
        /// This is always Loaded here, where Unity reports Unloaded or Loading for a clip whose
        /// data is not loaded yet.
        /// </summary>
        public AudioDataLoadState loadState
        {
            get { return AudioDataLoadState.Loaded; }
        }

        public bool LoadAudioData()
        {
            return true;
        }

        public bool UnloadAudioData()
        {
            return true;
        }

        /// <summary>
        /// The stream argument is ignored, and a lengthSamples below 1 gives a clip of length 0
        /// here, where Unity throws.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            if (channels <= 0) throw new ArgumentException("Number of channels must be greater than 0", "channels");
            if (frequency <= 0) throw new ArgumentException("Frequency must be greater than 0", "frequency");
            AudioClip clip = new AudioClip();
            clip.name = name;
            clip.samples = Math.Max(0, lengthSamples);
            clip.channels = channels;
            clip.frequency = frequency;
            return clip;
        }

        private float[] Data()
        {
            int count = samples * channels;
            if (data == null || data.Length != count) data = new float[count];
            return data;
        }

        public bool GetData(float[] values, int offsetSamples)
        {
            if (values == null) throw new ArgumentNullException("values");
            float[] d = Data();
            int start = offsetSamples * channels;
            for (int i = 0; i < values.Length; i++) values[i] = d.Length == 0 ? 0f : d[(start + i) % d.Length];
            return true;
        }

        public bool SetData(float[] values, int offsetSamples)
        {
            if (values == null) throw new ArgumentNullException("values");
            float[] d = Data();
            int start = offsetSamples * channels;
            for (int i = 0; i < values.Length && d.Length > 0; i++) d[(start + i) % d.Length] = values[i];
            return true;
        }

        protected internal override Object CloneObject()
        {
            AudioClip copy = (AudioClip)base.CloneObject();
            if (data != null) copy.data = (float[])data.Clone();
            return copy;
        }
    }

    public class AudioSource : Behaviour, IMediaTicking
    {
        private bool playing;
        private bool paused;
        private float timeValue;
        private float delayLeft;
        private bool delayed;
        private float volumeValue = 1f;

        public AudioClip clip { get; set; }

        /// <summary>The volume, kept between 0 and 1 as in the engine.</summary>
        public float volume
        {
            get { return volumeValue; }
            set { volumeValue = float.IsNaN(value) ? 0f : Math.Max(0f, Math.Min(1f, value)); }
        }

        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float spatialBlend { get; set; }
        public float panStereo { get; set; }
        public int priority { get; set; } = 128;
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;
        public bool ignoreListenerPause { get; set; }
        public bool ignoreListenerVolume { get; set; }
        public bool bypassEffects { get; set; }

        public bool isPlaying
        {
            get { return playing; }
        }

        /// <summary>The playback position in seconds.</summary>
        public float time
        {
            get { return timeValue; }
            set { timeValue = Math.Max(0f, value); }
        }

        public int timeSamples
        {
            get { return clip == null ? 0 : (int)(timeValue * clip.frequency); }
            set { timeValue = clip == null || clip.frequency == 0 ? 0f : (float)value / clip.frequency; }
        }

        /// <summary>As in the engine, a source that is disabled or on an inactive object does not play.</summary>
        private bool CanPlay()
        {
            if (isActiveAndEnabled) return true;
            Debug.LogWarning("Can not play a disabled audio source");
            return false;
        }

        public void Play()
        {
            if (clip == null || !CanPlay()) return;
            delayed = false;
            paused = false;
            playing = true;
            timeValue = 0f;
            Host.RecordSound(clip);
            Host.StartMediaTicking(this);
        }

        public void Play(ulong delay)
        {
            PlayDelayed(delay / 44100f);
        }

        /// <summary>Plays after that many seconds of the frame loop.</summary>
        public void PlayDelayed(float delay)
        {
            if (clip == null || !CanPlay()) return;
            if (delay <= 0f)
            {
                Play();
                return;
            }
            playing = false;
            paused = false;
            delayed = true;
            delayLeft = delay;
            Host.StartMediaTicking(this);
        }

        public void PlayScheduled(double time)
        {
            PlayDelayed((float)(time - AudioSettings.dspTime));
        }

        /// <summary>Plays the clip over what plays; isPlaying is left as it is.</summary>
        public void PlayOneShot(AudioClip clip)
        {
            PlayOneShot(clip, 1f);
        }

        /// <summary>
        /// The volumeScale argument is ignored; the clip is only logged.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null || !CanPlay()) return;
            Host.RecordSound(clip);
        }

        public void Stop()
        {
            playing = false;
            paused = false;
            delayed = false;
            timeValue = 0f;
        }

        public void Pause()
        {
            if (!playing) return;
            playing = false;
            paused = true;
        }

        public void UnPause()
        {
            if (!paused) return;
            paused = false;
            playing = true;
            Host.StartMediaTicking(this);
        }

        /// <summary>As in the engine: a new object "One shot audio" plays the clip and is destroyed after its length.</summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            PlayClipAtPoint(clip, position, 1f);
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
            if (clip == null) return;
            GameObject go = new GameObject("One shot audio");
            go.transform.position = position;
            AudioSource source = go.AddComponent<AudioSource>();
            source.clip = clip;
            source.spatialBlend = 1f;
            source.volume = volume;
            source.Play();
            Destroy(go, clip.length * (Time.timeScale < 0.01f ? 0.01f : Time.timeScale));
        }

        bool IMediaTicking.MediaTick()
        {
            if (this == null) return false;
            if (!isActiveAndEnabled)
            {
                // As in the engine, disabling a source (or its object) stops it.
                Stop();
                return false;
            }
            float dt = Time.unscaledDeltaTime;
            if (delayed)
            {
                delayLeft -= dt;
                if (delayLeft > 0f) return true;
                Play();
                return true;
            }
            if (!playing) return false;
            if (AudioListener.pause && !ignoreListenerPause) return true;
            float length = clip == null ? 0f : clip.length;
            if (length <= 0f) return true;
            // A negative pitch still moves time forward here, by its size, where Unity plays the
            // clip backward.
            timeValue += dt * Math.Abs(pitch);
            if (timeValue < length) return true;
            if (loop)
            {
                timeValue %= length;
                return true;
            }
            Stop();
            return false;
        }

        internal static void StopAll()
        {
            foreach (Object o in FindObjectsOfType(typeof(AudioSource), true)) ((AudioSource)o).Stop();
        }
    }

    public class AudioListener : Behaviour
    {
        static AudioListener()
        {
            RenderStatics.OnReset(() =>
            {
                volume = 1f;
                pause = false;
            });
        }

        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }

    public enum AudioSpeakerMode
    {
        Mono = 1,
        Stereo = 2,
        Quad = 3,
        Surround = 4,
        Mode5point1 = 5,
        Mode7point1 = 6,
        Prologic = 7
    }

    public struct AudioConfiguration
    {
        public AudioSpeakerMode speakerMode;
        public int dspBufferSize;
        public int sampleRate;
        public int numRealVoices;
        public int numVirtualVoices;
    }

    public static class AudioSettings
    {
        private static AudioConfiguration configuration = Default();

        static AudioSettings()
        {
            RenderStatics.OnReset(() => configuration = Default());
        }

        private static AudioConfiguration Default()
        {
            return new AudioConfiguration
            {
                speakerMode = AudioSpeakerMode.Stereo,
                dspBufferSize = 1024,
                sampleRate = 48000,
                numRealVoices = 32,
                numVirtualVoices = 512
            };
        }

        /// <summary>
        /// This gives the configured rate (48000 by default, or what Reset last set), where Unity
        /// gives the output device's rate.
        /// </summary>
        public static int outputSampleRate
        {
            get { return configuration.sampleRate; }
        }

        public static AudioSpeakerMode speakerMode
        {
            get { return configuration.speakerMode; }
        }

        /// <summary>The audio clock: the real time since the start of the frame loop.</summary>
        public static double dspTime
        {
            get { return Time.realtimeSinceStartup; }
        }

        public static AudioConfiguration GetConfiguration()
        {
            return configuration;
        }

        /// <summary>Takes the configuration and restarts the audio system, which stops every source.</summary>
        public static bool Reset(AudioConfiguration config)
        {
            configuration = config;
            AudioSource.StopAll();
            return true;
        }
    }
}
