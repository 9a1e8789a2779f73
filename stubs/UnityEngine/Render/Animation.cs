// Stand-in for UnityEngine.Animator, RuntimeAnimatorController, Animation, AnimationClip,
// AnimationState and WrapMode (the Unity engine): nothing is animated. An Animator keeps the
// parameters set on it (triggers stay set until reset: there is no state machine to use them) and
// the state it was told to play; a legacy Animation plays its clip for the clip's length on the
// frame loop (scaled time), looping when its wrap mode says so.
using System;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public enum WrapMode
    {
        Once = 1,
        Loop = 2,
        PingPong = 4,
        Default = 0,
        ClampForever = 8,
        Clamp = 1
    }

    public class RuntimeAnimatorController : Object
    {
        public RuntimeAnimatorController()
        {
        }

        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
    }

    public class Animator : Behaviour
    {
        private enum Kind
        {
            Float,
            Int,
            Bool,
            Trigger
        }

        private struct Parameter
        {
            public string name;
            public Kind kind;
            public float value;
        }

        private static readonly Dictionary<string, int> hashes = new Dictionary<string, int>();
        private static readonly List<string> hashNames = new List<string>();

        // A list (not a dictionary) so that Instantiate gives the copy its own parameters.
        private List<Parameter> parameters = new List<Parameter>();

        public float speed { get; set; } = 1f;
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public bool applyRootMotion { get; set; }

        /// <summary>The state last asked for by Play (null before any).</summary>
        internal string currentState { get; private set; }

        /// <summary>
        /// Unity derives this id from a hash of the name, so an id is the same in every run; here
        /// ids are handed out in the order names are first seen (the first name gets 1, the next
        /// 2), so an id taken from Unity or written as a number does not match, and an id never
        /// handed out reads back as "#" plus the number.
        /// </summary>
        public static int StringToHash(string name)
        {
            if (name == null) name = "";
            lock (hashes)
            {
                int id;
                if (!hashes.TryGetValue(name, out id))
                {
                    id = hashNames.Count + 1;
                    hashes[name] = id;
                    hashNames.Add(name);
                }
                return id;
            }
        }

        private static string HashToName(int id)
        {
            lock (hashes)
            {
                return id >= 1 && id <= hashNames.Count ? hashNames[id - 1] : "#" + id;
            }
        }

        /// <summary>
        /// A name the controller does not define is simply added here, where Unity warns that the
        /// parameter does not exist and changes nothing; the kind passed in is stored but never
        /// checked against the kind used before.
        /// </summary>
        private void Set(string name, Kind kind, float value)
        {
            for (int i = 0; i < parameters.Count; i++)
            {
                if (parameters[i].name != name) continue;
                parameters[i] = new Parameter { name = name, kind = kind, value = value };
                return;
            }
            parameters.Add(new Parameter { name = name, kind = kind, value = value });
        }

        private float Get(string name)
        {
            foreach (Parameter p in parameters)
            {
                if (p.name == name) return p.value;
            }
            return 0f;
        }

        public void SetTrigger(string name) { Set(name, Kind.Trigger, 1f); }
        public void SetTrigger(int id) { SetTrigger(HashToName(id)); }
        public void ResetTrigger(string name) { Set(name, Kind.Trigger, 0f); }
        public void ResetTrigger(int id) { ResetTrigger(HashToName(id)); }
        public void SetBool(string name, bool value) { Set(name, Kind.Bool, value ? 1f : 0f); }
        public void SetBool(int id, bool value) { SetBool(HashToName(id), value); }
        public bool GetBool(string name) { return Get(name) != 0f; }
        public bool GetBool(int id) { return GetBool(HashToName(id)); }
        public void SetInteger(string name, int value) { Set(name, Kind.Int, value); }
        public void SetInteger(int id, int value) { SetInteger(HashToName(id), value); }
        public int GetInteger(string name) { return (int)Get(name); }
        public int GetInteger(int id) { return GetInteger(HashToName(id)); }
        public void SetFloat(string name, float value) { Set(name, Kind.Float, value); }
        public void SetFloat(int id, float value) { SetFloat(HashToName(id), value); }
        /// <summary>
        /// The damping arguments are ignored and the value is set at once, where Unity moves it
        /// toward the target over successive calls.
        /// </summary>
        public void SetFloat(string name, float value, float dampTime, float deltaTime) { SetFloat(name, value); }
        public float GetFloat(string name) { return Get(name); }
        public float GetFloat(int id) { return GetFloat(HashToName(id)); }

        public void Play(string stateName)
        {
            currentState = stateName;
        }

        public void Play(string stateName, int layer)
        {
            currentState = stateName;
        }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            currentState = stateName;
        }

        public void Play(int stateNameHash)
        {
            currentState = HashToName(stateNameHash);
        }

        public void Play(int stateNameHash, int layer)
        {
            currentState = HashToName(stateNameHash);
        }

        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            currentState = HashToName(stateNameHash);
        }

        public void Rebind()
        {
            parameters = new List<Parameter>();
            currentState = null;
        }
    }

    public class AnimationClip : Object
    {
        public AnimationClip()
        {
        }

        /// <summary>The clip's length in seconds (no curves are kept; the host may set it).</summary>
        public float length { get; internal set; }

        public float frameRate { get; set; } = 60f;
        public WrapMode wrapMode { get; set; }
        public bool legacy { get; set; }
    }

    [Serializable]
    public class AnimationState
    {
        internal AnimationState(string name, AnimationClip clip)
        {
            this.name = name;
            this.clip = clip;
        }

        public string name { get; set; }
        public AnimationClip clip { get; private set; }
        public float speed { get; set; } = 1f;
        public float time { get; set; }
        public bool enabled { get; set; }
        public float weight { get; set; }
        public WrapMode wrapMode { get; set; }

        public float length
        {
            get { return clip == null ? 0f : clip.length; }
        }

        public float normalizedTime
        {
            get { return length > 0f ? time / length : 0f; }
            set { time = value * length; }
        }
    }

    public class Animation : Behaviour, IMediaTicking, IEnumerable<AnimationState>
    {
        // Lists (not dictionaries) so that Instantiate gives the copy its own states.
        private List<AnimationState> states = new List<AnimationState>();
        private string playingName;

        private AnimationState playing
        {
            get { return playingName == null ? null : Find(playingName); }
            set { playingName = value == null ? null : value.name; }
        }

        public AnimationClip clip { get; set; }
        public bool playAutomatically { get; set; } = true;
        public WrapMode wrapMode { get; set; }

        public bool isPlaying
        {
            get { return playing != null; }
        }

        public AnimationState this[string name]
        {
            get { return Find(name); }
        }

        private AnimationState Find(string name)
        {
            foreach (AnimationState s in states)
            {
                if (s.name == name) return s;
            }
            return null;
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            if (clip == null) throw new ArgumentNullException("clip");
            AnimationState old = Find(newName);
            if (old != null) states.Remove(old);
            states.Add(new AnimationState(newName, clip));
        }

        public void RemoveClip(string clipName)
        {
            AnimationState old = Find(clipName);
            if (old != null) states.Remove(old);
        }

        public AnimationClip GetClip(string name)
        {
            AnimationState s = Find(name);
            return s == null ? null : s.clip;
        }

        public int GetClipCount()
        {
            return states.Count;
        }

        /// <summary>Plays the default clip; false when there is none.</summary>
        public bool Play()
        {
            if (clip == null) return false;
            AnimationState s = null;
            foreach (AnimationState st in states)
            {
                if (st.clip == clip) s = st;
            }
            if (s == null)
            {
                s = new AnimationState(clip.name, clip);
                states.Add(s);
            }
            return Start(s);
        }

        public bool Play(string animation)
        {
            AnimationState s = Find(animation);
            if (s == null)
            {
                Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
                return false;
            }
            return Start(s);
        }

        private bool Start(AnimationState s)
        {
            if (playing != null && playing != s) playing.enabled = false;
            s.time = 0f;
            s.enabled = true;
            s.weight = 1f;
            playing = s;
            Host.StartMediaTicking(this);
            return true;
        }

        public bool IsPlaying(string name)
        {
            return playing != null && playing.name == name;
        }

        public void Stop()
        {
            if (playing != null)
            {
                playing.enabled = false;
                playing.time = 0f;
            }
            playing = null;
        }

        public void Stop(string name)
        {
            if (IsPlaying(name)) Stop();
        }

        /// <summary>
        /// Only the playing state is rewound, where Unity rewinds every state.
        /// </summary>
        public void Rewind()
        {
            if (playing != null) playing.time = 0f;
        }

        /// <summary>
        /// Unity applies the current state of every animation to the object here; this stub does
        /// nothing.
        /// </summary>
        public void Sample()
        {
        }

        bool IMediaTicking.MediaTick()
        {
            if (this == null || playing == null) return false;
            if (!isActiveAndEnabled) return true;
            AnimationState s = playing;
            s.time += Time.deltaTime * s.speed;
            WrapMode mode = s.wrapMode != WrapMode.Default ? s.wrapMode : (wrapMode != WrapMode.Default ? wrapMode : (s.clip != null ? s.clip.wrapMode : WrapMode.Default));
            if (s.time < s.length) return true;
            // PingPong wraps back to the start just as Loop does, where Unity plays the clip back
            // and forth.
            if (mode == WrapMode.Loop || mode == WrapMode.PingPong)
            {
                if (s.length > 0f) s.time %= s.length;
                return true;
            }
            if (mode == WrapMode.ClampForever)
            {
                s.time = s.length;
                return true;
            }
            Stop();
            return false;
        }

        public IEnumerator<AnimationState> GetEnumerator()
        {
            return states.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
