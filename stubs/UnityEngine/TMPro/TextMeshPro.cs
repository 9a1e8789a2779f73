// Stand-in for TMPro.TMP_Text and TextMeshProUGUI (the TextMesh Pro package): they keep the string
// and the settings set on them; nothing is laid out or drawn.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public enum HorizontalAlignmentOptions
    {
        Left = 0x1,
        Center = 0x2,
        Right = 0x4,
        Justified = 0x8,
        Flush = 0x10,
        Geometry = 0x20
    }

    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField]
        protected string m_text = "";

        [SerializeField]
        protected HorizontalAlignmentOptions m_HorizontalAlignment = HorizontalAlignmentOptions.Left;

        public virtual string text
        {
            get { return m_text; }
            set
            {
                string v = value ?? "";
                if (m_text == v)
                {
                    return;
                }
                m_text = v;
                SetVerticesDirty();
                SetLayoutDirty();
            }
        }

        public HorizontalAlignmentOptions horizontalAlignment
        {
            get { return m_HorizontalAlignment; }
            set { m_HorizontalAlignment = value; SetVerticesDirty(); }
        }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
