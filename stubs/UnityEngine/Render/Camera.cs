// Stand-in for UnityEngine.Camera and CameraClearFlags (the Unity engine): a camera keeps its
// settings; Camera.main, allCameras and the screen/viewport/world conversions are real math for
// orthographic and perspective cameras over Screen.width/height (or the target texture's size).
// Drawing is inert: Render() draws no objects, it only clears a target texture to a solid colour.
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    /// <summary>
    /// Screen and viewport points convert through pixelRect, which scales the normalized rect by
    /// the target texture's size or else the screen's. Viewport and world points convert through
    /// the transform, using a half-height of orthographicSize or z times tan(fieldOfView/2), scaled
    /// by aspect for the width. The ray methods start their rays at the near plane.
    /// </summary>
    public enum CameraClearFlags
    {
        Skybox = 1,
        Color = 2,
        SolidColor = 2,
        Depth = 3,
        Nothing = 4
    }

    public class Camera : Behaviour
    {
        public enum MonoOrStereoscopicEye
        {
            Left = 0,
            Right = 1,
            Mono = 2
        }

        private bool hasAspect;
        private float aspectValue = 1f;

        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; } = new Color(0.192f, 0.302f, 0.475f, 0f);
        public RenderTexture targetTexture { get; set; }
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
        public Vector2 lensShift { get; set; }
        public bool usePhysicalProperties { get; set; }
        public int targetDisplay { get; set; }
        public bool allowHDR { get; set; }
        public bool allowMSAA { get; set; }

        /// <summary>The camera that is drawing now; the stand-in draws nothing, so it is null.</summary>
        public static Camera current
        {
            get { return null; }
        }

        /// <summary>The first enabled camera of an active object tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (Object o in FindObjectsOfType(typeof(Camera)))
                {
                    Camera c = (Camera)o;
                    if (c.gameObject.tag == "MainCamera") return c;
                }
                return null;
            }
        }

        /// <summary>The enabled cameras of active objects.</summary>
        public static Camera[] allCameras
        {
            get
            {
                Object[] found = FindObjectsOfType(typeof(Camera));
                Camera[] cameras = new Camera[found.Length];
                for (int i = 0; i < found.Length; i++) cameras[i] = (Camera)found[i];
                return cameras;
            }
        }

        public static int allCamerasCount
        {
            get { return allCameras.Length; }
        }

        public float aspect
        {
            get
            {
                if (hasAspect) return aspectValue;
                Rect p = pixelRect;
                return p.height > 0f ? p.width / p.height : 1f;
            }
            set
            {
                hasAspect = true;
                aspectValue = value;
            }
        }

        public void ResetAspect()
        {
            hasAspect = false;
        }

        private float TargetWidth
        {
            get { return targetTexture != null ? targetTexture.width : Screen.width; }
        }

        private float TargetHeight
        {
            get { return targetTexture != null ? targetTexture.height : Screen.height; }
        }

        public Rect pixelRect
        {
            get
            {
                Rect r = rect;
                float w = TargetWidth, h = TargetHeight;
                return new Rect(r.x * w, r.y * h, r.width * w, r.height * h);
            }
        }

        public int pixelWidth
        {
            get { return (int)pixelRect.width; }
        }

        public int pixelHeight
        {
            get { return (int)pixelRect.height; }
        }

        /// <summary>Draws no objects (rendering is inert); a solid-colour camera clears its target texture to its background colour.</summary>
        public void Render()
        {
            RenderTexture target = targetTexture;
            if (target == null || clearFlags != CameraClearFlags.SolidColor) return;
            Color[] pixels = target.Pixels(true);
            Color c = backgroundColor;
            for (int i = 0; i < pixels.Length; i++) pixels[i] = c;
        }

        // ---------------- conversions ----------------

        private Vector3 ViewToWorld(float vx, float vy, float z)
        {
            // lensShift and usePhysicalProperties never enter this math, unlike Unity, whose
            // projection applies the lens shift for a physical camera.
            float halfHeight = orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float halfWidth = halfHeight * aspect;
            Vector3 local = new Vector3((vx * 2f - 1f) * halfWidth, (vy * 2f - 1f) * halfHeight, z);
            return transform.position + transform.rotation * local;
        }

        private Vector3 WorldToView(Vector3 world)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (world - transform.position);
            float halfHeight = orthographic ? orthographicSize : local.z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float halfWidth = halfHeight * aspect;
            float vx = halfWidth == 0f ? 0.5f : local.x / halfWidth * 0.5f + 0.5f;
            float vy = halfHeight == 0f ? 0.5f : local.y / halfHeight * 0.5f + 0.5f;
            return new Vector3(vx, vy, local.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            Rect p = pixelRect;
            float vx = p.width == 0f ? 0f : (position.x - p.x) / p.width;
            float vy = p.height == 0f ? 0f : (position.y - p.y) / p.height;
            return new Vector3(vx, vy, position.z);
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            Rect p = pixelRect;
            return new Vector3(p.x + position.x * p.width, p.y + position.y * p.height, position.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            return ViewToWorld(position.x, position.y, position.z);
        }

        /// <summary>
        /// The eye argument is ignored in this stub and in every eye overload below, unlike Unity,
        /// which uses that eye's view and projection for a stereo camera.
        /// </summary>
        public Vector3 ViewportToWorldPoint(Vector3 position, MonoOrStereoscopicEye eye)
        {
            return ViewportToWorldPoint(position);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            return WorldToView(position);
        }

        public Vector3 WorldToViewportPoint(Vector3 position, MonoOrStereoscopicEye eye)
        {
            return WorldToViewportPoint(position);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 v = ScreenToViewportPoint(position);
            return ViewToWorld(v.x, v.y, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position, MonoOrStereoscopicEye eye)
        {
            return ScreenToWorldPoint(position);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return ViewportToScreenPoint(WorldToView(position));
        }

        public Vector3 WorldToScreenPoint(Vector3 position, MonoOrStereoscopicEye eye)
        {
            return WorldToScreenPoint(position);
        }

        public Ray ViewportPointToRay(Vector3 position)
        {
            Vector3 origin = ViewToWorld(position.x, position.y, nearClipPlane);
            if (orthographic) return new Ray(origin, transform.forward);
            return new Ray(origin, (origin - transform.position).normalized);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return ViewportPointToRay(ScreenToViewportPoint(position));
        }

        public Ray ScreenPointToRay(Vector3 position, MonoOrStereoscopicEye eye)
        {
            return ScreenPointToRay(position);
        }
    }
}
