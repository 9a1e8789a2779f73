// Stand-in for UnityEngine.Renderer, MeshRenderer, MeshFilter, Mesh, SpriteRenderer,
// SpriteDrawMode, LineRenderer, TrailRenderer, TextMesh, Font, Light and LightType
// (the Unity engine): renderers keep their settings and materials (reading `material` makes the
// renderer's own copy of the shared material on first use, as Unity does); bounds come from the
// transform; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class Renderer : Component
    {
        // Which renderer made (or was given) a material as its own. Kept outside the renderers so that
        // an Instantiate copy, which shares the materials, makes its own instance on first use.
        private static readonly ConditionalWeakTable<Material, Renderer> owners = new ConditionalWeakTable<Material, Renderer>();
        private Material[] shared = new Material[0];

        static Renderer()
        {
            RenderStatics.OnReset(() => owners.Clear());
        }

        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public int sortingLayerID { get; set; }
        public bool receiveShadows { get; set; } = true;

        /// <summary>The name of the shared material a renderer of this kind starts with (none).</summary>
        internal virtual string DefaultMaterialName
        {
            get { return null; }
        }

        private void EnsureDefault()
        {
            if (shared.Length > 0 || DefaultMaterialName == null) return;
            Material m = new Material(Shader.Find("Sprites/Default"));
            m.name = DefaultMaterialName;
            shared = new[] { m };
        }

        private bool Owns(Material m)
        {
            Renderer owner;
            return owners.TryGetValue(m, out owner) && ReferenceEquals(owner, this);
        }

        public Material sharedMaterial
        {
            get
            {
                EnsureDefault();
                return shared.Length > 0 ? shared[0] : null;
            }
            set
            {
                Material[] s = shared.Length > 0 ? (Material[])shared.Clone() : new Material[1];
                s[0] = value;
                shared = s;
            }
        }

        public Material[] sharedMaterials
        {
            get
            {
                EnsureDefault();
                return (Material[])shared.Clone();
            }
            set { shared = value == null ? new Material[0] : (Material[])value.Clone(); }
        }

        /// <summary>This renderer's own material: the shared one is copied on first use ("name (Instance)"); one set here is its own.</summary>
        public Material material
        {
            get
            {
                EnsureDefault();
                if (shared.Length == 0)
                {
                    sharedMaterial = new Material(Shader.Find("Standard")) { name = "Default-Material" };
                }
                return Instance(0);
            }
            set
            {
                sharedMaterial = value;
                if (value != null) owners.AddOrUpdate(value, this);
            }
        }

        public Material[] materials
        {
            get
            {
                EnsureDefault();
                Material[] result = new Material[shared.Length];
                for (int i = 0; i < shared.Length; i++) result[i] = Instance(i);
                return result;
            }
            set
            {
                sharedMaterials = value;
                foreach (Material m in shared)
                {
                    if (m != null) owners.AddOrUpdate(m, this);
                }
            }
        }

        private Material Instance(int index)
        {
            Material m = shared[index];
            if (m == null || Owns(m)) return m;
            Material copy = new Material(m);
            copy.name = m.name + " (Instance)";
            owners.AddOrUpdate(copy, this);
            Material[] s = (Material[])shared.Clone();
            s[index] = copy;
            shared = s;
            return copy;
        }

        /// <summary>The box this renderer covers in the world, from its local box, the position and lossyScale.</summary>
        public Bounds bounds
        {
            get
            {
                Bounds local = LocalBounds;
                Vector3 scale = transform.lossyScale;
                // Rotation is ignored and only the scaled size is kept, unlike Unity, whose world
                // bounds are the axis-aligned box that holds the rotated local box.
                Vector3 size = Vector3.Scale(local.size, new Vector3(Math.Abs(scale.x), Math.Abs(scale.y), Math.Abs(scale.z)));
                return new Bounds(transform.TransformPoint(local.center), size);
            }
        }

        public Bounds localBounds
        {
            get { return LocalBounds; }
        }

        internal virtual Bounds LocalBounds
        {
            get
            {
                MeshFilter filter = GetComponent<MeshFilter>();
                if (filter != null && filter.sharedMesh != null) return filter.sharedMesh.bounds;
                return new Bounds(Vector3.zero, Vector3.one);
            }
        }

        /// <summary>Nothing is drawn, so a renderer counts as seen while it is enabled on an active object.</summary>
        public bool isVisible
        {
            get { return enabled && gameObject != null && gameObject.activeInHierarchy; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }

        /// <summary>The filter's mesh (the shared one; an empty one is made when there is none).</summary>
        public Mesh mesh
        {
            get
            {
                // The shared mesh itself is returned, unlike Unity, which duplicates a mesh shared
                // with other objects on first access, so that edits stay on this filter.
                if (sharedMesh == null) sharedMesh = new Mesh();
                return sharedMesh;
            }
            set { sharedMesh = value; }
        }
    }

    public class Mesh : Object
    {
        private Vector3[] verticesValue = new Vector3[0];
        private int[] trianglesValue = new int[0];
        private Vector2[] uvValue = new Vector2[0];
        private Color[] colorsValue = new Color[0];
        private Vector3[] normalsValue = new Vector3[0];

        public Mesh()
        {
        }

        public Bounds bounds { get; set; }

        public int vertexCount
        {
            get { return verticesValue.Length; }
        }

        public Vector3[] vertices
        {
            get { return (Vector3[])verticesValue.Clone(); }
            set { verticesValue = value == null ? new Vector3[0] : (Vector3[])value.Clone(); }
        }

        public int[] triangles
        {
            get { return (int[])trianglesValue.Clone(); }
            // Bounds are left as they were, unlike Unity, where assigning triangles recalculates
            // the bounds.
            set { trianglesValue = value == null ? new int[0] : (int[])value.Clone(); }
        }

        public Vector2[] uv
        {
            get { return (Vector2[])uvValue.Clone(); }
            set { uvValue = value == null ? new Vector2[0] : (Vector2[])value.Clone(); }
        }

        public Color[] colors
        {
            get { return (Color[])colorsValue.Clone(); }
            set { colorsValue = value == null ? new Color[0] : (Color[])value.Clone(); }
        }

        public Vector3[] normals
        {
            get { return (Vector3[])normalsValue.Clone(); }
            set { normalsValue = value == null ? new Vector3[0] : (Vector3[])value.Clone(); }
        }

        public void SetVertices(List<Vector3> inVertices) { vertices = inVertices.ToArray(); }
        /// <summary>
        /// The submesh index is ignored and the triangles replace the whole list, unlike Unity,
        /// which sets only that submesh.
        /// </summary>
        public void SetTriangles(int[] inTriangles, int submesh) { triangles = inTriangles; }
        public void SetTriangles(List<int> inTriangles, int submesh) { triangles = inTriangles.ToArray(); }
        /// <summary>
        /// Channels other than 0 are dropped here, while Unity stores them in the given UV channel.
        /// </summary>
        public void SetUVs(int channel, List<Vector2> inUVs) { if (channel == 0) uv = inUVs.ToArray(); }
        public void SetColors(List<Color> inColors) { colors = inColors.ToArray(); }

        public void Clear()
        {
            verticesValue = new Vector3[0];
            trianglesValue = new int[0];
            uvValue = new Vector2[0];
            colorsValue = new Color[0];
            normalsValue = new Vector3[0];
            bounds = default(Bounds);
        }

        public void RecalculateBounds()
        {
            if (verticesValue.Length == 0)
            {
                bounds = default(Bounds);
                return;
            }
            Bounds b = new Bounds(verticesValue[0], Vector3.zero);
            foreach (Vector3 v in verticesValue) b.Encapsulate(v);
            bounds = b;
        }

        /// <summary>Each vertex's normal is the normalized sum of the normals of the triangles that use it.</summary>
        public void RecalculateNormals()
        {
            Vector3[] n = new Vector3[verticesValue.Length];
            for (int t = 0; t + 2 < trianglesValue.Length; t += 3)
            {
                int a = trianglesValue[t], b = trianglesValue[t + 1], c = trianglesValue[t + 2];
                if (a >= n.Length || b >= n.Length || c >= n.Length) continue;
                Vector3 face = Vector3.Cross(verticesValue[b] - verticesValue[a], verticesValue[c] - verticesValue[a]);
                n[a] = n[a] + face;
                n[b] = n[b] + face;
                n[c] = n[c] + face;
            }
            for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
            normalsValue = n;
        }

        /// <summary>
        /// Nothing is computed in this stub, while Unity builds tangents from the normals and UVs.
        /// </summary>
        public void RecalculateTangents()
        {
        }

        /// <summary>
        /// This has no effect here; in Unity it only hints that the mesh will be updated often.
        /// </summary>
        public void MarkDynamic()
        {
        }
    }

    public enum SpriteDrawMode
    {
        Simple = 0,
        Sliced = 1,
        Tiled = 2
    }

    public enum SpriteMaskInteraction
    {
        None = 0,
        VisibleInsideMask = 1,
        VisibleOutsideMask = 2
    }

    public class SpriteRenderer : Renderer
    {
        private Vector2 sizeValue;
        private bool hasSize;

        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }
        public SpriteDrawMode drawMode { get; set; }
        public SpriteMaskInteraction maskInteraction { get; set; }

        /// <summary>The drawn size in local units: the sprite's size until set.</summary>
        public Vector2 size
        {
            get
            {
                if (hasSize) return sizeValue;
                if (sprite == null) return Vector2.zero;
                Vector3 s = sprite.bounds.size;
                return new Vector2(s.x, s.y);
            }
            set
            {
                sizeValue = value;
                hasSize = true;
            }
        }

        internal override string DefaultMaterialName
        {
            get { return "Sprites-Default"; }
        }

        internal override Bounds LocalBounds
        {
            get
            {
                if (sprite == null) return new Bounds(Vector3.zero, Vector3.zero);
                Bounds b = sprite.bounds;
                if (drawMode != SpriteDrawMode.Simple && hasSize) b = new Bounds(b.center, new Vector3(sizeValue.x, sizeValue.y, b.size.z));
                return b;
            }
        }
    }

    public enum LineAlignment
    {
        View = 0,
        TransformZ = 1
    }

    public class LineRenderer : Renderer
    {
        private Vector3[] positions = new Vector3[2];

        public bool useWorldSpace { get; set; } = true;
        public bool loop { get; set; }
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public float widthMultiplier { get; set; } = 1f;
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public int numCapVertices { get; set; }
        public int numCornerVertices { get; set; }
        public LineAlignment alignment { get; set; }
        public Gradient colorGradient { get; set; }

        internal override string DefaultMaterialName
        {
            get { return null; }
        }

        public int positionCount
        {
            get { return positions.Length; }
            set
            {
                Vector3[] p = new Vector3[Math.Max(0, value)];
                Array.Copy(positions, p, Math.Min(positions.Length, p.Length));
                positions = p;
            }
        }

        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= positions.Length) throw new IndexOutOfRangeException("LineRenderer.SetPosition index out of bounds!");
            Vector3[] p = (Vector3[])positions.Clone();
            p[index] = position;
            positions = p;
        }

        public Vector3 GetPosition(int index)
        {
            if (index < 0 || index >= positions.Length) throw new IndexOutOfRangeException("LineRenderer.GetPosition index out of bounds!");
            return positions[index];
        }

        /// <summary>Takes the points as the line's positions (the count becomes the array's length).</summary>
        public void SetPositions(Vector3[] newPositions)
        {
            // In this stub positionCount becomes the array's length, unlike Unity, where
            // positionCount is left as it is and must be set before SetPositions.
            positions = newPositions == null ? new Vector3[0] : (Vector3[])newPositions.Clone();
        }

        public int GetPositions(Vector3[] result)
        {
            if (result == null) return 0;
            int n = Math.Min(result.Length, positions.Length);
            Array.Copy(positions, result, n);
            return n;
        }

        internal override Bounds LocalBounds
        {
            get
            {
                if (positions.Length == 0) return new Bounds(Vector3.zero, Vector3.zero);
                Bounds b = new Bounds(positions[0], Vector3.zero);
                foreach (Vector3 p in positions) b.Encapsulate(p);
                return b;
            }
        }
    }

    public class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public float widthMultiplier { get; set; } = 1f;
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public bool emitting { get; set; } = true;
        public float minVertexDistance { get; set; } = 0.1f;

        /// <summary>
        /// Nothing is cleared here, while Unity removes all the trail's current points.
        /// </summary>
        public void Clear()
        {
        }
    }

    public class Font : Object
    {
        public Font()
        {
        }

        public Font(string name)
        {
            this.name = name;
        }

        public int fontSize { get; set; }
        /// <summary>
        /// This stub always reports true, unlike Unity, which gives false for fonts imported with a
        /// fixed character set.
        /// </summary>
        public bool dynamic { get { return true; } }
        public Material material { get; set; }
    }

    public class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Font font { get; set; }
        public int fontSize { get; set; }
        public float characterSize { get; set; } = 1f;
        public float lineSpacing { get; set; } = 1f;
        public float offsetZ { get; set; }
        public Color color { get; set; } = Color.white;
        public bool richText { get; set; } = true;
    }

    public enum LightType
    {
        Spot = 0,
        Directional = 1,
        Point = 2,
        Area = 3
    }

    public enum LightShadows
    {
        None = 0,
        Hard = 1,
        Soft = 2
    }

    public class Light : Behaviour
    {
        public LightType type { get; set; } = LightType.Point;
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1f;
        public float range { get; set; } = 10f;
        public float spotAngle { get; set; } = 30f;
        public LightShadows shadows { get; set; }
        public float shadowStrength { get; set; } = 1f;
        public int cullingMask { get; set; } = -1;
    }
}
