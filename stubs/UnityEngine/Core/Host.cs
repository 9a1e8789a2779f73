// The host-facing class of the engine stand-in (not a Unity API): it does the Unity player's part for
// the start program (stubs/Player) and the tests. It keeps the scene's objects, calls the life cycle
// (Awake, OnEnable, Start, Update, LateUpdate, FixedUpdate, OnDisable, OnDestroy) by reflection,
// steps frames, runs coroutines and Invoke, and resets all state between tests. Other files add
// their parts to this partial class (input, assets, UI, networking...).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.StandIn
{
    public static partial class Host
    {
        private class State
        {
            public bool awoken;
            public bool started;
            public bool enabledCalled;
        }

        private class Timed
        {
            public MonoBehaviour owner;
            public string method;
            public Action action;
            public float due;
            public float repeat;
            public bool realtime;
        }

        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly Dictionary<MonoBehaviour, State> states = new Dictionary<MonoBehaviour, State>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<Timed> timers = new List<Timed>();
        private static readonly List<Object> destroyQueue = new List<Object>();
        private static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
        private static int buildingAsset;
        private static float fixedAccumulator;

        /// <summary>Raised once a frame after all Update calls and before LateUpdate.</summary>
        public static event Action Ticks;

        /// <summary>Raised by Reset: every part clears its static state.</summary>
        public static event Action Resetting;

        /// <summary>Exceptions thrown by the project's code inside the frame loop (Unity logs and goes on).</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        public static bool QuitRequested { get; internal set; }

        internal static bool BuildingAsset
        {
            get { return buildingAsset > 0; }
        }

        /// <summary>Everything created inside runs as an asset (a prefab's template): no life cycle, not in the scene.</summary>
        public static T AsAsset<T>(Func<T> build)
        {
            buildingAsset++;
            try
            {
                return build();
            }
            finally
            {
                buildingAsset--;
            }
        }

        // ---------------- registry ----------------
        internal static void Register(GameObject go)
        {
            if (!go.isAsset) objects.Add(go);
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            return objects.Where(g => !g.destroyed).ToArray();
        }

        internal static int RootIndex(GameObject go)
        {
            return objects.Where(g => g.transform.parent == null).ToList().IndexOf(go);
        }

        /// <summary>The scene's root objects, in creation order.</summary>
        public static GameObject[] Roots()
        {
            return objects.Where(g => !g.destroyed && g.transform.parent == null).ToArray();
        }

        // ---------------- life cycle ----------------
        private static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + "::" + name;
            MethodInfo found;
            if (methodCache.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && !m.IsGenericMethodDefinition)
                    .OrderBy(m => m.GetParameters().Length)
                    .FirstOrDefault();
                if (found != null) break;
            }
            methodCache[key] = found;
            return found;
        }

        internal static bool HasMethod(object target, string name)
        {
            return FindMethod(target.GetType(), name) != null;
        }

        internal static object Call(object target, string name, params object[] args)
        {
            MethodInfo m = FindMethod(target.GetType(), name);
            if (m == null) return null;
            object[] callArgs = m.GetParameters().Length == 0 ? new object[0] : args;
            if (callArgs.Length != m.GetParameters().Length)
            {
                callArgs = m.GetParameters().Select((p, i) => i < args.Length ? args[i] : (p.HasDefaultValue ? p.DefaultValue : null)).ToArray();
            }
            try
            {
                object result = m.Invoke(target, callArgs);
                MonoBehaviour mb = target as MonoBehaviour;
                // Any method named Awake or starting with On that returns IEnumerator is started
                // as a coroutine here, Awake included, though in Unity Awake cannot act as a
                // coroutine.
                if (mb != null && result is IEnumerator && (name == "Start" || name == "Awake" || name == "OnEnable" || name.StartsWith("On")))
                {
                    StartCoroutine(mb, (IEnumerator)result, name);
                }
                return result;
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
                return null;
            }
        }

        internal static void Report(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogException(e);
        }

        internal static bool CallMessage(Component c, string methodName, object value)
        {
            MethodInfo m = FindMethod(c.GetType(), methodName);
            if (m == null) return false;
            Call(c, methodName, value);
            return true;
        }

        private static State StateOf(MonoBehaviour mb)
        {
            State s;
            if (!states.TryGetValue(mb, out s))
            {
                s = new State();
                states[mb] = s;
            }
            return s;
        }

        private static void Wake(MonoBehaviour mb)
        {
            State s = StateOf(mb);
            if (s.awoken || mb.destroyed) return;
            s.awoken = true;
            Call(mb, "Awake");
        }

        private static void EnableCall(MonoBehaviour mb)
        {
            State s = StateOf(mb);
            if (s.enabledCalled || mb.destroyed) return;
            s.enabledCalled = true;
            Call(mb, "OnEnable");
        }

        private static void DisableCall(MonoBehaviour mb)
        {
            State s = StateOf(mb);
            if (!s.enabledCalled) return;
            s.enabledCalled = false;
            Call(mb, "OnDisable");
        }

        internal static void ComponentAdded(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || c.gameObject.isAsset) return;
            behaviours.Add(mb);
            if (c.gameObject.activeInHierarchy)
            {
                Wake(mb);
                if (mb.enabledFlag && !mb.destroyed && mb.gameObject.activeInHierarchy) EnableCall(mb);
            }
        }

        internal static void ComponentRemoved(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || !behaviours.Contains(mb)) return;
            if (mb.enabledFlag) DisableCall(mb);
            if (StateOf(mb).awoken) Call(mb, "OnDestroy");
            Forget(mb);
        }

        private static void Forget(MonoBehaviour mb)
        {
            behaviours.Remove(mb);
            states.Remove(mb);
            foreach (Coroutine co in coroutines.Where(co => co.owner == mb)) co.done = true;
            coroutines.RemoveAll(co => co.owner == mb);
            timers.RemoveAll(t => t.owner == mb);
        }

        internal static void EnabledChanged(Behaviour b, bool value)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || !behaviours.Contains(mb) || !mb.gameObject.activeInHierarchy) return;
            if (value)
            {
                Wake(mb);
                EnableCall(mb);
            }
            else
            {
                DisableCall(mb);
            }
        }

        internal static void ActiveChanged(GameObject go, bool active)
        {
            if (go.isAsset) return;
            List<MonoBehaviour> affected = new List<MonoBehaviour>();
            Collect(go, affected, true);
            foreach (MonoBehaviour mb in affected)
            {
                if (mb.destroyed || !behaviours.Contains(mb)) continue;
                if (active)
                {
                    if (!mb.gameObject.activeInHierarchy) continue;
                    Wake(mb);
                    if (mb.enabledFlag && mb.gameObject.activeInHierarchy) EnableCall(mb);
                }
                else
                {
                    if (mb.enabledFlag) DisableCall(mb);
                    StopAllCoroutines(mb);
                }
            }
        }

        private static void Collect(GameObject go, List<MonoBehaviour> list, bool first)
        {
            if (!first && !go.activeSelfFlag) return;
            list.AddRange(go.components.OfType<MonoBehaviour>());
            foreach (Transform child in go.transform.children.ToArray()) Collect(child.gameObject, list, false);
        }

        internal static void GameObjectDestroyed(GameObject go)
        {
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
            {
                if (!behaviours.Contains(mb)) continue;
                if (mb.enabledFlag && go.activeInHierarchy) DisableCall(mb);
                if (StateOf(mb).awoken) Call(mb, "OnDestroy");
                Forget(mb);
            }
            objects.Remove(go);
        }

        internal static void QueueDestroy(Object obj)
        {
            if (!destroyQueue.Contains(obj)) destroyQueue.Add(obj);
        }

        private static void FlushDestroyed()
        {
            while (destroyQueue.Count > 0)
            {
                Object[] batch = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object o in batch) Object.DestroyImmediate(o);
            }
        }

        /// <summary>Runs Awake and OnEnable of a prefab copy, then its children's, as Unity does after Instantiate.</summary>
        internal static void Activate(GameObject root)
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            Collect(root, list, true);
            foreach (MonoBehaviour mb in list) behaviours.Add(mb);
            // Behaviours under inactive children wake when those children are activated.
            AddInactive(root);
            if (!root.activeInHierarchy) return;
            foreach (MonoBehaviour mb in list)
            {
                if (mb.destroyed || !mb.gameObject.activeInHierarchy) continue;
                Wake(mb);
                if (mb.enabledFlag && mb.gameObject.activeInHierarchy) EnableCall(mb);
            }
        }

        internal static void AddInactive(GameObject root)
        {
            foreach (MonoBehaviour mb in root.GetComponentsInChildren<MonoBehaviour>(true))
            {
                if (!behaviours.Contains(mb)) behaviours.Add(mb);
            }
        }

        // ---------------- coroutines ----------------
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            Coroutine co = new Coroutine(owner, routine, methodName);
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                // Unity logs the same error and returns null; this stub instead returns a
                // Coroutine already marked done, so a routine that yields it resumes on the next
                // frame's coroutine pass.
                co.done = true;
                return co;
            }
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine co in coroutines.Where(c => c.owner == owner && c.routine == routine).ToArray()) Stop(co);
        }

        internal static void StopCoroutine(MonoBehaviour owner, Coroutine routine)
        {
            if (routine != null) Stop(routine);
        }

        internal static void StopCoroutine(MonoBehaviour owner, string methodName)
        {
            foreach (Coroutine co in coroutines.Where(c => c.owner == owner && c.methodName == methodName).ToArray()) Stop(co);
        }

        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in coroutines.Where(c => c.owner == owner).ToArray()) Stop(co);
        }

        private static void Stop(Coroutine co)
        {
            co.done = true;
            coroutines.Remove(co);
        }

        private static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                if (co.stack.Count == 0)
                {
                    Stop(co);
                    return;
                }
                IEnumerator top = co.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Report(e);
                    Stop(co);
                    return;
                }
                if (co.done) return;
                if (!more)
                {
                    co.stack.Pop();
                    continue;
                }
                object current = top.Current;
                co.waitingFor = current;
                co.endOfFrame = false;
                if (current is IEnumerator && !(current is CustomYieldInstruction))
                {
                    co.stack.Push((IEnumerator)current);
                    co.waitingFor = null;
                    continue;
                }
                if (current is WaitForSeconds) co.resumeTime = Time.time + ((WaitForSeconds)current).seconds;
                if (current is WaitForEndOfFrame) co.endOfFrame = true;
                co.resumeFrame = Time.frameCount + 1;
                return;
            }
        }

        private static bool Ready(Coroutine co, bool endOfFrame)
        {
            object w = co.waitingFor;
            if (co.endOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (w is WaitForSeconds) return Time.time >= co.resumeTime - 1e-5f;
            if (w is CustomYieldInstruction) return !((CustomYieldInstruction)w).keepWaiting;
            if (w is Coroutine) return ((Coroutine)w).done;
            if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
            // WaitForFixedUpdate has no case of its own, so it falls through to this frame check
            // and resumes on the next frame's coroutine pass, not after FixedUpdate as in Unity.
            return Time.frameCount >= co.resumeFrame;
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done || co.owner.destroyed) continue;
                if (Ready(co, endOfFrame)) Advance(co);
            }
        }

        // ---------------- invoke and timers ----------------
        internal static void Invoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            timers.Add(new Timed { owner = owner, method = method, due = Time.time + time, repeat = repeat });
        }

        internal static void Schedule(float time, bool realtime, Action action)
        {
            timers.Add(new Timed { action = action, due = (realtime ? Time.unscaledTime : Time.time) + time, repeat = -1f, realtime = realtime });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            timers.RemoveAll(t => t.owner == owner && (method == null || t.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return timers.Any(t => t.owner == owner && (method == null || t.method == method));
        }

        private static void RunTimers()
        {
            foreach (Timed t in timers.OrderBy(x => x.due).ToArray())
            {
                if (!timers.Contains(t)) continue;
                float now = t.realtime ? Time.unscaledTime : Time.time;
                if (now < t.due - 1e-5f) continue;
                if (t.owner != null && t.owner.destroyed)
                {
                    timers.Remove(t);
                    continue;
                }
                if (t.repeat > 0f) t.due += t.repeat;
                else timers.Remove(t);
                try
                {
                    if (t.action != null) t.action();
                    else Call(t.owner, t.method);
                }
                catch (Exception e)
                {
                    Report(e);
                }
            }
        }

        // ---------------- frames ----------------
        /// <summary>Runs one frame of the given length in seconds (real time; scaled by Time.timeScale for game time).</summary>
        public static void Step(float seconds)
        {
            Time.Advance(seconds);
            BeginInputFrame();
            fixedAccumulator += Time.deltaTime;
            int fixedSteps = 0;
            while (fixedAccumulator >= Time.fixedDeltaTime && fixedSteps < 10)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                fixedSteps++;
                // FixedUpdate goes to every live behaviour, including ones whose Start has not run
                // yet, whereas Unity calls Start before a script's first FixedUpdate.
                foreach (MonoBehaviour mb in Live()) Call(mb, "FixedUpdate");
            }
            foreach (MonoBehaviour mb in Live())
            {
                State s = StateOf(mb);
                if (s.started || !s.awoken) continue;
                s.started = true;
                Call(mb, "Start");
            }
            foreach (MonoBehaviour mb in Live())
            {
                if (StateOf(mb).started) Call(mb, "Update");
            }
            RunTimers();
            RunCoroutines(false);
            RaiseTicks();
            foreach (MonoBehaviour mb in Live())
            {
                if (StateOf(mb).started) Call(mb, "LateUpdate");
            }
            RunCoroutines(true);
            FlushDestroyed();
            SceneManagement.SceneManager.ProcessPending();
            EndInputFrame();
        }

        private static void RaiseTicks()
        {
            Action ticks = Ticks;
            if (ticks == null) return;
            foreach (Action tick in ticks.GetInvocationList())
            {
                try
                {
                    tick();
                }
                catch (Exception e)
                {
                    Report(e);
                }
            }
        }

        /// <summary>Steps frames of the given length until the seconds have passed.</summary>
        public static void Run(float seconds, float frame = 0.02f)
        {
            for (float t = 0f; t < seconds - 1e-6f; t += frame) Step(frame);
        }

        /// <summary>Steps frames until the condition holds or the real-time limit passes; returns the condition.</summary>
        public static bool RunUntil(Func<bool> condition, float limitSeconds = 10f, float frame = 0.02f)
        {
            DateTime end = DateTime.UtcNow.AddSeconds(limitSeconds);
            while (!condition())
            {
                if (DateTime.UtcNow > end) return false;
                Step(frame);
                System.Threading.Thread.Sleep(1);
            }
            return true;
        }

        private static IEnumerable<MonoBehaviour> Live()
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.destroyed || !mb.enabledFlag || mb.gameObject == null || !mb.gameObject.activeInHierarchy) continue;
                yield return mb;
            }
        }

        /// <summary>Calls a method on every live behaviour that has it (OnApplicationQuit, OnApplicationPause...).</summary>
        public static void Broadcast(string method, params object[] args)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!mb.destroyed && HasMethod(mb, method)) Call(mb, method, args);
            }
        }

        /// <summary>Runs the [RuntimeInitializeOnLoadMethod] methods of the given assembly, as the player does at start.</summary>
        public static void RunInitializeOnLoadMethods(Assembly assembly)
        {
            foreach (Type t in assembly.GetTypes())
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    // Every marked method runs in one pass in reflection order; the load type
                    // given to the attribute is ignored, whereas Unity runs them at different
                    // points of startup, before and after the first scene loads.
                    if (m.GetCustomAttributes(typeof(RuntimeInitializeOnLoadMethodAttribute), false).Length > 0) m.Invoke(null, null);
                }
            }
        }

        // ---------------- reset ----------------
        /// <summary>Forgets every object, timer, coroutine and setting: a fresh player for the next test.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            objects.Clear();
            behaviours.Clear();
            states.Clear();
            coroutines.Clear();
            timers.Clear();
            destroyQueue.Clear();
            Exceptions.Clear();
            fixedAccumulator = 0f;
            QuitRequested = false;
            Time.ResetTime();
            ResetInput();
            ResetAssets();
            Action resetting = Resetting;
            if (resetting != null) resetting();
        }
    }
}
