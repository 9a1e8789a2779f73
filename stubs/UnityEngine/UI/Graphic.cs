// Stand-in for UnityEngine.UI.Graphic and MaskableGraphic (Unity's UI package): the base of the UI
// elements that draw (Image, RawImage, Text...). It keeps colour, material and raycast flag, answers
// raycasts over its RectTransform, and builds its mesh on demand (Host.UIMesh) from OnPopulateMesh and
// the mesh effects on the object; nothing is drawn.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    [DisallowMultipleComponent]
    public abstract class Graphic : UIBehaviour
    {
        private static Material s_DefaultUI;

        [SerializeField]
        protected Material m_Material;

        [SerializeField]
        private Color m_Color = Color.white;

        [SerializeField]
        private bool m_RaycastTarget = true;

        private bool m_VerticesDirty = true;
        private bool m_MaterialDirty = true;

        /// <summary>The shared material of graphics that have none of their own (as Unity's default UI material).</summary>
        public static Material defaultGraphicMaterial
        {
            get
            {
                if (s_DefaultUI == null)
                {
                    UnityEngine.StandIn.Host.EnsureUIHooks();
                    s_DefaultUI = new Material(Shader.Find("UI/Default"));
                    s_DefaultUI.name = "Default UI Material";
                }
                return s_DefaultUI;
            }
        }

        internal static void ResetStatics()
        {
            s_DefaultUI = null;
        }

        public virtual Color color
        {
            get { return m_Color; }
            set
            {
                if (m_Color == value)
                {
                    return;
                }
                m_Color = value;
                SetVerticesDirty();
            }
        }

        public virtual bool raycastTarget
        {
            get { return m_RaycastTarget; }
            set { m_RaycastTarget = value; }
        }

        public virtual Material defaultMaterial
        {
            get { return defaultGraphicMaterial; }
        }

        public virtual Material material
        {
            get { return m_Material != null ? m_Material : defaultMaterial; }
            set
            {
                if (m_Material == value)
                {
                    return;
                }
                m_Material = value;
                SetMaterialDirty();
            }
        }

        public virtual Texture mainTexture
        {
            get { return null; }
        }

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }

        /// <summary>The nearest enabled canvas above the graphic.</summary>
        public Canvas canvas
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Canvas c = t.GetComponent<Canvas>();
                    if (c != null && c.enabled)
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        /// <summary>Whether the mesh was marked for rebuilding since it was last built.</summary>
        internal bool verticesDirty
        {
            get { return m_VerticesDirty; }
        }

        internal bool materialDirty
        {
            get { return m_MaterialDirty; }
        }

        public virtual void SetAllDirty()
        {
            SetLayoutDirty();
            SetVerticesDirty();
            SetMaterialDirty();
        }

        public virtual void SetLayoutDirty()
        {
            LayoutRebuilder.MarkLayoutForRebuild(rectTransform);
        }

        public virtual void SetVerticesDirty()
        {
            m_VerticesDirty = true;
        }

        public virtual void SetMaterialDirty()
        {
            m_MaterialDirty = true;
        }

        public virtual void SetNativeSize()
        {
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            SetAllDirty();
        }

        /// <summary>Fills the mesh: by default one quad over the rect in the graphic's colour.</summary>
        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            Rect r = rectTransform.rect;
            Color32 c = color;
            vh.Clear();
            vh.AddVert(new Vector3(r.xMin, r.yMin), c, new Vector2(0f, 0f));
            vh.AddVert(new Vector3(r.xMin, r.yMax), c, new Vector2(0f, 1f));
            vh.AddVert(new Vector3(r.xMax, r.yMax), c, new Vector2(1f, 1f));
            vh.AddVert(new Vector3(r.xMax, r.yMin), c, new Vector2(1f, 0f));
            vh.AddTriangle(0, 1, 2);
            vh.AddTriangle(2, 3, 0);
        }

        /// <summary>Builds the mesh as the canvas would before drawing: OnPopulateMesh, then every enabled mesh effect.</summary>
        internal List<UIVertex> BuildMesh()
        {
            VertexHelper vh = new VertexHelper();
            OnPopulateMesh(vh);
            foreach (Component c in GetComponents<Component>())
            {
                IMeshModifier modifier = c as IMeshModifier;
                Behaviour b = c as Behaviour;
                if (modifier != null && (b == null || b.enabled))
                {
                    modifier.ModifyMesh(vh);
                }
            }
            List<UIVertex> stream = new List<UIVertex>();
            vh.GetUIVertexStream(stream);
            m_VerticesDirty = false;
            m_MaterialDirty = false;
            return stream;
        }

        /// <summary>Whether the graphic takes a raycast at the screen point (the point is already inside its rect).</summary>
        public virtual bool Raycast(Vector2 sp, Camera eventCamera)
        {
            if (!isActiveAndEnabled)
            {
                return false;
            }
            return CanvasGroup.Allows(gameObject, false);
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
        [SerializeField]
        private bool m_Maskable = true;

        public bool maskable
        {
            get { return m_Maskable; }
            set { m_Maskable = value; }
        }
    }
}
