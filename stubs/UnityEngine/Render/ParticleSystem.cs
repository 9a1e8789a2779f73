// Stand-in for UnityEngine.ParticleSystem (the Unity engine): no particles are made. The system keeps
// its play state and main-module settings; a system that does not loop stops after its duration on
// the frame loop (scaled time).
using System;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class ParticleSystem : Component, IMediaTicking
    {
        private bool playing;
        private bool paused;
        private float elapsed;
        private float durationValue = 5f;
        private bool loopValue = true;
        private bool playOnAwakeValue = true;
        private float simulationSpeedValue = 1f;

        /// <summary>The main module: a view whose settings are kept on the system itself, as in the engine.</summary>
        public struct MainModule
        {
            private readonly ParticleSystem system;

            internal MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            public float duration
            {
                get { return system.durationValue; }
                set { system.durationValue = value; }
            }

            public bool loop
            {
                get { return system.loopValue; }
                set { system.loopValue = value; }
            }

            public bool playOnAwake
            {
                get { return system.playOnAwakeValue; }
                set { system.playOnAwakeValue = value; }
            }

            public float simulationSpeed
            {
                get { return system.simulationSpeedValue; }
                set { system.simulationSpeedValue = value; }
            }
        }

        public MainModule main
        {
            get { return new MainModule(this); }
        }

        public bool isPlaying
        {
            get { return playing; }
        }

        public bool isPaused
        {
            get { return paused; }
        }

        public bool isStopped
        {
            get { return !playing && !paused; }
        }

        public bool isEmitting
        {
            get { return playing; }
        }

        public float time
        {
            get { return elapsed; }
            set { elapsed = Math.Max(0f, value); }
        }

        public int particleCount
        {
            // Always 0, since the stub makes no particles; in Unity it is the number of live
            // particles.
            get { return 0; }
        }

        public void Play()
        {
            Play(true);
        }

        public void Play(bool withChildren)
        {
            if (!paused) elapsed = 0f;
            playing = true;
            paused = false;
            Host.StartMediaTicking(this);
            if (withChildren) ForChildren(p => p.Play(false));
        }

        public void Stop()
        {
            Stop(true);
        }

        public void Stop(bool withChildren)
        {
            playing = false;
            paused = false;
            elapsed = 0f;
            if (withChildren) ForChildren(p => p.Stop(false));
        }

        public void Pause()
        {
            Pause(true);
        }

        public void Pause(bool withChildren)
        {
            if (playing)
            {
                playing = false;
                paused = true;
            }
            if (withChildren) ForChildren(p => p.Pause(false));
        }

        public void Clear()
        {
            Clear(true);
        }

        public void Clear(bool withChildren)
        {
            if (withChildren) ForChildren(p => p.Clear(false));
        }

        /// <summary>
        /// Does nothing here; in Unity it emits that many particles at once.
        /// </summary>
        public void Emit(int count)
        {
        }

        public void Simulate(float t)
        {
            elapsed += t;
        }

        public bool IsAlive()
        {
            // True only while playing here; in Unity it stays true after a stop while emitted
            // particles are still alive.
            return playing;
        }

        private void ForChildren(Action<ParticleSystem> action)
        {
            foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true))
            {
                if (p != this) action(p);
            }
        }

        bool IMediaTicking.MediaTick()
        {
            if (this == null || !playing) return false;
            if (!gameObject.activeInHierarchy) return true;
            elapsed += Time.deltaTime * simulationSpeedValue;
            if (loopValue || elapsed < durationValue) return true;
            playing = false;
            elapsed = 0f;
            return false;
        }
    }
}
