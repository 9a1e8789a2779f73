// Stand-in for UnityEngine.GameObject (the Unity engine): components, active flags, tag, layer,
// Find, AddComponent (with Awake/OnEnable as Unity calls them), GetComponent(s) and SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true;
        internal bool isAsset;
        internal bool dontDestroyOnLoad;
        private Transform transformValue;

        public int layer { get; set; }
        /// <summary>
        /// Any string is accepted as a tag here, while Unity throws a UnityException when a tag
        /// that is not defined in the project is set.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool isStatic { get; set; }

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, new Type[0])
        {
        }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            isAsset = Host.BuildingAsset;
            transformValue = new Transform();
            AttachComponent(transformValue);
            Host.Register(this);
            foreach (Type t in components) AddComponent(t);
        }

        public Transform transform
        {
            get { return transformValue; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public Scene scene
        {
            // This always gives the active scene, while Unity gives the scene the object itself
            // belongs to, which can differ after additive loads or DontDestroyOnLoad.
            get { return SceneManager.GetActiveScene(); }
        }

        public bool activeSelf
        {
            get { return activeSelfFlag; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || isAsset) return false;
                for (Transform t = transformValue; t != null; t = t.parentValue)
                {
                    if (!t.gameObject.activeSelfFlag) return false;
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value) return;
            bool before = activeInHierarchy;
            activeSelfFlag = value;
            bool after = activeInHierarchy;
            if (before != after) Host.ActiveChanged(this, after);
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        // ---------------- components ----------------
        internal void AttachComponent(Component c)
        {
            c.gameObjectValue = this;
            components.Add(c);
        }

        internal void ReplaceTransform(Transform replacement)
        {
            Transform old = transformValue;
            replacement.gameObjectValue = this;
            replacement.CopyFrom(old);
            int index = components.IndexOf(old);
            components[index] = replacement;
            transformValue = replacement;
            old.destroyed = true;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type needed in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                {
                    if (needed != null && needed != componentType && GetComponent(needed) == null && !needed.IsAbstract) AddComponent(needed);
                }
            }
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType == typeof(RectTransform) && !(transformValue is RectTransform))
                {
                    ReplaceTransform(new RectTransform());
                }
                return transformValue;
            }
            Component c = (Component)Activator.CreateInstance(componentType, true);
            AttachComponent(c);
            Host.ComponentAdded(c);
            return c;
        }

        internal void RemoveComponentNow(Component c)
        {
            if (c is Transform) return;
            Host.ComponentRemoved(c);
            components.Remove(c);
            c.destroyed = true;
        }

        internal void DestroyNow()
        {
            if (destroyed) return;
            foreach (Transform child in transformValue.children.ToArray())
            {
                child.gameObject.DestroyNow();
            }
            Host.GameObjectDestroyed(this);
            if (transformValue.parentValue != null) transformValue.parentValue.children.Remove(transformValue);
            transformValue.parentValue = null;
            foreach (Component c in components) c.destroyed = true;
            destroyed = true;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in components)
            {
                if (!c.destroyed && c.GetType().Name == type) return c;
            }
            return null;
        }

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        public T[] GetComponents<T>()
        {
            return GetComponents(typeof(T)).Cast<T>().ToArray();
        }

        public Component[] GetComponents(Type type)
        {
            return components.Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray();
        }

        public void GetComponents<T>(List<T> results)
        {
            results.Clear();
            results.AddRange(GetComponents<T>());
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        }

        public Component GetComponentInChildren(Type type)
        {
            return GetComponentInChildren(type, false);
        }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            return GetComponentsInChildren(type, includeInactive).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();
        }

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
        {
            results.Clear();
            results.AddRange(GetComponentsInChildren<T>(includeInactive));
        }

        public Component[] GetComponentsInChildren(Type type)
        {
            return GetComponentsInChildren(type, false);
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            List<Component> found = new List<Component>();
            CollectInChildren(type, includeInactive, found);
            return found.ToArray();
        }

        private void CollectInChildren(Type type, bool includeInactive, List<Component> found)
        {
            if (!includeInactive && !activeSelfFlag) return;
            found.AddRange(GetComponents(type));
            foreach (Transform child in transformValue.children)
            {
                child.gameObject.CollectInChildren(type, includeInactive, found);
            }
        }

        public T GetComponentInParent<T>()
        {
            return (T)(object)GetComponentInParent(typeof(T));
        }

        /// <summary>
        /// includeInactive is ignored, and the walk never checks active flags, so components on
        /// inactive parents are returned even though Unity skips them unless includeInactive is
        /// true.
        /// </summary>
        public T GetComponentInParent<T>(bool includeInactive)
        {
            return (T)(object)GetComponentInParent(typeof(T));
        }

        public Component GetComponentInParent(Type type)
        {
            for (Transform t = transformValue; t != null; t = t.parentValue)
            {
                Component c = t.gameObject.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }

        public T[] GetComponentsInParent<T>()
        {
            return GetComponentsInParent<T>(false);
        }

        /// <summary>
        /// includeInactive is ignored here too: components on inactive parents are always included,
        /// while Unity leaves them out when it is false.
        /// </summary>
        public T[] GetComponentsInParent<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            for (Transform t = transformValue; t != null; t = t.parentValue)
            {
                found.AddRange(t.gameObject.GetComponents<T>());
            }
            return found.ToArray();
        }

        // ---------------- messages ----------------
        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                if (!(c is MonoBehaviour)) continue;
                received |= Host.CallMessage(c, methodName, value);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        /// <summary>
        /// options is ignored: each object is sent the message with DontRequireReceiver, so no
        /// error is logged when nothing receives it, unlike Unity under RequireReceiver.
        /// </summary>
        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            for (Transform t = transformValue; t != null; t = t.parentValue)
            {
                t.gameObject.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
            }
        }

        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            // As in SendMessageUpwards, every level is sent with DontRequireReceiver, so options
            // never leads to the no-receiver error Unity logs.
            SendMessage(methodName, parameter, SendMessageOptions.DontRequireReceiver);
            foreach (Transform child in transformValue.children.ToArray())
            {
                child.gameObject.BroadcastMessage(methodName, parameter, options);
            }
        }

        // ---------------- find ----------------
        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string trimmed = name.TrimStart('/');
                string first = trimmed.Split('/')[0];
                foreach (GameObject root in Host.SceneObjects().Where(g => g.transform.parent == null && g.name == first && g.activeInHierarchy))
                {
                    if (first == trimmed) return root;
                    Transform t = root.transform.Find(trimmed.Substring(first.Length + 1));
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            return Host.SceneObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        public static GameObject FindWithTag(string tag)
        {
            return FindGameObjectWithTag(tag);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that is not defined gives null in this stub, unlike Unity, which throws a
            // UnityException.
            return Host.SceneObjects().FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // An undefined tag gives an empty array here, where Unity throws.
            return Host.SceneObjects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
        }

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            // Unity's primitives also get a mesh, a default material and a collider matching the
            // shape; here only a MeshFilter and a MeshRenderer are added, with no collider.
            GameObject go = new GameObject(type.ToString());
            go.AddComponent<MeshFilter>();
            go.AddComponent<MeshRenderer>();
            return go;
        }
    }

    public enum PrimitiveType
    {
        Sphere,
        Capsule,
        Cylinder,
        Cube,
        Plane,
        Quad
    }
}
