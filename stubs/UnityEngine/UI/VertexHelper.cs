// Stand-in for UnityEngine.UIVertex and UnityEngine.UI.VertexHelper (Unity's UI package): the vertex
// and the mesh builder that a graphic fills in OnPopulateMesh.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct UIVertex
    {
        public Vector3 position;
        public Vector3 normal;
        public Color32 color;
        public Vector4 uv0;

        /// <summary>
        /// Unity's UIVertex also carries a tangent and further UV sets, and its simpleVert sets the
        /// tangent to (1, 0, 0, -1); this struct has neither, so vertices built here hold only
        /// position, normal, color and uv0.
        /// </summary>
        public static UIVertex simpleVert
        {
            get
            {
                UIVertex v = new UIVertex();
                v.normal = Vector3.back;
                v.color = new Color32(255, 255, 255, 255);
                return v;
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class VertexHelper : IDisposable
    {
        private readonly List<UIVertex> m_Vertices = new List<UIVertex>();
        private readonly List<int> m_Indices = new List<int>();

        public int currentVertCount
        {
            get { return m_Vertices.Count; }
        }

        public int currentIndexCount
        {
            get { return m_Indices.Count; }
        }

        public void Clear()
        {
            m_Vertices.Clear();
            m_Indices.Clear();
        }

        public void AddVert(Vector3 position, Color32 color, Vector2 uv0)
        {
            UIVertex v = UIVertex.simpleVert;
            v.position = position;
            v.color = color;
            v.uv0 = new Vector4(uv0.x, uv0.y, 0f, 0f);
            m_Vertices.Add(v);
        }

        public void AddVert(UIVertex v)
        {
            m_Vertices.Add(v);
        }

        public void AddTriangle(int idx0, int idx1, int idx2)
        {
            m_Indices.Add(idx0);
            m_Indices.Add(idx1);
            m_Indices.Add(idx2);
        }

        /// <summary>Adds four vertices as two triangles (0-1-2, 2-3-0).</summary>
        public void AddUIVertexQuad(UIVertex[] verts)
        {
            int start = m_Vertices.Count;
            for (int i = 0; i < 4; i++)
            {
                m_Vertices.Add(verts[i]);
            }
            AddTriangle(start, start + 1, start + 2);
            AddTriangle(start + 2, start + 3, start);
        }

        /// <summary>Adds a stream of triangles, three vertices each.</summary>
        public void AddUIVertexTriangleStream(List<UIVertex> verts)
        {
            if (verts == null)
            {
                return;
            }
            int start = m_Vertices.Count;
            m_Vertices.AddRange(verts);
            for (int i = 0; i < verts.Count; i++)
            {
                m_Indices.Add(start + i);
            }
        }

        /// <summary>The mesh as a stream of triangles, three vertices each.</summary>
        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            foreach (int i in m_Indices)
            {
                stream.Add(m_Vertices[i]);
            }
        }

        public void Dispose()
        {
            Clear();
        }
    }
}
