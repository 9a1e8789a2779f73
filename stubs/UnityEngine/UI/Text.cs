// Stand-in for UnityEngine.UI.Text (Unity's UI package): keeps the string and the font settings that
// are set on it (nothing is laid out or drawn). A null string reads back as "", as in Unity.
using UnityEngine;

namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        [SerializeField]
        protected string m_Text = "";

        [SerializeField]
        private Font m_Font;

        [SerializeField]
        private int m_FontSize = 14;

        [SerializeField]
        private FontStyle m_FontStyle = FontStyle.Normal;

        [SerializeField]
        private TextAnchor m_Alignment = TextAnchor.UpperLeft;

        [SerializeField]
        private float m_LineSpacing = 1f;

        public virtual string text
        {
            get { return m_Text; }
            set
            {
                string v = value ?? "";
                if (m_Text == v)
                {
                    return;
                }
                m_Text = v;
                SetVerticesDirty();
                SetLayoutDirty();
            }
        }

        public Font font
        {
            get { return m_Font; }
            // Setting the same font again still marks everything dirty here, and the font is never
            // registered for font texture rebuilds; Unity's Text returns early on an unchanged
            // font and tracks the font while the text is active.
            set { m_Font = value; SetAllDirty(); }
        }

        public int fontSize
        {
            get { return m_FontSize; }
            set { m_FontSize = value; SetVerticesDirty(); SetLayoutDirty(); }
        }

        public FontStyle fontStyle
        {
            get { return m_FontStyle; }
            set { m_FontStyle = value; SetVerticesDirty(); SetLayoutDirty(); }
        }

        public TextAnchor alignment
        {
            get { return m_Alignment; }
            set { m_Alignment = value; SetVerticesDirty(); }
        }

        public float lineSpacing
        {
            get { return m_LineSpacing; }
            set { m_LineSpacing = value; SetVerticesDirty(); SetLayoutDirty(); }
        }
    }
}
