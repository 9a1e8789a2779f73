using UnityEngine;

namespace TeldaVel.DrawingAndColoring.Utility
{
    /// <summary>
    /// Contains diffrente colors used in the game
    /// </summary>
    public class Colors
    {
        /// <summary>
        /// Unity color format : 0-1
        /// </summary>
        public static Color greenColor = Color.green;
        public static Color whiteColor = Color.white;
        public static Color yellowColor = Color.yellow;

        /// <summary>
        /// Color format : 0 - 255
        /// </summary>
        public static Color redColor = new Color(255, 95, 64, 255) / 255;
        /// <summary>
        /// Dividing the whole Color by 255 scales every channel, so (0, 255, 255, 255) becomes (0,
        /// 1, 1, 1).
        /// </summary>
        public static Color cyanColor = new Color(0, 255, 255, 255) / 255;
    }
}
