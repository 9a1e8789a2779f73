// Stand-in for UnityEngine.UI.LayoutGroup, GridLayoutGroup, HorizontalLayoutGroup, ContentSizeFitter
// and LayoutRebuilder (Unity's UI package). A layout group places its active child RectTransforms
// (anchored to its top left): the grid in cells of cellSize with spacing, row by row; the
// horizontal group side by side with spacing, keeping each child's size. Groups lay out when called
// (SetLayoutHorizontal/SetLayoutVertical, LayoutRebuilder.ForceRebuildLayoutImmediate) and, once a
// frame, when they were enabled, changed, or their children changed. A ContentSizeFitter with
// PreferredSize sizes its object to the layout group on it. Text is not measured.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Unlike Unity's LayoutGroup, this stub has no padding and no tracker driving the children's
    /// anchors, size and position, and it reads each child's current rect size rather than the
    /// preferred sizes Unity gathers from layout elements.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    [DisallowMultipleComponent]
    public abstract class LayoutGroup : UIBehaviour
    {
        private static readonly List<LayoutGroup> active = new List<LayoutGroup>();

        [SerializeField]
        protected TextAnchor m_ChildAlignment = TextAnchor.UpperLeft;

        private bool m_Dirty = true;
        private string m_Signature;

        public TextAnchor childAlignment
        {
            get { return m_ChildAlignment; }
            set { m_ChildAlignment = value; SetDirty(); }
        }

        protected RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }

        /// <summary>The active child RectTransforms, in sibling order.</summary>
        protected List<RectTransform> rectChildren
        {
            get
            {
                List<RectTransform> children = new List<RectTransform>();
                for (int i = 0; i < transform.childCount; i++)
                {
                    RectTransform child = transform.GetChild(i) as RectTransform;
                    if (child != null && child.gameObject.activeInHierarchy)
                    {
                        children.Add(child);
                    }
                }
                return children;
            }
        }

        public abstract void SetLayoutHorizontal();

        public abstract void SetLayoutVertical();

        /// <summary>The size the children need on an axis, or a negative number if the group cannot tell.</summary>
        internal abstract float PreferredSize(int axis);

        protected void SetDirty()
        {
            m_Dirty = true;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (!active.Contains(this))
            {
                active.Add(this);
            }
            SetDirty();
        }

        protected override void OnDisable()
        {
            active.Remove(this);
            base.OnDisable();
        }

        /// <summary>What a relayout depends on besides the group's own settings: its size and its active children.</summary>
        private string Signature()
        {
            Rect r = rectTransform.rect;
            string s = r.width + "x" + r.height;
            foreach (RectTransform child in rectChildren)
            {
                s += "," + child.GetInstanceID();
            }
            return s;
        }

        internal void Rebuild()
        {
            SetLayoutHorizontal();
            SetLayoutVertical();
            m_Dirty = false;
            m_Signature = Signature();
        }

        /// <summary>Lays out the enabled groups that changed since their last layout (once a frame).</summary>
        internal static void RebuildChanged()
        {
            foreach (LayoutGroup g in active.ToArray())
            {
                if (g == null || !g.isActiveAndEnabled)
                {
                    continue;
                }
                if (g.m_Dirty || g.Signature() != g.m_Signature)
                {
                    g.Rebuild();
                    ContentSizeFitter fitter = g.GetComponent<ContentSizeFitter>();
                    if (fitter != null && fitter.isActiveAndEnabled)
                    {
                        fitter.SetLayoutHorizontal();
                        fitter.SetLayoutVertical();
                    }
                }
            }
        }

        internal static void MarkDirty(RectTransform rect)
        {
            if (rect == null)
            {
                return;
            }
            LayoutGroup own = rect.GetComponent<LayoutGroup>();
            if (own != null)
            {
                own.SetDirty();
            }
            if (rect.parent != null)
            {
                LayoutGroup parentGroup = rect.parent.GetComponent<LayoutGroup>();
                if (parentGroup != null)
                {
                    parentGroup.SetDirty();
                }
            }
        }

        internal static void ResetAll()
        {
            active.Clear();
        }

        /// <summary>Where the children's block starts on an axis, measured from the left (x) or the top (y).</summary>
        protected float GetStartOffset(int axis, float requiredSpace)
        {
            float available = rectTransform.rect.size[axis];
            float surplus = available - requiredSpace;
            int alignment = (int)m_ChildAlignment;
            float alignmentOnAxis = axis == 0 ? (alignment % 3) * 0.5f : (alignment / 3) * 0.5f;
            return surplus * alignmentOnAxis;
        }

        /// <summary>Puts a child at pos from the left (x) or top (y) of the group, optionally with a new size.</summary>
        protected void SetChildAlongAxis(RectTransform child, int axis, float pos, float size)
        {
            child.anchorMin = Vector2.up;
            child.anchorMax = Vector2.up;
            Vector2 sizeDelta = child.sizeDelta;
            sizeDelta[axis] = size;
            child.sizeDelta = sizeDelta;
            Vector2 anchored = child.anchoredPosition;
            anchored[axis] = axis == 0 ? pos + size * child.pivot.x : -pos - size * (1f - child.pivot.y);
            child.anchoredPosition = anchored;
        }
    }

    /// <summary>
    /// Unity's grid also has startCorner and startAxis; this stub always fills from the upper left,
    /// row by row.
    /// </summary>
    public class GridLayoutGroup : LayoutGroup
    {
        public enum Constraint
        {
            Flexible = 0,
            FixedColumnCount = 1,
            FixedRowCount = 2
        }

        [SerializeField]
        protected Vector2 m_CellSize = new Vector2(100f, 100f);

        [SerializeField]
        protected Vector2 m_Spacing = Vector2.zero;

        [SerializeField]
        protected Constraint m_Constraint = Constraint.Flexible;

        [SerializeField]
        protected int m_ConstraintCount = 2;

        public Vector2 cellSize
        {
            get { return m_CellSize; }
            set { m_CellSize = value; SetDirty(); }
        }

        public Vector2 spacing
        {
            get { return m_Spacing; }
            set { m_Spacing = value; SetDirty(); }
        }

        public Constraint constraint
        {
            get { return m_Constraint; }
            set { m_Constraint = value; SetDirty(); }
        }

        public int constraintCount
        {
            get { return m_ConstraintCount; }
            set { m_ConstraintCount = Mathf.Max(1, value); SetDirty(); }
        }

        /// <summary>Columns and rows of the grid for n children (filled row by row).</summary>
        private void CellCounts(int n, out int columns, out int rows)
        {
            Vector2 size = rectTransform.rect.size;
            if (m_Constraint == Constraint.FixedColumnCount)
            {
                columns = m_ConstraintCount;
            }
            else if (m_Constraint == Constraint.FixedRowCount)
            {
                columns = Mathf.CeilToInt(n / (float)m_ConstraintCount - 0.001f);
            }
            else if (m_CellSize.x + m_Spacing.x <= 0f)
            {
                columns = int.MaxValue;
            }
            else
            {
                columns = Mathf.Max(1, Mathf.FloorToInt((size.x + m_Spacing.x + 0.001f) / (m_CellSize.x + m_Spacing.x)));
            }
            columns = Mathf.Clamp(columns, 1, Mathf.Max(1, n));
            rows = Mathf.Max(1, Mathf.CeilToInt(n / (float)columns));
        }

        /// <summary>Gives every child the cell size.</summary>
        public override void SetLayoutHorizontal()
        {
            foreach (RectTransform child in rectChildren)
            {
                child.anchorMin = Vector2.up;
                child.anchorMax = Vector2.up;
                child.sizeDelta = m_CellSize;
            }
        }

        /// <summary>Places every child in its cell.</summary>
        public override void SetLayoutVertical()
        {
            List<RectTransform> children = rectChildren;
            int columns, rows;
            CellCounts(children.Count, out columns, out rows);
            Vector2 required = new Vector2(columns * m_CellSize.x + (columns - 1) * m_Spacing.x, rows * m_CellSize.y + (rows - 1) * m_Spacing.y);
            float startX = GetStartOffset(0, required.x);
            float startY = GetStartOffset(1, required.y);
            for (int i = 0; i < children.Count; i++)
            {
                int x = i % columns;
                int y = i / columns;
                SetChildAlongAxis(children[i], 0, startX + (m_CellSize.x + m_Spacing.x) * x, m_CellSize.x);
                SetChildAlongAxis(children[i], 1, startY + (m_CellSize.y + m_Spacing.y) * y, m_CellSize.y);
            }
        }

        /// <summary>
        /// For Flexible, Unity's preferred width uses ceil(sqrt(n)) columns, and FixedColumnCount
        /// gives constraintCount columns even with fewer children; here both come from CellCounts,
        /// which fits columns to the current width and clamps them to n.
        /// </summary>
        internal override float PreferredSize(int axis)
        {
            int n = rectChildren.Count;
            if (n == 0)
            {
                return 0f;
            }
            int columns, rows;
            CellCounts(n, out columns, out rows);
            return axis == 0 ? columns * m_CellSize.x + (columns - 1) * m_Spacing.x : rows * m_CellSize.y + (rows - 1) * m_Spacing.y;
        }
    }

    /// <summary>
    /// Unlike Unity, this stub has no childControlWidth/Height, childScale or reverseArrangement,
    /// so children keep their sizes as in Unity with size control turned off.
    /// </summary>
    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        [SerializeField]
        protected float m_Spacing;

        [SerializeField]
        protected bool m_ChildForceExpandWidth = true;

        [SerializeField]
        protected bool m_ChildForceExpandHeight = true;

        public float spacing
        {
            get { return m_Spacing; }
            set { m_Spacing = value; SetDirty(); }
        }

        public bool childForceExpandWidth
        {
            get { return m_ChildForceExpandWidth; }
            set { m_ChildForceExpandWidth = value; SetDirty(); }
        }

        public bool childForceExpandHeight
        {
            get { return m_ChildForceExpandHeight; }
            set { m_ChildForceExpandHeight = value; SetDirty(); }
        }

        /// <summary>
        /// Places the children along an axis keeping their sizes: one after another with spacing when
        /// it is the group's axis (with force expand, the free space is shared out between their slots),
        /// else each one aligned inside the group.
        /// </summary>
        protected void SetChildrenAlongAxis(int axis, bool isVertical)
        {
            List<RectTransform> children = rectChildren;
            float groupSize = rectTransform.rect.size[axis];
            bool expand = axis == 0 ? m_ChildForceExpandWidth : m_ChildForceExpandHeight;
            int alignment = (int)m_ChildAlignment;
            float alignmentOnAxis = axis == 0 ? (alignment % 3) * 0.5f : (alignment / 3) * 0.5f;
            bool alongGroupAxis = (axis == 1) == isVertical;
            if (!alongGroupAxis)
            {
                foreach (RectTransform child in children)
                {
                    float size = child.rect.size[axis];
                    SetChildAlongAxis(child, axis, (groupSize - size) * alignmentOnAxis, size);
                }
                return;
            }
            float total = PreferredSize(axis);
            float extra = 0f;
            float start;
            if (expand && children.Count > 0 && groupSize > total)
            {
                extra = (groupSize - total) / children.Count;
                start = 0f;
            }
            else
            {
                start = GetStartOffset(axis, total);
            }
            float cursor = start;
            foreach (RectTransform child in children)
            {
                float size = child.rect.size[axis];
                SetChildAlongAxis(child, axis, cursor + extra * alignmentOnAxis, size);
                cursor += size + extra + m_Spacing;
            }
        }

        protected float SumAlongAxis(int axis)
        {
            List<RectTransform> children = rectChildren;
            float total = 0f;
            foreach (RectTransform child in children)
            {
                total += child.rect.size[axis];
            }
            if (children.Count > 1)
            {
                total += m_Spacing * (children.Count - 1);
            }
            return total;
        }

        protected float MaxAlongAxis(int axis)
        {
            float max = 0f;
            foreach (RectTransform child in rectChildren)
            {
                max = Mathf.Max(max, child.rect.size[axis]);
            }
            return max;
        }
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
        public override void SetLayoutHorizontal()
        {
            SetChildrenAlongAxis(0, false);
        }

        public override void SetLayoutVertical()
        {
            SetChildrenAlongAxis(1, false);
        }

        internal override float PreferredSize(int axis)
        {
            return axis == 0 ? SumAlongAxis(0) : MaxAlongAxis(1);
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public class ContentSizeFitter : UIBehaviour
    {
        public enum FitMode
        {
            Unconstrained = 0,
            MinSize = 1,
            PreferredSize = 2
        }

        [SerializeField]
        protected FitMode m_HorizontalFit = FitMode.Unconstrained;

        [SerializeField]
        protected FitMode m_VerticalFit = FitMode.Unconstrained;

        /// <summary>
        /// Unity's fitter setters mark the layout dirty; here a new mode takes effect only at the
        /// next fitter call.
        /// </summary>
        public FitMode horizontalFit
        {
            get { return m_HorizontalFit; }
            set { m_HorizontalFit = value; }
        }

        public FitMode verticalFit
        {
            get { return m_VerticalFit; }
            set { m_VerticalFit = value; }
        }

        private void Fit(int axis, FitMode mode)
        {
            if (mode == FitMode.Unconstrained)
            {
                return;
            }
            // Unity's fitter sizes to the preferred (or, for MinSize, minimum) size of all layout
            // elements on the object; this stub reads only a LayoutGroup's PreferredSize, treats
            // MinSize like PreferredSize, and leaves the size alone without a group.
            LayoutGroup group = GetComponent<LayoutGroup>();
            if (group == null || !group.isActiveAndEnabled)
            {
                return;
            }
            float size = group.PreferredSize(axis);
            if (size < 0f)
            {
                return;
            }
            RectTransform rt = (RectTransform)transform;
            rt.SetSizeWithCurrentAnchors(axis == 0 ? RectTransform.Axis.Horizontal : RectTransform.Axis.Vertical, size);
        }

        public virtual void SetLayoutHorizontal()
        {
            Fit(0, m_HorizontalFit);
        }

        public virtual void SetLayoutVertical()
        {
            Fit(1, m_VerticalFit);
        }
    }

    public class LayoutRebuilder
    {
        /// <summary>Lays out the subtree now: fitters from the innermost out, then groups from the outermost in.</summary>
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
            if (layoutRoot == null)
            {
                return;
            }
            List<ContentSizeFitter> fitters = layoutRoot.GetComponentsInChildren<ContentSizeFitter>().Where(f => f.enabled).ToList();
            List<LayoutGroup> groups = layoutRoot.GetComponentsInChildren<LayoutGroup>().Where(g => g.enabled).ToList();
            for (int i = fitters.Count - 1; i >= 0; i--)
            {
                fitters[i].SetLayoutHorizontal();
                fitters[i].SetLayoutVertical();
            }
            foreach (LayoutGroup g in groups)
            {
                g.Rebuild();
            }
            for (int i = fitters.Count - 1; i >= 0; i--)
            {
                fitters[i].SetLayoutHorizontal();
                fitters[i].SetLayoutVertical();
            }
        }

        /// <summary>Asks for the layout around rect to be redone at the end of the frame.</summary>
        public static void MarkLayoutForRebuild(RectTransform rect)
        {
            // Unity walks up to the outermost parent that has a layout group and queues that root
            // for rebuild with the canvas update registry; this stub only flags the rect's own
            // group and its direct parent's group.
            LayoutGroup.MarkDirty(rect);
        }

        internal static void RebuildAll()
        {
            LayoutGroup.RebuildChanged();
        }
    }
}
