// Stand-in for UnityEngine.Graphics, ComputeShader, ComputeBuffer, GraphicsBuffer, ScreenCapture,
// QualitySettings and RenderSettings (the Unity engine): drawing is inert. Graphics.Blit copies the
// pixels when the source holds some (a Texture2D, or a RenderTexture written before); a compute
// shader keeps the values and textures set on it and counts its dispatches; a compute buffer keeps
// its data; a screenshot writes a blank PNG of the screen's size.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.StandIn;

namespace UnityEngine
{
    /// <summary>
    /// Every Blit overload hands off to Texture.CopyPixels. ComputeShader keeps its settings in one
    /// name-keyed dictionary, which its clone copies. GraphicsBuffer wraps a ComputeBuffer for its
    /// storage. QualitySettings and RenderSettings return to their defaults through
    /// RenderStatics.OnReset.
    /// </summary>
    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest)
        {
            Texture.CopyPixels(source, dest);
        }

        /// <summary>Copies the pixels; the material's shader is not run.</summary>
        public static void Blit(Texture source, RenderTexture dest, Material mat)
        {
            Texture.CopyPixels(source, dest);
        }

        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass)
        {
            Texture.CopyPixels(source, dest);
        }
    }

    public class ComputeShader : Object
    {
        private readonly List<string> kernels = new List<string>();
        private Dictionary<string, object> values = new Dictionary<string, object>();

        public ComputeShader()
        {
        }

        /// <summary>How many times Dispatch was called (the stand-in runs nothing).</summary>
        internal int DispatchCount { get; private set; }

        internal object GetValue(string name)
        {
            object v;
            return values.TryGetValue(name, out v) ? v : null;
        }

        /// <summary>
        /// Any unknown name is added and gets the next index, unlike Unity, which reports an error
        /// for a kernel the shader lacks.
        /// </summary>
        public int FindKernel(string name)
        {
            int i = kernels.IndexOf(name);
            if (i >= 0) return i;
            kernels.Add(name);
            return kernels.Count - 1;
        }

        public bool HasKernel(string name)
        {
            // This is always true here, unlike Unity, which checks the shader.
            return true;
        }

        public void GetKernelThreadGroupSizes(int kernelIndex, out uint x, out uint y, out uint z)
        {
            // These sizes are fixed for every kernel, while Unity returns the kernel's own
            // numthreads.
            x = 8;
            y = 8;
            z = 1;
        }

        public void SetInt(string name, int val) { values[name] = val; }
        public void SetInt(int nameID, int val) { SetInt(Shader.IDToName(nameID), val); }
        public void SetFloat(string name, float val) { values[name] = val; }
        public void SetFloat(int nameID, float val) { SetFloat(Shader.IDToName(nameID), val); }
        public void SetBool(string name, bool val) { values[name] = val; }
        public void SetBool(int nameID, bool val) { SetBool(Shader.IDToName(nameID), val); }
        public void SetVector(string name, Vector4 val) { values[name] = val; }
        public void SetVector(int nameID, Vector4 val) { SetVector(Shader.IDToName(nameID), val); }
        public void SetMatrix(string name, Matrix4x4 val) { values[name] = val; }
        public void SetFloats(string name, params float[] vals) { values[name] = vals == null ? null : (float[])vals.Clone(); }
        public void SetInts(string name, params int[] vals) { values[name] = vals == null ? null : (int[])vals.Clone(); }
        public void SetVectorArray(string name, Vector4[] vals) { values[name] = vals == null ? null : (Vector4[])vals.Clone(); }
        /// <summary>
        /// The kernel index is ignored, so one name holds one texture or buffer for all kernels,
        /// unlike Unity, which binds per kernel.
        /// </summary>
        public void SetTexture(int kernelIndex, string name, Texture texture) { values[name] = texture; }
        public void SetTexture(int kernelIndex, int nameID, Texture texture) { SetTexture(kernelIndex, Shader.IDToName(nameID), texture); }
        public void SetBuffer(int kernelIndex, string name, ComputeBuffer buffer) { values[name] = buffer; }
        public void SetBuffer(int kernelIndex, int nameID, ComputeBuffer buffer) { SetBuffer(kernelIndex, Shader.IDToName(nameID), buffer); }

        /// <summary>Runs nothing (compute is inert); counted.</summary>
        public void Dispatch(int kernelIndex, int threadGroupsX, int threadGroupsY, int threadGroupsZ)
        {
            DispatchCount++;
        }

        protected internal override Object CloneObject()
        {
            ComputeShader copy = (ComputeShader)base.CloneObject();
            copy.values = new Dictionary<string, object>(values);
            return copy;
        }
    }

    public enum ComputeBufferType
    {
        Default = 0,
        Raw = 1,
        Append = 2,
        Counter = 4,
        Constant = 8,
        Structured = 16,
        IndirectArguments = 256
    }

    /// <summary>Keeps the data set on it: primitive arrays byte for byte, other arrays element for element.</summary>
    public class ComputeBuffer : IDisposable
    {
        private byte[] bytes;
        private Array elements;
        private bool released;

        public ComputeBuffer(int count, int stride) : this(count, stride, ComputeBufferType.Default)
        {
        }

        public ComputeBuffer(int count, int stride, ComputeBufferType type)
        {
            if (count <= 0) throw new ArgumentException("Attempting to create a zero length compute buffer", "count");
            // Unity also requires the stride to be a multiple of 4 and at most 2048; this stub
            // skips that check and ignores the type.
            if (stride <= 0) throw new ArgumentException("Attempting to create a compute buffer with a zero stride", "stride");
            this.count = count;
            this.stride = stride;
            bytes = new byte[(long)count * stride];
        }

        public int count { get; private set; }
        public int stride { get; private set; }
        public string name { get; set; }

        public bool IsValid()
        {
            return !released;
        }

        public void SetData(Array data)
        {
            if (data == null) throw new ArgumentNullException("data");
            if (data.GetType().GetElementType().IsPrimitive)
            {
                int n = Math.Min(Buffer.ByteLength(data), bytes.Length);
                Buffer.BlockCopy(data, 0, bytes, 0, n);
                elements = null;
            }
            else
            {
                elements = (Array)data.Clone();
            }
        }

        public void SetData<T>(List<T> data)
        {
            SetData(data.ToArray());
        }

        /// <summary>
        /// A non-primitive array, such as one of structs, is read back only into an array of the
        /// same element type; otherwise nothing is copied. Unity copies raw bytes, so any matching
        /// blittable type would receive the data.
        /// </summary>
        public void GetData(Array data)
        {
            if (data == null) throw new ArgumentNullException("data");
            if (data.GetType().GetElementType().IsPrimitive)
            {
                int n = Math.Min(Buffer.ByteLength(data), bytes.Length);
                Buffer.BlockCopy(bytes, 0, data, 0, n);
            }
            else if (elements != null && data.GetType().GetElementType() == elements.GetType().GetElementType())
            {
                Array.Copy(elements, data, Math.Min(elements.Length, data.Length));
            }
        }

        public void Release()
        {
            released = true;
        }

        public void Dispose()
        {
            Release();
        }
    }

    public class GraphicsBuffer : IDisposable
    {
        [Flags]
        public enum Target
        {
            Vertex = 1,
            Index = 2,
            CopySource = 4,
            CopyDestination = 8,
            Structured = 16,
            Raw = 32,
            Append = 64,
            Counter = 128,
            IndirectArguments = 256,
            Constant = 512
        }

        private readonly ComputeBuffer data;

        public GraphicsBuffer(Target target, int count, int stride)
        {
            this.target = target;
            data = new ComputeBuffer(count, stride);
        }

        public Target target { get; private set; }
        public int count { get { return data.count; } }
        public int stride { get { return data.stride; } }
        public void SetData(Array values) { data.SetData(values); }
        public void GetData(Array values) { data.GetData(values); }
        public bool IsValid() { return data.IsValid(); }
        public void Release() { data.Release(); }
        public void Dispose() { data.Release(); }
    }

    public static class ScreenCapture
    {
        /// <summary>Writes a blank (black) PNG of the screen's size to the path: nothing is drawn in the stand-in.</summary>
        public static void CaptureScreenshot(string filename)
        {
            CaptureScreenshot(filename, 1);
        }

        public static void CaptureScreenshot(string filename, int superSize)
        {
            int scale = Math.Max(1, superSize);
            int w = Math.Max(1, Screen.width * scale), h = Math.Max(1, Screen.height * scale);
            Color32[] pixels = new Color32[w * h];
            for (int i = 0; i < pixels.Length; i++) pixels[i] = new Color32(0, 0, 0, 255);
            try
            {
                // The file is written at once, while Unity writes it after the frame has rendered.
                File.WriteAllBytes(filename, Png.Encode(w, h, pixels));
            }
            catch (Exception e)
            {
                Debug.LogError("Failed to store screen shot (" + filename + "): " + e.Message);
            }
        }
    }

    public static class QualitySettings
    {
        private static int level = 3;
        private static readonly string[] levelNames = { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };

        static QualitySettings()
        {
            RenderStatics.OnReset(() =>
            {
                level = 3;
                vSyncCount = 1;
                antiAliasing = 0;
            });
        }

        public static string[] names
        {
            get { return (string[])levelNames.Clone(); }
        }

        public static int vSyncCount { get; set; } = 1;
        public static int antiAliasing { get; set; }

        public static int GetQualityLevel()
        {
            return level;
        }

        public static void SetQualityLevel(int index)
        {
            SetQualityLevel(index, true);
        }

        public static void SetQualityLevel(int index, bool applyExpensiveChanges)
        {
            // applyExpensiveChanges is ignored; only the clamped index is kept.
            level = Math.Max(0, Math.Min(levelNames.Length - 1, index));
        }
    }

    public static class RenderSettings
    {
        static RenderSettings()
        {
            RenderStatics.OnReset(() =>
            {
                fog = false;
                fogColor = new Color(0.5f, 0.5f, 0.5f, 1f);
                fogDensity = 0.01f;
                ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
                skybox = null;
            });
        }

        public static bool fog { get; set; }
        public static Color fogColor { get; set; } = new Color(0.5f, 0.5f, 0.5f, 1f);
        public static float fogDensity { get; set; } = 0.01f;
        public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
        public static Material skybox { get; set; }
    }
}
