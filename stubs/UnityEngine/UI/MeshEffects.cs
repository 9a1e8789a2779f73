// Stand-in for UnityEngine.UI.BaseMeshEffect, IMeshModifier, Shadow and Outline (Unity's UI package):
// components that change the mesh of the graphic on their object when it is built (see
// Graphic.BuildMesh). Shadow adds a copy of the mesh offset by effectDistance in effectColor;
// Outline adds four such copies.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public interface IMeshModifier
    {
        void ModifyMesh(VertexHelper verts);
    }

    public abstract class BaseMeshEffect : UIBehaviour, IMeshModifier
    {
        protected Graphic graphic
        {
            get { return GetComponent<Graphic>(); }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (graphic != null)
            {
                graphic.SetVerticesDirty();
            }
        }

        protected override void OnDisable()
        {
            if (graphic != null)
            {
                graphic.SetVerticesDirty();
            }
            base.OnDisable();
        }

        public abstract void ModifyMesh(VertexHelper vh);
    }

    public class Shadow : BaseMeshEffect
    {
        [SerializeField]
        private Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);

        [SerializeField]
        private Vector2 m_EffectDistance = new Vector2(1f, -1f);

        [SerializeField]
        private bool m_UseGraphicAlpha = true;

        public Color effectColor
        {
            get { return m_EffectColor; }
            set { m_EffectColor = value; SetDirty(); }
        }

        public Vector2 effectDistance
        {
            get { return m_EffectDistance; }
            // Any distance is kept as given here, unlike Unity, which clamps each component of
            // effectDistance to between -600 and 600.
            set { m_EffectDistance = value; SetDirty(); }
        }

        public bool useGraphicAlpha
        {
            get { return m_UseGraphicAlpha; }
            set { m_UseGraphicAlpha = value; SetDirty(); }
        }

        private void SetDirty()
        {
            if (graphic != null)
            {
                graphic.SetVerticesDirty();
            }
        }

        /// <summary>Puts a copy of vertices [start, end) in front of the stream, moved by (x, y) and coloured.</summary>
        protected void ApplyShadow(List<UIVertex> verts, Color32 color, int start, int end, float x, float y)
        {
            List<UIVertex> copies = new List<UIVertex>();
            for (int i = start; i < end; i++)
            {
                UIVertex v = verts[i];
                v.position = new Vector3(v.position.x + x, v.position.y + y, v.position.z);
                Color32 c = color;
                if (m_UseGraphicAlpha)
                {
                    c.a = (byte)(c.a * verts[i].color.a / 255);
                }
                v.color = c;
                copies.Add(v);
            }
            verts.InsertRange(0, copies);
        }

        public override void ModifyMesh(VertexHelper vh)
        {
            if (!IsActive())
            {
                return;
            }
            List<UIVertex> output = new List<UIVertex>();
            vh.GetUIVertexStream(output);
            ApplyShadow(output, effectColor, 0, output.Count, effectDistance.x, effectDistance.y);
            vh.Clear();
            vh.AddUIVertexTriangleStream(output);
        }
    }

    public class Outline : Shadow
    {
        public override void ModifyMesh(VertexHelper vh)
        {
            if (!IsActive())
            {
                return;
            }
            List<UIVertex> output = new List<UIVertex>();
            vh.GetUIVertexStream(output);
            int count = output.Count;
            ApplyShadow(output, effectColor, 0, count, effectDistance.x, effectDistance.y);
            // Each call copies the last count vertices (the original mesh) and puts the copy in
            // front, so the four copies end up in reverse order of the calls; Unity's Outline
            // keeps them in call order, still ahead of the original.
            ApplyShadow(output, effectColor, output.Count - count, output.Count, effectDistance.x, -effectDistance.y);
            ApplyShadow(output, effectColor, output.Count - count, output.Count, -effectDistance.x, effectDistance.y);
            ApplyShadow(output, effectColor, output.Count - count, output.Count, -effectDistance.x, -effectDistance.y);
            vh.Clear();
            vh.AddUIVertexTriangleStream(output);
        }
    }
}
