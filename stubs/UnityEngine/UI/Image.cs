// Stand-in for UnityEngine.UI.Image and RawImage (Unity's UI package): they keep the sprite or
// texture, the image type and fill settings; SetNativeSize sizes the RectTransform to the art.
using UnityEngine;

namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        public enum Type
        {
            Simple = 0,
            Sliced = 1,
            Tiled = 2,
            Filled = 3
        }

        public enum FillMethod
        {
            Horizontal = 0,
            Vertical = 1,
            Radial90 = 2,
            Radial180 = 3,
            Radial360 = 4
        }

        [SerializeField]
        private Sprite m_Sprite;

        [SerializeField]
        private Type m_Type = Type.Simple;

        [SerializeField]
        private bool m_PreserveAspect;

        [SerializeField]
        private FillMethod m_FillMethod = FillMethod.Radial360;

        [SerializeField]
        private float m_FillAmount = 1f;

        [SerializeField]
        private bool m_FillClockwise = true;

        [SerializeField]
        private int m_FillOrigin;

        private float m_AlphaHitTestMinimumThreshold;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set
            {
                if (m_Sprite == value)
                {
                    return;
                }
                m_Sprite = value;
                SetAllDirty();
            }
        }

        public Type type
        {
            get { return m_Type; }
            set { m_Type = value; SetVerticesDirty(); }
        }

        public bool preserveAspect
        {
            get { return m_PreserveAspect; }
            set { m_PreserveAspect = value; SetVerticesDirty(); }
        }

        public FillMethod fillMethod
        {
            get { return m_FillMethod; }
            set { m_FillMethod = value; SetVerticesDirty(); }
        }

        /// <summary>How much of a Filled image shows, from 0 to 1.</summary>
        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); SetVerticesDirty(); }
        }

        public bool fillClockwise
        {
            get { return m_FillClockwise; }
            set { m_FillClockwise = value; SetVerticesDirty(); }
        }

        public int fillOrigin
        {
            get { return m_FillOrigin; }
            set { m_FillOrigin = value; SetVerticesDirty(); }
        }

        /// <summary>Kept only: the stand-in has no pixels to test, so every point in the rect hits.</summary>
        public float alphaHitTestMinimumThreshold
        {
            get { return m_AlphaHitTestMinimumThreshold; }
            set { m_AlphaHitTestMinimumThreshold = value; }
        }

        public override Texture mainTexture
        {
            get { return m_Sprite == null ? null : m_Sprite.texture; }
        }

        /// <summary>Sprite pixels per UI unit: the sprite's pixels per unit over the canvas's reference.</summary>
        private float NativePixelsPerUnit
        {
            get
            {
                float spritePpu = m_Sprite != null ? m_Sprite.pixelsPerUnit : 100f;
                Canvas c = canvas;
                float referencePpu = c != null ? c.referencePixelsPerUnit : 100f;
                return referencePpu > 0f ? spritePpu / referencePpu : spritePpu;
            }
        }

        /// <summary>Sizes the RectTransform to the sprite's pixel size (anchors collapsed to anchorMin).</summary>
        public override void SetNativeSize()
        {
            if (m_Sprite == null)
            {
                return;
            }
            float ppu = NativePixelsPerUnit;
            if (ppu <= 0f)
            {
                ppu = 1f;
            }
            Rect r = m_Sprite.rect;
            RectTransform rt = rectTransform;
            rt.anchorMax = rt.anchorMin;
            rt.sizeDelta = new Vector2(r.width / ppu, r.height / ppu);
            SetAllDirty();
        }
    }

    public class RawImage : MaskableGraphic
    {
        [SerializeField]
        private Texture m_Texture;

        [SerializeField]
        private Rect m_UVRect = new Rect(0f, 0f, 1f, 1f);

        public Texture texture
        {
            get { return m_Texture; }
            set
            {
                if (m_Texture == value)
                {
                    return;
                }
                m_Texture = value;
                SetVerticesDirty();
                SetMaterialDirty();
            }
        }

        public Rect uvRect
        {
            get { return m_UVRect; }
            set { m_UVRect = value; SetVerticesDirty(); }
        }

        /// <summary>
        /// With no texture, Unity's RawImage falls back to the material's main texture or a white
        /// texture; this stub returns null.
        /// </summary>
        public override Texture mainTexture
        {
            get { return m_Texture; }
        }

        /// <summary>Sizes the RectTransform to the shown part of the texture in pixels.</summary>
        public override void SetNativeSize()
        {
            if (m_Texture == null)
            {
                return;
            }
            RectTransform rt = rectTransform;
            rt.anchorMax = rt.anchorMin;
            rt.sizeDelta = new Vector2(Mathf.RoundToInt(m_Texture.width * m_UVRect.width), Mathf.RoundToInt(m_Texture.height * m_UVRect.height));
            SetAllDirty();
        }
    }
}
