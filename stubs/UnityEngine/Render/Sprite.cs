// Stand-in for UnityEngine.Sprite and SpriteMeshType (the Unity engine): a sprite is a rectangle of
// a texture with a pivot (in pixels) and pixels per unit; its bounds follow from those.
using System;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public enum SpriteMeshType
    {
        FullRect = 0,
        Tight = 1
    }

    public class Sprite : Object
    {
        private const int BlankSize = 100;
        private Texture2D textureValue;
        private Rect rectValue;
        private Vector2 pivotValue;

        /// <summary>A blank 100x100 sprite at 100 pixels per unit, centre pivot (what the host makes for unset fields); its texture is made when first asked for.</summary>
        public Sprite()
        {
            rectValue = new Rect(0f, 0f, BlankSize, BlankSize);
            pivotValue = new Vector2(BlankSize * 0.5f, BlankSize * 0.5f);
            pixelsPerUnit = 100f;
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return Create(texture, rect, pivot, 100f);
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return Create(texture, rect, pivot, pixelsPerUnit, 0, SpriteMeshType.Tight, Vector4.zero);
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude)
        {
            return Create(texture, rect, pivot, pixelsPerUnit, extrude, SpriteMeshType.Tight, Vector4.zero);
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType)
        {
            return Create(texture, rect, pivot, pixelsPerUnit, extrude, meshType, Vector4.zero);
        }

        /// <summary>Pivot is given relative to the rect (0..1), as in the engine.</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType, Vector4 border)
        {
            if (ReferenceEquals(texture, null) || texture == null) throw new ArgumentNullException("texture");
            if (pixelsPerUnit <= 0f) throw new ArgumentException("pixelsPerUnit must be set to a positive non-zero value.");
            if (rect.x < 0f || rect.y < 0f || rect.xMax > texture.width || rect.yMax > texture.height)
            {
                throw new ArgumentException("Could not create sprite (" + rect.x + ", " + rect.y + ", " + rect.width + ", " + rect.height + ") from a " + texture.width + "x" + texture.height + " texture.");
            }
            Sprite s = new Sprite();
            s.textureValue = texture;
            s.rectValue = rect;
            s.pivotValue = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
            s.pixelsPerUnit = pixelsPerUnit;
            s.border = border;
            return s;
        }

        public Texture2D texture
        {
            get
            {
                if (ReferenceEquals(textureValue, null))
                {
                    textureValue = new Texture2D(BlankSize, BlankSize);
                    textureValue.name = name;
                }
                return textureValue;
            }
        }

        public Rect rect
        {
            get { return rectValue; }
        }

        public Rect textureRect
        {
            get { return rectValue; }
        }

        public Vector2 textureRectOffset
        {
            get { return Vector2.zero; }
        }

        /// <summary>The pivot in pixels from the rect's bottom-left corner.</summary>
        public Vector2 pivot
        {
            get { return pivotValue; }
        }

        public float pixelsPerUnit { get; private set; }
        public Vector4 border { get; private set; }
        public bool packed { get { return false; } }

        /// <summary>The sprite's box in local units around its pivot.</summary>
        public Bounds bounds
        {
            get
            {
                float ppu = pixelsPerUnit;
                Vector3 size = new Vector3(rectValue.width / ppu, rectValue.height / ppu, 0.2f);
                Vector3 center = new Vector3((rectValue.width * 0.5f - pivotValue.x) / ppu, (rectValue.height * 0.5f - pivotValue.y) / ppu, 0f);
                return new Bounds(center, size);
            }
        }
    }
}
