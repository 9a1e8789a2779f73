// Stand-in for UnityEngine.UI.CanvasScaler (Unity's UI package): computes the scale factor of its
// root canvas from the screen size each frame (constant pixel size: 1; scale with screen size: the
// screen against the reference resolution, matched on width or height).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(Canvas))]
    [DisallowMultipleComponent]
    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode
        {
            ConstantPixelSize = 0,
            ScaleWithScreenSize = 1,
            ConstantPhysicalSize = 2
        }

        public enum ScreenMatchMode
        {
            MatchWidthOrHeight = 0,
            Expand = 1,
            Shrink = 2
        }

        [SerializeField]
        private ScaleMode m_UiScaleMode = ScaleMode.ConstantPixelSize;

        [SerializeField]
        private Vector2 m_ReferenceResolution = new Vector2(800f, 600f);

        [SerializeField]
        private ScreenMatchMode m_ScreenMatchMode = ScreenMatchMode.MatchWidthOrHeight;

        [SerializeField]
        private float m_MatchWidthOrHeight;

        public ScaleMode uiScaleMode
        {
            get { return m_UiScaleMode; }
            set { m_UiScaleMode = value; Handle(); }
        }

        public Vector2 referenceResolution
        {
            get { return m_ReferenceResolution; }
            set { m_ReferenceResolution = value; Handle(); }
        }

        public ScreenMatchMode screenMatchMode
        {
            get { return m_ScreenMatchMode; }
            set { m_ScreenMatchMode = value; Handle(); }
        }

        public float matchWidthOrHeight
        {
            get { return m_MatchWidthOrHeight; }
            set { m_MatchWidthOrHeight = value; Handle(); }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            Handle();
        }

        protected override void OnDisable()
        {
            Canvas canvas = GetComponent<Canvas>();
            if (canvas != null)
            {
                canvas.scaleFactor = 1f;
            }
            base.OnDisable();
        }

        protected virtual void Update()
        {
            Handle();
        }

        /// <summary>The scale factor for the current screen.</summary>
        internal float ComputeScaleFactor()
        {
            // Only scale with screen size computes a ratio in this stub. Constant pixel size
            // always gives 1, ignoring the scale factor that Unity's CanvasScaler applies in that
            // mode, and constant physical size also gives 1, where Unity derives the factor from
            // the screen's DPI.
            if (m_UiScaleMode != ScaleMode.ScaleWithScreenSize || m_ReferenceResolution.x <= 0f || m_ReferenceResolution.y <= 0f)
            {
                return 1f;
            }
            float widthRatio = Screen.width / m_ReferenceResolution.x;
            float heightRatio = Screen.height / m_ReferenceResolution.y;
            switch (m_ScreenMatchMode)
            {
                case ScreenMatchMode.Expand:
                    return Mathf.Min(widthRatio, heightRatio);
                case ScreenMatchMode.Shrink:
                    return Mathf.Max(widthRatio, heightRatio);
                default:
                    // Matched in log space, so that 0.5 is the geometric mean of the two ratios.
                    float logWidth = Mathf.Log(widthRatio, 2f);
                    float logHeight = Mathf.Log(heightRatio, 2f);
                    return Mathf.Pow(2f, Mathf.Lerp(logWidth, logHeight, m_MatchWidthOrHeight));
            }
        }

        private void Handle()
        {
            if (gameObject == null || !isActiveAndEnabled)
            {
                return;
            }
            Canvas canvas = GetComponent<Canvas>();
            // Unity's scaler sets a world-space canvas's scale factor from its dynamic pixels per
            // unit, but this stub leaves that canvas untouched.
            if (canvas == null || !canvas.isRootCanvas || canvas.renderMode == RenderMode.WorldSpace)
            {
                return;
            }
            float scale = ComputeScaleFactor();
            if (canvas.scaleFactor != scale)
            {
                canvas.scaleFactor = scale;
            }
        }
    }
}
