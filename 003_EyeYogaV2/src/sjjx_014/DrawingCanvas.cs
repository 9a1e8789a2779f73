using UnityEngine;
using UnityEngine.UI;

namespace sjjx_014
{
    /// <summary>
    /// Paint surface on a RawImage. While the left button is held over it, it paints square dots of
    /// brushSize pixels in the chosen colour; with a sticker chosen, a press stamps the sticker
    /// there instead. The colour and sticker buttons call SetColor and ToggleSticker.
    /// </summary>
    public class DrawingCanvas : MonoBehaviour
    {
        public RawImage image;
        public int brushSize = 8;
        private Texture2D canvas;
        private Color color = Color.black;
        private Texture2D sticker;

        void Start()
        {
            canvas = new Texture2D(Mathf.Max(1, (int)image.rectTransform.rect.width), Mathf.Max(1, (int)image.rectTransform.rect.height));
            for (int x = 0; x < canvas.width; x++)
            {
                for (int y = 0; y < canvas.height; y++)
                {
                    canvas.SetPixel(x, y, Color.white);
                }
            }
            canvas.Apply();
            image.texture = canvas;
        }

        public void SetColor(Color color)
        {
            this.color = color;
        }

        /// <summary>
        /// Choosing the sticker in use again puts it away, so the brush paints again.
        /// </summary>
        public void ToggleSticker(Texture2D texture)
        {
            sticker = sticker == texture ? null : texture;
        }

        void Update()
        {
            Vector2 local;
            if (!Input.GetMouseButton(0) || !RectTransformUtility.ScreenPointToLocalPointInRectangle(image.rectTransform, Input.mousePosition, null, out local))
            {
                return;
            }
            Rect rect = image.rectTransform.rect;
            int px = (int)((local.x - rect.x) / rect.width * canvas.width);
            int py = (int)((local.y - rect.y) / rect.height * canvas.height);
            if (sticker != null)
            {
                if (Input.GetMouseButtonDown(0))
                {
                    Paint(px - sticker.width / 2, py - sticker.height / 2, sticker.width, sticker.height, sticker);
                }
            }
            else
            {
                Paint(px - brushSize / 2, py - brushSize / 2, brushSize, brushSize, null);
            }
        }

        /// <summary>
        /// Fills the w x h block at (x0, y0) with the colour, or with the sticker's pixels where they
        /// are not transparent; the part outside the canvas is left out.
        /// </summary>
        void Paint(int x0, int y0, int w, int h, Texture2D source)
        {
            for (int x = 0; x < w; x++)
            {
                for (int y = 0; y < h; y++)
                {
                    if (x0 + x < 0 || y0 + y < 0 || x0 + x >= canvas.width || y0 + y >= canvas.height) continue;
                    Color c = source == null ? color : source.GetPixel(x, y);
                    if (c.a > 0)
                    {
                        canvas.SetPixel(x0 + x, y0 + y, c);
                    }
                }
            }
            canvas.Apply();
        }
    }
}
