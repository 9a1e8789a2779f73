// Stand-in for UnityEngine.Shader and UnityEngine.Material (the Unity engine): a shader is a name
// with property ids and global values; a material keeps every value set on it (floats, ints,
// colours, vectors, textures with offset and scale, matrices, arrays, keywords), by name or by
// property id, so a test can read what a game asked the shader to show. Nothing is drawn.
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class Shader : Object
    {
        private static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        private static readonly List<string> names = new List<string>();
        private static readonly Dictionary<string, float> globalFloats = new Dictionary<string, float>();
        private static readonly Dictionary<string, Vector4> globalVectors = new Dictionary<string, Vector4>();
        private static readonly Dictionary<string, Color> globalColors = new Dictionary<string, Color>();
        private static readonly Dictionary<string, Texture> globalTextures = new Dictionary<string, Texture>();
        private static readonly Dictionary<string, Matrix4x4> globalMatrices = new Dictionary<string, Matrix4x4>();
        private static readonly HashSet<string> globalKeywords = new HashSet<string>();
        private static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();

        static Shader()
        {
            // Property ids stay as they are (games keep them in static fields); global values are cleared.
            RenderStatics.OnReset(() =>
            {
                globalFloats.Clear();
                globalVectors.Clear();
                globalColors.Clear();
                globalTextures.Clear();
                globalMatrices.Clear();
                globalKeywords.Clear();
                found.Clear();
            });
        }

        public Shader()
        {
        }

        internal Shader(string shaderName)
        {
            name = shaderName;
        }

        public bool isSupported
        {
            // Always true in this stub; in Unity it reports whether the shader can run on the
            // current graphics hardware.
            get { return true; }
        }

        /// <summary>
        /// Settable here and 2000 for every shader unless set; in Unity it is read-only and comes
        /// from the shader's own queue tag.
        /// </summary>
        public int renderQueue { get; set; } = 2000;

        /// <summary>Returns a shader of that name (every shader name is known to the stand-in).</summary>
        public static Shader Find(string name)
        {
            if (name == null) return null;
            Shader shader;
            // Any non-null name gives a shader here: it is made on the first request and the same
            // instance is returned for that name until Reset empties the cache. Unity returns null
            // for a name it cannot find.
            if (!found.TryGetValue(name, out shader) || shader == null)
            {
                shader = new Shader(name);
                found[name] = shader;
            }
            return shader;
        }

        public static int PropertyToID(string name)
        {
            if (name == null) name = "";
            lock (ids)
            {
                int id;
                if (!ids.TryGetValue(name, out id))
                {
                    // Ids here are 1, 2, 3 and so on in order of first request, so the first new
                    // name gets 1 and the next gets 2. Unity assigns its own values, so the
                    // numbers differ from the engine's.
                    id = names.Count + 1;
                    ids[name] = id;
                    names.Add(name);
                }
                return id;
            }
        }

        internal static string IDToName(int id)
        {
            lock (ids)
            {
                if (id >= 1 && id <= names.Count) return names[id - 1];
                return "#" + id;
            }
        }

        public static void SetGlobalFloat(string name, float value) { globalFloats[name] = value; }
        public static void SetGlobalFloat(int nameID, float value) { SetGlobalFloat(IDToName(nameID), value); }
        public static float GetGlobalFloat(string name) { float v; return globalFloats.TryGetValue(name, out v) ? v : 0f; }
        public static float GetGlobalFloat(int nameID) { return GetGlobalFloat(IDToName(nameID)); }
        public static void SetGlobalInt(string name, int value) { SetGlobalFloat(name, value); }
        public static void SetGlobalInt(int nameID, int value) { SetGlobalFloat(nameID, value); }
        public static int GetGlobalInt(string name) { return (int)GetGlobalFloat(name); }
        public static int GetGlobalInt(int nameID) { return (int)GetGlobalFloat(nameID); }
        public static void SetGlobalVector(string name, Vector4 value) { globalVectors[name] = value; }
        public static void SetGlobalVector(int nameID, Vector4 value) { SetGlobalVector(IDToName(nameID), value); }
        public static Vector4 GetGlobalVector(string name) { Vector4 v; return globalVectors.TryGetValue(name, out v) ? v : default(Vector4); }
        public static Vector4 GetGlobalVector(int nameID) { return GetGlobalVector(IDToName(nameID)); }
        public static void SetGlobalColor(string name, Color value) { globalColors[name] = value; }
        public static void SetGlobalColor(int nameID, Color value) { SetGlobalColor(IDToName(nameID), value); }
        public static Color GetGlobalColor(string name) { Color v; return globalColors.TryGetValue(name, out v) ? v : default(Color); }
        public static Color GetGlobalColor(int nameID) { return GetGlobalColor(IDToName(nameID)); }
        public static void SetGlobalTexture(string name, Texture value) { globalTextures[name] = value; }
        public static void SetGlobalTexture(int nameID, Texture value) { SetGlobalTexture(IDToName(nameID), value); }
        public static Texture GetGlobalTexture(string name) { Texture v; return globalTextures.TryGetValue(name, out v) ? v : null; }
        public static Texture GetGlobalTexture(int nameID) { return GetGlobalTexture(IDToName(nameID)); }
        public static void SetGlobalMatrix(string name, Matrix4x4 value) { globalMatrices[name] = value; }
        public static void SetGlobalMatrix(int nameID, Matrix4x4 value) { SetGlobalMatrix(IDToName(nameID), value); }
        public static void EnableKeyword(string keyword) { globalKeywords.Add(keyword); }
        public static void DisableKeyword(string keyword) { globalKeywords.Remove(keyword); }
        public static bool IsKeywordEnabled(string keyword) { return globalKeywords.Contains(keyword); }
    }

    public class Material : Object
    {
        private Dictionary<string, float> floats = new Dictionary<string, float>();
        private Dictionary<string, Color> colors = new Dictionary<string, Color>();
        private Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
        private Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        private Dictionary<string, Vector2> textureOffsets = new Dictionary<string, Vector2>();
        private Dictionary<string, Vector2> textureScales = new Dictionary<string, Vector2>();
        private Dictionary<string, Matrix4x4> matrices = new Dictionary<string, Matrix4x4>();
        private Dictionary<string, float[]> floatArrays = new Dictionary<string, float[]>();
        private Dictionary<string, Vector4[]> vectorArrays = new Dictionary<string, Vector4[]>();
        private Dictionary<string, ComputeBuffer> buffers = new Dictionary<string, ComputeBuffer>();
        private HashSet<string> keywords = new HashSet<string>();
        private int renderQueueValue = -1;

        /// <summary>A blank material on a placeholder shader (what the host makes for unset fields).</summary>
        public Material() : this(new Shader("Standard"))
        {
        }

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            if (ReferenceEquals(source, null)) throw new System.ArgumentNullException("source");
            CopyFrom(source);
            name = source.name;
        }

        public Shader shader { get; set; }

        public int renderQueue
        {
            get
            {
                if (renderQueueValue >= 0) return renderQueueValue;
                return shader != null ? shader.renderQueue : 2000;
            }
            set { renderQueueValue = value; }
        }

        public Color color
        {
            get { return colors.ContainsKey("_Color") ? colors["_Color"] : Color.white; }
            set { SetColor("_Color", value); }
        }

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        public Vector2 mainTextureOffset
        {
            get { return GetTextureOffset("_MainTex"); }
            set { SetTextureOffset("_MainTex", value); }
        }

        public Vector2 mainTextureScale
        {
            get { return GetTextureScale("_MainTex"); }
            set { SetTextureScale("_MainTex", value); }
        }

        public string[] shaderKeywords
        {
            get { return new List<string>(keywords).ToArray(); }
            set { keywords = new HashSet<string>(value ?? new string[0]); }
        }

        public int passCount
        {
            // Fixed at 1 here; in Unity it is the number of passes in the material's shader.
            get { return 1; }
        }

        /// <summary>Every property is taken to exist on the placeholder shader, so a game's guarded set is kept.</summary>
        public bool HasProperty(string name) { return name != null; }
        public bool HasProperty(int nameID) { return true; }

        public void SetFloat(string name, float value) { floats[name] = value; }
        public void SetFloat(int nameID, float value) { SetFloat(Shader.IDToName(nameID), value); }
        public float GetFloat(string name) { float v; return floats.TryGetValue(name, out v) ? v : 0f; }
        public float GetFloat(int nameID) { return GetFloat(Shader.IDToName(nameID)); }

        // As in the engine, an int property is a float property.
        public void SetInt(string name, int value) { SetFloat(name, value); }
        public void SetInt(int nameID, int value) { SetFloat(nameID, value); }
        public int GetInt(string name) { return (int)GetFloat(name); }
        public int GetInt(int nameID) { return (int)GetFloat(nameID); }
        public void SetInteger(string name, int value) { SetFloat(name, value); }
        public void SetInteger(int nameID, int value) { SetFloat(nameID, value); }
        public int GetInteger(string name) { return (int)GetFloat(name); }
        public int GetInteger(int nameID) { return (int)GetFloat(nameID); }

        public void SetColor(string name, Color value) { colors[name] = value; vectors.Remove(name); }
        public void SetColor(int nameID, Color value) { SetColor(Shader.IDToName(nameID), value); }
        public Color GetColor(string name)
        {
            Color v;
            if (colors.TryGetValue(name, out v)) return v;
            Vector4 w;
            if (vectors.TryGetValue(name, out w)) return new Color(w.x, w.y, w.z, w.w);
            return name == "_Color" ? Color.white : default(Color);
        }
        public Color GetColor(int nameID) { return GetColor(Shader.IDToName(nameID)); }

        public void SetVector(string name, Vector4 value) { vectors[name] = value; colors.Remove(name); }
        public void SetVector(int nameID, Vector4 value) { SetVector(Shader.IDToName(nameID), value); }
        public Vector4 GetVector(string name)
        {
            Vector4 v;
            if (vectors.TryGetValue(name, out v)) return v;
            Color c;
            if (colors.TryGetValue(name, out c)) return new Vector4(c.r, c.g, c.b, c.a);
            return default(Vector4);
        }
        public Vector4 GetVector(int nameID) { return GetVector(Shader.IDToName(nameID)); }

        public void SetTexture(string name, Texture value) { textures[name] = value; }
        public void SetTexture(int nameID, Texture value) { SetTexture(Shader.IDToName(nameID), value); }
        public Texture GetTexture(string name) { Texture v; return textures.TryGetValue(name, out v) ? v : null; }
        public Texture GetTexture(int nameID) { return GetTexture(Shader.IDToName(nameID)); }
        public bool HasTexture(string name) { return textures.ContainsKey(name); }

        public void SetTextureOffset(string name, Vector2 value) { textureOffsets[name] = value; }
        public void SetTextureOffset(int nameID, Vector2 value) { SetTextureOffset(Shader.IDToName(nameID), value); }
        public Vector2 GetTextureOffset(string name) { Vector2 v; return textureOffsets.TryGetValue(name, out v) ? v : Vector2.zero; }
        public Vector2 GetTextureOffset(int nameID) { return GetTextureOffset(Shader.IDToName(nameID)); }
        public void SetTextureScale(string name, Vector2 value) { textureScales[name] = value; }
        public void SetTextureScale(int nameID, Vector2 value) { SetTextureScale(Shader.IDToName(nameID), value); }
        public Vector2 GetTextureScale(string name) { Vector2 v; return textureScales.TryGetValue(name, out v) ? v : Vector2.one; }
        public Vector2 GetTextureScale(int nameID) { return GetTextureScale(Shader.IDToName(nameID)); }

        public void SetMatrix(string name, Matrix4x4 value) { matrices[name] = value; }
        public void SetMatrix(int nameID, Matrix4x4 value) { SetMatrix(Shader.IDToName(nameID), value); }
        public Matrix4x4 GetMatrix(string name) { Matrix4x4 v; return matrices.TryGetValue(name, out v) ? v : default(Matrix4x4); }
        public Matrix4x4 GetMatrix(int nameID) { return GetMatrix(Shader.IDToName(nameID)); }

        public void SetFloatArray(string name, float[] values) { floatArrays[name] = values == null ? null : (float[])values.Clone(); }
        public void SetFloatArray(int nameID, float[] values) { SetFloatArray(Shader.IDToName(nameID), values); }
        public void SetFloatArray(string name, List<float> values) { floatArrays[name] = values == null ? null : values.ToArray(); }
        public void SetFloatArray(int nameID, List<float> values) { SetFloatArray(Shader.IDToName(nameID), values); }
        public float[] GetFloatArray(string name) { float[] v; return floatArrays.TryGetValue(name, out v) && v != null ? (float[])v.Clone() : null; }
        public float[] GetFloatArray(int nameID) { return GetFloatArray(Shader.IDToName(nameID)); }
        public void SetVectorArray(string name, Vector4[] values) { vectorArrays[name] = values == null ? null : (Vector4[])values.Clone(); }
        public void SetVectorArray(int nameID, Vector4[] values) { SetVectorArray(Shader.IDToName(nameID), values); }
        public void SetVectorArray(string name, List<Vector4> values) { vectorArrays[name] = values == null ? null : values.ToArray(); }
        public Vector4[] GetVectorArray(string name) { Vector4[] v; return vectorArrays.TryGetValue(name, out v) && v != null ? (Vector4[])v.Clone() : null; }
        public Vector4[] GetVectorArray(int nameID) { return GetVectorArray(Shader.IDToName(nameID)); }

        public void SetBuffer(string name, ComputeBuffer value) { buffers[name] = value; }
        public void SetBuffer(int nameID, ComputeBuffer value) { SetBuffer(Shader.IDToName(nameID), value); }

        public void EnableKeyword(string keyword) { keywords.Add(keyword); }
        public void DisableKeyword(string keyword) { keywords.Remove(keyword); }
        public bool IsKeywordEnabled(string keyword) { return keywords.Contains(keyword); }

        /// <summary>
        /// Always reports success and prepares nothing; in Unity it sets the pass up for drawing
        /// and returns false when the pass cannot be used.
        /// </summary>
        public bool SetPass(int pass) { return true; }

        public void CopyPropertiesFromMaterial(Material source)
        {
            if (ReferenceEquals(source, null)) throw new System.ArgumentNullException("source");
            Shader keep = shader;
            CopyFrom(source);
            shader = keep;
        }

        private void CopyFrom(Material source)
        {
            shader = source.shader;
            renderQueueValue = source.renderQueueValue;
            floats = new Dictionary<string, float>(source.floats);
            colors = new Dictionary<string, Color>(source.colors);
            vectors = new Dictionary<string, Vector4>(source.vectors);
            textures = new Dictionary<string, Texture>(source.textures);
            textureOffsets = new Dictionary<string, Vector2>(source.textureOffsets);
            textureScales = new Dictionary<string, Vector2>(source.textureScales);
            matrices = new Dictionary<string, Matrix4x4>(source.matrices);
            floatArrays = new Dictionary<string, float[]>(source.floatArrays);
            vectorArrays = new Dictionary<string, Vector4[]>(source.vectorArrays);
            buffers = new Dictionary<string, ComputeBuffer>(source.buffers);
            keywords = new HashSet<string>(source.keywords);
        }

        protected internal override Object CloneObject()
        {
            Material copy = (Material)base.CloneObject();
            copy.CopyFrom(this);
            return copy;
        }
    }
}
