// Stand-in for UnityEngine's 3D physics (the Unity engine): Collider, BoxCollider, SphereCollider,
// CapsuleCollider, MeshCollider, Rigidbody, ForceMode, RigidbodyConstraints, Collision,
// ContactPoint, RaycastHit, Physics, QueryTriggerInteraction and LayerMask. There is no simulation:
// colliders and bodies keep their fields and flags; forces change a body's velocity but nothing
// moves by itself (MovePosition and position move the transform). Physics queries are plain
// geometry against the enabled colliders of active objects (boxes are exact, with rotation and
// lossyScale; capsules count as their box; a mesh collider as its mesh's box).
using System;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public enum QueryTriggerInteraction
    {
        UseGlobal = 0,
        Ignore = 1,
        Collide = 2
    }

    public enum ForceMode
    {
        Force = 0,
        Acceleration = 5,
        Impulse = 1,
        VelocityChange = 2
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64,
        FreezePosition = 14,
        FreezeRotation = 112,
        FreezeAll = 126
    }

    /// <summary>A layer number or mask; the layer names are a small fixed table (see NameToLayer).</summary>
    public struct LayerMask
    {
        private int mask;

        // The engine's own layers, and the project's: leftEye and rightEye are 19 and 20, the layers
        // Stero2D gives its left and right copies by number.
        private static readonly string[] names = BuildNames();

        private static string[] BuildNames()
        {
            string[] n = new string[32];
            n[0] = "Default";
            n[1] = "TransparentFX";
            n[2] = "Ignore Raycast";
            n[4] = "Water";
            n[5] = "UI";
            n[18] = "canvas2d";
            n[19] = "leftEye";
            n[20] = "rightEye";
            n[21] = "underlay";
            return n;
        }

        public int value
        {
            get { return mask; }
            set { mask = value; }
        }

        public static implicit operator int(LayerMask m)
        {
            return m.mask;
        }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask m;
            m.mask = intVal;
            return m;
        }

        public static string LayerToName(int layer)
        {
            if (layer < 0 || layer >= names.Length) return "";
            return names[layer] ?? "";
        }

        public static int NameToLayer(string layerName)
        {
            for (int i = 0; i < names.Length; i++)
            {
                if (names[i] != null && names[i] == layerName) return i;
            }
            return -1;
        }

        public static int GetMask(params string[] layerNames)
        {
            if (layerNames == null) throw new ArgumentNullException("layerNames");
            int m = 0;
            foreach (string n in layerNames)
            {
                int layer = NameToLayer(n);
                if (layer != -1) m |= 1 << layer;
            }
            return m;
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public float contactOffset { get; set; } = 0.01f;

        public Rigidbody attachedRigidbody
        {
            get { return GetComponentInParent<Rigidbody>(); }
        }

        /// <summary>The collider's box in its own space (centre and size before the transform).</summary>
        internal virtual void LocalBox(out Vector3 center, out Vector3 size)
        {
            center = Vector3.zero;
            size = Vector3.zero;
        }

        /// <summary>The world box around the collider (its local box's corners through the transform).</summary>
        public Bounds bounds
        {
            get
            {
                Vector3 c, s;
                LocalBox(out c, out s);
                Vector3 h = s * 0.5f;
                Bounds b = new Bounds(transform.TransformPoint(c - h), Vector3.zero);
                for (int i = 1; i < 8; i++)
                {
                    Vector3 corner = new Vector3((i & 1) != 0 ? h.x : -h.x, (i & 2) != 0 ? h.y : -h.y, (i & 4) != 0 ? h.z : -h.z);
                    b.Encapsulate(transform.TransformPoint(c + corner));
                }
                return b;
            }
        }

        /// <summary>Where a ray first enters the collider; false when it misses or starts inside.</summary>
        internal virtual bool Cast(Ray ray, out float distance, out Vector3 point, out Vector3 normal)
        {
            distance = 0f;
            point = Vector3.zero;
            normal = Vector3.zero;
            Vector3 c, s;
            LocalBox(out c, out s);
            Bounds box = new Bounds(c, s);
            Vector3 lo = transform.InverseTransformPoint(ray.origin);
            Vector3 ld = transform.InverseTransformPoint(ray.origin + ray.direction) - lo;
            if (ld.magnitude == 0f || box.Contains(lo)) return false;
            float t;
            Ray local = new Ray(lo, ld);
            if (!box.IntersectRay(local, out t)) return false;
            Vector3 localHit = local.GetPoint(t);
            point = transform.TransformPoint(localHit);
            distance = (point - ray.origin).magnitude;
            Vector3 rel = localHit - c;
            Vector3 ext = s * 0.5f;
            float ax = ext.x == 0f ? 0f : Math.Abs(rel.x / ext.x);
            float ay = ext.y == 0f ? 0f : Math.Abs(rel.y / ext.y);
            float az = ext.z == 0f ? 0f : Math.Abs(rel.z / ext.z);
            Vector3 localNormal = ax >= ay && ax >= az ? new Vector3(Math.Sign(rel.x), 0f, 0f) : (ay >= az ? new Vector3(0f, Math.Sign(rel.y), 0f) : new Vector3(0f, 0f, Math.Sign(rel.z)));
            normal = transform.TransformDirection(localNormal).normalized;
            return true;
        }

        /// <summary>Whether a sphere touches the collider (against its world box).</summary>
        internal virtual bool Touches(Vector3 position, float radius)
        {
            return bounds.SqrDistance(position) <= radius * radius;
        }

        public Vector3 ClosestPoint(Vector3 position)
        {
            // Every collider type, a sphere too, answers with the nearest point of its world box.
            // Unity uses the collider's real shape, so points near rounded surfaces differ.
            return bounds.ClosestPoint(position);
        }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            float d;
            Vector3 p, n;
            if (!enabled || !Cast(ray, out d, out p, out n) || d > maxDistance) return false;
            hitInfo = new RaycastHit(this, p, n, d);
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        internal override void LocalBox(out Vector3 c, out Vector3 s)
        {
            c = center;
            s = size;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;

        private float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            }
        }

        internal override void LocalBox(out Vector3 c, out Vector3 s)
        {
            c = center;
            s = Vector3.one * (radius * 2f);
        }

        internal override bool Cast(Ray ray, out float distance, out Vector3 point, out Vector3 normal)
        {
            distance = 0f;
            point = Vector3.zero;
            normal = Vector3.zero;
            Vector3 c = transform.TransformPoint(center);
            float r = WorldRadius;
            Vector3 m = ray.origin - c;
            if (m.sqrMagnitude <= r * r) return false;
            float b = Vector3.Dot(m, ray.direction);
            float q = m.sqrMagnitude - r * r;
            float disc = b * b - q;
            if (b > 0f || disc < 0f) return false;
            distance = -b - (float)Math.Sqrt(disc);
            point = ray.GetPoint(distance);
            normal = (point - c).normalized;
            return true;
        }

        internal override bool Touches(Vector3 position, float r)
        {
            float sum = WorldRadius + r;
            return (transform.TransformPoint(center) - position).sqrMagnitude <= sum * sum;
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;

        /// <summary>The capsule's axis: 0 = X, 1 = Y, 2 = Z.</summary>
        public int direction { get; set; } = 1;

        internal override void LocalBox(out Vector3 c, out Vector3 s)
        {
            c = center;
            float d = radius * 2f, h = Math.Max(height, d);
            // Queries use this box, so a ray or sphere near its corners hits here, while Unity
            // tests the rounded capsule and can miss there.
            s = direction == 0 ? new Vector3(h, d, d) : (direction == 2 ? new Vector3(d, d, h) : new Vector3(d, h, d));
        }
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }
        public bool convex { get; set; }

        internal override void LocalBox(out Vector3 c, out Vector3 s)
        {
            Bounds b = sharedMesh != null ? sharedMesh.bounds : new Bounds(Vector3.zero, Vector3.zero);
            c = b.center;
            s = b.size;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        /// <summary>
        /// Only stored; nothing here adds gravity to the velocity, whereas Unity's simulation does
        /// so each physics step.
        /// </summary>
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public bool detectCollisions { get; set; } = true;
        public RigidbodyConstraints constraints { get; set; }

        public bool freezeRotation
        {
            get { return (constraints & RigidbodyConstraints.FreezeRotation) == RigidbodyConstraints.FreezeRotation; }
            set { constraints = value ? constraints | RigidbodyConstraints.FreezeRotation : constraints & ~RigidbodyConstraints.FreezeRotation; }
        }

        public Vector3 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        public Quaternion rotation
        {
            get { return transform.rotation; }
            set { transform.rotation = value; }
        }

        /// <summary>Changes the velocity as one physics step of the force would (nothing moves by itself).</summary>
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (isKinematic) return;
            float m = mass > 0f ? mass : 1f;
            switch (mode)
            {
                case ForceMode.Force:
                    // The velocity changes at once, with fixedDeltaTime as the step; Unity applies
                    // the force during the next physics step. For example, force (10,0,0), mass 2
                    // and fixedDeltaTime 0.02 add (0.1,0,0).
                    velocity += force * (Time.fixedDeltaTime / m);
                    break;
                case ForceMode.Acceleration:
                    velocity += force * Time.fixedDeltaTime;
                    break;
                case ForceMode.Impulse:
                    velocity += force / m;
                    break;
                default:
                    velocity += force;
                    break;
            }
        }

        public void AddForce(Vector3 force)
        {
            AddForce(force, ForceMode.Force);
        }

        public void AddForce(float x, float y, float z)
        {
            AddForce(new Vector3(x, y, z), ForceMode.Force);
        }

        public void AddForce(float x, float y, float z, ForceMode mode)
        {
            AddForce(new Vector3(x, y, z), mode);
        }

        /// <summary>
        /// Torque is ignored and angularVelocity stays as it was; in Unity torque changes the
        /// body's angular velocity.
        /// </summary>
        public void AddTorque(Vector3 torque)
        {
        }

        public void AddTorque(Vector3 torque, ForceMode mode)
        {
        }

        public void MovePosition(Vector3 position)
        {
            // The transform jumps at once; in Unity the body is moved during the next physics
            // step.
            transform.position = position;
        }

        public void MoveRotation(Quaternion rot)
        {
            transform.rotation = rot;
        }

        /// <summary>
        /// Sleep and WakeUp do nothing here and IsSleeping always returns false; Unity tracks
        /// whether the body is asleep.
        /// </summary>
        public void Sleep()
        {
        }

        public void WakeUp()
        {
        }

        public bool IsSleeping()
        {
            return false;
        }
    }

    public struct ContactPoint
    {
        internal ContactPoint(Vector3 point, Vector3 normal, Collider thisCollider, Collider otherCollider)
        {
            this.point = point;
            this.normal = normal;
            this.thisCollider = thisCollider;
            this.otherCollider = otherCollider;
        }

        public Vector3 point { get; private set; }
        public Vector3 normal { get; private set; }
        public Collider thisCollider { get; private set; }
        public Collider otherCollider { get; private set; }

        public float separation
        {
            // Always 0 here; in Unity it is the distance between the shapes at the contact.
            get { return 0f; }
        }
    }

    /// <summary>What a collision handler is told about the other object (made by Host.MakeCollision).</summary>
    public class Collision
    {
        private readonly ContactPoint[] contactPoints;

        internal Collision(Collider other, Collider self, Vector3 relativeVelocity, Vector3 point)
        {
            collider = other;
            this.relativeVelocity = relativeVelocity;
            Vector3 normal = self != null ? (self.transform.position - point).normalized : Vector3.zero;
            contactPoints = new[] { new ContactPoint(point, normal, self, other) };
        }

        public Collider collider { get; private set; }
        public Vector3 relativeVelocity { get; private set; }

        public GameObject gameObject
        {
            get { return collider != null ? collider.gameObject : null; }
        }

        public Transform transform
        {
            get { return collider != null ? collider.transform : null; }
        }

        public Rigidbody rigidbody
        {
            get { return collider != null ? collider.attachedRigidbody : null; }
        }

        public ContactPoint[] contacts
        {
            get { return (ContactPoint[])contactPoints.Clone(); }
        }

        public int contactCount
        {
            get { return contactPoints.Length; }
        }

        public ContactPoint GetContact(int index)
        {
            return contactPoints[index];
        }
    }

    public struct RaycastHit
    {
        private Collider hitCollider;

        internal RaycastHit(Collider collider, Vector3 point, Vector3 normal, float distance)
        {
            hitCollider = collider;
            this.point = point;
            this.normal = normal;
            this.distance = distance;
        }

        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }

        public Collider collider
        {
            get { return hitCollider; }
        }

        public Transform transform
        {
            get { return hitCollider != null ? hitCollider.transform : null; }
        }

        public Rigidbody rigidbody
        {
            get { return hitCollider != null ? hitCollider.attachedRigidbody : null; }
        }
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 4;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = ~0;

        static Physics()
        {
            RenderStatics.OnReset(() =>
            {
                gravity = new Vector3(0f, -9.81f, 0f);
                queriesHitTriggers = true;
            });
        }

        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
        public static bool queriesHitTriggers { get; set; } = true;

        /// <summary>The enabled colliders of active objects that the mask and trigger rule let through.</summary>
        private static List<Collider> Candidates(int layerMask, QueryTriggerInteraction triggers)
        {
            bool hitTriggers = triggers == QueryTriggerInteraction.Collide || (triggers == QueryTriggerInteraction.UseGlobal && queriesHitTriggers);
            List<Collider> list = new List<Collider>();
            foreach (Object o in Object.FindObjectsOfType(typeof(Collider)))
            {
                Collider c = (Collider)o;
                if (!c.enabled || (c.isTrigger && !hitTriggers)) continue;
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                list.Add(c);
            }
            return list;
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Collider c in Candidates(layerMask, queryTriggerInteraction))
            {
                float d;
                Vector3 p, n;
                if (c.Cast(ray, out d, out p, out n) && d <= maxDistance) hits.Add(new RaycastHit(c, p, n, d));
            }
            return hits.ToArray();
        }

        public static RaycastHit[] RaycastAll(Ray ray) { return RaycastAll(ray, float.PositiveInfinity, DefaultRaycastLayers, QueryTriggerInteraction.UseGlobal); }
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance) { return RaycastAll(ray, maxDistance, DefaultRaycastLayers, QueryTriggerInteraction.UseGlobal); }
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask) { return RaycastAll(ray, maxDistance, layerMask, QueryTriggerInteraction.UseGlobal); }
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction) { return RaycastAll(new Ray(origin, direction)); }
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance) { return RaycastAll(new Ray(origin, direction), maxDistance); }
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) { return RaycastAll(new Ray(origin, direction), maxDistance, layerMask); }

        /// <summary>The nearest hit along the ray.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            hitInfo = default(RaycastHit);
            bool found = false;
            foreach (RaycastHit h in RaycastAll(ray, maxDistance, layerMask, queryTriggerInteraction))
            {
                if (found && h.distance >= hitInfo.distance) continue;
                hitInfo = h;
                found = true;
            }
            return found;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers, QueryTriggerInteraction.UseGlobal); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers, QueryTriggerInteraction.UseGlobal); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) { return Raycast(ray, out hitInfo, maxDistance, layerMask, QueryTriggerInteraction.UseGlobal); }
        public static bool Raycast(Ray ray) { RaycastHit h; return Raycast(ray, out h); }
        public static bool Raycast(Ray ray, float maxDistance) { RaycastHit h; return Raycast(ray, out h, maxDistance); }
        public static bool Raycast(Ray ray, float maxDistance, int layerMask) { RaycastHit h; return Raycast(ray, out h, maxDistance, layerMask); }
        public static bool Raycast(Vector3 origin, Vector3 direction) { return Raycast(new Ray(origin, direction)); }
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) { return Raycast(new Ray(origin, direction), maxDistance); }
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) { return Raycast(new Ray(origin, direction), maxDistance, layerMask); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { return Raycast(new Ray(origin, direction), out hitInfo); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) { return Raycast(new Ray(origin, direction), out hitInfo, maxDistance); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) { return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask); }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            List<Collider> found = new List<Collider>();
            foreach (Collider c in Candidates(layerMask, queryTriggerInteraction))
            {
                if (c.Touches(position, radius)) found.Add(c);
            }
            return found.ToArray();
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius) { return OverlapSphere(position, radius, AllLayers, QueryTriggerInteraction.UseGlobal); }
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) { return OverlapSphere(position, radius, layerMask, QueryTriggerInteraction.UseGlobal); }
    }
}
