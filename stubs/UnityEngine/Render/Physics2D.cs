// Stand-in for UnityEngine's 2D physics (the Unity engine): Collider2D, BoxCollider2D,
// CircleCollider2D, PolygonCollider2D, EdgeCollider2D, CapsuleCollider2D, Rigidbody2D,
// RigidbodyType2D, ForceMode2D, RigidbodyConstraints2D, Collision2D, ContactPoint2D, RaycastHit2D
// and Physics2D. There is no simulation: colliders and bodies keep their fields and flags; forces
// change a body's velocity but nothing moves by itself (MovePosition and position move the
// transform). Queries are plain geometry in the XY plane against the enabled colliders of active
// objects whose body (if any) is simulated: point tests are exact for boxes (with rotation and
// lossyScale), circles and polygons; rays and circles test boxes and polygons by their world box.
using System;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public enum RigidbodyType2D
    {
        Dynamic = 0,
        Kinematic = 1,
        Static = 2
    }

    public enum ForceMode2D
    {
        Force = 0,
        Impulse = 1
    }

    [Flags]
    public enum RigidbodyConstraints2D
    {
        None = 0,
        FreezePositionX = 1,
        FreezePositionY = 2,
        FreezeRotation = 4,
        FreezePosition = 3,
        FreezeAll = 7
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }
        public float density { get; set; } = 1f;

        public Rigidbody2D attachedRigidbody
        {
            get { return GetComponentInParent<Rigidbody2D>(); }
        }

        /// <summary>The collider's box in its own space (centre and size before the transform).</summary>
        internal virtual void LocalBox(out Vector2 center, out Vector2 size)
        {
            center = offset;
            size = Vector2.zero;
        }

        /// <summary>The world box around the collider (its local box's corners through the transform).</summary>
        public Bounds bounds
        {
            get
            {
                Vector2 c, s;
                LocalBox(out c, out s);
                Vector2 h = s * 0.5f;
                Bounds b = new Bounds(transform.TransformPoint(new Vector3(c.x - h.x, c.y - h.y, 0f)), Vector3.zero);
                b.Encapsulate(transform.TransformPoint(new Vector3(c.x + h.x, c.y - h.y, 0f)));
                b.Encapsulate(transform.TransformPoint(new Vector3(c.x - h.x, c.y + h.y, 0f)));
                b.Encapsulate(transform.TransformPoint(new Vector3(c.x + h.x, c.y + h.y, 0f)));
                return b;
            }
        }

        /// <summary>The point in the collider's own space (the transform's inverse, in its plane).</summary>
        internal Vector2 ToLocal(Vector2 point)
        {
            Vector3 l = transform.InverseTransformPoint(new Vector3(point.x, point.y, transform.position.z));
            return new Vector2(l.x, l.y);
        }

        internal virtual bool ContainsPoint(Vector2 point)
        {
            Vector2 c, s;
            LocalBox(out c, out s);
            Vector2 l = ToLocal(point) - c;
            return Math.Abs(l.x) <= s.x * 0.5f && Math.Abs(l.y) <= s.y * 0.5f;
        }

        /// <summary>
        /// For boxes, polygons, capsules and edges, a circle that misses the centre point is tested
        /// against the collider's world box, not its shape; Unity tests the true shape, so a circle
        /// near a rotated box's corner can count as touching here.
        /// </summary>
        internal virtual bool TouchesCircle(Vector2 center, float radius)
        {
            if (ContainsPoint(center)) return true;
            Bounds b = bounds;
            float dx = Math.Max(b.min.x - center.x, Math.Max(0f, center.x - b.max.x));
            float dy = Math.Max(b.min.y - center.y, Math.Max(0f, center.y - b.max.y));
            return dx * dx + dy * dy <= radius * radius;
        }

        /// <summary>Where a ray from outside first meets the collider's world box.</summary>
        internal virtual bool Cast(Vector2 origin, Vector2 direction, out float distance)
        {
            // Boxes, polygons, capsules and edges are hit at their world box rather than their
            // shape; Unity hits the real outline, so distances and hit points can differ for
            // rotated or non-rectangular colliders.
            Bounds b = bounds;
            Vector3 lo = b.min, hi = b.max;
            float tMin = 0f, tMax = float.PositiveInfinity;
            float[] o = { origin.x, origin.y }, d = { direction.x, direction.y }, mn = { lo.x, lo.y }, mx = { hi.x, hi.y };
            distance = 0f;
            for (int i = 0; i < 2; i++)
            {
                if (Math.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < mn[i] || o[i] > mx[i]) return false;
                    continue;
                }
                float t1 = (mn[i] - o[i]) / d[i], t2 = (mx[i] - o[i]) / d[i];
                if (t1 > t2)
                {
                    float tmp = t1;
                    t1 = t2;
                    t2 = tmp;
                }
                tMin = Math.Max(tMin, t1);
                tMax = Math.Min(tMax, t2);
                if (tMin > tMax) return false;
            }
            distance = tMin;
            return true;
        }

        public bool OverlapPoint(Vector2 point)
        {
            return ContainsPoint(point);
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        public float edgeRadius { get; set; }

        /// <summary>
        /// Queries treat edgeRadius as growing the box by twice the radius on each axis, so the
        /// corners stay square; Unity rounds the corners by that radius.
        /// </summary>
        internal override void LocalBox(out Vector2 center, out Vector2 s)
        {
            center = offset;
            s = size + Vector2.one * (edgeRadius * 2f);
        }
    }

    public enum CapsuleDirection2D
    {
        Vertical = 0,
        Horizontal = 1
    }

    /// <summary>
    /// Queries treat the capsule as a plain box of the given size and ignore direction; Unity's
    /// capsule has rounded ends, so points near its corners count as inside here but not in Unity.
    /// </summary>
    public class CapsuleCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(0.5f, 1f);
        public CapsuleDirection2D direction { get; set; }

        internal override void LocalBox(out Vector2 center, out Vector2 s)
        {
            center = offset;
            s = size;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;

        private float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
            }
        }

        private Vector2 WorldCenter
        {
            get { return transform.TransformPoint(new Vector3(offset.x, offset.y, 0f)); }
        }

        internal override void LocalBox(out Vector2 center, out Vector2 s)
        {
            center = offset;
            s = Vector2.one * (radius * 2f);
        }

        internal override bool ContainsPoint(Vector2 point)
        {
            float r = WorldRadius;
            return (point - WorldCenter).sqrMagnitude <= r * r;
        }

        internal override bool TouchesCircle(Vector2 center, float r)
        {
            float sum = WorldRadius + r;
            return (center - WorldCenter).sqrMagnitude <= sum * sum;
        }

        internal override bool Cast(Vector2 origin, Vector2 direction, out float distance)
        {
            distance = 0f;
            Vector2 m = origin - WorldCenter;
            float r = WorldRadius;
            float b = Vector2.Dot(m, direction);
            float q = m.sqrMagnitude - r * r;
            float disc = b * b - q;
            if (b > 0f || disc < 0f) return false;
            distance = Math.Max(0f, -b - (float)Math.Sqrt(disc));
            return true;
        }
    }

    public class PolygonCollider2D : Collider2D
    {
        private Vector2[] pointsValue = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };

        public Vector2[] points
        {
            get { return (Vector2[])pointsValue.Clone(); }
            set { pointsValue = value == null ? new Vector2[0] : (Vector2[])value.Clone(); }
        }

        /// <summary>
        /// The stub holds exactly one path: pathCount always reads 1 and setting it does nothing,
        /// whereas Unity supports several paths.
        /// </summary>
        public int pathCount
        {
            get { return 1; }
            set { }
        }

        /// <summary>
        /// The index is ignored here, so every index reads or writes the single path; Unity throws
        /// for an index outside the paths it holds.
        /// </summary>
        public Vector2[] GetPath(int index)
        {
            return points;
        }

        public void SetPath(int index, Vector2[] path)
        {
            points = path;
        }

        internal override void LocalBox(out Vector2 center, out Vector2 s)
        {
            if (pointsValue.Length == 0)
            {
                center = offset;
                s = Vector2.zero;
                return;
            }
            Vector2 mn = pointsValue[0], mx = pointsValue[0];
            foreach (Vector2 p in pointsValue)
            {
                mn = Vector2.Min(mn, p);
                mx = Vector2.Max(mx, p);
            }
            center = (mn + mx) * 0.5f + offset;
            s = mx - mn;
        }

        internal override bool ContainsPoint(Vector2 point)
        {
            Vector2 l = ToLocal(point) - offset;
            bool inside = false;
            for (int i = 0, j = pointsValue.Length - 1; i < pointsValue.Length; j = i++)
            {
                Vector2 a = pointsValue[i], b = pointsValue[j];
                if ((a.y > l.y) != (b.y > l.y) && l.x < (b.x - a.x) * (l.y - a.y) / (b.y - a.y) + a.x) inside = !inside;
            }
            return inside;
        }
    }

    public class EdgeCollider2D : Collider2D
    {
        private Vector2[] pointsValue = { new Vector2(-0.5f, 0f), new Vector2(0.5f, 0f) };

        public float edgeRadius { get; set; }

        public Vector2[] points
        {
            get { return (Vector2[])pointsValue.Clone(); }
            set { pointsValue = value == null ? new Vector2[0] : (Vector2[])value.Clone(); }
        }

        public int pointCount
        {
            get { return pointsValue.Length; }
        }

        public int edgeCount
        {
            get { return Math.Max(0, pointsValue.Length - 1); }
        }

        internal override void LocalBox(out Vector2 center, out Vector2 s)
        {
            if (pointsValue.Length == 0)
            {
                center = offset;
                s = Vector2.zero;
                return;
            }
            Vector2 mn = pointsValue[0], mx = pointsValue[0];
            foreach (Vector2 p in pointsValue)
            {
                mn = Vector2.Min(mn, p);
                mx = Vector2.Max(mx, p);
            }
            center = (mn + mx) * 0.5f + offset;
            s = mx - mn + Vector2.one * (edgeRadius * 2f);
        }

        internal override bool ContainsPoint(Vector2 point)
        {
            Vector2 l = ToLocal(point) - offset;
            float limit = Math.Max(edgeRadius, 1e-5f);
            for (int i = 0; i + 1 < pointsValue.Length; i++)
            {
                Vector2 a = pointsValue[i], ab = pointsValue[i + 1] - a;
                float len = ab.sqrMagnitude;
                float t = len == 0f ? 0f : Math.Max(0f, Math.Min(1f, Vector2.Dot(l - a, ab) / len));
                if ((a + ab * t - l).magnitude <= limit) return true;
            }
            return false;
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }
        public RigidbodyType2D bodyType { get; set; }
        public float gravityScale { get; set; } = 1f;
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public bool simulated { get; set; } = true;
        public RigidbodyConstraints2D constraints { get; set; }
        public bool useFullKinematicContacts { get; set; }

        public bool isKinematic
        {
            get { return bodyType == RigidbodyType2D.Kinematic; }
            set { bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
        }

        public bool freezeRotation
        {
            get { return (constraints & RigidbodyConstraints2D.FreezeRotation) != 0; }
            set { constraints = value ? constraints | RigidbodyConstraints2D.FreezeRotation : constraints & ~RigidbodyConstraints2D.FreezeRotation; }
        }

        public Vector2 position
        {
            get { return transform.position; }
            set { MovePosition(value); }
        }

        /// <summary>The rotation about Z in degrees.</summary>
        public float rotation
        {
            get { return transform.eulerAngles.z; }
            set { MoveRotation(value); }
        }

        /// <summary>Changes the velocity as one physics step of the force would (nothing moves by itself).</summary>
        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            // In this stub the velocity changes at once, as if one fixed step had already run, and
            // the body stays where it is; Unity gathers the force and applies it during the next
            // physics step, which also moves the body.
            if (bodyType != RigidbodyType2D.Dynamic) return;
            float m = mass > 0f ? mass : 1f;
            Vector2 change = mode == ForceMode2D.Impulse ? force / m : force * (Time.fixedDeltaTime / m);
            velocity = velocity + change;
        }

        public void AddForce(Vector2 force)
        {
            AddForce(force, ForceMode2D.Force);
        }

        public void AddTorque(float torque)
        {
            AddTorque(torque, ForceMode2D.Force);
        }

        public void AddTorque(float torque, ForceMode2D mode)
        {
            if (bodyType != RigidbodyType2D.Dynamic || freezeRotation) return;
            float m = mass > 0f ? mass : 1f;
            angularVelocity += mode == ForceMode2D.Impulse ? torque / m : torque * Time.fixedDeltaTime / m;
        }

        /// <summary>
        /// The transform moves at once; Unity moves the body during the next physics step, with
        /// interpolation.
        /// </summary>
        public void MovePosition(Vector2 position)
        {
            Vector3 p = transform.position;
            transform.position = new Vector3(position.x, position.y, p.z);
        }

        public void MoveRotation(float angle)
        {
            Vector3 e = transform.eulerAngles;
            transform.eulerAngles = new Vector3(e.x, e.y, angle);
        }

        /// <summary>
        /// Sleep and WakeUp have empty bodies here; in Unity they change the body's sleep state.
        /// </summary>
        public void Sleep()
        {
        }

        public void WakeUp()
        {
        }

        /// <summary>
        /// Always false and IsAwake always true in this stub, whatever was called; Unity reports
        /// the body's real sleep state.
        /// </summary>
        public bool IsSleeping()
        {
            return false;
        }

        public bool IsAwake()
        {
            return true;
        }
    }

    public struct ContactPoint2D
    {
        internal ContactPoint2D(Vector2 point, Vector2 normal, Collider2D collider, Collider2D otherCollider, Vector2 relativeVelocity)
        {
            this.point = point;
            this.normal = normal;
            this.collider = collider;
            this.otherCollider = otherCollider;
            this.relativeVelocity = relativeVelocity;
        }

        public Vector2 point { get; private set; }
        public Vector2 normal { get; private set; }
        public Collider2D collider { get; private set; }
        public Collider2D otherCollider { get; private set; }
        public Vector2 relativeVelocity { get; private set; }

        public Rigidbody2D rigidbody
        {
            get { return collider != null ? collider.attachedRigidbody : null; }
        }

        /// <summary>
        /// Always 0 in this stub; Unity gives the distance between the two colliders at the
        /// contact.
        /// </summary>
        public float separation
        {
            get { return 0f; }
        }
    }

    /// <summary>What a 2D collision handler is told about the other object (made by Host.MakeCollision2D).</summary>
    public class Collision2D
    {
        private readonly ContactPoint2D[] contactPoints;

        internal Collision2D(Collider2D other, Collider2D self, Vector2 relativeVelocity, Vector2 point)
        {
            collider = other;
            otherCollider = self;
            this.relativeVelocity = relativeVelocity;
            // The stub makes one contact whose normal points from the given point towards this
            // object's transform position; Unity reports the real contacts with surface normals.
            Vector2 normal = self != null ? ((Vector2)self.transform.position - point).normalized : Vector2.zero;
            contactPoints = new[] { new ContactPoint2D(point, normal, other, self, relativeVelocity) };
        }

        /// <summary>The other object's collider.</summary>
        public Collider2D collider { get; private set; }

        /// <summary>This object's collider.</summary>
        public Collider2D otherCollider { get; private set; }

        public Vector2 relativeVelocity { get; private set; }
        public bool enabled { get { return true; } }

        public GameObject gameObject
        {
            get { return collider != null ? collider.gameObject : null; }
        }

        public Transform transform
        {
            get { return collider != null ? collider.transform : null; }
        }

        public Rigidbody2D rigidbody
        {
            get { return collider != null ? collider.attachedRigidbody : null; }
        }

        public Rigidbody2D otherRigidbody
        {
            get { return otherCollider != null ? otherCollider.attachedRigidbody : null; }
        }

        public ContactPoint2D[] contacts
        {
            get { return (ContactPoint2D[])contactPoints.Clone(); }
        }

        public int contactCount
        {
            get { return contactPoints.Length; }
        }

        public ContactPoint2D GetContact(int index)
        {
            return contactPoints[index];
        }
    }

    public struct RaycastHit2D
    {
        private Collider2D hitCollider;

        internal RaycastHit2D(Collider2D collider, Vector2 point, Vector2 normal, float distance, float fraction)
        {
            hitCollider = collider;
            this.point = point;
            this.normal = normal;
            this.distance = distance;
            this.fraction = fraction;
        }

        public Vector2 point { get; set; }
        public Vector2 normal { get; set; }
        public float distance { get; set; }
        public float fraction { get; set; }

        public Vector2 centroid
        {
            get { return point; }
        }

        public Collider2D collider
        {
            get { return hitCollider; }
        }

        public Transform transform
        {
            get { return hitCollider != null ? hitCollider.transform : null; }
        }

        public Rigidbody2D rigidbody
        {
            get { return hitCollider != null ? hitCollider.attachedRigidbody : null; }
        }

        public static implicit operator bool(RaycastHit2D hit)
        {
            return hit.hitCollider != null;
        }
    }

    public static class Physics2D
    {
        public const int IgnoreRaycastLayer = 4;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = ~0;

        static Physics2D()
        {
            RenderStatics.OnReset(() =>
            {
                gravity = new Vector2(0f, -9.81f);
                queriesHitTriggers = true;
                queriesStartInColliders = true;
            });
        }

        public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);
        public static bool queriesHitTriggers { get; set; } = true;
        public static bool queriesStartInColliders { get; set; } = true;

        /// <summary>The enabled colliders of active objects in the physics world (body simulated) that the mask lets through.</summary>
        private static List<Collider2D> Candidates(int layerMask)
        {
            List<Collider2D> list = new List<Collider2D>();
            foreach (Object o in Object.FindObjectsOfType(typeof(Collider2D)))
            {
                Collider2D c = (Collider2D)o;
                if (!c.enabled || c.isTrigger && !queriesHitTriggers) continue;
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Rigidbody2D body = c.attachedRigidbody;
                if (body != null && !body.simulated) continue;
                list.Add(c);
            }
            return list;
        }

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            Vector2 dir = direction.normalized;
            bool probe = dir.sqrMagnitude == 0f;
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            foreach (Collider2D c in Candidates(layerMask))
            {
                if (c.ContainsPoint(origin))
                {
                    if (queriesStartInColliders || probe) hits.Add(new RaycastHit2D(c, origin, -dir, 0f, 0f));
                    continue;
                }
                if (probe) continue;
                float d;
                if (!c.Cast(origin, dir, out d) || d > distance) continue;
                float fraction = float.IsInfinity(distance) ? 0f : d / distance;
                // The normal is set to the reverse of the ray direction, not the surface normal
                // Unity reports, so for a box hit at an angle it is not perpendicular to the face.
                hits.Add(new RaycastHit2D(c, origin + dir * d, -dir, d, fraction));
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction) { return RaycastAll(origin, direction, float.PositiveInfinity, DefaultRaycastLayers); }
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance) { return RaycastAll(origin, direction, distance, DefaultRaycastLayers); }

        /// <summary>The nearest hit; a zero direction finds a collider holding the origin.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            RaycastHit2D[] hits = RaycastAll(origin, direction, distance, layerMask);
            return hits.Length > 0 ? hits[0] : default(RaycastHit2D);
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) { return Raycast(origin, direction, float.PositiveInfinity, DefaultRaycastLayers); }
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) { return Raycast(origin, direction, distance, DefaultRaycastLayers); }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask)
        {
            List<Collider2D> found = new List<Collider2D>();
            foreach (Collider2D c in Candidates(layerMask))
            {
                if (c.TouchesCircle(point, radius)) found.Add(c);
            }
            return found.ToArray();
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) { return OverlapCircleAll(point, radius, AllLayers); }

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
        {
            Collider2D[] all = OverlapCircleAll(point, radius, layerMask);
            return all.Length > 0 ? all[0] : null;
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius) { return OverlapCircle(point, radius, AllLayers); }

        public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask)
        {
            List<Collider2D> found = new List<Collider2D>();
            foreach (Collider2D c in Candidates(layerMask))
            {
                if (c.ContainsPoint(point)) found.Add(c);
            }
            return found.ToArray();
        }

        public static Collider2D[] OverlapPointAll(Vector2 point) { return OverlapPointAll(point, AllLayers); }

        public static Collider2D OverlapPoint(Vector2 point, int layerMask)
        {
            Collider2D[] all = OverlapPointAll(point, layerMask);
            return all.Length > 0 ? all[0] : null;
        }

        public static Collider2D OverlapPoint(Vector2 point) { return OverlapPoint(point, AllLayers); }
    }
}
