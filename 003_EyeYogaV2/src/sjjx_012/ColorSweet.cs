/*
 * Stores a sweet's colour and shows it: setting Color saves the value, then puts the matching
 * colorSprites entry on the SpriteRenderer.
 */
using UnityEngine;

namespace sjjx_012
{
    /// <summary>
    /// The sweet's colour; colorSprites holds one sprite per colour in ColorType order.
    /// </summary>
    public class ColorSweet : MonoBehaviour
    {
        public enum ColorType
        {
            YELLOW,
            PURPLE,
            RED,
            BLUE,
            GREEN,
            PINK,
            /// <summary>
            /// Random picks use Random.Range(0, ANY), so new sweets never get ANY.
            /// </summary>
            ANY
        }

        public Sprite[] colorSprites;
        private ColorType color;
        public ColorType Color
        {
            get { return color; }
            set { SetColor(value); }
        }

        public void SetColor(ColorType newColor)
        {
            color = newColor;
            // An index past the array keeps the old sprite; with six sprites, ANY (6) changes only
            // the stored colour.
            if ((int)newColor < colorSprites.Length)
            {
                GetComponent<SpriteRenderer>().sprite = colorSprites[(int)newColor];
            }
        }
    }
}
